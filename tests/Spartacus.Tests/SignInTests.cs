using Xunit;

namespace Spartacus.Tests
{
    public class SignInTests
    {
        [Fact]
        public void TheChannelSignInLeadsThroughTheServersAndRoleSelectToTheHallWithThePlayersData()
        {
            // the group service's reply (1, MSGSORT_LOGIN_GAME) is handled under the MSG_Define names
            string shown = HostRun.Run(HostRun.ToTheServerList + ";click startgameButton;wait 6;click ok_button;wait 12;show");

            Assert.DoesNotContain("Exception", shown);
            Assert.Contains("SelectRoleName: Tester", shown);
            string hall = shown.Substring(shown.LastIndexOf("> show"));
            Assert.Contains("[GameHallView]", hall);
            Assert.Contains("labName: Tester", hall);
            Assert.Contains("labLevel: 30", hall);
            Assert.Contains("labMoney: 10000", hall);
            Assert.Contains("labGold: 1000", hall);
        }

        [Fact]
        public void ANewPlayerGoesFromTheCaptionsThroughTheHeadChoiceTheNewbieBattleAndTheFourSoldiersToTheHall()
        {
            // channel user 10002 is a new account: the captions' last tap opens the head choice as a popup over them, the
            // pick's (23,2) reaches NewBieMediator, the newbie battle's end opens the four soldiers, whose (1,54) goes on
            string shown = HostRun.Run(HostRun.ToTheServerList + ";click startgameButton;wait 8;click gotofight;wait 3;click gotofight;wait 3;"
                + "click gotofight;wait 3;click gotofight;wait 4;click headicon_5;wait 30;click goToNext;wait 2;click goToNext;wait 2;"
                + "click goToNext;wait 10;click soldier_1_108;wait 2;click butok;wait 15;show", "--user", "10002");

            Assert.DoesNotContain("Exception", shown);
            Assert.Contains("[HeadSelectView]", shown);
            Assert.DoesNotContain("closeDialoglab", shown);
            Assert.Contains("playername: Hero 55", shown);
            Assert.Contains("[SelectFourSoldiersView]", shown);
            string hall = shown.Substring(shown.LastIndexOf("> show"));
            Assert.Contains("[GameHallView]", hall);
            Assert.Contains("labName: Newcomer", hall);
            Assert.Contains("labLevel: 1", hall);
        }

        [Fact]
        public void ARefusedSignInShowsTheServersText()
        {
            // the shipped data refuses channel user 10003
            string shown = HostRun.Run(HostRun.ToTheServerList + ";click startgameButton;wait 6;show", "--user", "10003");

            string after = shown.Substring(shown.LastIndexOf("> show"));
            Assert.Contains("账号已被封停", after);
            Assert.DoesNotContain("[GameHallView]", shown);
        }
    }
}
