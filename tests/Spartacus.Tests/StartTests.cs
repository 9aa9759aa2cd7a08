using System;
using System.IO;
using Xunit;

namespace Spartacus.Tests
{
    public class StartTests
    {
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
    }
}
