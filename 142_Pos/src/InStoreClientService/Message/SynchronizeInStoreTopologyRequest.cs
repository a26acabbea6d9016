/*
 * Carries the in-store topology to synchronize, built from an existing topology or from a list of
 * terminals. Each constructor leaves InStoreTopology non-null: the default one creates an empty
 * topology, and the other two reject null input with ArgumentNullException. Write and Read move
 * the topology as one object after the base fields.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.InStoreTopology;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class SynchronizeInStoreTopologyRequest : RequestBase
    {
        public InStoreTopology.InStoreTopology InStoreTopology { get; set; }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public SynchronizeInStoreTopologyRequest()
        {
            // Creating a topology here means a request made through the default constructor can be
            // written without a null object.
            InStoreTopology = new InStoreTopology.InStoreTopology();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [JsonConstructor]
        public SynchronizeInStoreTopologyRequest(InStoreTopology.InStoreTopology inStoreTopology)
        {
            if (inStoreTopology == null)
            {
                throw new ArgumentNullException("inStoreTopology cannot be NULL");
            }

            InStoreTopology = inStoreTopology;
        }

        public SynchronizeInStoreTopologyRequest(List<Terminal> terminals)
        {
            if (terminals == null)
            {
                throw new ArgumentNullException("terminals cannot be NULL");
            }

            InStoreTopology = new InStoreTopology.InStoreTopology();
            // The list is handed to AddTerminals on a freshly created topology rather than stored
            // directly.
            InStoreTopology.AddTerminals(terminals);
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            InStoreTopology = reader.ReadObject<InStoreTopology.InStoreTopology>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(InStoreTopology);
        }
    }
}
