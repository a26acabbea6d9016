/*
 * Holds voucher printing settings: draft texts for up to four copies, a draft copy count, several
 * on/off print flags and three optional suggested tip percentages. Each property setter goes
 * through SetProperty. Read and Write extend the owned base object's stream by appending the
 * thirteen values in field order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// How gift card vouchers are printed.
	/// </summary>
	[DataContract]
	public class GiftCardVoucherOptions : OwnedSettingsObject
	{
		/// <summary>
		/// There is one text per copy position, copies one to four; the count in _draftCopies and
		/// these four texts are stored independently of each other.
		/// </summary>
		private string _copy1DraftText;
		private string _copy2DraftText;
		private string _copy3DraftText;
		private string _copy4DraftText;
		/// <summary>
		/// A byte, so the draft copy count ranges from 0 to 255 and is written with WriteByte.
		/// </summary>
		private byte _draftCopies;
		private bool _printSignatureLine;
		private bool _printVoucherForDeclines;
		private bool _showAdditionalTipLine;
		private bool _showEmployeeName;
		private bool _suggestTips;
		/// <summary>
		/// Nullable shorts, so each percent slot is stored independently of _suggestTips and is
		/// paired with ReadInt16Null and WriteInt16Null rather than the plain Int16 calls.
		/// </summary>
		private short? _suggestedTipPercent1;
		private short? _suggestedTipPercent2;
		private short? _suggestedTipPercent3;

		[DataMember]
		public string Copy1DraftText
		{
			get { return _copy1DraftText; }
			set { SetProperty(ref _copy1DraftText, value); }
		}

		[DataMember]
		public string Copy2DraftText
		{
			get { return _copy2DraftText; }
			set { SetProperty(ref _copy2DraftText, value); }
		}

		[DataMember]
		public string Copy3DraftText
		{
			get { return _copy3DraftText; }
			set { SetProperty(ref _copy3DraftText, value); }
		}

		[DataMember]
		public string Copy4DraftText
		{
			get { return _copy4DraftText; }
			set { SetProperty(ref _copy4DraftText, value); }
		}

		[DataMember]
		public byte DraftCopies
		{
			get { return _draftCopies; }
			set { SetProperty(ref _draftCopies, value); }
		}

		[DataMember]
		public bool PrintSignatureLine
		{
			get { return _printSignatureLine; }
			set { SetProperty(ref _printSignatureLine, value); }
		}

		[DataMember]
		public bool PrintVoucherForDeclines
		{
			get { return _printVoucherForDeclines; }
			set { SetProperty(ref _printVoucherForDeclines, value); }
		}

		[DataMember]
		public bool ShowAdditionalTipLine
		{
			get { return _showAdditionalTipLine; }
			set { SetProperty(ref _showAdditionalTipLine, value); }
		}

		[DataMember]
		public bool ShowEmployeeName
		{
			get { return _showEmployeeName; }
			set { SetProperty(ref _showEmployeeName, value); }
		}

		[DataMember]
		public bool SuggestTips
		{
			get { return _suggestTips; }
			set { SetProperty(ref _suggestTips, value); }
		}

		[DataMember]
		public short? SuggestedTipPercent1
		{
			get { return _suggestedTipPercent1; }
			set { SetProperty(ref _suggestedTipPercent1, value); }
		}

		[DataMember]
		public short? SuggestedTipPercent2
		{
			get { return _suggestedTipPercent2; }
			set { SetProperty(ref _suggestedTipPercent2, value); }
		}

		[DataMember]
		public short? SuggestedTipPercent3
		{
			get { return _suggestedTipPercent3; }
			set { SetProperty(ref _suggestedTipPercent3, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_copy1DraftText = reader.ReadStringNull();
			_copy2DraftText = reader.ReadStringNull();
			_copy3DraftText = reader.ReadStringNull();
			_copy4DraftText = reader.ReadStringNull();
			// The stream order is four strings, one byte, five booleans, then three nullable
			// shorts. The five booleans share a type, so their position is the only thing that
			// tells them apart.
			_draftCopies = reader.ReadByte();
			_printSignatureLine = reader.ReadBoolean();
			_printVoucherForDeclines = reader.ReadBoolean();
			_showAdditionalTipLine = reader.ReadBoolean();
			_showEmployeeName = reader.ReadBoolean();
			_suggestTips = reader.ReadBoolean();
			_suggestedTipPercent1 = reader.ReadInt16Null();
			_suggestedTipPercent2 = reader.ReadInt16Null();
			_suggestedTipPercent3 = reader.ReadInt16Null();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			// Must follow Read's sequence exactly; moving one of the draft texts or one of the
			// flags here alone would load it into a neighbouring field.
			writer.WriteStringNull(_copy1DraftText);
			writer.WriteStringNull(_copy2DraftText);
			writer.WriteStringNull(_copy3DraftText);
			writer.WriteStringNull(_copy4DraftText);
			writer.WriteByte(_draftCopies);
			writer.WriteBoolean(_printSignatureLine);
			writer.WriteBoolean(_printVoucherForDeclines);
			writer.WriteBoolean(_showAdditionalTipLine);
			writer.WriteBoolean(_showEmployeeName);
			writer.WriteBoolean(_suggestTips);
			writer.WriteInt16Null(_suggestedTipPercent1);
			writer.WriteInt16Null(_suggestedTipPercent2);
			writer.WriteInt16Null(_suggestedTipPercent3);
		}
	}
}
