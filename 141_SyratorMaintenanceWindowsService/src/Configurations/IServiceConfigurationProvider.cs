/*
 * Supplies AWS client options and log file uploader options; the implementation derives both from
 * one cached service configuration, falling back to defaults when none is available.
 */
namespace Syrator.Maintenance.WindowsService.Configurations
{
    using Amazon.Extensions.NETCore.Setup;
    using FileUploaderOptions = InStore.Logging.FileUploader.FileUploaderOptions;
    using System.Threading.Tasks;

    public interface IServiceConfigurationProvider
    {
        Task<AWSOptions> GetAwsOptionsAsync(bool configureProxyInfo = true);

        Task<FileUploaderOptions> GetFileUploaderOptionsAsync();
    }
}
