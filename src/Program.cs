/*
 * Picks and starts the setup program that matches the running Windows version and processor
 * architecture. Main reads the OS version, chooses one of three relative installer paths, and
 * keeps a path only if that file exists under the launcher's own folder. Each failure shows an
 * error box and leaves the chosen name empty, so nothing is started. On success the installer is
 * started by its full path and the launcher exits with code 0.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
namespace Setup_Bootstrap
{
    static class Program
    {
        // Relative path of the Setup Executable
        static readonly string _win2kExecutable = @"win_2k\SIVCPInstaller.exe";
        /// <summary>
        /// Both later-Windows installers sit in one folder and are chosen by the
        /// PROCESSOR_ARCHITECTURE value.
        /// </summary>
        static readonly string _winXpLaterExecutable_64 = @"win_xp_vista_7_8\SIVCPInstaller_x64.exe";
        static readonly string _winXpLaterExecutable_86 = @"win_xp_vista_7_8\SIVCPInstaller_x86.exe";
        // The launcher's own folder, against which the setup files are both checked and started
        static readonly string _launcherFolder = Path.GetDirectoryName(Application.ExecutablePath);

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Version 5.0 takes the first branch, while 5.1 or any major above 5, such as 6.1,
            // takes the second; anything lower, such as 4.0, reaches the unsupported message.
            Version winVer = Environment.OSVersion.Version;
            // Stays empty on every failure path, and the launch step below relies on that to do
            // nothing.
            string executableName = string.Empty;
            // check if this is Windows 2000
            if (winVer.Major == 5 && winVer.Minor == 0)
            {
                // The file is checked relative to the launcher's folder rather than the current
                // directory.
                if (File.Exists(Path.Combine(_launcherFolder, _win2kExecutable)))
                    executableName = _win2kExecutable;
                else
                {
                    MessageBox.Show(string.Format("{0}: Cannot find setup file {1}.", "SETUP ERROR", _win2kExecutable), "setup",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // the operating system is compatible with Windows XP to 8.0
            else if (winVer.Major == 5 && winVer.Minor >= 1 || winVer.Major > 5)
            {
                // An unset variable, or any value other than AMD64 or x86, matches no branch, so
                // the name stays empty and no message is shown.
                string arch = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
                // check Processor Architecture
                if (arch != null)
                {
                    //Windows XP to 8.0 - 64 bit OS
                    if (arch == "AMD64")
                    {
                        if (File.Exists(Path.Combine(_launcherFolder, _winXpLaterExecutable_64)))
                            executableName = _winXpLaterExecutable_64;
                        else
                            MessageBox.Show(string.Format("{0}.\n\nCannot find setup file {1}.", "SETUP ERROR", _winXpLaterExecutable_64), "setup",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    //Windows XP to 8.0 - 32 bit OS
                    else if (arch == "x86")
                    {
                        if (File.Exists(Path.Combine(_launcherFolder, _winXpLaterExecutable_86)))
                            executableName = _winXpLaterExecutable_86;
                        else
                            MessageBox.Show(string.Format("{0}.\n\nCannot find setup file {1}.", "SETUP ERROR", _winXpLaterExecutable_86), "setup",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else
            {
                MessageBox.Show(string.Format("SETUP ERROR: This operating system is not supported: {0}.", winVer), "setup",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


            // A name is set only after its file was found.
            if (!string.IsNullOrEmpty(executableName))
            {
                executableName = Path.Combine(_launcherFolder, executableName);
                // Starts the installer without waiting for it, then ends the launcher with exit
                // code 0.
                Process.Start(executableName);
                Environment.Exit(0);
            }
        }
    }
}
