/*
 * Holds four thread-pool limits, each stored as an XML attribute. Each property declares a
 * DefaultValue of 0, which matches the int default. Nothing in this file applies these values to
 * the ThreadPool.
 */
using System.Xml;
using System.Xml.Serialization;
using Syrator.Xml;

namespace Syrator.Foundation
{
    /// <summary>
    /// Settings for the .NET ThreadPool.
    /// </summary>

    public class ThreadPoolSettings
    {

        [XmlAttribute, System.ComponentModel.DefaultValue(0)]
        public int MaxIOThreads { get; set; }

        [XmlAttribute, System.ComponentModel.DefaultValue(0)]
        public int MaxWorkerThreads { get; set; }

        [XmlAttribute, System.ComponentModel.DefaultValue(0)]
        public int MinIOThreads { get; set; }

        [XmlAttribute, System.ComponentModel.DefaultValue(0)]
        public int MinWorkerThreads { get; set; }
    }

}
