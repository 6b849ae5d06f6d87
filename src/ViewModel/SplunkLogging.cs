using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Web.Script.Serialization;
using Intuit.PTG.ScreenShare.Interfaces;

namespace QuickBooksToolsHub.ViewModel
{
    /// <summary>
    /// Sends usage events to the Splunk HTTP Event Collector named in App.config
    /// </summary>
    public class SplunkLogging : IClientUtil
    {
        /// <summary>
        /// Post one usage event naming the program, its version and the command that sent it
        /// </summary>
        /// <param name="command">the caller's member name</param>
        public void sendDataToSplunk([CallerMemberName] string command = "")
        {
            Logger.writeEntry(nameof(SplunkLogging), nameof(sendDataToSplunk));
            AssemblyName program = typeof(SplunkLogging).Assembly.GetName();
            Dictionary<string, object> splunkEvent = new Dictionary<string, object>
            {
                { "event", new Dictionary<string, string>
                    {
                        { "program", program.Name },
                        { "version", program.Version.ToString() },
                        { "command", command }
                    }
                }
            };
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    webClient.Headers[HttpRequestHeader.Authorization] = "Splunk " + ConfigurationManager.AppSettings["SplunkToken"];
                    webClient.Headers[HttpRequestHeader.ContentType] = "application/json";
                    webClient.UploadString(ConfigurationManager.AppSettings["SplunkUrl"], new JavaScriptSerializer().Serialize(splunkEvent));
                }
            }
            catch (Exception e)
            {
                Logger.write(nameof(SplunkLogging), nameof(sendDataToSplunk), "Sending to Splunk failed. Message = " + e.Message);
            }
            Logger.writeExit(nameof(SplunkLogging), nameof(sendDataToSplunk));
        }
    }
}
