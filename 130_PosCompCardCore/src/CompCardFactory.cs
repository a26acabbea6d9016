/*
 * Finds and creates the comp card implementation from a plug-in assembly. The constructor reads
 * the configured provider name once, lower-cased, so it stays fixed for the factory's life.
 * CreateExternalCompCard skips empty names and "None". Otherwise it loads Pos.CompCard.<name>.dll
 * from the CompCard folder beside the executing assembly and builds the first ICompCard type that
 * takes a CompCardConstructorParameters. Load failures are logged and give a null result.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Syrator.Integration.Settings;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Windows;
using Pos.Windows.Interfaces;

namespace Pos.CompCard.Core
{
    /// <summary>
    /// Internal Class for CompCardFactory
    /// </summary>
    internal class CompCardFactory
    {

        #region constructor

        /// <summary>
        ///  constructor
        /// </summary>
        internal CompCardFactory()
        {
            // Any exception thrown here or by the provider-name lookup leaves the constructor,
            // unlike exceptions inside CreateExternalCompCard, which are caught.
            Logger = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true).CreateLogger<CompCardFactory>() ?? new NullLogger<CompCardFactory>();
            ProviderName = GetCompCardProviderName();
        }
        #endregion

        /// <summary>
        /// Gets or sets the logger.    
        /// </summary>
        /// <value>    
        /// The logger.  
        /// </value>
        private ILogger<CompCardFactory> Logger { get; set; }

        /// <summary>
        /// Gets or sets the providername.
        /// </summary>
        /// <value>
        /// The providername.
        /// </value>
        public string ProviderName { get; set; }

        /// <summary>
        /// Creates an instance of ExternalCompCard class.
        /// </summary>
        /// <returns>ICompCard</returns>
        public ICompCard CreateExternalCompCard()
        {
            try
            {
                // A blank name, or "None" in any casing, means no comp card, and both fall through
                // to return null.
                if (!string.IsNullOrWhiteSpace(ProviderName) && !ProviderName.Equals("None", StringComparison.InvariantCultureIgnoreCase))
                {
                    return LoadExternalCompCardDll(ProviderName);
                }
            }
            catch (Exception ex)
            {
                // Failures such as a missing CompCard folder, a missing dll or a type that cannot
                // be loaded are logged here and swallowed, so the caller gets null.
                Logger?.LogError(ex, "Error loading " + ProviderName + " Comp Cards");
            }

            return null;
        }
        /// <summary>
        /// Gets the name of the comp card provider.
        /// </summary>
        /// <returns></returns>
        private string GetCompCardProviderName()
        {
            // Lower-casing sets the file name searched for below: a setting of "Demo" searches for
            // Pos.CompCard.demo.dll.
            var ext = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false).GetCompCardProviderName();

            return ext.ToLowerInvariant();
        }

        /// <summary>
        /// Loads the external CompCard dll.
        /// </summary>
        /// <param name="compCardModel">The comp card model.</param>
        /// <returns></returns>
        private ICompCard LoadExternalCompCardDll(string compCardModel)
        {
            var loadFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var assemblyFilePath = Path.Combine(loadFilePath, "CompCard");

            // If no file matches, provider is null and Assembly.LoadFrom throws, which
            // CreateExternalCompCard catches.
            var provider = Directory.GetFiles(assemblyFilePath, $"Pos.CompCard.{compCardModel}.dll")
                .FirstOrDefault();
            Logger?.LogInformation("Loading " + provider);

            Type[] constructorTypes =
                {
                    // CompCards need CompCardConstructorParameters constructor.
                    typeof(CompCardConstructorParameters)
                };

            var assembly = Assembly.LoadFrom(provider);
            var types = assembly.GetTypes();
            // All four dependencies are gathered here and passed as the single constructor
            // argument that the plug-in type must accept.
            var compCardsConstructorParameters = new CompCardConstructorParameters
            {
                ClientInterface = PosWindowsClient.ClientInterface,
                LoggerFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true),
                OwnerWindow = Syrator.Windows.WindowHelper.ActiveWindow<PosMainWindow>(),
                IntegrationSettingsFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false)
            };

            // GetConstructor matches only a public instance constructor whose sole parameter is
            // CompCardConstructorParameters. The first qualifying type in GetTypes order wins, and
            // the result is null when no type qualifies.
            var compCard = types
                .Where(t => t.GetInterfaces().Contains(typeof(ICompCard)))
                .Where(t => t.GetConstructor(constructorTypes) != null)
                .Select(t => Activator.CreateInstance(t, compCardsConstructorParameters) as ICompCard).FirstOrDefault();

            // This message is written even when no type matched and compCard is null.
            Logger?.LogInformation("CompCards Loaded " + provider);

            return compCard;
        }

    }
}
