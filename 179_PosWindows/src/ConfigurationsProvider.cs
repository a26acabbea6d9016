using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace Pos.Windows
{
    /// <summary>
    /// Reads the terminal program's settings file: the .cfg beside the program named after the
    /// settings' XML root (Register.cfg for the register, Kitchen.cfg for the kitchen).
    /// </summary>
    public class ConfigurationsProvider<T> where T : PosClientSettings
    {
        public static ConfigurationsProvider<T> Instance { get; } = new ConfigurationsProvider<T>();

        /// <summary>
        /// The settings, or null when the file is missing or cannot be read.
        /// </summary>
        public T Load()
        {
            var root = typeof(T).GetCustomAttribute<XmlRootAttribute>()?.ElementName ?? typeof(T).Name;
            var directory = Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? typeof(T).Assembly).Location);
            var fileName = Syrator.Foundation.Settings.GetFileName(directory, root);
            if (!File.Exists(fileName))
            {
                return null;
            }

            try
            {
                return Syrator.Foundation.Settings.Load<T>(fileName);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
