// Stand-in for the game's news server: serves the news files and their images over HTTP on this
// machine, from the files/ folder beside it (the paths the game asks for, under the news host).
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace NewsServer
{
    public class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string root;

        public Server(int port, string root)
        {
            this.root = root;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try { c = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                string path = Path.GetFullPath(Path.Combine(root, c.Request.Url.AbsolutePath.TrimStart('/')));
                if (path.StartsWith(Path.GetFullPath(root)) && File.Exists(path))
                {
                    byte[] body = File.ReadAllBytes(path);
                    c.Response.ContentType = path.EndsWith(".png") ? "image/png" : "text/plain; charset=utf-8";
                    c.Response.OutputStream.Write(body, 0, body.Length);
                }
                else c.Response.StatusCode = 404;
                c.Response.Close();
            }
        }

        public void Dispose() { listener.Close(); }

        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
            using (new Server(port, Path.Combine(AppContext.BaseDirectory, "files")))
            {
                Console.WriteLine("news server on http://127.0.0.1:" + port + "/ (Enter stops it)");
                Console.ReadLine();
            }
            return 0;
        }
    }
}
