/*
 * Fills PersistenceOptions from the app config, replacing the |AppFolder| placeholder in the
 * connection string with the running assembly's directory plus a backslash.
 */
using System;
using System.IO;
using System.Reflection;
using Syrator.Maintenance.WindowsService.Interfaces;
using Microsoft.Extensions.Options;

namespace Syrator.Maintenance.WindowsService.Persistence
{
    public class PersistenceOptionsConfigurer : IConfigureOptions<PersistenceOptions>
    {
        private readonly IAppConfig _appConfig;
        
        public PersistenceOptionsConfigurer(IAppConfig appConfig)
        {
            _appConfig = appConfig ?? throw new ArgumentNullException(nameof(appConfig));
        }
        
        public void Configure(PersistenceOptions options)
        {
            var executingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // For example, "Data Source=|AppFolder|db.sqlite" run from C:\Svc becomes "Data
            // Source=C:\Svc\db.sqlite"; a null config string throws here.
            options.SqliteConnectionString = _appConfig.SqliteConnectionString.Replace("|AppFolder|", $"{executingPath}\\");
        }
    }
}
