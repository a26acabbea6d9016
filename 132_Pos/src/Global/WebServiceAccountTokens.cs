using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Global
{
    /// <summary>
    /// Collection of web service tokens and location tokens.
    /// </summary>
    [Serializable]
    [XmlSerializeIgnore]
    public class WebServiceAccountTokens : ISerialize
    {
        /// <summary>
        /// Gets or sets the location tokens.
        /// </summary>
        /// <value>
        /// The location tokens.
        /// </value>
        public List<(string, WebServiceAccountToken)> LocationTokens { get; set; }

        /// <summary>
        /// Gets or sets the group tokens.
        /// </summary>
        /// <value>
        /// The group tokens.
        /// </value>
        public List<WebServiceAccountToken> GroupTokens { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebServiceAccountTokens"/> class.
        /// </summary>
        public WebServiceAccountTokens()
        {
            // Both lists are created here because Read appends to them and does not allocate them.
            LocationTokens = new List<(string, WebServiceAccountToken)>();
            GroupTokens = new List<WebServiceAccountToken>();
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // Layout: a count, then that many (name, token) pairs, then a count, then that many
            // group tokens. A count of zero reads nothing for that section.
            var locationCount = reader.ReadInt32();
            for (int i = 0; i < locationCount; i++)
            {
                var locationName = reader.ReadString();
                var token = reader.ReadObject<WebServiceAccountToken>();
                // Read appends to the lists that already exist, so reading into a used instance
                // keeps the entries it already held.
                LocationTokens.Add((locationName,token));
            }
            var groupCount = reader.ReadInt32();
            for (int i = 0; i < groupCount; i++)
            {
                var token = reader.ReadObject<WebServiceAccountToken>();
                GroupTokens.Add(token);
            }
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            // Writes the same layout that Read expects. A null list here would throw on Count.
            writer.WriteInt32(LocationTokens.Count);
            foreach (var (locationName, token) in LocationTokens)
            {
                writer.WriteString(locationName);
                writer.WriteObject(token);
            }
            writer.WriteInt32(GroupTokens.Count);
            foreach (var token in GroupTokens)
            {
                writer.WriteObject(token);
            }
        }
    }
}
