using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace SELVARA.Lib
{
	/// <summary>
	/// The TCP link to a payment terminal: the constructor starts connecting to the address and
	/// port (the caller polls Current_ISP_Connected), Send writes one record, Read returns the next
	/// one. A record is the text followed by RecordTerminator (this project's choice of framing).
	/// </summary>
	public class PrivoZo : IPrivoZo
	{
		public const char RecordTerminator = '\n';

		private readonly string _ipAddress;
		private readonly StringBuilder _received = new StringBuilder();
		private TcpClient _client;
		private Stream _stream;

		public PrivoZo(int port, string ipAddress, bool useSsl)
		{
			PortNumber = port;
			_ipAddress = ipAddress;
			IsSSL = useSsl;
			ConnectTimeout = 10000;
			IsInitialized = true;
			Task.Run(() => Connect());
		}

		public int PortNumber { get; }

		public string Current_ISP_Connected { get; private set; } = "";

		public string Version => "1.0";

		public bool QueryConnStatusOnEachRead { get; set; }

		public int DataAvailable
		{
			get
			{
				lock (_received)
				{
					Fill();
					return _received.Length;
				}
			}
		}

		public bool IsSSL { get; }

		public bool IsInitialized { get; }

		public bool IsConnectDisconnectMode => false;

		public int ConnectTimeout { get; set; }

		public bool Connect()
		{
			try
			{
				var client = new TcpClient();
				if (!client.ConnectAsync(_ipAddress, PortNumber).Wait(ConnectTimeout))
				{
					client.Close();
					return false;
				}
				Stream stream = client.GetStream();
				if (IsSSL)
				{
					var ssl = new SslStream(stream);
					ssl.AuthenticateAsClient(_ipAddress);
					stream = ssl;
				}
				_client = client;
				_stream = stream;
				Current_ISP_Connected = _ipAddress + ":" + PortNumber;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public void Disconnect()
		{
			Current_ISP_Connected = "";
			_stream?.Dispose();
			_client?.Close();
			_stream = null;
			_client = null;
		}

		public bool Send(string outData)
		{
			if (_stream == null) return false;
			try
			{
				var bytes = Encoding.UTF8.GetBytes(outData + RecordTerminator);
				_stream.Write(bytes, 0, bytes.Length);
				_stream.Flush();
				return true;
			}
			catch (IOException)
			{
				return false;
			}
		}

		/// <summary>Returns the next whole record, waiting for the rest of it; "" once the link is closed.</summary>
		public string Read()
		{
			lock (_received)
			{
				while (true)
				{
					var text = _received.ToString();
					var end = text.IndexOf(RecordTerminator);
					if (end >= 0)
					{
						_received.Remove(0, end + 1);
						return text.Substring(0, end).TrimEnd('\r');
					}
					if (_stream == null || !ReadMore())
					{
						return "";
					}
				}
			}
		}

		// Takes what has already arrived without waiting.
		private void Fill()
		{
			while (_client != null && _client.Connected && _client.Available > 0 && ReadMore())
			{
			}
		}

		private bool ReadMore()
		{
			var buffer = new byte[4096];
			var read = _stream.Read(buffer, 0, buffer.Length);
			if (read <= 0) return false;
			_received.Append(Encoding.UTF8.GetString(buffer, 0, read));
			return true;
		}
	}
}
