// Stand-in for the licence server that CustumAuthority.GetData posts to (Authority.cgi). The real
// server is outside code that can't be had here. This one prints each request it receives and
// refuses it: every answer is {"status":"ng"}, whatever codes are sent.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace LicenseServer
{
    public class Program
    {
        public static void Main(string[] args)
        {
            string prefix = 0 < args.Length ? args[0] : "http://127.0.0.1:5080/";
            byte[] reply = Encoding.UTF8.GetBytes("{\"status\":\"ng\"}");

            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                Console.WriteLine("licence server stand-in listening on " + prefix);

                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    string body = "";

                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }

                    Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + body);

                    context.Response.StatusCode = 200;
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                }
            }
        }
    }
}
