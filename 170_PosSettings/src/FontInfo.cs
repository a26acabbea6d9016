/*
 * Describes a font by family, four style flags and a size, as a settings object without a key.
 * Values set through the properties go through SetProperty, while the six-argument constructor and
 * Read assign the fields directly. Write and Read stream the six values after the base data in the
 * same order, the family as a nullable string and the size as a double.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	[DataContract()]
	public class FontInfo : SettingsObject
	{
		[SerializeNull]
		private string _family;
		private bool _isBold;
		private bool _isItalic;
		private bool _isStrikeout;
		private bool _isUnderlined;
		private double _size;

    [DataMember]
		public string Family
		{
			get { return _family; }
			set { SetProperty(ref _family, value, nameof(Family)); }
		}

    [DataMember]
		public bool IsBold
		{
			get { return _isBold; }
			set { SetProperty(ref _isBold, value, nameof(IsBold)); }
		}

    [DataMember]
		public bool IsItalic
		{
			get { return _isItalic; }
			set { SetProperty(ref _isItalic, value, nameof(IsItalic)); }
		}

    [DataMember]
		public bool IsStrikeout
		{
			get { return _isStrikeout; }
			set { SetProperty(ref _isStrikeout, value, nameof(IsStrikeout)); }
		}

    [DataMember]
		public bool IsUnderlined
		{
			get { return _isUnderlined; }
			set { SetProperty(ref _isUnderlined, value, nameof(IsUnderlined)); }
		}

    [DataMember]
		public double Size
		{
			get { return _size; }
			set { SetProperty(ref _size, value, nameof(Size)); }
		}

		/// <summary>
		/// Leaves Family null, every style flag false and Size 0.
		/// </summary>
		public FontInfo()
		{

		}

		/// <summary>
		/// Fills the fields directly, so SetProperty is not called during construction; size is
		/// taken as given, e.g. 0 or a negative value is stored unchanged.
		/// </summary>
		public FontInfo(string family, bool isBold, bool isItalic, bool isStrikeout, bool isUnderlined, double size)
		{
			_family = family;
			_isBold = isBold;
			_isItalic = isItalic;
			_isStrikeout = isStrikeout;
			_isUnderlined = isUnderlined;
			_size = size;
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			_family						= reader.ReadStringNull();
			_isBold						= reader.ReadBoolean();
			_isItalic					= reader.ReadBoolean();
			_isStrikeout				= reader.ReadBoolean();
			_isUnderlined				= reader.ReadBoolean();
			_size						= reader.ReadDouble();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteStringNull(_family);
			writer.WriteBoolean(_isBold);
			writer.WriteBoolean(_isItalic);
			writer.WriteBoolean(_isStrikeout);
			writer.WriteBoolean(_isUnderlined);
			writer.WriteDouble(_size);
		}
	}
}
