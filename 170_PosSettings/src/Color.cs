using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A colour as its alpha, red, green and blue channels; the stream holds the four bytes in
	/// that order.
	/// </summary>
	[DataContract()]
	public class Color : SettingsObject
	{
		private byte _a;
		private byte _r;
		private byte _g;
		private byte _b;

    [DataMember]
		public byte A
		{
			get { return _a; }
			set { SetProperty(ref _a, value, nameof(A)); }
		}

    [DataMember]
		public byte R
		{
			get { return _r; }
			set { SetProperty(ref _r, value, nameof(R)); }
		}

    [DataMember]
		public byte G
		{
			get { return _g; }
			set { SetProperty(ref _g, value, nameof(G)); }
		}

    [DataMember]
		public byte B
		{
			get { return _b; }
			set { SetProperty(ref _b, value, nameof(B)); }
		}

		public Color()
		{

		}

		/// <summary>
		/// An opaque colour (alpha 255).
		/// </summary>
		public Color(byte r, byte g, byte b)
			: this(255, r, g, b)
		{
		}

		/// <summary>
		/// Fields are set directly, so building a colour this way raises no change notifications.
		/// </summary>
		public Color(byte a, byte r, byte g, byte b)
		{
			_a = a;
			_r = r;
			_g = g;
			_b = b;
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			_a = reader.ReadByte();
			_r = reader.ReadByte();
			_g = reader.ReadByte();
			_b = reader.ReadByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteByte(_a);
			writer.WriteByte(_r);
			writer.WriteByte(_g);
			writer.WriteByte(_b);
		}
	}
}
