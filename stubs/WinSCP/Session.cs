// Stand-in for the WinSCP .NET assembly (WinSCPnet.dll with WinSCP.exe), which no registry serves.
// Only the members the SDK calls. SFTP hands on to SSH.NET; SCP and FTP are not offered, so Open
// fails for them as it does when a server refuses the protocol.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Renci.SshNet;

namespace WinSCP
{
    /// <summary>
    /// Session wraps one SSH.NET SftpClient from Open to Dispose. Transfers record each file's
    /// failure in the result instead of throwing, and Check throws the first one.
    /// </summary>
    public enum Protocol { Sftp, Scp, Ftp, Webdav, S3 }

    public enum TransferMode { Binary, Ascii, Automatic }

    public sealed class SessionOptions
    {
        public Protocol Protocol { get; set; }
        public string HostName { get; set; }
        public int PortNumber { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool GiveUpSecurityAndAcceptAnySshHostKey { get; set; }
    }

    public sealed class TransferOptions
    {
        public TransferMode TransferMode { get; set; }
    }

    public class SessionException : Exception
    {
        public SessionException(string message, Exception inner = null) : base(message, inner) { }
    }

    public sealed class RemoteFileInfo
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        public bool IsDirectory { get; set; }
        public long Length { get; set; }
    }

    public sealed class RemoteDirectoryInfo
    {
        public IList<RemoteFileInfo> Files { get; } = new List<RemoteFileInfo>();
    }

    public sealed class TransferEventArgs
    {
        public string FileName { get; set; }
        public string Destination { get; set; }
    }

    public sealed class TransferOperationResult
    {
        public List<TransferEventArgs> Transfers { get; } = new List<TransferEventArgs>();
        public List<SessionException> Failures { get; } = new List<SessionException>();
        public bool IsSuccess => Failures.Count == 0;

        public void Check()
        {
            if (!IsSuccess)
                throw Failures[0];
        }
    }

    public sealed class Session : IDisposable
    {
        private SftpClient client;

        public bool DisableVersionCheck { get; set; }

        public bool Opened => client != null && client.IsConnected;

        /// <summary>
        /// A second Open replaces the client, whereas WinSCP throws InvalidOperationException.
        /// GiveUpSecurityAndAcceptAnySshHostKey is never read, since SSH.NET accepts any host key
        /// unless told otherwise, whereas WinSCP refuses to open without a host key fingerprint or
        /// that flag.
        /// </summary>
        public void Open(SessionOptions options)
        {
            if (options.Protocol != Protocol.Sftp)
                throw new SessionException("Protocol " + options.Protocol + " is not available.");
            try
            {
                client = new SftpClient(options.HostName, options.PortNumber > 0 ? options.PortNumber : 22, options.UserName, options.Password);
                client.Connect();
            }
            catch (Exception ex)
            {
                client?.Dispose();
                client = null;
                throw new SessionException("Connection to " + options.HostName + " failed: " + ex.Message, ex);
            }
        }

        private SftpClient Client => client ?? throw new InvalidOperationException("Session is not opened");

        public RemoteDirectoryInfo ListDirectory(string path)
        {
            var info = new RemoteDirectoryInfo();
            foreach (var file in Client.ListDirectory(path))
                info.Files.Add(new RemoteFileInfo { Name = file.Name, FullName = file.FullName, IsDirectory = file.IsDirectory, Length = file.Length });
            return info;
        }

        public bool FileExists(string path)
        {
            return Client.Exists(path);
        }

        public void CreateDirectory(string path)
        {
            Client.CreateDirectory(path);
        }

        /// <summary>
        /// Downloads one remote file (or the files of a remote directory) into a local directory
        /// or onto a local file path.
        /// </summary>
        public TransferOperationResult GetFiles(string remotePath, string localPath, bool remove = false, TransferOptions options = null)
        {
            var result = new TransferOperationResult();
            // A remote directory yields only its regular files and no subdirectories, whereas
            // WinSCP copies a directory recursively. TransferOptions is ignored, so Ascii mode
            // converts no line endings.
            var sources = Client.Exists(remotePath) && Client.GetAttributes(remotePath).IsDirectory
                ? Client.ListDirectory(remotePath).Where(f => f.IsRegularFile).Select(f => f.FullName).ToList()
                : new List<string> { remotePath };
            foreach (string source in sources)
            {
                string name = source.Substring(source.LastIndexOf('/') + 1);
                string target = Directory.Exists(localPath) || localPath.EndsWith("\\") || localPath.EndsWith("/") ? Path.Combine(localPath, name) : localPath;
                try
                {
                    using (var stream = File.Create(target))
                        Client.DownloadFile(source, stream);
                    if (remove)
                        Client.DeleteFile(source);
                    result.Transfers.Add(new TransferEventArgs { FileName = source, Destination = target });
                }
                catch (Exception ex)
                {
                    result.Failures.Add(new SessionException("Download of " + source + " failed: " + ex.Message, ex));
                }
            }
            return result;
        }

        public TransferOperationResult PutFiles(string localPath, string remotePath, bool remove = false, TransferOptions options = null)
        {
            var result = new TransferOperationResult();
            var sources = Directory.Exists(localPath) ? Directory.GetFiles(localPath).ToList() : new List<string> { localPath };
            foreach (string source in sources)
            {
                string target = remotePath.EndsWith("/") ? remotePath + Path.GetFileName(source) : remotePath;
                try
                {
                    using (var stream = File.OpenRead(source))
                        Client.UploadFile(stream, target, true);
                    if (remove)
                        File.Delete(source);
                    result.Transfers.Add(new TransferEventArgs { FileName = source, Destination = target });
                }
                catch (Exception ex)
                {
                    result.Failures.Add(new SessionException("Upload of " + source + " failed: " + ex.Message, ex));
                }
            }
            return result;
        }

        public void Dispose()
        {
            client?.Dispose();
            client = null;
        }
    }
}
