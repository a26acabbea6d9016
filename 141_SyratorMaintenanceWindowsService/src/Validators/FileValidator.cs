/*
 * Checks an installer file before use: whether it exists, carries a valid code signature and can
 * be opened for reading, and whether its MSI properties match an expected terminal type and
 * version. Both matching checks go through GetMsiProperty, which opens the package read-only
 * through the Windows Installer COM object and reads one row of its Property table. Signature and
 * lock failures are logged and reported through the return value rather than thrown.
 */
using System;
using System.IO;
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.Maintenance.WindowsService.Interfaces;
using static Syrator.Maintenance.WindowsService.Utilities.CodeSigningValidator;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.Validators
{
    public class FileValidator : IFileValidator
    {
        private readonly ILogger _logger;

        public FileValidator(ILogger<FileValidator> logger)
        {
            _logger = logger;
        }

        public bool FileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        public bool IsFileCodeSigned(string filePath)
        {
            // Verify reports failure through its return value, and the reason text it gives back
            // is appended to the log entry.
            if (!CodeSigning.Verify(filePath, out var reason))

            {
                _logger.LogError($"FILE NOT SIGNED: {filePath} file must be signed to be considered valid. {reason}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks if the file is locked by making sure I can open it and close it.
        /// </summary>
        /// <param name="filePath">Path to the file to be checked.</param>
        public bool IsFileLocked(string filePath)
        {
            try
            {
                // Opening and at once disposing the stream is the whole test, and only an
                // IOException counts as locked, so other exceptions such as
                // UnauthorizedAccessException reach the caller.
                using (var _ = File.OpenRead(filePath))
                {
                }

                return false;
            }
            catch (IOException ex)
            {
                _logger.LogError(ex, $"FILE LOCKED: {filePath} is being used by another process");
                return true;
            }
        }

        public bool IsMatchingTerminalType(string installerPath, TerminalSoftwareType terminalType)
        {
            var productName = GetMsiProperty(installerPath, "PRODUCTNAME");

            // The match ignores case and the whitespace around the MSI value, so a product name of
            // " abc " matches an enum member named Abc.
            return string.Equals(productName.Trim(), terminalType.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        public bool IsMatchingVersion(string filePath, string version)
        {
            // ProductVersion may be 1.95.0 while the expected version is 1.95, so Contains(version) is used
            return GetMsiProperty(filePath, "ProductVersion").Trim().Contains(version);
        }

        // Docs: https://stackoverflow.com/questions/234230/how-do-i-get-information-from-msi-file-without-installing-it
        private static string GetMsiProperty(string msiFile, string property)
        {
            var result = string.Empty;
            var type = Type.GetTypeFromProgID("WindowsInstaller.Installer");
            var installer = Activator.CreateInstance(type) as WindowsInstaller.Installer;
            var database = installer?.OpenDatabase(msiFile, WindowsInstaller.MsiOpenDatabaseMode.msiOpenDatabaseModeReadOnly);
            // The query selects only the Value column, which is why field 1 of the fetched record
            // holds the property value.
            var sql = string.Format($"SELECT Value FROM Property WHERE Property ='{property}'");
            var view = database?.OpenView(sql);

            view?.Execute();
            var record = view?.Fetch();
            // When the property is absent, Fetch yields no record and the result falls back to an
            // empty string.
            result = record?[1] ?? string.Empty;

            view.Close();
            if (record != null)
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(record);
            // The record, view, database and installer COM references are each released
            // explicitly, in that order, once the value has been copied out.
            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(view);
            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(database);
            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(installer);

            return result;
        }
    }
}
