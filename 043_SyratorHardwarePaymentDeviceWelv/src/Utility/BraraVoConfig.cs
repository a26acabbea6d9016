/*
 * Loads a JSON configuration file once per process into a lazily created singleton and answers
 * lookups by dotted property path. The string lookup does the search, and the typed overloads
 * parse its answer or fall back to a default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Syrator.Services;
using Syrator.Settings;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Utility
{
    /// <summary>
    /// This class is to read the WelvaVioConfig.json file which defines the configuration such as service time out etc. This json config is read from the directory of the executing assembly.
    /// </summary>
    internal class BraraVoConfig : IBraraVoConfig
    {
        #region Variable Declarations
        /// <summary>
        /// The lock object guards the first creation, so concurrent callers get a single instance;
        /// the file is read once and later edits are not seen.
        /// </summary>
        private static object syncRoot = new Object();
        private static BraraVoConfig _instance = null;
        private JObject _jsonObj = null;
        private const string _fileName = "WelvaVioConfig.json";

        #endregion

        #region Private methods
        private BraraVoConfig()
        {
            ReadConfig();
        }

        #endregion

        #region Public properties
        public static BraraVoConfig Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Double-checked locking: the second null test stops a thread that waited on
                    // the lock from building a second instance.
                    lock (syncRoot)
                    {
                        if (_instance == null)
                        {
                            _instance = new BraraVoConfig();
                        }
                    }
                }
                return _instance;
            }
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Keys are matched against each property's full JSON path, and the first match wins. For
        /// example, "TimeOut.HttpClient" finds 5000 in {"TimeOut":{"HttpClient":5000}} and returns
        /// "5000". Object and array values give null, as do a blank key, an unread file or no
        /// match.
        /// </summary>
        public string GetValue(string key)
        {
            if (!string.IsNullOrWhiteSpace(key))
            {
                return this._jsonObj
                    ?.Descendants()
                    ?.OfType<JProperty>()
                    ?.Select(p => new KeyValuePair<string, object>(p.Path, p.Value.Type == JTokenType.Array || p.Value.Type == JTokenType.Object ? (object)null : p.Value))
                    ?.FirstOrDefault(x => x.Key == key).Value?.ToString();
            }

            return null;
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// If the file is absent, _jsonObj stays null. If reading or parsing throws, the error is
        /// logged and _jsonObj also stays null. In both cases every lookup returns null or the
        /// caller's default.
        /// </summary>
        private void ReadConfig()
        {
            try
            {
                var jsonFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), _fileName);
                if (File.Exists(jsonFilePath))
                {
                    var json = File.ReadAllText(jsonFilePath);
                    _jsonObj = JObject.Parse(json);
                }
            }
            catch (Exception ex)
            {
                Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(errorIfNotExists: false).CreateLogger(typeof(BraraVoConfig)).LogError(ex, "Error in BraraVoConfig");
            }
        }

        public string GetValue(string key, string defaultValue)
        {
            return this.GetValue(key) ?? defaultValue;
        }

        /// <summary>
        /// Unparsable or missing values give the default; for example, "abc" with default 10
        /// returns 10.
        /// </summary>
        public int GetValue(string key, int defaultValue)
        {
            return int.TryParse(this.GetValue(key), out int value) ? value : defaultValue;
        }

        /// <summary>
        /// Boolean values come back from JSON as "True" or "False", which bool.TryParse accepts.
        /// </summary>
        public bool GetValue(string key, bool defaultValue)
        {
            return bool.TryParse(this.GetValue(key), out bool value) ? value : defaultValue;
        }
        #endregion
    }
}
