// Stand-in for the game's data servers: serves the versions, properties, localization and stage
// data files on 127.0.0.1 over plain HTTP, encoded the way DataDownload expects (gzip, then AES
// for all but versions, then base64). Written from scratch for running the game without its
// real servers.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace DataServer
{
	public class Server
	{
		// path → (file name, encrypted?)
		static readonly Dictionary<string, (string file, bool crypt)> routes = new Dictionary<string, (string, bool)> {
			{ "/gogocat/production/versions.dat", ("versions.json", false) },
			{ "/gogocat/production/properties.dat", ("properties.json", true) },
			{ "/localization.dat", ("localization.json", true) },
			{ "/production/stage_data.dat", ("stage_data.json", true) },
		};

		private readonly string dataDir;
		private readonly string cryptKey;
		private readonly string cryptIv;
		private TcpListener listener;

		public Server (string dataDir = null, string cryptKey = "YOUR_CRYPT_KEY", string cryptIv = "YOUR_CRYPT_IV")
		{
			this.dataDir = dataDir ?? Path.Combine (AppContext.BaseDirectory, "data");
			this.cryptKey = cryptKey;
			this.cryptIv = cryptIv;
		}

		/// <summary> Starts listening; port 0 picks a free port. Returns the port in use. </summary>
		public int Start (int port = 0)
		{
			listener = new TcpListener (IPAddress.Loopback, port);
			listener.Start ();
			var l = listener;
			var thread = new Thread (() => acceptLoop (l)) { IsBackground = true, Name = "DataServer" };
			thread.Start ();
			return ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		public void Stop ()
		{
			listener?.Stop ();
			listener = null;
		}

		private void acceptLoop (TcpListener l)
		{
			try {
				while (true) {
					var client = l.AcceptTcpClient ();
					ThreadPool.QueueUserWorkItem (_ => handle (client));
				}
			} catch (Exception) {
				// listener stopped
			}
		}

		private void handle (TcpClient client)
		{
			try {
				using (client)
				using (var stream = client.GetStream ()) {
					var reader = new StreamReader (stream, Encoding.ASCII);
					string requestLine = reader.ReadLine ();
					if (requestLine == null) {
						return;
					}
					// ヘッダーは読み捨て
					while (!string.IsNullOrEmpty (reader.ReadLine ())) {
					}
					string[] parts = requestLine.Split (' ');
					string method = parts [0];
					string path = parts.Length > 1 ? parts [1] : "/";
					int queryStart = path.IndexOf ('?');
					if (queryStart >= 0) {
						path = path.Substring (0, queryStart);
					}

					// GET と HEAD のみ。それ以外と未知のパスは 404
					routes.TryGetValue (path, out var route);
					bool found = (method == "GET" || method == "HEAD") && route.file != null
						&& File.Exists (Path.Combine (dataDir, route.file));
					Console.WriteLine ("[DataServer] " + method + " " + path + (found ? "" : " (not found)"));
					byte[] body = found
						? Encoding.ASCII.GetBytes (encode (File.ReadAllBytes (Path.Combine (dataDir, route.file)), route.crypt))
						: Encoding.ASCII.GetBytes ("Not Found");
					string head = (found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\n"
						+ "Date: " + DateTime.UtcNow.ToString ("r") + "\r\n"
						+ "Content-Type: text/plain; charset=us-ascii\r\n"
						+ "Content-Length: " + body.Length + "\r\n"
						+ "Connection: close\r\n\r\n";
					byte[] headBytes = Encoding.ASCII.GetBytes (head);
					stream.Write (headBytes, 0, headBytes.Length);
					if (method != "HEAD") {
						stream.Write (body, 0, body.Length);
					}
				}
			} catch (Exception) {
				// client went away
			}
		}

		/// <summary> gzip, then AES-CBC (when crypt), then base64: the reverse of DataDownload. </summary>
		private string encode (byte[] data, bool crypt)
		{
			using (var output = new MemoryStream ()) {
				using (var gzip = new GZipStream (output, CompressionMode.Compress)) {
					gzip.Write (data, 0, data.Length);
				}
				data = output.ToArray ();
			}
			if (crypt) {
				using (var aes = Aes.Create ()) {
					aes.Key = SHA256.HashData (Encoding.UTF8.GetBytes (cryptKey));
					aes.IV = SHA256.HashData (Encoding.UTF8.GetBytes (cryptIv)).AsSpan (0, 16).ToArray ();
					data = aes.EncryptCbc (data, aes.IV, PaddingMode.PKCS7);
				}
			}
			return Convert.ToBase64String (data);
		}
	}
}
