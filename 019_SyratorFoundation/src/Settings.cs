using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Syrator.Xml;

namespace Syrator.Foundation
{

    public abstract class Settings : IXmlSerialize
    {

        [XmlSerializeIgnore]
        private string               _filename;          // Fully qualified filename

        [XmlSerializeIgnore]
        private string               _rootName;          // For use with objects that are serialized with names (multiple instances of an object)

        [XmlIgnore, XmlSerializeIgnore]
        public bool Changed { get; set; }

        [XmlIgnore]
        internal string FileName {
            get {
                return _filename;
            }
        }

        [XmlAttribute]
        public decimal Version { get; set; }

        protected Settings()
        {
            // Default version number
            Version = 1;
        }

        public static string GetFileName(Assembly assembly)
        {
            return Path.ChangeExtension(assembly.Location, ".cfg");
        }

        public static string GetFileName(string directory, string name)
        {
            return Path.Combine(directory, name + ".cfg");
        }

        /// <summary>
        /// Load and return new instance of settings.  If settings file does not exist, creates it.
        /// </summary>
        /// <typeparam name="T"> The settings type to load/create. </typeparam>
        /// <param name="filename"> The fully qualified settings filename. </param>
        /// <returns> The loaded settings. </returns>
        /// <exception cref="SettingsException"> Load failed.  This exception will wrap the underlying exception. </exception>

        public static T Load<T>(string filename) where T : Settings
        {
            T settings;

            // Without a file, a default instance is created and saved at once, so the file exists
            // after the first load.
            if (File.Exists(filename)) {
                try {
                    // Only InvalidOperationException is wrapped in SettingsException; other
                    // failures, such as IO errors, pass through unwrapped.
                    settings = (T) XmlHelper.LoadObjectFromFile(typeof(T), filename);
                } catch (InvalidOperationException exception) {
                    throw new SettingsException(exception);
                }
                // The filename is set after deserialization because it is ignored by both
                // serializers and would otherwise be lost.
                settings._filename = filename;
            } else {
                // The settings file does not exist, so we create one.
                settings = (T) Activator.CreateInstance(typeof(T));
                settings._filename = filename;
                settings.Save();
            }
            return settings;
        }


        /// <summary>
        /// Load and return new instance of settings.  If settings file does not exist, creates it.
        /// </summary>
        /// <typeparam name="T"> The settings type to load/create. </typeparam>
        /// <param name="filename">The fully qualified settings filename. </param>
        /// <param name="rootNode">The root node name for the settings (must match RootXmlNode tag otherwise will load as default values)</param>
        public static T Load<T>(string filename, string rootNode) where T : Settings, new()
        {
            T settings;
            if (File.Exists(filename))
            {
                var xml = File.ReadAllText(filename);
                // A root element whose name differs from rootNode gives default values instead of
                // an error.
                settings = XmlSerializer.ReadObject<T>(rootNode, xml);
                settings._filename = filename;
                // Keeping the root name makes Save take the named-root path, so the file keeps the
                // same root element.
                settings._rootName = rootNode;
            }
            else
            {
                // The settings file does not exist, so we create one.
                settings = (T)Activator.CreateInstance(typeof(T));
                settings._filename = filename;
                settings._rootName = rootNode;
                settings.Save();
            }
            return settings;
        }


        /// <summary>
        /// Save settings file.  The settings filename is the same as the file passed to Load().
        /// </summary>

        public void Save()
        {
            // Settings loaded without a root name are written with the default serializer,
            // straight to the target file.
            if (_rootName == null)
            {
                // If no root name specified, use default XML serialization
                XmlHelper.SaveObjectToFile(this, _filename);
            }
            else
            {
                // Settings should make it prettier anyway
                var writeOptions = XmlWriteOptions.Format | XmlWriteOptions.SuppressNullStrings | XmlWriteOptions.SuppressNullCollections |
                  		                                    XmlWriteOptions.SuppressEmptyCollections | XmlWriteOptions.SuppressNullObjects;

                // Manually serialize object that has root node name.  We write to a temporary file, then copy over the actual file.  This avoids
                // file sharing issues where the file could be partially written (since a write is not atomic)  Just replacing with a copy
                // completes as an effective atomic operation.
                var tempFilename = _filename + ".temp";
                // The temp file sits beside the target, so a failure before the copy leaves the
                // old file as it was.
                var xml = XmlSerializer.WriteObject(_rootName, this, writeOptions);
                File.WriteAllText(tempFilename, xml);
                // Overwrite is true because the target file normally exists already.
                File.Copy(tempFilename, _filename, true);
                File.Delete(tempFilename);
            }

            // Changed is cleared only after the write succeeded; an exception leaves it set.
            Changed = false;
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        protected virtual void Read(IXmlReader reader)
        {
            // The current Version is the default, so a file without the element keeps the
            // constructor value of 1.
            Version = reader.ReadDecimal("Version", Version);
        }

        protected virtual void Write(IXmlWriter writer)
        {
            writer.WriteDecimal("Version", Version);
        }

    }

}
