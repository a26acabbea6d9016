// Stand-in for the iConnectEFT library (a PIN-pad vendor's file-transfer library), which no
// registry serves. Only the members the SDK calls. No PIN pad is attached here: a serial connect
// never reports a connection, so no file is written.
using System.IO;
using RBA_SDK;

namespace iConnectEFT_CS
{
    public interface IConnectHandlers
    {
        void ConnectedCallBack();
        void DisconnectedCallBack();
    }

    public class FileProcess
    {
        public const int DEFAULT_TIMEOUT_FOR_LAST_RESPONSE_SEC = 30;

        public interface IProgress
        {
            bool StartFileWrite();
            bool ProgressFileWrite(int nbrBytesSent);
            bool FinishedFileWrite(int nbrBytesSent);
        }

        public interface IReadDelegate
        {
            bool StartFileRead(string fileName);
            bool FileRead(string fileName, File.ReadResult result);
            bool FinishedFileRead(string fileName);
        }

        public void SetChunkDataMaxSize(int size) { }

        public bool Write(Stream data, string deviceFileName, File.EncodingFormat format, File.FastDownload fastDownload, File.UnpackFlag unpack, object reserved, int timeoutSeconds, IProgress progress) => false;
    }

    /// <summary>The device SDK instance behind the file transfers.</summary>
    public class RbaSdkInstance
    {
        public SETTINGS_COMM_TIMEOUTS GetCommTimeouts() => RBA_API.GetCommTimeouts();
        public void SetCommTimeouts(SETTINGS_COMM_TIMEOUTS value) => RBA_API.SetCommTimeouts(value);
        public ERROR_ID ProcessMessage(MESSAGE_ID message) => RBA_API.ProcessMessage(message);
    }

    public class iConnectEFT
    {
        private readonly RbaSdkInstance sdk = new RbaSdkInstance();
        private readonly FileProcess file = new FileProcess();

        public iConnectEFT(string name) { }

        public RbaSdkInstance GetRbaSdkInstance() => sdk;
        public FileProcess File() => file;
        public void ConnectSerial(string port, IConnectHandlers handlers, bool inMemory) { }
        public void Disconnect() { }
        public void Dispose() { }
    }
}

namespace iConnectEFT_CS.File
{
    public enum EncodingFormat { ENCODING_PLAIN_TEXT, ENCODING_BASE64 }
    public enum FastDownload { FAST_DOWNLOAD_OFF, FAST_DOWNLOAD_ON }
    public enum UnpackFlag { NO_UNPACK, UNPACK }

    public class ReadResult
    {
        public byte[] Data { get; set; }
    }
}
