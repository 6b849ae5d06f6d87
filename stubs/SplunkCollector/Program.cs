// Stand-in for the Splunk HTTP Event Collector, a server that can't be had here. It takes the
// events that SplunkLogging posts, appends each body as a line to a file and prints it.
// Usage: SplunkCollector.exe <token> [address, default http://localhost:8088/] [file, default events.log]
using System;
using System.IO;
using System.Net;
using System.Text;

namespace SplunkCollector
{
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Usage: SplunkCollector.exe <token> [address] [file]");
                return 1;
            }

            string token = args[0];
            string address = args.Length > 1 ? args[1] : "http://localhost:8088/";
            string eventFile = args.Length > 2 ? args[2] : "events.log";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            Console.WriteLine("Collecting events at {0}services/collector/event into {1}", address, eventFile);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                HttpListenerRequest request = context.Request;
                string answer;
                if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/services/collector/event")
                {
                    context.Response.StatusCode = 404;
                    answer = "{\"text\":\"The requested URL was not found on this server.\",\"code\":404}";
                }
                else if (request.Headers["Authorization"] != "Splunk " + token)
                {
                    context.Response.StatusCode = 401;
                    answer = "{\"text\":\"Invalid token\",\"code\":4}";
                }
                else
                {
                    using (StreamReader reader = new StreamReader(request.InputStream, request.ContentEncoding))
                    {
                        string body = reader.ReadToEnd();
                        File.AppendAllText(eventFile, body + Environment.NewLine);
                        Console.WriteLine(body);
                    }
                    answer = "{\"text\":\"Success\",\"code\":0}";
                }

                byte[] answerBytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(answerBytes, 0, answerBytes.Length);
                context.Response.Close();
            }
        }
    }
}
