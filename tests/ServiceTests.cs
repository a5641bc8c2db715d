/*
 * Runs the built service under mono-service with a given Configuration.xml and inspects the
 * event-log files its first round writes. One test serves one working and one failing URL from a
 * local HttpListener; the other feeds broken XML.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PriteFen.WWWQuickCheck.Service;
using Xunit;

namespace PriteFen.WWWQuickCheck.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void RoundLogsOnlyTheFailingCheck()
        {
            // Binding port 0 lets the system pick a free port, which is released and then reused
            // for the HttpListener.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string site = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(site);
                listener.Start();
                new Thread(() =>
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        // Only /ok answers 200; anything else gets 404, which makes the service's
                        // request throw and be logged.
                        context.Response.StatusCode = context.Request.Url.AbsolutePath == "/ok" ? 200 : 404;
                        context.Response.Close();
                    }
                }) { IsBackground = true }.Start();

                string entry = Assert.Single(RunService("<Checks><Check Url=\"" + site + "ok\"/><Check Url=\"" + site + "missing\"/></Checks>"));
                Assert.Contains(site + "missing", entry);
                Assert.DoesNotContain(site + "ok", entry);
            }
        }

        [Fact]
        public void MalformedConfigurationIsLoggedAsError()
        {
            string entry = Assert.Single(RunService("<Checks CheckMinutes=\"x\">"));
            // EntryType 1 is EventLogEntryType.Error; the message is the XmlSerializer's error for
            // the broken document.
            Assert.Contains("EntryType: 1", entry);
            Assert.Contains("There is an error in XML document", entry);
        }

        /// <summary>
        /// Starts a copy of WWWQuickCheck.exe under mono-service and returns the event-log entries of its first round.
        /// </summary>
        private static string[] RunService(string configuration)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string logDir = Path.Combine(dir, "Application");
            Directory.CreateDirectory(dir);
            File.Copy(typeof(Checks).Assembly.Location, Path.Combine(dir, "WWWQuickCheck.exe"));
            File.WriteAllText(Path.Combine(dir, "Configuration.xml"), configuration);

            ProcessStartInfo psi = new ProcessStartInfo("mono-service", "-l:" + dir + "/lock -d:" + dir + " WWWQuickCheck.exe") { UseShellExecute = false };
            // This makes Mono's event log write entries as files under dir, in an Application
            // folder for that log.
            psi.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + dir;
            Process.Start(psi).WaitForExit();
            // Polls up to 300 times at 100 ms, about 30 seconds, for the first log file; the extra
            // second after it lets the rest of the round's entries land.
            for (int i = 0; i < 300 && !(Directory.Exists(logDir) && Directory.GetFiles(logDir, "*.log").Any()); i++)
            {
                Thread.Sleep(100);
            }
            Thread.Sleep(1000);
            // A service whose start failed has exited and left no lock file.
            if (File.Exists(dir + "/lock"))
            {
                // The lock file holds the service's process id, so the kill stops it before the
                // log folder is read.
                Process.Start("kill", File.ReadAllText(dir + "/lock")).WaitForExit();
            }
            return Directory.GetFiles(logDir, "*.log").Select(File.ReadAllText).ToArray();
        }
    }
}
