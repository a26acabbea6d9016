/*
 * Extends a settings object with a kitchen background color, a list of kitchen queue ids and a set
 * of routing overrides. Each serializer runs the base class first and then handles these three
 * fields, in the same order for reading and writing.
 */
#region Using directives

using Syrator.Foundation;
using System;
using System.Linq;

#endregion

namespace Pos
{
	[Serializable]
	public class VideoGroup : SettingsObjectBase
	{
		#region Public Properties

		[XmlSerializeDefault("null")]
		public ColorInfo KitchenBackgroundColor { get; set; }
		public IdList KitchenQueueIds { get; set; }
		public VideoGroupRoutingOverrides Overrides { get; set; }

		#endregion
		#region Private Properties
		#endregion
		#region Public Methods

		/// <summary>
		/// Starts with empty collections so callers can add to them without null checks; the color
		/// stays null until set.
		/// </summary>
		public VideoGroup()
		{
			KitchenQueueIds = new IdList();
			Overrides = new VideoGroupRoutingOverrides();
		}

		#endregion

		#region Protected Methods |

		/// <param name="reader">The reader from which to deserialize the object.</param>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// The color uses the null-aware read so an unset color round-trips as null, while the
			// two collections use the plain read and write.
			KitchenBackgroundColor = reader.ReadObjectNull<ColorInfo>();
			KitchenQueueIds = reader.ReadObject<IdList>();
			Overrides = reader.ReadObject<VideoGroupRoutingOverrides>();
		}
		/// <param name="writer">The writer to which to serialize the object.</param>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectNull(KitchenBackgroundColor);
			writer.WriteObject(KitchenQueueIds);
			writer.WriteObject(Overrides);
		}
		/// <param name="reader">The reader from which to deserialize the object.</param>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			KitchenBackgroundColor = reader.ReadObject<ColorInfo>("KitchenBackgroundColor", null);
			// Passing the current lists as fallbacks keeps the constructor's empty collections
			// when the elements are absent.
			KitchenQueueIds = reader.ReadInt32List<IdList>("KitchenQueueIds", "KitchenQueueId", KitchenQueueIds);
			// Each Override element is typed through the VideoGroupRoutingOverride name map, the
			// counterpart of the type map used in Write.
			Overrides = reader.ReadObjectTypedList<VideoGroupRoutingOverrides, VideoGroupRoutingOverride>("Overrides", "Override", VideoGroupRoutingOverride.XmlNameTypeMap, Overrides);
		}
		/// <param name="writer">The writer to which to serialize the object.</param>
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteObject("KitchenBackgroundColor", KitchenBackgroundColor, null);
			writer.WriteInt32List("KitchenQueueIds", "KitchenQueueId", KitchenQueueIds);
			writer.WriteObjectTypedList("Overrides", "Override", VideoGroupRoutingOverride.XmlTypeNameMap, Overrides);
		}
		#endregion
		#region Private Methods
		#endregion
	}
}
