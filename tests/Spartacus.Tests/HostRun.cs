using System;
using System.Diagnostics;
using System.IO;

namespace Spartacus.Tests
{
    /// <summary>
    /// Runs host/ as a person does, in its own process (the game's singletons start once per process): the commands
    /// go to its standard input and its output is what the display showed.
    /// </summary>
    public static class HostRun
    {
        /// <summary>A player's way from the start to the title screen's server list, through the channel's sign-in.</summary>
        public const string ToTheServerList = "click butOK;wait 8;click labTouchScreen;wait 4";

        /// <summary>On from the server list to the game hall, through role select, the notice closed.</summary>
        public const string ToTheHall = ToTheServerList + ";click startgameButton;wait 6;click ok_button;wait 12;click okbutton;wait 1;";

        public static string Run(string commands, params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet");
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
            start.ArgumentList.Add("--speed");
            start.ArgumentList.Add("10");
            foreach (string arg in args) start.ArgumentList.Add(arg);
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            start.WorkingDirectory = AppContext.BaseDirectory;
            using (Process host = Process.Start(start))
            {
                host.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
                host.StandardInput.Close();
                System.Threading.Tasks.Task<string> output = host.StandardOutput.ReadToEndAsync();
                if (!output.Wait(TimeSpan.FromMinutes(3)))
                {
                    host.Kill(true);
                    throw new TimeoutException("the host did not quit: " + output.Result);
                }
                return output.Result;
            }
        }
    }
}
