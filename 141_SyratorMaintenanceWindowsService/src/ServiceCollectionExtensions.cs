/*
 * Registers the service's dependencies in groups: S3 log shipping, Bms logging with error
 * reporting backed by SQLite, local persistence and the configuration provider. The log-shipping
 * option factories call the scoped configuration provider at resolve time and block on its async
 * methods, so each resolution of those transient types makes a fresh provider call. AddBmsLogging
 * calls AddBmsErrorReporting itself. ISqliteConnectionFactory and ISchemaMigrator are registered
 * both there and in AddPersistence with different lifetimes, so call order decides which one a
 * single resolve returns, because the container hands back the last registration added.
 */
using ConfigurationManager = System.Configuration.ConfigurationManager;
using ISqliteConnectionFactory = Syrator.Maintenance.WindowsService.Persistence.ISqliteConnectionFactory;
using SqliteConnectionFactory = Syrator.Maintenance.WindowsService.Persistence.SqliteConnectionFactory;
using ISchemaMigrator = Syrator.Maintenance.WindowsService.Persistence.ISchemaMigrator;
using SchemaMigrator = Syrator.Maintenance.WindowsService.Persistence.SchemaMigrator;
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using Syrator.Extensions.DependencyInjection;
using Syrator.Extensions.Logging.Legacy;
using Syrator.InStore.Logging.ErrorReporting;
using Syrator.InStore.Logging.ErrorReporting.Persistence;
using Syrator.InStore.Logging.ErrorReporting.ReportingTask;
using Syrator.InStore.Logging.FileUploader;
using Syrator.Maintenance.WindowsService.Configurations;
using Syrator.Maintenance.WindowsService.Encryption;
using Syrator.Maintenance.WindowsService.Logging;
using Syrator.Maintenance.WindowsService.Persistence;
using Syrator.Maintenance.WindowsService.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Pos.Windows.Logging;

namespace Syrator.Maintenance.WindowsService
{
	public static class ServiceCollectionExtensions
	{
		public static IServiceCollection AddInStoreLogShipping(this IServiceCollection serviceCollection)
		{
			// AWS options are fetched with proxy info configured, and GetAwaiter().GetResult()
			// blocks the resolving thread until the provider returns.
			serviceCollection.AddTransient(s => s.GetRequiredService<IServiceConfigurationProvider>().GetAwsOptionsAsync(configureProxyInfo: true).GetAwaiter().GetResult());
			serviceCollection.AddTransient(s => Options.Create(s.GetRequiredService<IServiceConfigurationProvider>().GetFileUploaderOptionsAsync().GetAwaiter().GetResult()));
			// The configurer gets its own AWS options fetch with the same flag passed as false, so
			// it is built without the proxy step.
			serviceCollection.AddTransient<IAWSOptionsConfigurer>((s) => new AWSOptionsConfigurer(s.GetRequiredService<IServiceConfigurationProvider>().GetAwsOptionsAsync(false).GetAwaiter().GetResult()));
			serviceCollection.AddOptions().AddS3LoggingFileUploader();
			serviceCollection.AddScoped<ILogShippingService, LogShippingService>();
			return serviceCollection;
		}

		public static IServiceCollection AddBmsLogging(this IServiceCollection serviceCollection, 
			Func<IErrorReportingService> errorReportingServiceProvider, string bmsVersion, IConfiguration jsonConfig)
		{
			var bmsLoggingOptions = new SyratorLegacyLoggingOptionsBuilder().Build(null, "pos.logging");

			var appFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			// The |AppFolder| token in the setting becomes the executable's folder plus a
			// backslash, so "|AppFolder|errors.db" with folder C:\Svc gives C:\Svc\errors.db. A
			// missing setting makes Replace throw a NullReferenceException.
			var options = new ErrorReportingOptions
			{
				SqliteConnectionString = ConfigurationManager.AppSettings["SqliteConnectionString"].Replace("|AppFolder|", appFolder + @"\"),
				TaskMonitoringIntervalSeconds = 120
			};

			// Remote reporting stays on unless the setting is "false" in any casing. A missing
			// setting yields null, which is not equal to "false", so it also enables reporting.
			var isRemoteErrorReportingEnabled = ConfigurationManager.AppSettings["IsRemoteErrorReportingEnabled"]?.ToLower() != "false";
			// Options.Create wraps the instance built above, so IOptions<ErrorReportingOptions>
			// resolves to that exact object.
			serviceCollection.AddSingleton(Options.Create(options))
			.AddSingleton<IRemoteErrorReportingClient, RemoteErrorReportingClient>()
			.AddLogging(cfg => cfg.AddBMSLogging(isRemoteErrorReportingEnabled, errorReportingServiceProvider, bmsLoggingOptions, bmsVersion, jsonConfig))
				.AddBmsErrorReporting();

			return serviceCollection;
		}
		/// <summary>
		/// Registers the error-reporting pipeline. The task queue and the monitor are singletons,
		/// so one queue per container is shared by every transient service that receives it.
		/// </summary>
		public static IServiceCollection AddBmsErrorReporting(this IServiceCollection serviceCollection)
		{
			serviceCollection.AddOptions()
				.AddTransient<IConfigureOptions<ErrorReportingOptions>, ErrorReportingOptionsConfigurer>()
				.AddTransient<IPostConfigureOptions<ErrorReportingOptions>, ErrorReportingOptionsConfigurer>()
				.AddTransient<ICriticalErrorRepository, BmsCriticalErrorRepository>()
				.AddTransient<ISqliteConnectionFactory, SqliteConnectionFactory>()
				.AddTransient<ISchemaMigrator, SchemaMigrator>()
				.AddSingleton<IReportingTaskQueue, ReportingTaskQueue>()
				.AddSingleton<IErrorReportingMonitor, ErrorReportingMonitor>()
				.AddTransient<IReportingTaskFactory, ReportingTaskFactory>()
				.AddTransient<IErrorReportingService, ErrorReportingService>();

			return serviceCollection;
		}

		public static IServiceCollection AddPersistence(this IServiceCollection serviceCollection)
		{
			// PersistenceOptionsConfigurer fills PersistenceOptions when the options are first
			// resolved. The connection factory is shared for the whole container, while the
			// migrator, repository and data protector are created once per scope.
			serviceCollection.AddTransient<IConfigureOptions<PersistenceOptions>, PersistenceOptionsConfigurer>()
				.AddOptions();
			serviceCollection.AddSingleton<ISqliteConnectionFactory, SqliteConnectionFactory>()
				.AddScoped<ISchemaMigrator, SchemaMigrator>()
				.AddScoped<IConfigurationRepository, ConfigurationRepository>()
				.AddScoped<IDataProtector, DataProtector>();

			return serviceCollection;
		}

		public static IServiceCollection AddServiceConfiguration(this IServiceCollection serviceCollection)
		{
			serviceCollection.AddScoped<IServiceConfigurationProvider, ServiceConfigurationProvider>();
			return serviceCollection;
		}
	}
}
