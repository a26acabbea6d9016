/*
 * Rewrites the TimeZoneId property of edited records from a legacy time zone id to its new id
 * through TimeZoneHelper. Execute first loads settings from the supplied accessor into a
 * thread-static field and converts nothing when they are null.
 */
using System;
using System.Linq;
using Syrator.Settings.Common;

namespace Pos.Settings.Changes.Conversion.V10
{
	internal class LocationTimeZoneIdConversion : ChangesetConversion
	{
		private readonly Func<ILocationSettings> _getSettings;
		[ThreadStatic]
		private static ILocationSettings _settings;

		public LocationTimeZoneIdConversion(string path, Func<ILocationSettings> getSettings) : base(path)
		{
			_getSettings = getSettings;
		}

		/// <summary>
		/// Only Edit items are converted. A null value is converted as the empty string, and an id
		/// that maps to itself leaves the item untouched.
		/// </summary>
		private static void ConvertTimeZoneId(Item item)
		{
			if (item.Type != ItemType.Edit)
			{
				return;
			}

			var parentItem = (ParentItem)item;
			var timeZoneIdProperty = parentItem.Properties.FirstOrDefault(i => i.Name == "TimeZoneId");
			if (timeZoneIdProperty == null)
			{
				return;
			}

			var oldTimeZoneId = timeZoneIdProperty.Value ?? string.Empty;
			var newTimeZoneId = TimeZoneHelper.ConvertLegacyIdToNewId(oldTimeZoneId);
			if (oldTimeZoneId.Equals(newTimeZoneId))
			{
				return;
			}

			// The old property is removed and a new one is appended, so TimeZoneId ends up last in
			// the property list.
			parentItem.Properties.Remove(timeZoneIdProperty);
			parentItem.Properties.Add(new Property("TimeZoneId", newTimeZoneId));
		}

		public override void Execute(Item item, ChangesetConverterContext context)
		{
			_settings = _getSettings();
			if (_settings == null)
			{
				return;
			}

			ConvertTimeZoneId(item);
		}
	}
}
