using System;
using System.IO;
using Xunit;

namespace Spartacus.Tests
{
    /// <summary>
    /// One test a job of the game: from the start, signed in to the hall, a player opens the job's screens and sees
    /// the stand-in's data for the player.
    /// </summary>
    public class JobTests
    {
        /// <summary>All that the screens showed, from the hall on through the clicks, with no exception and every click found.</summary>
        static string Played(string clicks, params string[] args)
        {
            // ToTheHall already ends in a semicolon, so the clicks join on directly; the trailing
            // show makes the host print the screens once more after the last click, which Shown
            // relies on.
            string played = HostRun.Run(HostRun.ToTheHall + clicks + ";show", args);
            // These texts are checked on the whole run, so a fault on any screen along the way
            // fails the test, not only one on the last screen.
            Assert.DoesNotContain("Exception", played);
            Assert.DoesNotContain("nothing named", played);
            return played;
        }

        /// <summary>What the screens showed at the end.</summary>
        static string Shown(string clicks, params string[] args)
        {
            string played = Played(clicks, args);
            // LastIndexOf picks the final "> show", the one Played appended, even when the clicks
            // contain earlier shows; if none were printed, the -1 makes Substring throw.
            return played.Substring(played.LastIndexOf("> show"));
        }

        /// <summary>The host's option for a copy of the stand-in's data with each text replaced by the one after it.</summary>
        static string[] DataWith(params string[] replaced)
        {
            string data = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"));
            // Arguments come in pairs, the text to find and then its replacement; an odd count
            // throws at replaced[i + 1].
            for (int i = 0; i < replaced.Length; i += 2)
            {
                // Checking the anchor first makes a mistyped text fail here instead of leaving the
                // data silently unchanged; Replace then changes every occurrence.
                Assert.Contains(replaced[i], data);
                data = data.Replace(replaced[i], replaced[i + 1]);
            }
            // A new name per call keeps two edited copies from overwriting each other.
            string file = Path.Combine(Path.GetTempPath(), "spartacus-data-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(file, data);
            return new[] { "--data", file };
        }

        [Fact]
        public void SoldiersAreListedAndOneOpensInTheSoldierMenu()
        {
            string shown = Shown("click mainmenubut;wait 2;click mainicon_4;wait 3;click soldierList_0_0_3_3_101_0;wait 3");
            Assert.Contains("soldierBag: 英雄背包：8/50", shown);
            Assert.Contains("name: Agron", shown);
            Assert.Contains("selectSoliderName: Crixus Lv25", shown);
            Assert.DoesNotContain("jumpChurchLabel", shown);
            // A second run releases one soldier with delectButton and the confirmation, so the bag
            // count falls from 8/50 to 7/50 and Donar is no longer named.
            string released = Shown("click mainmenubut;wait 2;click mainicon_4;wait 3;click soldierList_0_0_3_1_106_0;wait 3;click delectButton;wait 1;click butYes;wait 1;click selectSolider;wait 3");
            Assert.Contains("soldierBag: 英雄背包：7/50", released);
            Assert.Contains("name: Varro", released);
            Assert.DoesNotContain("name: Donar", released);
        }

        [Fact]
        public void ARecruitInTheChurchJoinsTheSoldiers()
        {
            // The recruit raises the bag from the 8/50 of the first test to 9/50.
            string shown = Shown("click buildroom_hero_button;wait 3;click normalRecruitButton;wait 4;click closeButton;wait 2;click mainmenubut;wait 2;click mainicon_4;wait 3");
            Assert.Contains("soldierBag: 英雄背包：9/50", shown);
            Assert.Contains("name: Spartacus", shown);
            string training = Shown("click mainmenubut;wait 2;click mainicon_4;wait 3;click soldierList_0_0_3_3_101_0;wait 3;click soldierToTrain;wait 3;"
                + "click TrainSoldierBut_0;wait 3;click soldierList_4_0_3_101;wait 2;click trainOk_0;wait 3;click trainQuick_0;wait 2");
            Assert.Contains("trainQuick_0_label: 元宝加速", training);
            Assert.Contains("trainQuickGold_0_label: 银币加速", training);
            Assert.Contains("labCaption: 立即完成训练需要花费 1 元宝，是否继续？", training);
            // the holy stone opens on the fight room's first fighter, and its arrow steps on from the soldier shown
            string holyStone = Shown("click closeButton;wait 1;click buildroom_arena_button;wait 3;click toHoly;wait 3;click rightbutton;wait 2");
            Assert.Contains("labsoldierName: OenomausLv.18", holyStone);
            // the inheritance's stone bought, the tabs switched: the new inherit view shows it off, so the preview asks without it
            const string preview = "        // (4,30) inheritance preview";
            string inherit = Shown("click mainmenubut;wait 2;click mainicon_4;wait 3;click soldierList_0_0_3_3_101_0;wait 3;click soldierToBreakthrough;wait 3;"
                + "click butTab_1;wait 2;click soldierList;wait 1;click butYes;wait 1;click butTab_0;wait 2;click butTab_1;wait 2;"
                + "click soldier1;wait 3;click soldierList_0_0_0_0_0_4_3_107;wait 3;click soldier2;wait 3;click soldierList_0_0_1_4_3_108;wait 3",
                DataWith(preview, "{\"head\": 4, \"sub\": 30, \"match\": [{\"int\": 108}, {\"int\": 107}, {\"bool\": true}], \"reply\": [[{\"byte\": 4}, {\"byte\": 30}, "
                    + "{\"bool\": true}, {\"short\": 99}" + string.Concat(System.Linq.Enumerable.Repeat(", {\"int\": 1}", 10)) + "]]},\n" + preview));
            Assert.Contains("lablevel_1: Lv 20 --> Lv 24", inherit);
        }

        [Fact]
        public void TheBagShowsTheItemsWithTheirCounts()
        {
            string shown = Shown("click mainmenubut;wait 2;click mainicon_3;wait 3");
            Assert.Contains("[BagView]", shown);
            Assert.Contains("Equipment 3", shown);
            Assert.Contains("Equipment 159[-]", shown);
            Assert.Contains("equiplab: 5", shown);
            // composing: with the second material held in full and not the first, the missing one is offered; the blueprint
            // tab's compound asks for the blueprint shown
            const string otherRecipes = "      // compose (2,6) other recipes";
            // Played is used instead of Shown because the recipe screen is dumped by a show in the
            // middle of the run and must be read before the tab switch.
            string compose = Played("click closeButton;wait 1;click buildroom_compose_button;wait 3;show;click butTab_1;wait 2;click CompoundButton;wait 0.5",
                DataWith("{\"string\":\"Shop Item 753\"}, {\"short\":753}", "{\"string\":\"Material 702\"}, {\"short\":702}", otherRecipes,
                    "{\"head\": 2, \"sub\": 6, \"match\": [{\"short\": 175}], \"reply\": [[{\"byte\": 2}, {\"byte\": 6}, {\"byte\": 0}, {\"string\": \"Recipe 175\"}]]},\n" + otherRecipes));
            // Splitting on "> show" puts the mid-run dump at index 1, between the first and the
            // final show, since the way to the hall prints none.
            string recipes = compose.Split("> show")[1];
            Assert.Contains("MaterialNum_2: 5/1", recipes);
            Assert.Contains("supplementButtonlab: 补齐材料", recipes);
            Assert.Contains("dialogTips: Recipe 175", compose);
        }

        [Fact]
        public void TheFormationShowsTheSoldiersInItAndItsArrowsStepThroughTheFormations()
        {
            // Right, right, left is a net single step to the right, and the expected name is
            // Formation 2.
            string shown = Shown("click mainmenubut;wait 2;click mainicon_2;wait 3;click rightbutton;wait 2;click rightbutton;wait 2;click leftbutton;wait 2");
            Assert.Contains("nowFormation: Formation 2 Lv1", shown);
            Assert.Contains("name: Varro", shown);
            Assert.Contains("name: Oenomaus", shown);
        }

        [Fact]
        public void AWorldBossBattleIsFoughtToItsResult()
        {
            // The sixty-second wait, run at the host's tenfold speed, lets the battle reach its
            // result screen before show.
            string shown = Shown("click toWorldBoss;wait 3;click fight;wait 60");
            Assert.Contains("[BattleFieldView]", shown);
            Assert.Contains("battlegoldlab: 500", shown);
            Assert.Contains("name0: Equipment 159", shown);
        }

        [Fact]
        public void ASecondFormationIsChosenFromTheListAndSaved()
        {
            string shown = Shown("click mainmenubut;wait 2;click mainicon_2;wait 3;click FormationIconBut;wait 2;click formButton_01;wait 2;click butDeside;wait 1");
            Assert.Contains("nowFormation: Formation 2 Lv1", shown);
            Assert.Contains("dialogTips: 阵型保存成功", shown);
        }

        [Fact]
        public void ABabelFloorFoughtWithSkillsIsWonAndGoneOnFromToItsRewards()
        {
            // As with the world boss, the long wait lets the floor's fight end before gobutton
            // leads on to the rewards.
            string shown = Shown("click buildroom_babel_button;wait 3;click babelfight;wait 3;click fight_0;wait 90;click gobutton;wait 4");
            Assert.Contains("showAllLabel: 1-5层奖励", shown);
            Assert.Contains("itemName: Equipment 373", shown);
        }

        [Fact]
        public void TheExploreMenuListsTheExpeditions()
        {
            string shown = Shown("click buildroom_explore_button;wait 3");
            Assert.Contains("[ExploreMenuView]", shown);
            Assert.Contains("mapname: Expedition 4", shown);
            // the newbie task claimed, help takes its place; on the world map, quick-fight tickets bought, one fight and ten
            string played = Played("click closeButton;wait 1;click toTarget;wait 3;click get_2;wait 3;click closeButton;wait 2;"
                + "click toHelp;wait 3;click AllHelpButton_6;wait 1;click closeButton;wait 1;click gotoworld;wait 3;click worldmap_1_2;wait 3;"
                + "click MapButton_0001_1_0_1_0_3;wait 2;click QuickButton;wait 2;click QuickOne;wait 2;click butYes;wait 2;click QuickButton;wait 2;"
                + "click QuickOne;wait 6;click closeButton;wait 1;click QuickButton;wait 2;click QuickTen;wait 6;click closeButton;wait 2;"
                + "click closeDialog;wait 2;click returncity;wait 8;click mainmenubut;wait 2;click mainicon_3;wait 3");
            Assert.Contains("helptitle: Help 7", played);
            Assert.Contains("count: x 20", played);
            Assert.Contains("noitem: Equipment 159 x1", played);
            // The exact text, with newlines and two-space indents as the display prints them,
            // checks that the tenth round's lines come in this order and end with the completion
            // label.
            Assert.Contains("roundlab: 第10次\n  explab: 80\n  goldlab: 150\n  itemlab: 获得物品：\n  noitem: Equipment 159 x1\n  roundlab: 扫荡完成", played);
            // Only the final dump, the bag after returning to the city, must show the bought
            // ticket.
            Assert.Contains("equipLabel: [ffffff]Ticket 819[-]", played.Substring(played.LastIndexOf("> show")));
        }

        [Fact]
        public void FriendsAndMailShowThePlayersOfTheStandIn()
        {
            string friends = Shown("click mainmenubut;wait 2;click mainicon_1;wait 3");
            Assert.Contains("maxFriendLabel: 好友数量：2/20", friends);
            Assert.Contains("name: Gannicus", friends);
            // Mail runs in a separate process, so it starts again from the hall rather than from
            // the friends screen.
            string mail = Shown("click toMail;wait 3");
            Assert.Contains("mailtitle_501: Welcome to the arena", mail);
        }

        [Fact]
        public void TheShopListsTheItemsOnSale()
        {
            string shown = Shown("click toShop;wait 3");
            Assert.Contains("labGoodName: Shop Item 751", shown);
            Assert.Contains("labPrice: 20", shown);
        }
    }
}
