// Stand-in for the game's server: an HTTP listener on 127.0.0.1 answering GET /BIO/GetServerTime
// with the machine's current local date and time.
using System;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace GameServer {
	public static class Server {
		private static HttpListener listener;

		public static void Start(int port) {
			Stop();
			HttpListener started = new HttpListener();
			started.Prefixes.Add("http://127.0.0.1:" + port + "/");
			started.Start();
			listener = started;
			Task.Run(() => Serve(started));
		}

		public static void Stop() {
			if (listener != null) {
				listener.Close();
				listener = null;
			}
		}

		private static void Serve(HttpListener served) {
			while (served.IsListening) {
				HttpListenerContext context;
				try {
					context = served.GetContext();
				}
				catch (Exception) {
					// Stop closed the listener.
					return;
				}
				try {
					Answer(context);
				}
				catch (Exception) {
					// The client went away; keep serving.
				}
			}
		}

		private static void Answer(HttpListenerContext context) {
			HttpListenerResponse response = context.Response;
			if (context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath == "/BIO/GetServerTime") {
				byte[] body = Encoding.UTF8.GetBytes(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
				response.StatusCode = 200;
				response.ContentType = "text/plain; charset=utf-8";
				response.ContentLength64 = body.Length;
				response.OutputStream.Write(body, 0, body.Length);
			}
			else {
				response.StatusCode = 404;
			}
			response.Close();
		}
	}
}
