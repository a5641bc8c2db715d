using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

namespace PriteFen.WWWQuickCheck.Installer
{
    // http://msdn.microsoft.com/en-us/library/system.configuration.install.installer.aspx
    [RunInstaller(true)]
    public partial class Installer : System.Configuration.Install.Installer
    {
        #region Fields

        /// <summary>
        /// This key names the saved-state entry, and its lowercased form names the Context
        /// parameter read in Install, so renaming it changes both.
        /// </summary>
        private const string Param_TargetDir = "TargetDir";
        #endregion

        #region Constructors

        public Installer()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called by .NET automatically in order to install the application.
        /// </summary>
        /// <param name="stateSaver"></param>
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);

            // Save the target directory in Context to the stateSaver object.
            // This way, we can recall the value later when the Commit
            // or Uninstall methods are called.
            stateSaver.Add(Param_TargetDir, Context.Parameters[Param_TargetDir.ToLower()].Replace("\\\\", "\\"));
        }

        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);

            // If the saved state lacks the key, ToString throws and the warning dialog is shown.
            try
            {
                // Attempt to retrieve the target directory and start install.  If the directory is empty, we exit and don't install.
                string targetDir = savedState[Param_TargetDir].ToString();                
                if (!string.IsNullOrEmpty(targetDir))
                {
                    // Install the service through its executable.  Must do this as a separate step, since the .NET commit does not do it.
                    string exePath = GetExePath(targetDir);
                    // A missing executable skips registration without any message.
                    if (File.Exists(exePath))
                    {
                        LaunchProcess(exePath, "Install");
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is shown and not rethrown, so the setup carries on and is not
                // rolled back.
                MessageBox.Show("Could not install the service: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);

            try
            {
                // Attempt to get the target directory of the install, stop the service, then uninstall it.
                string targetDir = savedState[Param_TargetDir].ToString();
                if (!string.IsNullOrEmpty(targetDir))
                {
                    // Check the executable exists, then stop and uninstall the service.
                    string exePath = GetExePath(targetDir);
                    // A missing executable skips stopping and removal without any message.
                    if (File.Exists(exePath))
                    {
                        // Stop runs before Uninstall, each as its own process.
                        LaunchProcess(exePath, "Stop");
                        LaunchProcess(exePath, "Uninstall");
                    }            
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Could not uninstall the service: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Launches the executable in order to perform the correct install and uninstall behavior for the service.  This is obviously kind of hacky.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="arguments"></param>
        private void LaunchProcess(string path, string arguments)
        {
            ProcessStartInfo psi = new ProcessStartInfo(path);            
            psi.Arguments = arguments;
            psi.WorkingDirectory = Path.GetDirectoryName(path);
            psi.WindowStyle = ProcessWindowStyle.Hidden;

            using (Process p = Process.Start(psi))
            {
                // Blocking here makes each command finish before the next starts; the exit code is not
                // checked.
                p.WaitForExit();
            }
        }

        private string GetExePath(string basePath)
        {
            // basePath is joined without a separator, so it must end with a backslash: "C:\App\"
            // gives "C:\App\WWWQuickCheck.exe".
            return basePath + "WWWQuickCheck.exe";
        }
        
        #endregion
    }
}
