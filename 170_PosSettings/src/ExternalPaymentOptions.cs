using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The external payment processor and its options.
	/// </summary>
	[DataContract]
	public class ExternalPaymentOptions : OwnedSettingsObject
	{
		private ExternalPaymentProcessorOptions _processorOptions;
		private ExternalPaymentProcessor _processor;

		[DataMember]
		public ExternalPaymentProcessor Processor
		{
			get { return _processor; }
			set { SetProperty(ref _processor, value); }
		}

		/// <summary>
		/// Null while no processor is chosen; otherwise the options of the chosen one.
		/// </summary>
		[DataMember]
		public ExternalPaymentProcessorOptions ProcessorOptions
		{
			get { return _processorOptions; }
			set { SetProperty(ref _processorOptions, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write. The options of
		/// the chosen processor come last, and only when one is chosen: its kind says which type they are.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_processor = (ExternalPaymentProcessor)reader.ReadByte();
			switch (_processor)
			{
				case ExternalPaymentProcessor.LevelUp: _processorOptions = reader.ReadObjectNull<LevelUpExternalPaymentOptions>(); break;
				case ExternalPaymentProcessor.Fenletec: _processorOptions = reader.ReadObjectNull<FenletecExternalPaymentOptions>(); break;
				default: _processorOptions = null; break;
			}
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteByte((byte)_processor);
			if (_processor != ExternalPaymentProcessor.None)
			{
				writer.WriteObjectNull(_processorOptions);
			}
		}
	}
}
