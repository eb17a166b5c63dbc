// Stand-in for the game's web endpoint (not the real server). On the real server a page takes ConnectToMySQL's
// requests into a database; that server is not rebuilt. This one listens on loopback, answers the address check
// (a GET), and keeps, prints and answers each form that is POSTed to it (unitySecurityCode, unityFunction and the
// data fields).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

public class WebEndpoint : IDisposable {
    readonly HttpListener listener = new HttpListener();
    readonly List<List<KeyValuePair<string, string>>> forms = new List<List<KeyValuePair<string, string>>>();

    public string url { get; }
    /// <summary>How many address checks (GETs) it has answered.</summary>
    public int checks;

    /// <summary>Listens on 127.0.0.1 at the port given, or at a free one when it is 0.</summary>
    public WebEndpoint(int port = 0) {
        if (port == 0) {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(url);
        listener.Start();
        Task.Run(Serve);
    }

    /// <summary>The forms received so far, each as its fields in order.</summary>
    public List<List<KeyValuePair<string, string>>> Forms() {
        lock (forms) {
            return new List<List<KeyValuePair<string, string>>>(forms);
        }
    }

    async Task Serve() {
        while (listener.IsListening) {
            HttpListenerContext context;
            try {
                context = await listener.GetContextAsync();
            } catch (Exception) {
                return;
            }
            string answer = "OK";
            if (context.Request.HttpMethod == "GET") {
                Interlocked.Increment(ref checks);
            } else {
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();
                foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
                    string[] parts = pair.Split('=', 2);
                    form.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(parts[0]), parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : string.Empty));
                }
                lock (forms) {
                    forms.Add(form);
                }
                Console.WriteLine("Endpoint received a form of " + form.Count + " fields: " + string.Join(", ", form.ConvertAll(f => f.Key + "=" + f.Value)));
                answer = "Received " + form.Count + " fields";
            }
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(answer);
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    public void Dispose() {
        listener.Close();
    }
}
