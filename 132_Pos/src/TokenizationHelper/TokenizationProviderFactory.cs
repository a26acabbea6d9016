/*
 * Maps tokenization settings to a credit card tokenizer. It returns null when tokenization is off,
 * and otherwise returns a provider built from the service URL, ID and API key in the provider
 * options.
 */
namespace Pos.TokenizationHelper
{
    using System;

    using Syrator.Tokenization;

    using Pos.Groups;
    using Pos.Utilities;

    /// <summary> Creates the appropriate type of tokenization provider based on the options specified.</summary>
    public static class TokenizationProviderFactory
    {
        /// <summary> Creates the specified settings.</summary>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        /// <exception cref="System.NotSupportedException"></exception>
        public static ITokenizeCreditCards Create(TokenizationOptions settings)
        {
            // A null settings argument throws NullReferenceException here.
            switch (settings.Type)
            {
                case TokenizationType.None:
                    // Callers must treat null as no tokenization rather than as a failure.
                    return null;
                case TokenizationType.TokenEx:
                    // The cast throws InvalidCastException if ProviderOptions holds a different
                    // options type.
                    var options = (TokenExOptions)settings.ProviderOptions;
                    var url = options.ServiceUrl;
                    var tokenExId = options.TokenExId;
                    var apiKey = options.ApiKey;
                    return new Syrator.Tokenization.TokenEx.TokenEx(new Syrator.Tokenization.TokenEx.TokenExConnectionProperties(url, tokenExId, apiKey));
                default:
                    // Any other TokenizationType value reaches this throw.
                    throw new NotSupportedException();
            }
        }
    }
}
