using System.IO;
using System.Net;
using System.Threading.Tasks;
using QuickBooksToolsHub.ViewModel;
using Xunit;

namespace QuickBooksToolsHub.Tests
{
    public class SplunkLoggingTests
    {
        private const string CollectorAddress = "http://127.0.0.1:48088/";

        [Fact]
        public async Task SendDeliversEventWithTokenToCollector()
        {
            using (HttpListener collector = new HttpListener())
            {
                collector.Prefixes.Add(CollectorAddress);
                collector.Start();
                Task<string[]> received = Task.Run(() =>
                {
                    HttpListenerContext context = collector.GetContext();
                    using (StreamReader reader = new StreamReader(context.Request.InputStream))
                    {
                        string[] parts = { context.Request.Url.AbsolutePath, context.Request.Headers["Authorization"], reader.ReadToEnd() };
                        context.Response.Close();
                        return parts;
                    }
                });

                new SplunkLogging().sendDataToSplunk();

                Assert.Same(received, await Task.WhenAny(received, Task.Delay(10000)));
                string[] request = await received;
                Assert.Equal("/services/collector/event", request[0]);
                Assert.Equal("Splunk test-token", request[1]);
                Assert.StartsWith("{\"event\":{\"program\":\"QuickBooksToolsHub\"", request[2]);
                Assert.Contains("\"command\":\"SendDeliversEventWithTokenToCollector\"", request[2]);
            }
        }

        [Fact]
        public void RefusedSendIsLoggedNotThrown()
        {
            string logFilePath = Path.Combine(Path.GetTempPath(), "QBToolsHub.log");
            long logLength = File.Exists(logFilePath) ? new FileInfo(logFilePath).Length : 0;

            // Nothing listens at the collector's address during this test
            new SplunkLogging().sendDataToSplunk();

            using (FileStream log = File.OpenRead(logFilePath))
            using (StreamReader reader = new StreamReader(log))
            {
                log.Seek(logLength, SeekOrigin.Begin);
                Assert.Contains("SplunkLogging sendDataToSplunk Sending to Splunk failed", reader.ReadToEnd());
            }
        }
    }
}
