/*
 * Runs as a Windows service that requests each configured URL with GET on a timer and writes an
 * event-log warning for every request that throws WebException. The interval is read once, when
 * OnStart creates the timer, while the URL list is read again each round; OnStop disposes the
 * timer.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.ServiceProcess;
using System.Threading;
using PriteFen.Common;
using PriteFen.Common.Utils;

namespace PriteFen.WWWQuickCheck.Service
{
    public class CheckService : ServiceBase
    {
        private Timer timer;

        public CheckService()
        {
            ServiceName = BaseApp.ApplicationTitle;
        }

        protected override void OnStart(string[] args)
        {
            // One round at once, then one every CheckMinutes.
            timer = new Timer(RunChecks, null, TimeSpan.Zero, TimeSpan.FromMinutes(Checks.Instance.CheckMinutes));
        }

        protected override void OnStop()
        {
            timer.Dispose();
        }

        private void RunChecks(object state)
        {
            foreach (Check check in Checks.Instance.Items)
            {
                try
                {
                    WebRequest request = WebRequest.Create(check.Url);
                    request.Method = "GET";
                    // A status such as 404 makes GetResponse throw WebException; disposing the
                    // response frees the connection.
                    request.GetResponse().Dispose();
                }
                catch (WebException ex)
                {
                    EventLogUtil.WriteLog(BaseApp.ApplicationTitle, new Exception("Check failed for " + check.Url + ": " + ex.Message, ex), EventLogEntryType.Warning);
                }
            }
        }
    }
}
