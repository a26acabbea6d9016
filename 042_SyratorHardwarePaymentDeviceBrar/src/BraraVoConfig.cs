/*
 * Reads a JSON settings file beside the executing assembly when the shared instance is first
 * created, and answers lookups by JSON path as strings or booleans. A missing or unparseable file
 * leaves nothing loaded, so lookups then return null or the caller's default.
 */
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Syrator.Hardware.PaymentDevice.BraraVo;

public class BraraVoConfig : Interfaces.IBraraVoConfig
{
    private static BraraVoConfig _instance;
    private static object syncRoot = new();
    private JObject _jsonObj;

    private const string _fileName = "BraraVoConfig.json";

    private BraraVoConfig()
    {
        ReadConfig();
    }

    public static BraraVoConfig Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syncRoot)
                {
                    _instance = new BraraVoConfig();
                }
            }
            return _instance;
        }
    }

    public string GetValue(string key)
    {
        if (!string.IsNullOrEmpty(key))
        {
            // get all config names and values
            var values = _jsonObj?.Descendants()
                     .OfType<JProperty>()
                     .Select(p => new { Key = p.Path, Value = (p.Value.Type == JTokenType.Object || p.Value.Type == JTokenType.Array) ? null : p.Value });
            
            // Keys are JSON paths: for {"Device":{"Port":"COM3"}}, "Device.Port" gives "COM3"
            // while "Device" gives null because object and array values are blanked.
            return values?.FirstOrDefault(x => x.Key == key)?.Value?.ToString();
        }
        return null;
    }

    private void ReadConfig()
    {
        try
        {
            string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!, _fileName);

            // A missing file is not an error; the settings simply stay unloaded.
            if (File.Exists(path))
            {
                var str = File.ReadAllText(path);
                _jsonObj = JObject.Parse(str);
            }
        }
        catch (Exception e)
        {
            Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true).CreateLogger(typeof(BraraVoConfig)).LogError(e, "Error in BraraVoConfig");
        }
    }

    public bool GetValue(string key, bool defaultValue)
    {
        // bool.TryParse ignores case, so a JSON true (rendered "True") or the string "true" both
        // parse; anything else returns defaultValue.
        if (bool.TryParse(Instance.GetValue(key), out var value))
            return value;
        return defaultValue; // Return default
    }
}
