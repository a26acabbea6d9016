/*
 * Newtonsoft.Json converter that rebuilds synchronization items as the concrete subclass named by
 * their integer ItemType field. ReadJson loads the object, casts that field to
 * SynchronizationItemType and looks it up in a fixed map, falling back to the base
 * SynchronizationItem when the value has no entry. WriteJson writes the object's own properties
 * unchanged.
 */
using System;
using System.Collections.Generic;
using Syrator.InStoreFrontendService.Contracts.Synchronization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace InStoreFrontendService.Contracts.Formatters
{
	public class DataSynchronizationItemJsonConverter : JsonConverter
	{
		/// <summary>
		/// Keys absent here, including any undefined integer, deserialize as plain
		/// SynchronizationItem, so added item kinds need an entry to keep their extra fields.
		/// </summary>
		private readonly Dictionary<SynchronizationItemType, Type> _typeMap = new Dictionary<SynchronizationItemType, Type>
			{
					{SynchronizationItemType.FingerprintAdd, typeof(FingerprintAddSynchronizationItem)},
					{SynchronizationItemType.FingerprintDelete, typeof(FingerprintDeleteSynchronizationItem)},
					{SynchronizationItemType.FingerprintNotify, typeof(FingerprintNotifySynchronizationItem)},
					{SynchronizationItemType.FingerprintUpdate, typeof(FingerprintUpdateSynchronizationItem)},
					{SynchronizationItemType.FingerprintRequest, typeof(FingerprintRequestSynchronizationItem)},
					{SynchronizationItemType.FutureDateOrderAdd, typeof(FutureDateOrderAddSynchronizationItem)},
					{SynchronizationItemType.FutureDateOrderDelete, typeof(FutureDateOrderDeleteSynchronizationItem)},
					{SynchronizationItemType.FutureDateOrderNotify, typeof(FutureDateOrderNotifySynchronizationItem)},
					{SynchronizationItemType.FutureDateOrderUpdate, typeof(FutureDateOrderUpdateSynchronizationItem)},
					{SynchronizationItemType.LaborScheduleAdd, typeof(LaborScheduleAddSynchronizationItem)},
					{SynchronizationItemType.LaborScheduleDelete, typeof(LaborScheduleDeleteSynchronizationItem)},
					{SynchronizationItemType.LaborScheduleNotify, typeof(LaborScheduleNotifySynchronizationItem)},
					{SynchronizationItemType.LaborScheduleUpdate, typeof(LaborScheduleUpdateSynchronizationItem)},
					{SynchronizationItemType.ShiftAdd, typeof(ShiftAddSynchronizationItem)},
					{SynchronizationItemType.ShiftDelete, typeof(ShiftDeleteSynchronizationItem)},
					{SynchronizationItemType.ShiftNotify, typeof(ShiftNotifySynchronizationItem)},
					{SynchronizationItemType.ShiftUpdate, typeof(ShiftUpdateSynchronizationItem)}
			};

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			// JToken.FromObject uses a default serializer, not the one passed in, so its settings
			// are not applied here.
			var jo = JToken.FromObject(value);
			jo.WriteTo(writer);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			JObject jo = JObject.Load(reader);
			var itemType = jo["ItemType"].Value<int>();
			if (_typeMap.ContainsKey((SynchronizationItemType)itemType))
			{
				// The requested objectType is ignored; ItemType alone picks the result type.
				return jo.ToObject(_typeMap[(SynchronizationItemType)itemType]);
			}

			return jo.ToObject<SynchronizationItem>();
		}

		public override bool CanConvert(Type objectType)
		{
			// True for the base class and every subclass.
			return typeof(SynchronizationItem).IsAssignableFrom(objectType);
		}
	}
}
