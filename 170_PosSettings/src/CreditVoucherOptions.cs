/*
 * Holds the credit voucher printing settings: a tip line, draft text for four copies, a copy
 * count, three optional suggested tip percentages and several show or print flags. Each property
 * stores its value in a private field through the inherited SetProperty. The Read and Write
 * overrides stream those fields after the base class's data. Their binary order starts with the
 * four copy texts and only then AddTipLine, which differs from the DataContract Order, so the two
 * methods must be changed together.
 */
namespace Pos.Settings
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Xml.Serialization;
	using Syrator.Foundation;

	/// <summary>
	/// The contract name is fixed here, independent of the class name.
	/// </summary>
	[DataContract(Name = "CreditVoucherOptions")]
	public class CreditVoucherOptions : OwnedSettingsObject
	{
		#region Private Variables

		private bool _addTipLine;
		[SerializeNull(ResetEmpty = true)]
		private string _copy1DraftText;
		[SerializeNull(ResetEmpty = true)]
		private string _copy2DraftText;
		[SerializeNull(ResetEmpty = true)]
		private string _copy3DraftText;
		[SerializeNull(ResetEmpty = true)]
		private string _copy4DraftText;
		/// <summary>
		/// A byte, so 0 to 255 can be stored and streamed as a single byte. Nothing in this class
		/// ties this count to the four copy texts.
		/// </summary>
		private byte _draftCopies;
		private bool _printVoucherForDeclines;
		private bool _showAdditionalTipLine;
		private bool _showCardholderName;
		private bool _showEmployeeName;
		/// <summary>
		/// Each suggested percent is a nullable short, streamed through the nullable 16-bit pair.
		/// On the data contract these members are not required, so when they are absent the fields
		/// stay null.
		/// </summary>
		private short? _suggestedTipPercent1;
		private short? _suggestedTipPercent2;
		private short? _suggestedTipPercent3;
		private bool _suggestTips;

		#endregion

		#region Public Properties

		/// <summary>
		/// Order 100 makes this the first contract member, yet in the binary stream it comes after
		/// the four copy texts.
		/// </summary>
		[DataMember(Name = "AddTipLine", Order = 100, IsRequired = true, EmitDefaultValue = true)]
		public bool AddTipLine
		{
			get { return _addTipLine; }
			set { this.SetProperty(ref _addTipLine, value, "AddTipLine"); }
		}

		/// <summary>
		/// With IsRequired = true the member must appear in contract input. A null value is still
		/// allowed, and because EmitDefaultValue is true it is written as nil.
		/// </summary>
		[DataMember(Name = "Copy1DraftText", Order = 200, IsRequired = true, EmitDefaultValue = true)]
		public string Copy1DraftText
		{
			get { return _copy1DraftText; }
			set { this.SetProperty(ref _copy1DraftText, value, "Copy1DraftText"); }
		}

		[DataMember(Name = "Copy2DraftText", Order = 300, IsRequired = true, EmitDefaultValue = true)]
		public string Copy2DraftText
		{
			get { return _copy2DraftText; }
			set { this.SetProperty(ref _copy2DraftText, value, "Copy2DraftText"); }
		}

		[DataMember(Name = "Copy3DraftText", Order = 400, IsRequired = true, EmitDefaultValue = true)]
		public string Copy3DraftText
		{
			get { return _copy3DraftText; }
			set { this.SetProperty(ref _copy3DraftText, value, "Copy3DraftText"); }
		}

		[DataMember(Name = "Copy4DraftText", Order = 500, IsRequired = true, EmitDefaultValue = true)]
		public string Copy4DraftText
		{
			get { return _copy4DraftText; }
			set { this.SetProperty(ref _copy4DraftText, value, "Copy4DraftText"); }
		}

		[DataMember(Name = "DraftCopies", Order = 600, IsRequired = true, EmitDefaultValue = true)]
		public byte DraftCopies
		{
			get { return _draftCopies; }
			set { this.SetProperty(ref _draftCopies, value, "DraftCopies"); }
		}

		[DataMember(Name = "PrintVoucherForDeclines", Order = 700, IsRequired = true, EmitDefaultValue = true)]
		public bool PrintVoucherForDeclines
		{
			get { return _printVoucherForDeclines; }
			set { this.SetProperty(ref _printVoucherForDeclines, value, "PrintVoucherForDeclines"); }
		}

		[DataMember(Name = "ShowAdditionalTipLine", Order = 800, IsRequired = true, EmitDefaultValue = true)]
		public bool ShowAdditionalTipLine
		{
			get { return _showAdditionalTipLine; }
			set { this.SetProperty(ref _showAdditionalTipLine, value, "ShowAdditionalTipLine"); }
		}

		[DataMember(Name = "ShowCardholderName", Order = 900, IsRequired = true, EmitDefaultValue = true)]
		public bool ShowCardholderName
		{
			get { return _showCardholderName; }
			set { this.SetProperty(ref _showCardholderName, value, "ShowCardholderName"); }
		}

		[DataMember(Name = "ShowEmployeeName", Order = 1000, IsRequired = true, EmitDefaultValue = true)]
		public bool ShowEmployeeName
		{
			get { return _showEmployeeName; }
			set { this.SetProperty(ref _showEmployeeName, value, "ShowEmployeeName"); }
		}

		[DataMember(Name = "SuggestedTipPercent1", Order = 1100, IsRequired = false, EmitDefaultValue = true)]
		public short? SuggestedTipPercent1
		{
			get { return _suggestedTipPercent1; }
			set { this.SetProperty(ref _suggestedTipPercent1, value, "SuggestedTipPercent1"); }
		}

		[DataMember(Name = "SuggestedTipPercent2", Order = 1200, IsRequired = false, EmitDefaultValue = true)]
		public short? SuggestedTipPercent2
		{
			get { return _suggestedTipPercent2; }
			set { this.SetProperty(ref _suggestedTipPercent2, value, "SuggestedTipPercent2"); }
		}

		[DataMember(Name = "SuggestedTipPercent3", Order = 1300, IsRequired = false, EmitDefaultValue = true)]
		public short? SuggestedTipPercent3
		{
			get { return _suggestedTipPercent3; }
			set { this.SetProperty(ref _suggestedTipPercent3, value, "SuggestedTipPercent3"); }
		}

		[DataMember(Name = "SuggestTips", Order = 1400, IsRequired = true, EmitDefaultValue = true)]
		public bool SuggestTips
		{
			get { return _suggestTips; }
			set { this.SetProperty(ref _suggestTips, value, "SuggestTips"); }
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Reads the four copy texts first, then AddTipLine. This sequence matches Write, not the
		/// declaration or Order sequence, and must stay that way.
		/// </summary>
		protected override void Read(IReader reader)
		{
			// The base class's data comes before these fields in the stream, so this call must
			// come first.
			base.Read(reader);
			_copy1DraftText = reader.ReadStringNull();
			_copy2DraftText = reader.ReadStringNull();
			_copy3DraftText = reader.ReadStringNull();
			_copy4DraftText = reader.ReadStringNull();
			_addTipLine = reader.ReadBoolean();
			_draftCopies = reader.ReadByte();
			_printVoucherForDeclines = reader.ReadBoolean();
			_showAdditionalTipLine = reader.ReadBoolean();
			_showCardholderName = reader.ReadBoolean();
			_showEmployeeName = reader.ReadBoolean();
			// These three reads pair with WriteInt16Null in Write, in the same order: 1, 2, 3.
			_suggestedTipPercent1 = reader.ReadInt16Null();
			_suggestedTipPercent2 = reader.ReadInt16Null();
			_suggestedTipPercent3 = reader.ReadInt16Null();
			_suggestTips = reader.ReadBoolean();
		}

		/// <summary>
		/// Sends every value in the sequence Read takes them. A new field goes at the same position
		/// in both methods.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_copy1DraftText);
			writer.WriteStringNull(_copy2DraftText);
			writer.WriteStringNull(_copy3DraftText);
			writer.WriteStringNull(_copy4DraftText);
			writer.WriteBoolean(_addTipLine);
			// Written as a raw byte with no cast, because the field is already a byte.
			writer.WriteByte(_draftCopies);
			writer.WriteBoolean(_printVoucherForDeclines);
			writer.WriteBoolean(_showAdditionalTipLine);
			writer.WriteBoolean(_showCardholderName);
			writer.WriteBoolean(_showEmployeeName);
			writer.WriteInt16Null(_suggestedTipPercent1);
			writer.WriteInt16Null(_suggestedTipPercent2);
			writer.WriteInt16Null(_suggestedTipPercent3);
			writer.WriteBoolean(_suggestTips);
		}
		#endregion
	}
}
