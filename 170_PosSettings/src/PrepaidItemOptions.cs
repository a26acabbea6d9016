using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The prepaid item processor and its options.
	/// </summary>
	[DataContract]
	public class PrepaidItemOptions : OwnedSettingsObject
	{
		private PrepaidItemProcessorOptions _processorOptions;
		private PrepaidItemProcessor _processor;

		[DataMember]
		public PrepaidItemProcessor Processor
		{
			get { return _processor; }
			set { SetProperty(ref _processor, value); }
		}

		/// <summary>
		/// Null while no processor is chosen; otherwise the options of the chosen one.
		/// </summary>
		[DataMember]
		public PrepaidItemProcessorOptions ProcessorOptions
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
			_processor = (PrepaidItemProcessor)reader.ReadByte();
			switch (_processor)
			{
				case PrepaidItemProcessor.InComm: _processorOptions = reader.ReadObjectNull<InCommPrepaidItemOptions>(); break;
				default: _processorOptions = null; break;
			}
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteByte((byte)_processor);
			if (_processor != PrepaidItemProcessor.None)
			{
				writer.WriteObjectNull(_processorOptions);
			}
		}
	}
}
