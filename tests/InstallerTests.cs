/*
 * Tests the setup's Installer against fake target folders, checking which commands it launches,
 * from where, and what it keeps in the saved state.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace PriteFen.WWWQuickCheck.Tests
{
    public class InstallerTests
    {
        private static Installer.Installer NewInstaller(string targetDir, Hashtable state)
        {
            Installer.Installer installer = new Installer.Installer { Context = new InstallContext() };
            installer.Context.Parameters["TargetDir"] = targetDir;
            installer.Install(state);
            return installer;
        }

        [Fact]
        public void CommitInstallsAndUninstallStopsThenUninstallsInTargetFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string runs = Path.Combine(dir, "runs.txt");
            string exe = Path.Combine(dir, "WWWQuickCheck.exe");
            Directory.CreateDirectory(dir);
            // The fake executable is a shell script that appends its first argument and working
            // directory to runs.txt, so each launch records what was run and where.
            File.WriteAllText(exe, "#!/bin/sh\necho \"$1 $PWD\" >> " + runs + "\n");
            Process.Start("chmod", "+x " + exe).WaitForExit();
            Hashtable state = new Hashtable();

            Installer.Installer installer = NewInstaller(dir + "/", state);
            installer.Commit(state);
            Assert.Equal(new[] { "Install " + dir }, File.ReadAllLines(runs));

            installer.Uninstall(state);
            // Uninstall must stop the service before removing it, both run from the target folder.
            Assert.Equal(new[] { "Install " + dir, "Stop " + dir, "Uninstall " + dir }, File.ReadAllLines(runs));
        }

        [Fact]
        public void InstallKeepsSingleBackslashesAndMissingExeLaunchesNothing()
        {
            Hashtable state = new Hashtable();
            // In the verbatim string the folder ends in two backslashes; the saved TargetDir has
            // one, C:\App\.
            Installer.Installer installer = NewInstaller(@"C:\App\\", state);
            Assert.Equal(@"C:\App\", state["TargetDir"]);

            // A launch failure or a warning box throws here, as there is no display.
            installer.Commit(state);
            // No WWWQuickCheck.exe exists under that folder, so both calls must return without
            // launching or throwing.
            installer.Uninstall(state);
        }
    }
}
