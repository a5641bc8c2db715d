using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using PriteFen.Common;

namespace PriteFen.WWWQuickCheck.Service
{
    /// <summary>
    /// Registers the service; run by ManagedInstallerClass from Program's Install and Uninstall.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : System.Configuration.Install.Installer
    {
        public ProjectInstaller()
        {
            Installers.Add(new ServiceProcessInstaller { Account = ServiceAccount.LocalSystem });
            Installers.Add(new ServiceInstaller { ServiceName = BaseApp.ApplicationTitle });
        }
    }
}
