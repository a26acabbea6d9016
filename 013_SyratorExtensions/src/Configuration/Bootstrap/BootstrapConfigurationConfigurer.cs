/*
 * Connects BootstrapConfiguration to the options pipeline. Configure binds the fixed "Bootstrap"
 * section of the injected configuration onto the options object. PostConfigure then runs Validate,
 * so invalid settings throw when the options value is first built.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using System;

namespace Syrator.Extensions.Configuration.Bootstrap
{
    public class BootstrapConfigurationConfigurer : IConfigureOptions<BootstrapConfiguration>, IPostConfigureOptions<BootstrapConfiguration>
    {
        private readonly IConfiguration _configuration;

        public BootstrapConfigurationConfigurer(IConfiguration configuration)
        {
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public void Configure(BootstrapConfiguration options)
        {
            _configuration.Bind("Bootstrap", options);
        }

        public void PostConfigure(string name, BootstrapConfiguration options)
        {
            // This runs after every Configure step, and the options name is ignored.
            options.Validate();
        }
    }
}
