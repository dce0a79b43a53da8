// Stand-in for the product-registration server that CWebClient talks to, on a loopback port:
//   POST /ap_register/{type}_check/   form field b = the serial in URL-safe Base64: "y" when the
//                                     serial is registered for that type, else "n".
//   GET  /ap_register/{type}/{serial}?b={date}&s=Liveupdate: registers the serial for the type.
// Records are kept in memory. Run: RegisterServer.exe PORT
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace RegisterServer
{
    public class C_RegisterServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly HashSet<string> registered = new HashSet<string>();

        public static void Main(string[] args)
        {
            C_RegisterServer server = new C_RegisterServer();
            server.Start(int.Parse(args[0]));
            Console.WriteLine("Registration server on http://127.0.0.1:" + args[0] + "/, Enter stops it.");
            Console.ReadLine();
            server.Stop();
        }

        public void Start(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public void Stop()
        {
            listener.Close();
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return; //stopped
            }
            string answer = Answer(context.Request);
            context.Response.StatusCode = answer == null ? 404 : 200;
            byte[] body = Encoding.UTF8.GetBytes(answer ?? "");
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private string Answer(HttpListenerRequest request)
        {
            string[] parts = request.Url.AbsolutePath.Trim('/').Split('/');
            if (parts.Length < 2 || parts[0] != "ap_register")
                return null;
            lock (registered)
            {
                if (parts.Length == 2 && parts[1].EndsWith("_check") && request.HttpMethod == "POST")
                {
                    string type = parts[1].Substring(0, parts[1].Length - "_check".Length);
                    string serial = Serial_From_Form(new StreamReader(request.InputStream).ReadToEnd());
                    return serial != null && registered.Contains(type + "/" + serial) ? "y" : "n";
                }
                if (parts.Length == 3 && request.HttpMethod == "GET")
                {
                    registered.Add(parts[1] + "/" + WebUtility.UrlDecode(parts[2]));
                    return "OK";
                }
            }
            return null;
        }

        /// <summary>
        /// The serial in form field b, decoded from unpadded URL-safe Base64; null without one.
        /// </summary>
        private static string Serial_From_Form(string form)
        {
            foreach (string field in form.Split('&'))
            {
                if (!field.StartsWith("b="))
                    continue;
                string base64 = WebUtility.UrlDecode(field.Substring(2)).Replace('-', '+').Replace('_', '/');
                base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
                return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
            }
            return null;
        }
    }
}
