// Does what the Windows setup does with the installer's custom actions: install keeps the
// target folder and registers the service, uninstall stops and removes it.
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace PriteFen.WWWQuickCheck.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The setup keeps the installer's state between install and uninstall; so does this file.
            string stateFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InstallState.bin");
            Installer.Installer installer = new Installer.Installer { Context = new InstallContext() };

            if (args.Length == 2 && args[0] == "install")
            {
                Hashtable state = new Hashtable();
                installer.Context.Parameters["TargetDir"] = args[1];
                installer.Install(state);
                installer.Commit(state);
                using (FileStream fs = File.Create(stateFile))
                {
                    new BinaryFormatter().Serialize(fs, state);
                }
            }
            else if (args.Length == 1 && args[0] == "uninstall")
            {
                using (FileStream fs = File.OpenRead(stateFile))
                {
                    installer.Uninstall((IDictionary)new BinaryFormatter().Deserialize(fs));
                }
            }
            else
            {
                Console.WriteLine("usage: Example.exe install <folder>/ | uninstall");
            }
        }
    }
}
