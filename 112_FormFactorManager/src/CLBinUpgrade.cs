using System;
using System.IO;
using System.Linq;
using log4net;
using ServiceManager.UtilityManager;

namespace FormFactorManager
{
    /// <summary>
    /// Sends a BIN table file waiting in the BinUpgrade folder to the terminal in hex pieces, in
    /// the FILEDOWNLOADER form the terminal also sends its logs in; each answer of the
    /// terminal's file downloader asks for the next piece.
    /// </summary>
    public class CLBinUpgrade
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(CLBinUpgrade));
        private const int PieceSize = 1024;
        private static string pendingFile;
        private static long offset;

        private static string Folder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BinUpgrade");

        /// <summary>
        /// Takes the oldest BIN file waiting, if any, to be sent from its start.
        /// </summary>
        public void CheckBinUpgrade()
        {
            try
            {
                pendingFile = Directory.Exists(Folder) ? Directory.GetFiles(Folder, "*.bin").OrderBy(File.GetLastWriteTime).FirstOrDefault() : null;
                offset = 0;
                Log.Info(GlobalVar.gThreadNo(1) + (pendingFile == null ? "No BIN upgrade waiting." : "BIN upgrade waiting: " + Path.GetFileName(pendingFile)));
            }
            catch (Exception ex)
            {
                Log.Error(GlobalVar.gThreadNo(1) + "[CheckBinUpgrade] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// The next piece after the terminal's answer; once the file is sent (or when the terminal
        /// refused a piece) an empty request closes the download.
        /// </summary>
        public string GetRequest(string terminalResponse)
        {
            bool accepted = terminalResponse.Contains("&ResponseCode=00");
            if (pendingFile == null || !File.Exists(pendingFile) || !accepted)
                return Build(string.Empty, 0, string.Empty);
            byte[] content = File.ReadAllBytes(pendingFile);
            int length = (int)Math.Min(PieceSize, content.Length - offset);
            string hex = length > 0 ? BitConverter.ToString(content, (int)offset, length).Replace("-", string.Empty) : string.Empty;
            string request = Build(Path.GetFileName(pendingFile), content.Length, hex);
            offset += Math.Max(length, 0);
            if (offset >= content.Length)
            {
                File.Move(pendingFile, pendingFile + ".done");
                pendingFile = null;
            }
            return request;
        }

        private static string Build(string fileName, long size, string data)
        {
            return "<FILEDOWNLOADER>&FILENAME=" + fileName + "&FILESIZE=" + size + "&FILEDATA=" + data + "</FILEDOWNLOADER>";
        }
    }
}
