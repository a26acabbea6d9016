/*
 * Registers the log file uploader's services in one call, starting with the S3 persistence
 * registrations. The status service and the file uploading service are singletons, so every
 * consumer shares one instance of each. The repository, file service and factories are transient,
 * so each resolution gets a new one.
 */
using Syrator.InStore.Logging.FileUploader.Data;
using Syrator.InStore.Logging.FileUploader.Services;
using Syrator.InStore.Logging.FileUploader.UploadTask;
using Microsoft.Extensions.DependencyInjection;

namespace Syrator.Extensions.DependencyInjection
{
    public static partial class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the log file monitors and the upload of new log files to S3. The host
        /// registers AWSOptions and IOptions&lt;FileUploaderOptions&gt;.
        /// </summary>
        public static IServiceCollection AddS3LoggingFileUploader(this IServiceCollection serviceCollection)
        {
            // Calling this method twice adds every registration twice.
            serviceCollection.AddS3LoggingPersistence();
            serviceCollection.AddTransient<IFileService, FileService>();
            serviceCollection.AddTransient<IUploadStatusRepository, UploadStatusRepository>();
            serviceCollection.AddSingleton<IUploadStatusService, UploadStatusService>();
            serviceCollection.AddTransient<IUploadTaskFactory, UploadTaskFactory>();
            serviceCollection.AddSingleton<IFileUploadingService, FileUploadingService>();
            serviceCollection.AddTransient<ILogFileMonitorFactory, LogFileMonitorFactory>();
            return serviceCollection;
        }
    }
}
