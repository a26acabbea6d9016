using System.Net.Sockets;
using System.Threading;
using SELVARA.Console;

namespace SELVARA.Collection
{
    /// <summary>
    /// The packet handler of a TCPCommNv2 link: it frames the stream with the TCPCOMMN_DATA
    /// framing that the link's packetization names, and tells its listeners, with the link as the
    /// source, when the link is up (OnConnectHandler) and when data has come in or the link has
    /// dropped (OnDataHandler).
    /// </summary>
    public class TCPCOMMNV2_DATA
    {
        public delegate bool DataHandler(object source);
        public event DataHandler OnDataHandler;
        public event DataHandler OnConnectHandler;

        private readonly TCPCommNv2 mOwner;
        private readonly TCPCOMMN_DATA mFramer;
        private Thread mWatcher;

        public TCPCOMMNV2_DATA(TCPCommNv2 owner, TCPCOMMN_DATA framer)
        {
            mOwner = owner;
            mFramer = framer;
        }

        public Socket sHnd
        {
            get { return mFramer.sHnd; }
        }

        /// <summary>
        /// Starts reading the link, reports it connected and watches it for data and for its end.
        /// </summary>
        public bool Connected()
        {
            bool up = mFramer.Connected();
            var handler = OnConnectHandler;
            if (handler != null)
                handler(mOwner);
            if (mWatcher == null)
                mWatcher = BaseRout.LaunchNewThread("TcpWatch", Watch);
            return up;
        }

        private void Watch()
        {
            int notifiedRead = -1, notifiedWrite = -1;
            while (true)
            {
                bool up = mFramer.isConnected();
                int read = mFramer.nxRead, write = mFramer.nxWrite;
                var handler = OnDataHandler;
                if (handler != null && write != read && (read != notifiedRead || write != notifiedWrite))
                {
                    notifiedRead = read;
                    notifiedWrite = write;
                    handler(mOwner);
                }
                if (!up)
                {
                    handler = OnDataHandler;
                    if (handler != null)
                        handler(mOwner);
                    mOwner.RaiseDisConnect();
                    return;
                }
                BaseRout.ProcessMessageAndSleep(20);
            }
        }

        public int Count()
        {
            return mFramer.Count();
        }

        public byte[] ReadBytes()
        {
            return mFramer.ReadBytes();
        }

        public string ReadPacket()
        {
            return mFramer.ReadPacket();
        }

        public bool SendPacket(byte[] sData)
        {
            return mFramer.SendPacket(sData);
        }

        public bool SendPacket(string sData)
        {
            return mFramer.SendPacket(sData);
        }
    }
}
