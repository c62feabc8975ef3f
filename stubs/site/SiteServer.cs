// STAND-IN: the web site the program reads (the board page with the area list, the quest pages
// and the images), which cannot be reached from here. A small HTTP server on 127.0.0.1 only,
// reached as the http_proxy of the program: a request in proxy form
// (GET http://host/path?query HTTP/1.1) is answered with the file under www/ at that path.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class SiteServer
{
	readonly TcpListener listener;
	readonly string root;

	public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

	/// <summary>Starts serving root on 127.0.0.1:port (0 picks a free port).</summary>
	public SiteServer(string root, int port)
	{
		this.root = root;
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		new Thread(Accept) { IsBackground = true }.Start();
	}

	static void Main(string[] args)
	{
		var server = new SiteServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "www"), args.Length > 0 ? int.Parse(args[0]) : 0);
		Console.WriteLine("site listening on 127.0.0.1:" + server.Port);
		Thread.Sleep(Timeout.Infinite);
	}

	void Accept()
	{
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			ThreadPool.QueueUserWorkItem(_ => Answer(client));
		}
	}

	void Answer(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			var reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }

			string status = "404 Not Found", type = "text/plain";
			byte[] body = Encoding.ASCII.GetBytes("not found");
			if (request.Length == 3 && request[0] == "GET")
			{
				string path = request[1];
				Uri uri;
				if (Uri.TryCreate(path, UriKind.Absolute, out uri))
					path = uri.AbsolutePath;
				path = Uri.UnescapeDataString(path.Split('?')[0]).TrimStart('/');
				string file = Path.GetFullPath(Path.Combine(root, path));
				if (file.StartsWith(Path.GetFullPath(root)) && File.Exists(file))
				{
					status = "200 OK";
					type = TypeOf(file);
					body = File.ReadAllBytes(file);
				}
			}
			Console.WriteLine(client.Client.RemoteEndPoint + " " + string.Join(" ", request) + " -> " + status);

			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head, 0, head.Length);
			stream.Write(body, 0, body.Length);
		}
	}

	static string TypeOf(string file)
	{
		switch (Path.GetExtension(file).ToLowerInvariant())
		{
			case ".png": return "image/png";
			case ".jpg": return "image/jpeg";
			default: return "text/html; charset=utf-8";
		}
	}
}
