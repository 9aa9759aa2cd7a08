/*
 * Runs the host as its own process through HostRun and reads what its display printed. One test
 * offers a resources folder holding a single new file and checks the order of the screens and what
 * lands in the run folder. Another starts with the servers down, and a third waits out a tip and
 * brings it back.
 */
using System;
using System.IO;
using Xunit;

namespace Spartacus.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Each call makes a new folder with a unique name under the temp directory, so runs share
        /// no files.
        /// </summary>
        static string Folder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "spartacus-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void StartChecksVersionAndResourcesDownloadsTheNewFileAndOpensTheTitleScreen()
        {
            string offered = Folder();
            Directory.CreateDirectory(Path.Combine(offered, "config"));
            File.WriteAllText(Path.Combine(offered, "config", "news.xml"), "<news>new</news>");
            string run = Folder();

            string shown = HostRun.Run("click butOK;wait 8", "--resources", offered, "--run", run);

            Assert.DoesNotContain("Exception", shown);
            int logo = shown.IndexOf("[GameLogoView]");
            int update = shown.IndexOf("[UpdateResourceView]");
            int ask = shown.IndexOf("[InformationDialogView]");
            int title = shown.IndexOf("[MainView]");
            // IndexOf gives -1 for a missing screen, so the chain fails unless all four were
            // shown, and in this order. The whole output is passed as the failure message.
            Assert.True(logo >= 0 && logo < update && update < ask && ask < title, shown);
            Assert.Equal("<news>new</news>", File.ReadAllText(Path.Combine(run, "spartacus_mvc", "config", "news.xml")));
            Assert.StartsWith("1|", File.ReadAllText(Path.Combine(run, "spartacus_mvc", ".download.hash")));
        }

        [Fact]
        public void WithTheServersDownTheStartShowsTheNetworkErrorDialog()
        {
            string shown = HostRun.Run("wait 12", "--no-servers");

            Assert.Contains("[YesNoDialogView]", shown);
            Assert.Contains("网络连接已断开，是否重新连接？", shown);
            Assert.DoesNotContain("[MainView]", shown);
        }

        [Fact]
        public void ATipGoesAwayByItselfAndTheNextTipShows()
        {
            // a refused challenge shows the server's text as a tip
            string shown = HostRun.Run(HostRun.ToTheHall + "click mainmenubut;wait 2;click mainicon_1;wait 3;click Friendlist_01_1_2002;wait 1;" +
                                       "click pkbut;wait 1;show;wait 5;show;click pkbut;wait 1;show");

            // Three shows split the output into four pieces, the first being what came before the
            // first show.
            string[] shows = shown.Split("> show");
            Assert.Equal(4, shows.Length);
            Assert.Contains("dialogTips: Your friend is resting. Try again later.", shows[1]);
            // The second show comes five seconds after the first and must no longer list the tip
            // view. The check stops at that piece's first "---".
            Assert.DoesNotContain("[DialogTipsView]", shows[2].Substring(0, shows[2].IndexOf("---")));
            Assert.Contains("dialogTips: Your friend is resting. Try again later.", shows[3]);
        }
    }
}
