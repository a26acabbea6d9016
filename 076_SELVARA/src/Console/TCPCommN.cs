using System;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace SELVARA.Console
{
    /// <summary>
    /// One TCP link with its packet handler (TCPCOMMN_DATA or one of its framings). The handler
    /// type list holds key/value pairs ("Packetization", "*INTLEH 0", "SecureMode", "*SEC", ...);
    /// the first word of the packetization names the framing class (TCP_&lt;word&gt;,
    /// TCP_&lt;word&gt;_DATA or TCP_&lt;word&gt;DATA), and the raw stream is used when none matches.
    /// </summary>
    public class TCPCommN
    {
        public TCPCOMMN_DATA PacketHandler;
        public string[] mTCPhandlerType;
        public string Packetization;
        public string[] PacketizationSplit = new string[0];
        public string SecureMode = "";

        public int MODI_HEADER = 0;
        public int MODI_INP_LEN = 0;
        public int MODI_OUT_LEN = 0;
        public int MODI_OFF_LEN = 0;
        public int MODI_ALL_LEN = 0;
        public int MODI_ALL_OFF = 0;
        public int MODI_WAIT_CHAR = 0;
        public int MODI_WAIT_HERALD = 0;
        public int MODI_EVEN_PARITY = 0;

        protected bool mUseSSL;
        private readonly TextBoxBase mTraceBox;

        public TCPCommN()
        {
        }

        public TCPCommN(TextBoxBase TcpData)
        {
            mTraceBox = TcpData;
        }

        /// <summary>
        /// Calls the remote and hooks the packet handler that the handler type names.
        /// </summary>
        public virtual bool connectSocket(string ipAddr, string port, string[] TCPhandlerType, bool fUseSSL)
        {
            var client = new TcpClient();
            client.Connect(ipAddr, BaseRout.atoi(port, 0));
            return AttachSocket(client.Client, TCPhandlerType, fUseSSL);
        }

        protected bool AttachSocket(Socket socket, string[] TCPhandlerType, bool fUseSSL)
        {
            mUseSSL = fUseSSL;
            mTCPhandlerType = TCPhandlerType ?? new string[0];
            for (int i = 0; i + 1 < mTCPhandlerType.Length; i += 2)
            {
                switch (mTCPhandlerType[i].ToUpper())
                {
                    case "PACKETIZATION":
                        Packetization = mTCPhandlerType[i + 1];
                        PacketizationSplit = Packetization.Split(' ');
                        break;
                    case "SECUREMODE":
                        SecureMode = mTCPhandlerType[i + 1];
                        break;
                }
            }

            PacketHandler = CreatePacketHandler(PacketizationSplit.Length > 0 ? PacketizationSplit[0] : "");
            PacketHandler.Create(this, socket, mTCPhandlerType);
            PacketHandler.SetParms();
            return socket.Connected;
        }

        /// <summary>
        /// The framing class that the first word of the packetization names.
        /// </summary>
        public static TCPCOMMN_DATA CreatePacketHandler(string packetWord)
        {
            string word = BaseRout.DefaultValue(packetWord).TrimStart('*').ToUpper();
            if (word.Length > 0)
            {
                foreach (string name in new[] { "TCP_" + word, "TCP_" + word + "_DATA", "TCP_" + word + "DATA" })
                {
                    Type type = typeof(TCPCOMMN_DATA).GetNestedType(name);
                    if (type != null)
                        return (TCPCOMMN_DATA)Activator.CreateInstance(type);
                }
            }
            return new TCPCOMMN_DATA();
        }

        public virtual void Close()
        {
            if (PacketHandler == null)
                return;
            if (PacketHandler.sHnd != null)
                PacketHandler.sHnd.Close();
            PacketHandler.Abort();
        }

        public virtual void DisConnect()
        {
            Close();
        }

        public virtual bool isConnected()
        {
            return PacketHandler != null && PacketHandler.isConnected();
        }

        /// <summary>
        /// Takes new handler options on the live link.
        /// </summary>
        public virtual void ReAttach(string[] updFields)
        {
            if (PacketHandler != null && PacketHandler.sHnd != null)
                AttachSocket(PacketHandler.sHnd, updFields, mUseSSL);
        }

        public virtual bool SSLEnabled
        {
            get { return mUseSSL; }
        }

        public void Log(string msg)
        {
            if (mTraceBox != null && mTraceBox.IsHandleCreated)
                mTraceBox.BeginInvoke(new Action(() => mTraceBox.AppendText(msg + Environment.NewLine)));
            BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, "TCPCOM", msg);
        }

        /// <summary>
        /// The "*SEC" secure mode ciphers packets with the RTS encryption routines, which are not in
        /// the sources; a link set to it fails instead of sending clear data.
        /// </summary>
        public byte[] SELVARA_encode(int len, byte[] key, byte[] data, int offset)
        {
            return BaseRout.SELVARA_encode(len, key, data, offset);
        }

        public void SELVARA_decode(int len, byte[] key, byte[] data)
        {
            throw new NotSupportedException("SecureMode *SEC needs the RTS encryption routines");
        }

        private static Encoding Ebcdic
        {
            get { return Encoding.GetEncoding(37); }
        }

        public void ConvertToEBC(byte[] data)
        {
            byte[] converted = Ebcdic.GetBytes(BaseRout.GetString(data));
            Array.Copy(converted, data, Math.Min(converted.Length, data.Length));
        }

        public void ConvertFromEBC(byte[] data)
        {
            byte[] converted = BaseRout.GetBytes(Ebcdic.GetString(data));
            Array.Copy(converted, data, Math.Min(converted.Length, data.Length));
        }

        /// <summary>
        /// Sets the high bit of each byte so that it holds an even number of one bits.
        /// </summary>
        public void ConvertToEvenParity(byte[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                int bits = 0;
                for (int b = data[i] & 0x7f; b != 0; b >>= 1)
                    bits += b & 1;
                data[i] = (byte)((data[i] & 0x7f) | ((bits & 1) << 7));
            }
        }

        public void ConvertFromEvenParity(byte[] data)
        {
            if (data == null)
                return;
            for (int i = 0; i < data.Length; i++)
                data[i] &= 0x7f;
        }
    }
}
