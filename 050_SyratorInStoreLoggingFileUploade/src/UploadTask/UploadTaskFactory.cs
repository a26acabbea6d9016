/*
 * Creates an upload task for each queued file, with a fresh S3 persistence service built from the
 * configured system name and bucket. It looks up IAWSOptionsConfigurer from the service provider
 * on every call and, when one is registered, hands its AWSOptions to the persistence factory;
 * otherwise it uses the factory overload without AWS options.
 */
using Syrator.InStore.Logging.FileUploader.Services;
using Syrator.InStore.Logging.Persistence.Services;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;

namespace Syrator.InStore.Logging.FileUploader.UploadTask
{
    public class UploadTaskFactory : IUploadTaskFactory
    {
        private readonly IFileService _fileService;
        private readonly ILoggerFactory _loggerFactory;
        private readonly IOptions<FileUploaderOptions> _options;
        private readonly IS3LoggingPersistenceServiceFactory _s3LoggingPersistenceServiceFactory;
        private readonly IUploadStatusService _uploadStatusService;
        /// <summary>
        /// Used only to look up the optional AWS options configurer on each Create.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;

        public UploadTaskFactory(IFileService fileService,
                                 ILoggerFactory loggerFactory,
                                 IOptions<FileUploaderOptions> options,
                                 IS3LoggingPersistenceServiceFactory s3LoggingPersistenceServiceFactory,
                                 IUploadStatusService uploadStatusService,
                                 IServiceProvider serviceProvider)
        {
            _fileService = fileService ?? throw new ArgumentNullException(nameof(fileService));
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _options = options ?? throw new ArgumentNullException(nameof(options));
            _s3LoggingPersistenceServiceFactory = s3LoggingPersistenceServiceFactory ?? throw new ArgumentNullException(nameof(s3LoggingPersistenceServiceFactory));
            _uploadStatusService = uploadStatusService ?? throw new ArgumentNullException(nameof(uploadStatusService));
            _serviceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
        }

        public IUploadTask Create(LogFile logFile)
        {
            try
            {
                // GetService returns null when the type is not registered, which sends the call to
                // the fallback below.
                var awsOptionConfigurer = (IAWSOptionsConfigurer)_serviceProvider.GetService(typeof(IAWSOptionsConfigurer));
                if (awsOptionConfigurer != null)
                    return new UploadTask(logFile, _s3LoggingPersistenceServiceFactory.Create(_options.Value.SystemName, 
                                          _options.Value.S3BucketName, awsOptionConfigurer.GetAwsOptionsWithoutProxy()), _fileService, _uploadStatusService, _loggerFactory.CreateLogger<UploadTask>());
            }
            catch (Exception) { }   // ignored
            
            // Fallback for an unregistered configurer or for any exception thrown while building
            // the first task; an exception here propagates to the queue's timer handler.
            return new UploadTask(logFile, _s3LoggingPersistenceServiceFactory.Create(_options.Value.SystemName, _options.Value.S3BucketName), _fileService, _uploadStatusService, _loggerFactory.CreateLogger<UploadTask>());
        }
    }
}
