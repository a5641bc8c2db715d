/*
 * Checks that a missing Configuration.xml is created with defaults of a 30-minute interval and no
 * URLs, and that Save writes changed values back.
 */
using System.IO;
using System.Xml.Serialization;
using PriteFen.WWWQuickCheck.Service;
using Xunit;

namespace PriteFen.WWWQuickCheck.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void MissingConfigurationIsWrittenWithDefaultsAndSaveWritesChanges()
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(Checks).Assembly.Location), "Configuration.xml");
            // Deleting the file next to the assembly means the Instance read below finds it
            // missing.
            File.Delete(path);

            Checks checks = Checks.Instance;
            Assert.Equal(30, checks.CheckMinutes);
            Assert.Empty(checks.Items);
            Assert.True(File.Exists(path));

            checks.CheckMinutes = 5;
            checks.Items.Add(new Check { Url = "http://127.0.0.1/page" });
            checks.Save();
            using (FileStream fs = File.OpenRead(path))
            {
                // Reading the file with a separate XmlSerializer proves the values reached the
                // file.
                Checks saved = (Checks)new XmlSerializer(typeof(Checks)).Deserialize(fs);
                Assert.Equal(5, saved.CheckMinutes);
                Assert.Equal("http://127.0.0.1/page", Assert.Single(saved.Items).Url);
            }
        }
    }
}
