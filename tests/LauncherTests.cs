/*
 * Runs the launcher as a child process and checks its standard output and exit code. Root finds
 * the project folder from this source file's path, and Start launches a command with redirected
 * output and a forced PROCESSOR_ARCHITECTURE, so each test controls the architecture the launcher
 * sees.
 */
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

namespace Setup_Bootstrap.Tests
{
    // Starts the launcher as a user does and reads what comes back.
    public class LauncherTests
    {
        /// <summary>
        /// The compiler fills in this file's path, so /repo/tests/LauncherTests.cs gives /repo.
        /// </summary>
        static string Root([CallerFilePath] string file = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), ".."));

        static Process Start(string dir, string arch, params string[] command)
        {
            var info = new ProcessStartInfo(command[0]) { WorkingDirectory = dir, RedirectStandardOutput = true };
            // Each later element becomes one whole argument, so spaces need no quoting.
            foreach (var arg in command[1..]) info.ArgumentList.Add(arg);
            // The environment is a copy of this process's own, with only this value replaced.
            info.Environment["PROCESSOR_ARCHITECTURE"] = arch;
            return Process.Start(info);
        }

        [Theory]
        [InlineData("AMD64", "SIVCPInstaller_x64.exe started\n")]
        [InlineData("x86", "SIVCPInstaller_x86.exe started\n")]
        [InlineData("ARM64", "")]
        public void StartsTheInstallerThatFits(string arch, string output)
        {
            // Started from the project's folder, not the launcher's own.
            using var launcher = Start(Root(), arch, Path.Combine(Root(), "stubs", "start"));
            // A launcher held open by an error box fails the test instead of hanging it.
            if (!launcher.WaitForExit(60000)) launcher.Kill(true);
            Assert.Equal(output, launcher.StandardOutput.ReadToEnd());
            Assert.Equal(0, launcher.ExitCode);
        }

        [Theory]
        [InlineData("mono")]
        [InlineData("setarch", "--uname-2.6", "mono")]
        public void ShowsTheSetupErrorBox(params string[] command)
        {
            var exe = Path.Combine(Root(), "src", "bin", "Debug", "net48", "Setup_Bootstrap.exe");
            var empty = Directory.CreateTempSubdirectory().FullName;
            using var launcher = Start(empty, "AMD64", [.. command, exe]);
            // Waits for a window titled exactly "setup" and presses Return to close it; timeout
            // ends the search after 30 seconds with a nonzero exit code.
            using var ok = Start(empty, "AMD64", "timeout", "30", "xdotool", "search", "--sync", "--name", "^setup$", "key", "Return");
            Assert.True(ok.WaitForExit(40000));
            Assert.Equal(0, ok.ExitCode);
            // ReadToEnd blocks until the launcher closes its output.
            Assert.Equal("", launcher.StandardOutput.ReadToEnd());
            Assert.True(launcher.WaitForExit(30000));
            Assert.Equal(0, launcher.ExitCode);
        }
    }
}
