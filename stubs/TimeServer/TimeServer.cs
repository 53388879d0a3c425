// Stands in for the network time server the game reads its clock from (TimeUtils reads the Date header of
// TIME_SERVER_URL): a tiny HTTP server on 127.0.0.1, on a free port, whose every answer (200, empty body)
// carries a Date header (RFC 1123, GMT) = this machine's clock + an offset moved by AddHours.
// Use: TimeServer.TimeServerStub.Start() -> base URL; AddHours(h) (the host's `clock H`); Stop().
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace TimeServer
{
	public static class TimeServerStub
	{
		static TcpListener listener;
		static string sUrl;
		static long lOffsetTicks;

		// Starts the server (once) and returns its base URL, e.g. "http://127.0.0.1:40123/".
		public static string Start()
		{
			lock (typeof(TimeServerStub))
			{
				if (listener == null)
				{
					listener = new TcpListener(IPAddress.Loopback, 0);
					listener.Start();
					sUrl = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
					new Thread(Serve) { IsBackground = true }.Start(listener);
				}
				return sUrl;
			}
		}

		// Stops the server and sets the offset back to 0.
		public static void Stop()
		{
			lock (typeof(TimeServerStub))
			{
				if (listener != null)
				{
					listener.Stop();
					listener = null;
				}
				Interlocked.Exchange(ref lOffsetTicks, 0);
			}
		}

		public static void AddHours(double hours)
		{
			Interlocked.Add(ref lOffsetTicks, TimeSpan.FromHours(hours).Ticks);
		}

		static void Serve(object o)
		{
			TcpListener l = (TcpListener)o;
			try
			{
				while (true)
				{
					TcpClient client = l.AcceptTcpClient();
					Task.Run(() => Answer(client));
				}
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		// Reads the request head, then answers and closes.
		static void Answer(TcpClient client)
		{
			try
			{
				using (client)
				using (NetworkStream s = client.GetStream())
				{
					client.ReceiveTimeout = 5000;
					StringBuilder sb = new StringBuilder();
					byte[] buf = new byte[1024];
					int n;
					while (sb.ToString().IndexOf("\r\n\r\n", StringComparison.Ordinal) < 0 && sb.Length < 65536 && (n = s.Read(buf, 0, buf.Length)) > 0)
					{
						sb.Append(Encoding.ASCII.GetString(buf, 0, n));
					}
					string date = DateTime.UtcNow.AddTicks(Interlocked.Read(ref lOffsetTicks)).ToString("r");
					s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nDate: " + date + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
				}
			}
			catch (Exception)
			{
				// a client that went away gets no answer
			}
		}
	}
}
