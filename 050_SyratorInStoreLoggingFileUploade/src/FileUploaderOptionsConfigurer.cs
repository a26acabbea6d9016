/*
 * Binds the FileUploader configuration section onto FileUploaderOptions, then validates the result
 * once every Configure step has run, so bad settings throw when the options value is first
 * resolved.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using System;

namespace Syrator.InStore.Logging.FileUploader
{
    public class FileUploaderOptionsConfigurer : IConfigureOptions<FileUploaderOptions>, IPostConfigureOptions<FileUploaderOptions>
    {
        private const string ConfigurationSectionName = "FileUploader";

        private readonly IConfiguration _configuration;

        public FileUploaderOptionsConfigurer(IConfiguration configuration)
        {
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public void Configure(FileUploaderOptions options)
        {
            // Binding only overwrites keys present in the section; absent keys keep the property
            // defaults.
            _configuration.GetSection(ConfigurationSectionName).Bind(options);
        }

        public void PostConfigure(string name, FileUploaderOptions options)
        {
            options.Validate();
        }
    }
}
