/*
 * Returns feature flags keyed by name. The wire form is a count followed by that many flag
 * objects, and Read rebuilds the dictionary using each flag's Name as the key.
 */
using System.Linq;
using Syrator.Foundation;
using Pos.InStoreClientService.Data;
using System.Collections.Generic;

namespace Pos.InStoreClientService.Message
{
	public class GetFeatureFlagsReply : ISerialize
	{
		public Dictionary<string, FeatureFlag> FeatureFlags { get; set; }

		public GetFeatureFlagsReply()
		{
			FeatureFlags = new Dictionary<string, FeatureFlag>();
		}

        [Newtonsoft.Json.JsonConstructor]
        public GetFeatureFlagsReply(Dictionary<string, FeatureFlag> featureFlags)
		{
			FeatureFlags = featureFlags;
		}

		public void Read(IReader reader)
		{
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				FeatureFlag featureFlag = reader.ReadObject<FeatureFlag>();
				// Adds into the existing dictionary without clearing it, so a name that is read
				// twice, or one that is already present, makes Dictionary.Add throw
				// ArgumentException.
				FeatureFlags.Add(featureFlag.Name, featureFlag);
			}
		}

		public void Write(IWriter writer)
		{
		    writer.WriteInt32(FeatureFlags.Count);
		    foreach (FeatureFlag featureFlag in FeatureFlags.Values)
		    {
		        writer.WriteObject(featureFlag);
		    }
        }
	}
}
