// Stand-in for the SVS gift card host (an outside server) that Syrator.Gift.Svs reaches over TLS
// on a TCP socket: it reads the length-prefixed binary messages (ASCII message type, 64-bit
// bit map, BCD and fixed-width fields), runs balance inquiries (100), redemptions (200) and
// merchandise returns (200 with processing code 220000, which put the amount back on the card)
// against a CardLedger and answers with the amount, the remaining balance, the trace number and
// the response code (01 approval, 02 inactive card, 03 a card number failing its check digit, 05
// insufficient funds). Requests for another merchant number are answered "invalid merchant".
using System;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using System.Threading;

namespace Stubs.CardHosts
{
    public class SvsHost : IDisposable
    {
        private const long Extended = unchecked((long)0x8000000000000000), Pan = 0x4000000000000000, Processing = 0x2000000000000000,
            Amount = 0x1000000000000000, Remaining = 0x0800000000000000, Stan = 0x0040000000000000, Time = 0x0010000000000000,
            Date = 0x0008000000000000, Merchant = 0x0000000100000000, Track2 = 0x0000000020000000, ResponseCode = 0x0000000004000000,
            ServiceFlags = 0x0000000001000000, Invoice = 0x0000000000800000, Division = 0x0000000000400000, Track1 = 0x0000000000080000,
            TerminalTransaction = 0x0000000000010000, Currency = 0x0000000000008000, Pin = 0x0000000000001000;

        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly ulong _merchantNumber;

        public SvsHost(ulong merchantNumber)
        {
            _merchantNumber = merchantNumber;
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public CardLedger Ledger { get; } = new CardLedger();

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }

                new Thread(() => Answer(client)) { IsBackground = true }.Start();
            }
        }

        private void Answer(TcpClient client)
        {
            using (client)
            using (var tls = new SslStream(client.GetStream()))
            {
                try
                {
                    tls.AuthenticateAsServer(LoopbackTls.Certificate, false, SslProtocols.Tls12, false);
                    while (true)
                    {
                        var header = ReadExactly(tls, 2);
                        var message = ReadExactly(tls, (header[0] << 8 | header[1]) - 2);
                        var reply = Process(new Reader(message));
                        tls.Write(reply, 0, reply.Length);
                        tls.Flush();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private byte[] Process(Reader request)
        {
            var type = int.Parse(request.Ascii(4));
            var bitmap = request.Int64();
            if ((bitmap & Extended) != 0)
                request.Int64();
            string card = null;
            ulong amount = 0, stan = 0, merchant = 0;
            var processing = "000000";
            if ((bitmap & Pan) != 0) card = request.Variable1();
            if ((bitmap & Processing) != 0) processing = request.Bcd(6);
            if ((bitmap & Amount) != 0) amount = ulong.Parse(request.Bcd(12));
            if ((bitmap & Stan) != 0) stan = ulong.Parse(request.Bcd(6));
            if ((bitmap & Time) != 0) request.Bcd(6);
            if ((bitmap & Date) != 0) request.Bcd(4);
            if ((bitmap & Merchant) != 0) merchant = ulong.Parse(request.Variable1());
            if ((bitmap & Track2) != 0) card = card ?? request.Variable1().Split('=')[0];

            ulong granted = 0;
            byte code;
            var balance = card == null ? null : Ledger.GetAvailable(card);
            if (merchant != _merchantNumber)
                code = 3;
            else if (!CardLedger.PassesLuhn(card))
                code = 3;
            else if (balance == null)
                code = 2;
            else if (type == 100)
                code = 1;
            else if (type == 200 && processing == "220000")
            {
                granted = amount;
                balance = Ledger.Load(card, amount / 100m);
                code = 1;
            }
            else if (type == 200)
            {
                var authorization = Ledger.Authorize(card, null, amount / 100m, out _);
                code = authorization == null ? (byte)5 : (byte)1;
                granted = authorization == null ? 0 : (ulong)(authorization.Amount * 100);
                balance = Ledger.GetAvailable(card);
            }
            else
                code = 4;

            var bytes = new System.Collections.Generic.List<byte>(Encoding.ASCII.GetBytes((type + 10).ToString("D4")));
            var replyMap = Amount | Remaining | Stan | ResponseCode;
            var map = BitConverter.GetBytes(replyMap);
            Array.Reverse(map);
            bytes.AddRange(map);
            bytes.AddRange(ToBcd(granted.ToString("D12")));
            bytes.AddRange(ToBcd(((ulong)((balance ?? 0) * 100)).ToString("D12")));
            bytes.AddRange(ToBcd(stan.ToString("D6")));
            bytes.AddRange(Encoding.ASCII.GetBytes(code.ToString("D2")));
            var length = bytes.Count + 2;
            bytes.InsertRange(0, new[] { (byte)(length >> 8), (byte)length });
            return bytes.ToArray();
        }

        private static byte[] ToBcd(string digits)
        {
            var result = new byte[digits.Length / 2];
            for (var i = 0; i < result.Length; i++)
                result[i] = (byte)((digits[i * 2] - '0') << 4 | (digits[i * 2 + 1] - '0'));
            return result;
        }

        private static byte[] ReadExactly(SslStream stream, int count)
        {
            var buffer = new byte[count];
            for (var read = 0; read < count;)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n == 0)
                    throw new System.IO.EndOfStreamException();
                read += n;
            }
            return buffer;
        }

        private class Reader
        {
            private readonly byte[] _data;
            private int _position;

            public Reader(byte[] data) => _data = data;

            public string Ascii(int length)
            {
                var value = Encoding.ASCII.GetString(_data, _position, length);
                _position += length;
                return value;
            }

            public long Int64()
            {
                var bytes = new byte[8];
                Array.Copy(_data, _position, bytes, 0, 8);
                Array.Reverse(bytes);
                _position += 8;
                return BitConverter.ToInt64(bytes, 0);
            }

            /// <summary>
            /// Packed decimal digits, two to a byte; 0xD stands for '='.
            /// </summary>
            public string Bcd(int digits)
            {
                var text = new StringBuilder();
                for (var i = 0; i < (digits + 1) / 2; i++)
                {
                    var value = _data[_position++];
                    foreach (var nibble in new[] { value >> 4, value & 0xf })
                        text.Append(nibble == 0xd ? '=' : (char)('0' + nibble));
                }
                return text.ToString();
            }

            /// <summary>
            /// A one-byte digit count, then the digits (padded on the left to an even count).
            /// </summary>
            public string Variable1()
            {
                var length = _data[_position++];
                var digits = Bcd(length);
                return digits.Substring(digits.Length - length);
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
