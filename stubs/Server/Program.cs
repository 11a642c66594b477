// Stand-in server: one small console program that plays, on this machine, the servers the
// program talks to (the account service, the USD/CNY rate service and the exchanges' API).
// Start: mono StandInServer.exe [port]   (default port 18765, localhost only)
using System;
using System.Net;
using System.Text;

namespace StandInServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 18765;
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            Console.WriteLine("stand-in server on http://localhost:" + port + "/");
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                System.Threading.ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        static void Serve(HttpListenerContext ctx)
        {
            try
            {
                // Each service answers the paths it owns and returns false for the others.
                if (!ExchangeService.Handle(ctx) && !AccountService.Handle(ctx))
                    Reply(ctx, 404, "text/plain", "not found");
            }
            catch (Exception ex)
            {
                try { Reply(ctx, 500, "text/plain", ex.Message); } catch { }
            }
        }

        /// <summary>Writes a UTF-8 answer and closes the request.</summary>
        internal static void Reply(HttpListenerContext ctx, int status, string contentType, string body)
        {
            Reply(ctx, status, contentType, Encoding.UTF8.GetBytes(body));
        }

        internal static void Reply(HttpListenerContext ctx, int status, string contentType, byte[] body)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType + (contentType.StartsWith("image") ? "" : "; charset=utf-8");
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.OutputStream.Close();
        }
    }
}
