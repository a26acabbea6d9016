/*
 * Base settings for a single-use promotion processor: API address, port, login details, an enable
 * flag and the chosen processor. BeanstalkOptions is registered as its derived type under the XML
 * name "Beanstalk". Each override calls the base first, so base fields come before these in every
 * stream. The two static dictionaries hold the same name-to-type pair in both directions and must
 * stay in step with the SerializeDerived and XmlSerializeDerived attributes.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	[SerializeDerived(typeof(BeanstalkOptions))]
	[XmlSerializeDerived(typeof(BeanstalkOptions), "Beanstalk")]
	public class SingleUsePromotionProcessorOptions : SettingsObjectBase
	{
		#region Properties

		[SerializeNull]
		public string ApiUrl { get; set; }

		public bool IsEnabled { get; set; }

		public string Password { get; set; }

		public int? Port { get; set; }

		public SingleUsePromotionProcessor Processor { get; set; }

		public string Username { get; set; }

		#endregion

		#region Protected

		/// <summary>
		/// Base data is read first because base.Write emits it first. The remaining fields then
		/// follow Write's order exactly.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			ApiUrl = reader.ReadStringNull();
			IsEnabled = reader.ReadBoolean();
			Password = reader.ReadStringNull();
			Port = reader.ReadInt32Null();
			// Processor is stored as one byte, so the cast in Write truncates any underlying value
			// above 255.
			Processor = (SingleUsePromotionProcessor) reader.ReadByte();
			Username = reader.ReadStringNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteStringNull(ApiUrl);
			writer.WriteBoolean(IsEnabled);
			writer.WriteStringNull(Password);
			writer.WriteInt32Null(Port);
			writer.WriteByte((byte) Processor);
			writer.WriteStringNull(Username);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			ApiUrl = reader.ReadString("ApiUrl", ApiUrl);
			IsEnabled = reader.ReadBoolean("IsEnabled", IsEnabled);
			Password = reader.ReadString("Password", Password);
			// The nullable variant keeps a missing port as null rather than zero.
			Port = reader.ReadInt32Null("Port", Port);
			Processor = reader.ReadEnum<SingleUsePromotionProcessor>("Processor", Processor);
			Username = reader.ReadString("Username", Username);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteString("ApiUrl", ApiUrl);
			writer.WriteBoolean("IsEnabled", IsEnabled);
			writer.WriteString("Password", Password);
			writer.WriteInt32Null("Port", Port);
			writer.WriteEnum("Processor", Processor);
			writer.WriteString("Username", Username);
		}

		#endregion

		#region Static

		/// <summary>
		/// Map xml names to their derived types
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Collections.Generic.Dictionary<string, Type> XmlNameTypeMap
		{
			// Returns the shared static dictionary itself, so any change made through it affects
			// lookups everywhere.
			get { return _xmlNameTypeMap; }
		}

		/// <summary>
		/// Map derived types to their xml names
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Collections.Generic.Dictionary<Type, string> XmlTypeNameMap
		{
			get { return _xmlTypeNameMap; }
		}

		/// <summary>
		/// Map xml names to their derived types
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly System.Collections.Generic.Dictionary<string, Type> _xmlNameTypeMap =
			new System.Collections.Generic.Dictionary<string, Type>
			{
				{"Beanstalk", typeof(BeanstalkOptions)},
			};

		/// <summary>
		/// Map derived types to their xml names
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly System.Collections.Generic.Dictionary<Type, string> _xmlTypeNameMap = 
			new System.Collections.Generic.Dictionary<Type, string>
			{
				{typeof(BeanstalkOptions), "Beanstalk"},
			};

		#endregion
	}
}
