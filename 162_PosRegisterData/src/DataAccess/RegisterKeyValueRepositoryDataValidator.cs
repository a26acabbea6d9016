/*
 * Checks the expected register configuration values against those stored in the repository. It
 * stops at the first stored value that differs and reports the mismatch through an out message,
 * logging each stored value it reads along the way.
 */
using Microsoft.Extensions.Logging;
using Pos.Common.Data.DataAccess;
using Pos.Register.Data.Models;
using System.Collections.Generic;

namespace Pos.Register.Data.DataAccess
{
    public class RegisterKeyValueRepositoryDataValidator
    {
        private readonly IRepository<string, RegisterConfiguration<string>> _registerConfigurationRepository;
        private readonly ILogger<RegisterKeyValueRepositoryDataValidator> _logger;

        public RegisterKeyValueRepositoryDataValidator(IRepository<string, RegisterConfiguration<string>> registerConfigurationRepository,
                                                       ILogger<RegisterKeyValueRepositoryDataValidator> logger)
        {
            _registerConfigurationRepository = registerConfigurationRepository;
            _logger = logger;
        }

        /// <summary>
        /// Only LocationId has a message; any other key yields an empty string, so a false result
        /// can arrive with no text.
        /// </summary>
        private string GetErrorMessage(string key, string expected, string actual)
        {
            switch (key)
            {
                case "LocationId":
                    return $"Configuration LocationId = {expected}, SQLite Database LocationId = {actual}";
                default:
                    return string.Empty;
            }

        }

        /// <summary>
        /// Keys with no stored row count as matching and are logged as "null". A stored row fails
        /// only when its Value differs from the expected one under ordinal string comparison. For
        /// example, expected LocationId "12" against a stored "7" returns false with a message
        /// naming both values.
        /// </summary>
        public bool ValidateRegisterConfiguration(Dictionary<string, RegisterConfiguration<string>> expectedRegisterConfigurations, out string errorMessage)
        {
            errorMessage = "";
            foreach (var expected in expectedRegisterConfigurations)
            {
                var key = expected.Key;
                var actual = _registerConfigurationRepository.GetById(key);
                // A null expected entry gives a null expected value, so any stored non-null value
                // fails against it.
                var expectedValue = expected.Value?.Value;
                var actualValue = actual == null ? "null" : actual.Value;
                _logger.LogInformation($"Database configuration received: {actualValue}.");
                if (actual != null && actual.Value != expectedValue)
                {
                    errorMessage = GetErrorMessage(key, expectedValue, actual.Value);
                    return false;
                }
            }

            return true;
        }
    }
}
