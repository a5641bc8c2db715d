/*
 * Loads one shared Checks configuration from Configuration.xml next to the executing assembly the
 * first time the class is used. If the file is missing, a default one is created and saved. The
 * static constructor sets Instance and its ConfigurationPath, and Save writes the current object
 * back to that path. Any load failure is logged to the event log and then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;
using PriteFen.Common;
using PriteFen.Common.Utils;
using System.Diagnostics;

namespace PriteFen.WWWQuickCheck.Service
{
    [XmlRoot()]
    public class Checks
    {

        [XmlIgnore()]
        public static Checks Instance { get; private set; }

        [XmlAttribute()]
        public int CheckMinutes { get; set; }
        
        [XmlElement(ElementName = "Check")]
        public List<Check> Items { get; set; }

        /// <summary>
        /// This is not serialized, so it is assigned after deserializing. Save relies on it being
        /// set.
        /// </summary>
        [XmlIgnore()]
        public string ConfigurationPath { get; private set; }
        

        static Checks()
        {
            try
            {
                string configurationPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Configuration.xml";
                XmlSerializer s = null;

                if (File.Exists(configurationPath))
                {
                    s = new XmlSerializer(typeof(Checks));
                    using (FileStream fs = File.OpenRead(configurationPath))
                    {
                        Instance = (Checks)s.Deserialize(fs);
                        Instance.ConfigurationPath = configurationPath;
                    }
                }
                else
                {
                    Instance = new Checks();
                    Instance.ConfigurationPath = configurationPath;
                    Instance.Save();
                }
            }
            catch (Exception ex)
            {
                // The nested try keeps a logging failure from replacing the original exception.
                try
                {
                    // write to event log
                    EventLogUtil.WriteLog(BaseApp.ApplicationTitle, ex, EventLogEntryType.Error);
                }
                catch { }

                // Because this is thrown from a static constructor, callers see it wrapped in a
                // TypeInitializationException when they touch Checks.
                throw ex;
            }
        }


        private Checks()
        {
            // These defaults, 30 minutes and no checks, are what a first run writes to the new
            // file.
            CheckMinutes = 30;
            Items = new List<Check>();
        }



        public void Save()
        {
            XmlSerializer s = new XmlSerializer(typeof(Checks));
            using (Stream f = File.Create(ConfigurationPath))
            {
                s.Serialize(f, this);
            }
        }
    }
}
