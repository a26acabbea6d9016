/*
 * Loads typed settings through a supplied delegate and keeps them current by watching the settings
 * file for writes. On a change, it waits until the file can be opened exclusively and skips the
 * reload if the last write time equals the one last applied. Otherwise it reloads, stores the new
 * settings and write time, and raises SettingsChanged. Readers get the most recently loaded
 * object, and a failed reload keeps the previous one.
 */
using System;
using System.IO;
using Microsoft.Extensions.Logging;

namespace Pos.Windows.Service
{
   public abstract class PosClientSettingsProvider<T> : IPosClientSettingsProvider where T : PosClientSettings
   {
      private T _currentSettings;
      private bool _disposed;

      private readonly string _fileName;
      private readonly FileSystemWatcher _fileSystemWatcher;
      private DateTime _lastWriteTimeUtc;
      private readonly Func<T> _loadSettingsDelegate;
      private readonly ILogger _logger;

      public event EventHandler<EventArgs> SettingsChanged;

      protected PosClientSettingsProvider(string fileName, ILogger logger, Func<T> loadSettingsDelegate)
      {
         if (string.IsNullOrWhiteSpace(fileName))
         {
            // Rejects null, empty and whitespace names before any file access.
            throw new ArgumentException($"Invalid '{fileName}' value.");
         }

         _fileName = fileName;
         _logger = logger ?? throw new ArgumentNullException(nameof(logger));
         _loadSettingsDelegate = loadSettingsDelegate ?? throw new ArgumentNullException(nameof(loadSettingsDelegate));

         // The first load runs in the constructor, so exceptions from the delegate reach the
         // caller; later reloads are caught and logged.
         _currentSettings = LoadSettings();
         // Baseline write time, compared on each change event so that several events for one write
         // lead to only one reload.
         _lastWriteTimeUtc = new FileInfo(_fileName).LastWriteTimeUtc;

         _fileSystemWatcher = new FileSystemWatcher(Path.GetDirectoryName(_fileName), Path.GetFileName(_fileName))
         {
            EnableRaisingEvents = true,
            IncludeSubdirectories = false,
            NotifyFilter = NotifyFilters.LastWrite
         };
         _fileSystemWatcher.Changed += OnSettingsFileChanged;
      }

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      protected void Dispose(bool disposing)
      {
         if (_disposed)
         {
            return;
         }

         // The watcher is released only on explicit disposal; the flag turns repeated Dispose
         // calls into no-ops.
         if (disposing)
         {
            _fileSystemWatcher.Changed -= OnSettingsFileChanged;
            _fileSystemWatcher.Dispose();
         }

         _disposed = true;
      }

      public T GetSettings()
      {
         return _currentSettings;
      }

      PosClientSettings IPosClientSettingsProvider.GetSettings()
      {
         return GetSettings();
      }

      private bool IsFileInUse()
      {
         try
         {
            // Opening with FileShare.None fails while any other handle is open, and that counts as
            // in use; any exception, including a missing file, counts the same way.
            using (new FileInfo(_fileName).Open(FileMode.Open, FileAccess.Read, FileShare.None))
            {
            }
            return false;
         }
         catch (Exception)
         {
            return true;
         }
      }

      private T LoadSettings()
      {
         return _loadSettingsDelegate.Invoke();
      }

      private void OnSettingsFileChanged(object sender, FileSystemEventArgs e)
      {
         if (!WaitForFileAccess())
         {
            _logger.LogError("Timed out waiting for file access.");
            return;
         }

         var lastWriteTimeUtc = new FileInfo(_fileName).LastWriteTimeUtc;
         // A save can raise several Changed events; when the timestamp is unchanged, the later
         // ones return here.
         if (_lastWriteTimeUtc == lastWriteTimeUtc)
         {
            return;
         }

         try
         {
            var settings = LoadSettings();
            _currentSettings = settings;
            // The write time is updated only after a successful load, so a failed load is tried
            // again on the next event.
            _lastWriteTimeUtc = lastWriteTimeUtc;
            _logger.LogInformation("Settings refreshed successfully.");
            SettingsChanged?.Invoke(this, EventArgs.Empty);
         }
         catch (Exception ex)
         {
            _logger.LogError(ex, "Failed to refresh settings.");
         }
      }

      private bool WaitForFileAccess()
      {
         // Up to 10 tries 50 ms apart, about half a second in all, before giving up.
         for (var i = 0; i < 10; i++)
         {
            if (!IsFileInUse())
            {
               return true;
            }
            System.Threading.Thread.Sleep(50);
         }

         return false;
      }
   }   
}
