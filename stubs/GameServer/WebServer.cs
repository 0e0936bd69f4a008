// Stand-in for the game's web servers: the maintenance page, the start-up banner list and its images,
// the notice board, and the login captcha image, served over plain HTTP on loopback from the state's "web" part.
// The client's stand-in WWW routes the code's web addresses here (setting WEB_SERVER_ADDR=host:port);
// requests are told apart by path, as the code's addresses all have different paths.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Xml.Linq;

namespace StandInServer
{
	// seed.json "web".
	public class WebState
	{
		// The maintenance page, {flag, message}; null when there is no maintenance (the page is missing).
		public Dictionary<string, object> Maintenance { get; set; }
		// The banner list, entries as the client reads them (bannerType, bannerImg, bannerAndroidLink,
		// bannerIOSLink, active).
		public List<Dictionary<string, string>> Banners { get; set; }
		// The notice board's articles (category, title, url); null when the board is down (the page is missing).
		public List<Dictionary<string, string>> Notices { get; set; }
	}

	public partial class GameServerState
	{
		public WebState Web { get; set; }
	}

	public partial class WebServer
	{
		private const string MAINTENANCE_PATH = "/m_game_status.htm";
		private const string BANNER_LIST_PATH = "/api/app/banner/front";
		private const string CAPTCHA_PATH = "/captcha/request";
		private const string NOTICE_PATH = "/api/app/board/mainNoticeList";

		private GameServerState m_State;
		private HttpListener m_Listener;

		public WebServer(GameServerState state)
		{
			m_State = state;
		}

		// Listens on a free loopback port and returns "127.0.0.1:port".
		public string Start()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int nPort = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();

			m_Listener = new HttpListener();
			m_Listener.Prefixes.Add("http://127.0.0.1:" + nPort + "/");
			m_Listener.Start();

			Thread thread = new Thread(ServeLoop);
			thread.IsBackground = true;
			thread.Start();
			return "127.0.0.1:" + nPort;
		}

		public void Stop()
		{
			m_Listener.Close();
		}

		private void ServeLoop()
		{
			try
			{
				while (true)
				{
					HttpListenerContext context = m_Listener.GetContext();
					Serve(context.Request, context.Response);
				}
			}
			catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
			{
				// Stopped.
			}
		}

		private void Serve(HttpListenerRequest request, HttpListenerResponse response)
		{
			byte[] body = null;
			string strType = "application/json";
			string strPath = request.Url.AbsolutePath;
			lock (m_State)
			{
				if (strPath == MAINTENANCE_PATH && m_State.Web.Maintenance != null)
				{
					body = JsonSerializer.SerializeToUtf8Bytes(m_State.Web.Maintenance);
				}
				else if (strPath == BANNER_LIST_PATH)
				{
					body = JsonSerializer.SerializeToUtf8Bytes(m_State.Web.Banners);
				}
				else if (strPath == NOTICE_PATH && m_State.Web.Notices != null)
				{
					body = NoticeBoard(m_State.Web.Notices);
					strType = "text/xml";
				}
				else if (strPath == CAPTCHA_PATH && m_State.Captchas.ContainsKey(request.QueryString["key"] ?? ""))
				{
					body = BlankPng(200, 60);
					strType = "image/png";
				}
				else if (strPath.StartsWith(GATEWAY_PATH))
				{
					body = Gateway(strPath, request.Headers["Authorization"]);
				}
				else if (m_State.Web.Banners.Exists(b => b.ContainsKey("bannerImg") && new Uri(b["bannerImg"]).AbsolutePath == strPath))
				{
					body = BlankPng(720, 1084);
					strType = "image/png";
				}
			}

			try
			{
				if (body == null)
				{
					response.StatusCode = 404;
				}
				else
				{
					response.ContentType = strType;
					response.OutputStream.Write(body, 0, body.Length);
				}
				response.Close();
			}
			catch (Exception e) when (e is HttpListenerException || e is IOException)
			{
				// The client went away (a timed-out WWW is disposed).
			}
		}

		// The board as XML, titles URL-escaped as the client unescapes them.
		private static byte[] NoticeBoard(List<Dictionary<string, string>> notices)
		{
			XElement articles = new XElement("articles");
			foreach (Dictionary<string, string> notice in notices)
				articles.Add(new XElement("article", new XElement("category", notice["category"]),
					new XElement("title", Uri.EscapeDataString(notice["title"])), new XElement("url", notice["url"])));
			return Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + new XElement("board", new XElement("success", 1), articles));
		}

		// A white greyscale PNG of that size.
		private static byte[] BlankPng(int nWidth, int nHeight)
		{
			MemoryStream raw = new MemoryStream();
			for (int y = 0; y < nHeight; y++)
			{
				raw.WriteByte(0);	// filter: none
				for (int x = 0; x < nWidth; x++)
					raw.WriteByte(255);
			}
			MemoryStream zipped = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(zipped, CompressionLevel.Optimal, true))
				raw.WriteTo(zlib);

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A });
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)nWidth);
			BigEndian(header, 4, (uint)nHeight);
			header[8] = 8;	// bit depth; colour type 0 (grey), then compression, filter, interlace 0
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", zipped.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void Chunk(Stream png, string strType, byte[] data)
		{
			byte[] typeAndData = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(strType).CopyTo(typeAndData, 0);
			data.CopyTo(typeAndData, 4);
			byte[] number = new byte[4];
			BigEndian(number, 0, (uint)data.Length);
			png.Write(number);
			png.Write(typeAndData);
			BigEndian(number, 0, Crc32(typeAndData));
			png.Write(number);
		}

		private static uint Crc32(byte[] bytes)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in bytes)
			{
				crc ^= b;
				for (int i = 0; i < 8; i++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return ~crc;
		}

		private static void BigEndian(byte[] buffer, int nOffset, uint value)
		{
			buffer[nOffset] = (byte)(value >> 24);
			buffer[nOffset + 1] = (byte)(value >> 16);
			buffer[nOffset + 2] = (byte)(value >> 8);
			buffer[nOffset + 3] = (byte)value;
		}
	}
}
