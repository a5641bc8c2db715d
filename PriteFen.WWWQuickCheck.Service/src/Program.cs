/*
 * Chooses by its first argument whether to install, uninstall, stop or run the service; no
 * argument, or any other one, runs it.
 */
using System.Configuration.Install;
using System.Reflection;
using System.ServiceProcess;
using PriteFen.Common;

namespace PriteFen.WWWQuickCheck.Service
{
    public static class Program
    {
        /// <summary>
        /// Install, Uninstall and Stop are sent by the setup's custom actions; no argument runs the service.
        /// </summary>
        public static void Main(string[] args)
        {
            string exePath = Assembly.GetExecutingAssembly().Location;

            switch (args.Length > 0 ? args[0] : null)
            {
                case "Install":
                    // InstallHelper runs the RunInstaller installers in this executable,
                    // registering the service; /u in front reverses it.
                    ManagedInstallerClass.InstallHelper(new string[] { exePath });
                    break;
                case "Uninstall":
                    ManagedInstallerClass.InstallHelper(new string[] { "/u", exePath });
                    break;
                case "Stop":
                    // The name matches the ServiceName set in CheckService and ProjectInstaller,
                    // all taken from the assembly title.
                    using (ServiceController controller = new ServiceController(BaseApp.ApplicationTitle))
                    {
                        controller.Stop();
                    }
                    break;
                default:
                    ServiceBase.Run(new CheckService());
                    break;
            }
        }
    }
}
