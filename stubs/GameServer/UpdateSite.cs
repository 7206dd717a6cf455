// Stands in for the game's update site (config.txt's UpdateHost), which is not part of this project: a static
// HTTP file server on 127.0.0.1 serving the UpdateSite folder beside the binaries. The client's VersionUpdater
// reads the site's /Version.txt (the same version as the client's: nothing to update) and
// /Update/OTHER/FileList.txt (empty: no file to download); a file named there that the client's own list lacks is
// fetched from /Update/Common (a .unity3d pack from /Update/OTHER).
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace GameServer
{
    public static class UpdateSite
    {
        /// <summary>Serves the UpdateSite folder at the port of config.txt's UpdateHost, when it is a loopback http:// address.</summary>
        public static void Start(string configFolder)
        {
            Uri host = null;
            foreach (string[] line in CSVUtil.SplitCSV(File.ReadAllText(Path.Combine(configFolder, "config.txt"))))
            {
                if (line.Length >= 2 && line[0].Trim() == "UpdateHost")
                    host = new Uri(line[1].Trim());
            }
            if (host == null || host.Scheme != "http" || !host.IsLoopback)
                return;

            string root = Path.Combine(AppContext.BaseDirectory, "UpdateSite");
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + host.Port + "/");
            listener.Start();
            Log.Write("update site on http://127.0.0.1:" + host.Port + "/ serving " + root);
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    string file = Path.Combine(root, context.Request.Url.AbsolutePath.TrimStart('/'));
                    bool found = File.Exists(file);
                    byte[] body = found ? File.ReadAllBytes(file) : new byte[0];
                    context.Response.StatusCode = found ? 200 : 404;
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                    Log.Write("update site: GET " + context.Request.Url.AbsolutePath + " -> " + context.Response.StatusCode);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
