using System;
using System.Linq;

namespace Pos.Settings.Changes.Conversion.V11
{
	public class OptionsPrePaidItemConversion : ChangesetConversion
	{
		private readonly Func<ILocationSettings> _getSettings;

		private ILocationSettings _settings;

		private readonly object _settingsLock = new object();

		public OptionsPrePaidItemConversion(string path, Func<ILocationSettings> getSettings) : base(path)
		{
			_getSettings = getSettings;
		}
		
		/// <summary>
		/// Adds a store id derived from the location id to InComm prepaid item options that have none.
		/// </summary>
		private void ConvertPrePaidItemOptions(Item item)
		{
			if (item.Type != ItemType.Edit && item.Type != ItemType.New)
			{
				return;
			}

			var parentItem = (ParentItem)item;
			var processorProperty = parentItem.Properties.FirstOrDefault(i => i.Name == "Processor");

			if (processorProperty?.Value != "InComm")
			{
				return;
			}

			// Assumes the first child is a target whose first child holds the options; any other
			// shape throws.
			var options = (PropertiedItem)((TargetItem)parentItem.Children[0]).Children[0];
			var storeIdProperty = options.Properties.FirstOrDefault(i => i.Name == "StoreId");
			if (storeIdProperty != null)
			{
				return; // New mappings exist, so do not try to map the old ones.
			}

			// Takes the first 7 hex digits of the location Guid, formatted without dashes, as the
			// store id.
			string locationIdString = _settings.LocationId.ToString("N").Substring(0, 7);
			options.Properties.Add(new Property("StoreId", locationIdString));
		}

		public override void Execute(Item item, ChangesetConverterContext context)
		{
			lock (_settingsLock)
			{
				_settings = _getSettings();
				if (_settings == null)
				{
					return;
				}

				ConvertPrePaidItemOptions(item);
			}
		}
	}
}
