/*
 * Groups promotion settings: whether to prompt before overriding an existing promotion, whether to
 * delete promotions with no value, and the Beanstalk processor options. The constructor sets both
 * flags to false and creates a BeanstalkOptions instance. XML Read passes that instance as the
 * fallback for the nested element. Binary serialization writes the two booleans and then the
 * nested object in a fixed order.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class PromotionOptions : IPromotionOptions, ISerialize, IXmlSerialize
	{
		#region Constructors

		public PromotionOptions() : base()
		{
			this.PromptToOverrideExistingPromo = false;
			this.DeleteNoValuePromo = false;
			this.BeanstalkOptions = new BeanstalkOptions();
		}

		#endregion

		#region Properties

		[XmlSerializeDefault("false")]
		public bool PromptToOverrideExistingPromo { get; set; }

		[XmlSerializeDefault("false")]
		public bool DeleteNoValuePromo { get; set; }

		public BeanstalkOptions BeanstalkOptions { get; set; }

		#endregion

		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			this.PromptToOverrideExistingPromo = reader.ReadBoolean();
			this.DeleteNoValuePromo = reader.ReadBoolean();
			// Replaces the instance the constructor created with the one read from the stream.
			this.BeanstalkOptions = reader.ReadObject<BeanstalkOptions>();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteBoolean(this.PromptToOverrideExistingPromo);
			writer.WriteBoolean(this.DeleteNoValuePromo);
			writer.WriteObject(this.BeanstalkOptions);
		}

		#endregion

		#region IXmlSerialize Members

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// The flags fall back to a fixed false, matching their XmlSerializeDefault attributes,
			// not to their current values.
			this.PromptToOverrideExistingPromo = reader.ReadBoolean("PromptToOverrideExistingPromo", false);
			this.DeleteNoValuePromo = reader.ReadBoolean("DeleteNoValuePromo", false);
			this.BeanstalkOptions = reader.ReadObject<BeanstalkOptions>("BeanstalkOptions", this.BeanstalkOptions);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteBoolean("PromptToOverrideExistingPromo", this.PromptToOverrideExistingPromo, false);
			writer.WriteBoolean("DeleteNoValuePromo", this.DeleteNoValuePromo, false);
			writer.WriteObject("BeanstalkOptions", this.BeanstalkOptions);
		}

		#endregion
	}
}
