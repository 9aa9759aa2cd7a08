using System;
using System.IO;
using Xunit;

namespace Spartacus.Tests
{
    public class SignInTests
    {
        [Fact]
        public void TheChannelSignInLeadsThroughTheServersAndRoleSelectToTheHallWithThePlayersData()
        {
            // the group service's reply (1, MSGSORT_LOGIN_GAME) is handled under the mended MSG_Define names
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
        public void ARefusedSignInShowsTheServersText()
        {
            string data = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"));
            int rule = data.IndexOf("{ \"head\": 1, \"sub\": 1,");
            data = data.Insert(rule, "{ \"head\": 1, \"sub\": 1, \"reply\": [ [ {\"byte\":1}, {\"byte\":1}, {\"bool\":false}, {\"string\":\"账号已被封停\"} ] ] },\n");
            string file = Path.Combine(Path.GetTempPath(), "spartacus-refused-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(file, data);

            string shown = HostRun.Run(HostRun.ToTheServerList + ";click startgameButton;wait 6;show", "--data", file);

            string after = shown.Substring(shown.LastIndexOf("> show"));
            Assert.Contains("账号已被封停", after);
            Assert.DoesNotContain("[GameHallView]", shown);
        }
    }
}
