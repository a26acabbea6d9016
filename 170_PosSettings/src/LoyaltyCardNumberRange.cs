/*
 * Holds one span of loyalty card numbers as a keyed settings object with 64-bit Bottom and Top
 * values. Write puts the base data first, then Bottom, then Top, and Read takes them back in that
 * same order; both values are stored exactly as given.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
	/// <summary>
	/// The loyalty card number range.
	/// </summary>
	[DataContractAttribute]
	public class LoyaltyCardNumberRange : KeyedSettingsObject
	{
		private long _bottom;
		private long _top;

		[DataMemberAttribute]
		public long Bottom
		{
			get { return _bottom; }
			set { SetProperty(ref _bottom, value, "Bottom"); }
		}
		
		[DataMemberAttribute]
		public long Top
		{
			get { return _top; }
			set { SetProperty(ref _top, value, "Top"); }
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			
			_bottom = reader.ReadInt64();
			_top = reader.ReadInt64();
		}
		
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			
			writer.WriteInt64(_bottom);
			writer.WriteInt64(_top);
	    }
	}
}
