/*
 * AutoMapper profile that converts synchronization data in both directions between the domain
 * types in Pos.Synchronization and the web service contract types. Outgoing groups of domain items
 * are expanded into contract items that are specific to each entity, with packed byte payloads
 * unpacked into contract objects. Incoming contract items are collapsed into generic add, update,
 * delete or request items whose payload is packed back into bytes by the Fingerprint,
 * FutureDateOrder, LaborSchedule or Shift data packagers. Nested values are converted through
 * context.Mapper when a mapping runs, so those resolvers rely on the other maps registered in this
 * same profile.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Syrator.Foundation;
using Pos.InStoreClientService.Message;
using Pos.State.Synchronization.Shift;
using Pos.Synchronization;
using Pos.Synchronization.Fingerprint;
using Pos.Synchronization.FutureDateOrder;
using Pos.Synchronization.LaborSchedule;
using Pos.Synchronization.Shift;
using Pos.State.Labor;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    using Syrator.InStoreFrontendService.Contracts.Synchronization;
    using Contracts = Syrator.InStoreFrontendService.Contracts;
    using Fingerprint = Pos.Synchronization.Fingerprint.FingerprintData;
    using NotifySynchronizationItem = Pos.Synchronization.NotifySynchronizationItem;

    /// <summary>
    /// Used to set up Auto Mapper to map between Web Service entity (Syrator.InStoreFrontendService) and just a domain entity (Pos.Synchronization) 
    /// </summary>
    public class DataSynchronizationProfile : Profile
    {
        /// <summary>
		/// Instantiates a new instance of <see cref="DataSynchronizationProfile"/>.
		/// </summary>
		public DataSynchronizationProfile()
        {
            // Both helpers only register maps, and the resolvers they attach run only when a
            // mapping is performed. The order of these two calls therefore does not change any
            // result.
            MapRequestEntities();
            MapResponseEntities();
        }

        /// <summary>
        /// Registers the domain-to-contract maps for fingerprint items, including the payload
        /// conversion used by the add and update resolvers below.
        /// </summary>
        private void MapFingerprintRequest()
        {
            // The contract ModifiedTime is a DateTimeOffset (PackData reads its UtcDateTime). A
            // DateTime's Kind decides the offset it gets when converted, so the value is passed
            // through SetUtcIfNotSpecified first.
            CreateMap<Fingerprint, FingerprintData>()
                .ForMember(dst => dst.ModifiedTime, opt => opt.MapFrom(src => src.ModifiedTime.SetUtcIfNotSpecified()));

            // ItemType is excluded from this map, so the map leaves whatever value the contract
            // object already holds.
            CreateMap<NotifySynchronizationItem, FingerprintNotifySynchronizationItem>()
                .ForMember(dst => dst.ItemType, opt => opt.Ignore());

            // The domain item carries its fingerprint as a packed byte array. UnpackData decodes
            // it and converts it through the Fingerprint-to-FingerprintData map registered just
            // above.
            CreateMap<AddSynchronizationItem, FingerprintAddSynchronizationItem>()
                .ForMember(dst => dst.ItemType, opt => opt.Ignore())
                .ForMember(dst => dst.FingerprintData, opt => opt.ResolveUsing(((s, d, x, context) =>
                {
                    var data = s.Data;
                    return UnpackData(data, context.Mapper);
                })));

            // Same conversion as the add item. Only the destination type differs.
            CreateMap<UpdateSynchronizationItem, FingerprintUpdateSynchronizationItem>()
                .ForMember(dst => dst.ItemType, opt => opt.Ignore())
                .ForMember(dst => dst.FingerprintData, opt => opt.ResolveUsing(((s, d, x, context) =>
                {
                    var data = s.Data;
                    return UnpackData(data, context.Mapper);
                })));
        }

        /// <summary>
        /// Registers the contract-to-domain maps for fingerprint items. The item type specific to
        /// the entity is collapsed to a generic one, and the payload object is packed into bytes.
        /// </summary>
        private void MapFingerprintResponse()
        {
            CreateMap<FingerprintAddSynchronizationItem, AddSynchronizationItem>()
                .ForMember(dst => dst.Type, opt => opt.ResolveUsing(src => MapToPosSynchronizationItemType(src.ItemType)))
                .ForMember(dst => dst.Data, opt => opt.ResolveUsing(s => PackData(s.FingerprintData)));

            CreateMap<FingerprintUpdateSynchronizationItem, UpdateSynchronizationItem>()
                .ForMember(dst => dst.Type, opt => opt.ResolveUsing(src => MapToPosSynchronizationItemType(src.ItemType)))
                .ForMember(dst => dst.Data, opt => opt.ResolveUsing(s => PackData(s.FingerprintData)));

            // Delete and request items carry no payload here. Only Type needs a resolver, and the
            // remaining members are matched by name.
            CreateMap<FingerprintDeleteSynchronizationItem, DeleteSynchronizationItem>()
                .ForMember(dst => dst.Type, opt => opt.ResolveUsing(src => MapToPosSynchronizationItemType(src.ItemType)));

            CreateMap<FingerprintRequestSynchronizationItem, Pos.Synchronization.RequestSynchronizationItem>()
                .ForMember(dst => dst.Type, opt => opt.ResolveUsing(src => MapToPosSynchronizationItemType(src.ItemType)));
        }

        /// <summary>
        /// Future date orders arrive as XML text. It is read back into a Pos.State.Order and then
        /// packed with the dates the packager expects.
        /// </summary>
        private void MapFutureDateOrderResponse()
        {
            CreateMap<FutureDateOrderAddSynchronizationItem, AddSynchronizationItem>()
                .ForMember(dst => dst.Type, opt => opt.ResolveUsing(src => MapToPosSynchronizationItemType(src.ItemType)))
                .ForMember(dst => dst.Data, opt => opt.ResolveUsing(src =>
                {
                    // ModifiedTime is reduced to its UTC DateTime, so 10:00 at +02:00 is packed as
                    // 08:00 UTC. Only the add payload includes CreatedBusinessDate.
                    var order = XmlSerializer.ReadObject<Pos.State.Order>("OrderXml", src.OrderXml);
                    return FutureDateOrderDataPackager.PackAdd(new FutureDateOrderAddData(order, src.CreatedBusinessDate, src.ModifiedTime.UtcDateTime));
                }));

            CreateMap<FutureDateOrderUpdateSynchronizationItem, UpdateSynchronizationItem>()
                .ForMember(dst => dst.Type, opt => opt.ResolveUsing(src => MapToPosSynchronizationItemType(src.ItemType)))
                .ForMember(dst => dst.Data, opt => opt.ResolveUsing(src =>
                {
                    var order = XmlSerializer.ReadObject<Pos.State.Order>("OrderXml", src.OrderXml);
                    // The update payload is built like the add payload but without
                    // CreatedBusinessDate.
                    return FutureDateOrderDataPackager.PackUpdate(new FutureDateOrderUpdateData(order, src.ModifiedTime.UtcDateTime));
                }));

            CreateMap<FutureDateOrderDeleteSynchronizationItem, DeleteSynchronizationItem>()
                .ForMember(dst => dst.Type, opt => opt.ResolveUsing(src => MapToPosSynchronizationItemType(src.ItemType)));
        }

        /// <summary>
        /// Labor schedule items carry a contract LaborScheduleData object. GetPack converts it into
        /// the domain schedule and packs it.
        /// </summary>
        private void MapLaborScheduleResponse()
        {
            CreateMap<LaborScheduleAddSynchronizationItem, AddSynchronizationItem>()
                .ForMember(dst => dst.Type, opt => opt.ResolveUsing(src => MapToPosSynchronizationItemType(src.ItemType)))
                .ForMember(dst => dst.Data, opt => opt.ResolveUsing((s, d, x, context) =>
                {
                    return GetPack(s.LaborScheduleData, context.Mapper);
                }));

            CreateMap<LaborScheduleUpdateSynchronizationItem, UpdateSynchronizationItem>()
                .ForMember(dst => dst.Type, opt => opt.ResolveUsing(src => MapToPosSynchronizationItemType(src.ItemType)))
                .ForMember(dst => dst.Data, opt => opt.ResolveUsing((s, d, x, context) =>
                {
                    return GetPack(s.LaborScheduleData, context.Mapper);
                }));

            CreateMap<LaborScheduleDeleteSynchronizationItem, DeleteSynchronizationItem>()
                .ForMember(dst => dst.Type, opt => opt.ResolveUsing(src => MapToPosSynchronizationItemType(src.ItemType)));
        }
        /// <summary>
        /// Registers the maps for notify items of the entity types that notify carries search
        /// criteria or timestamps for.
        /// </summary>
        private void MapNotifyRequest()
        {
			// new DateTimeOffset(DateTime) takes its offset from the Kind. A UTC value gets offset
			// zero, while Local or Unspecified values get the machine's local offset.
			// SetUtcIfNotSpecified is applied before the conversion so that the Kind is settled
			// first.
			CreateMap<Pos.Synchronization.KeyTimestampPair, KeyTimestampPair>()
	            .ForMember(dst => dst.Timestamp, opt => opt.ResolveUsing(src => new DateTimeOffset(src.Timestamp.SetUtcIfNotSpecified())));

			CreateMap<NotifySynchronizationItem, FutureDateOrderNotifySynchronizationItem>()
                .ForMember(dst => dst.ItemType, opt => opt.Ignore());

            CreateMap<NotifySynchronizationItem, LaborScheduleNotifySynchronizationItem>()
                .ForMember(dst => dst.ItemType, opt => opt.Ignore())
                .ForMember(dst => dst.StartDate, opt => opt.ResolveUsing<NotifySynchronizationItem, LaborScheduleNotifySynchronizationItem, DateTime?, DateTime?>(src =>
                {
                    if (src.Criteria == null)
                    {
                        return null;
                    }

                    var laborScheduleCriteria = LaborScheduleDataPackager.UnpackCriteria(src.Criteria);
                    return laborScheduleCriteria.Start;
                }))
                .ForMember(dst => dst.EndDate, opt => opt.ResolveUsing<NotifySynchronizationItem, LaborScheduleNotifySynchronizationItem, DateTime?, DateTime?>(src =>
                {
                    // Mirrors the StartDate resolver. The criteria bytes are decoded again here,
                    // once per destination member.
                    if (src.Criteria == null)
                    {
                        return null;
                    }

                    var laborScheduleCriteria = LaborScheduleDataPackager.UnpackCriteria(src.Criteria);
                    return laborScheduleCriteria.End;
                }));

        }

        /// <summary>
        /// Request maps turn domain data into contract objects sent to the web service.
        /// </summary>
        private void MapRequestEntities()
        {
            MapNotifyRequest();
            MapFingerprintRequest();
            MapShiftRequest();
            MapSynchronizationGroupRequest();
        }

        /// <summary>
        /// A contract request item becomes a domain KeyedSynchronizationItem. Its Type is collapsed
        /// to the generic Request value.
        /// </summary>
        private void MapRequestSentAsServerResponse()
        {
            CreateMap<RequestSynchronizationItem, Pos.Synchronization.KeyedSynchronizationItem>()
                .ForMember(dst => dst.Type, opt => opt.ResolveUsing(src => MapToPosSynchronizationItemType(src.ItemType)));
        }

        /// <summary>
        /// Response maps turn contract objects received from the web service back into domain
        /// items.
        /// </summary>
        private void MapResponseEntities()
        {
            MapRequestSentAsServerResponse();
            MapFutureDateOrderResponse();
            MapFingerprintResponse();
            MapLaborScheduleResponse();
            MapShiftResponse();
            MapSynchronizationGroupResponse();
        }

        /// <summary>
        /// Shift notify items carry their criteria as a packed list of shift timestamps.
        /// </summary>
        private void MapShiftRequest()
        {
            // Member-by-name map used by the list conversion inside the resolver below.
            CreateMap<Pos.State.Synchronization.Shift.ShiftSyncTimestamp, Contracts.Synchronization.ShiftSyncTimestamp>();
            CreateMap<NotifySynchronizationItem, ShiftNotifySynchronizationItem>()
                .ForMember(dst => dst.ItemType, opt => opt.Ignore())
                .ForMember(dst => dst.ShiftTimestamps, opt => opt.ResolveUsing(((s, d, x, context) =>
                {
                    // Null criteria yield an empty list rather than null, so consumers of
                    // ShiftTimestamps always get a list object.
                    if (s.Criteria == null)
                    {
                        return new List<Contracts.Synchronization.ShiftSyncTimestamp>();
                    }

                    var shiftTimestamps = ShiftDataPackager.UnpackCriteria(s.Criteria);
                    // The whole unpacked list is mapped at once. AutoMapper applies the
                    // ShiftSyncTimestamp map registered above to each element.
                    return context.Mapper.Map<List<Contracts.Synchronization.ShiftSyncTimestamp>>(shiftTimestamps);
                })));
        }

        /// <summary>
        /// Shift add and update payloads arrive as XML. Pack reads them with the "ShiftXml" root
        /// name and packs the Shift object.
        /// </summary>
        private void MapShiftResponse()
        {
            CreateMap<ShiftAddSynchronizationItem, AddSynchronizationItem>()
                .ForMember(dst => dst.Type, opt => opt.ResolveUsing(src => MapToPosSynchronizationItemType(src.ItemType)))
                .ForMember(dst => dst.Data, opt => opt.ResolveUsing(src =>
                {
                    return Pack("ShiftXml", src.ShiftXml);
                }));

            CreateMap<ShiftUpdateSynchronizationItem, UpdateSynchronizationItem>()
                .ForMember(dst => dst.Type, opt => opt.ResolveUsing(src => MapToPosSynchronizationItemType(src.ItemType)))
                .ForMember(dst => dst.Data, opt => opt.ResolveUsing(src =>
                {
                    return Pack("ShiftXml", src.ShiftXml);
                }));

            CreateMap<ShiftDeleteSynchronizationItem, DeleteSynchronizationItem>()
                .ForMember(dst => dst.Type, opt => opt.ResolveUsing(src => MapToPosSynchronizationItemType(src.ItemType)));
        }

        /// <summary>
        /// Registers the outgoing group maps, where each domain item is dispatched by the group
        /// type.
        /// </summary>
        private void MapSynchronizationGroupRequest()
        {
            // No member configuration, so every destination member is matched by name.
            CreateMap<SynchronizeDataRequest, DataToSynchronize>();

            // GroupType is translated value by value, and an unknown type throws from
            // MapSyncTypePos2Contracts.
            CreateMap<Pos.Synchronization.SynchronizationGroup, SynchronizationGroup>()
                .ForMember(dst => dst.GroupType, opt => opt.ResolveUsing(src => MapSyncTypePos2Contracts(src.Type)))
                .ForMember(dst => dst.Items, opt => opt.ResolveUsing(((s, d, x, context) =>
                {
                    // Each item is converted in its original order. A null Items collection makes
                    // the foreach throw, and any item rejected below aborts the whole group
                    // mapping.
                    var result = new List<SynchronizationItem>();

                    foreach (var item in s.Items)
                    {
                        SynchronizationItem newItem = null;

                        switch (s.Type)
                        {
                            // LaborSchedule, FutureDateOrder and Shift groups accept only notify
                            // items. For example, an add item in a Shift group throws "Mapping of
                            // Shift/AddSynchronizationItem is not supported".
                            case Pos.Synchronization.SynchronizationType.LaborSchedule:

                                if (item is NotifySynchronizationItem posLaborSchedule)
                                {
                                    newItem = context.Mapper.Map<LaborScheduleNotifySynchronizationItem>(posLaborSchedule);
                                }
                                else
                                {
                                    throw new Exception($"Mapping of {s.Type}/{item.GetType().Name} is not supported");
                                }

                                break;
                            case Pos.Synchronization.SynchronizationType.FutureDateOrder:

                                if (item is NotifySynchronizationItem posFutureDateOrder)
                                {
                                    newItem = context.Mapper.Map<FutureDateOrderNotifySynchronizationItem>(posFutureDateOrder);
                                }
                                else
                                {
                                    throw new Exception($"Mapping of {s.Type}/{item.GetType().Name} is not supported");
                                }

                                break;
                            case Pos.Synchronization.SynchronizationType.Shift:

                                if (item is NotifySynchronizationItem posShift)
                                {
                                    newItem = context.Mapper.Map<ShiftNotifySynchronizationItem>(posShift);
                                }
                                else
                                {
                                    throw new Exception($"Mapping of {s.Type}/{item.GetType().Name} is not supported");
                                }

                                break;
                            // Fingerprint is the only group type whose items can be notify, add or
                            // update. Each kind goes to its own contract type, and any other kind
                            // throws.
                            case Pos.Synchronization.SynchronizationType.Fingerprint:

                                switch (item)
                                {
                                    case Pos.Synchronization.NotifySynchronizationItem posFingerprintNotify:
                                        newItem = context.Mapper.Map<FingerprintNotifySynchronizationItem>(posFingerprintNotify);
                                        break;
                                    case Pos.Synchronization.AddSynchronizationItem posFingerprintAdd:
                                        newItem = context.Mapper.Map<FingerprintAddSynchronizationItem>(posFingerprintAdd);
                                        break;
                                    case Pos.Synchronization.UpdateSynchronizationItem posFingerprintUpdate:
                                        newItem = context.Mapper.Map<FingerprintUpdateSynchronizationItem>(posFingerprintUpdate);
                                        break;
                                    default:
                                        throw new Exception($"Mapping of {s.Type}/{item.GetType().Name} is not supported");
                                }

                                break;
                            // A group type without a case throws before any item is added.
                            default:
                                throw new Exception($"Mapping of {s.Type} is not supported");
                        }

                        result.Add(newItem);
                    }

                    return result;
                })));
        }

        /// <summary>
        /// Registers the incoming group maps, where each contract item is dispatched by its runtime
        /// type instead of by the group type.
        /// </summary>
        private void MapSynchronizationGroupResponse()
        {
            // Converts a plain list of contract items into the domain SynchronizationItems
            // collection by AutoMapper's default rules.
            CreateMap<List<Contracts.Synchronization.SynchronizationItem>, SynchronizationItems>();

            CreateMap<SynchronizationGroup, Pos.Synchronization.SynchronizationGroup>()
                .ForMember(dst => dst.Type, opt => opt.ResolveUsing(src => MapSyncTypeContracts2Pos(src.GroupType)))
                .ForMember(dst => dst.Items, opt => opt.ResolveUsing((s, d, x, context) =>
                {
                    // The result keeps the contract order. Each case reuses an entity-specific map
                    // registered in the response helpers, and a contract item type with no case
                    // here, including any notify item, throws.
                    var result = new SynchronizationItems();

                    foreach (var item in s.Items)
                    {
                        Pos.Synchronization.SynchronizationItem newItem;

                        switch (item)
                        {
                            case FingerprintAddSynchronizationItem fingerprintAdd:
                                newItem = context.Mapper.Map<AddSynchronizationItem>(fingerprintAdd);
                                break;
                            case FingerprintUpdateSynchronizationItem fingerprintUpdate:
                                newItem = context.Mapper.Map<UpdateSynchronizationItem>(fingerprintUpdate);
                                break;
                            case FingerprintDeleteSynchronizationItem fingerprintDelete:
                                newItem = context.Mapper.Map<DeleteSynchronizationItem>(fingerprintDelete);
                                break;
                            case FingerprintRequestSynchronizationItem fingerprintRequest:
                                newItem = context.Mapper.Map<Pos.Synchronization.RequestSynchronizationItem>(fingerprintRequest);
                                break;
                            case FutureDateOrderAddSynchronizationItem fdoAdd:
                                newItem = context.Mapper.Map<AddSynchronizationItem>(fdoAdd);
                                break;
                            case FutureDateOrderUpdateSynchronizationItem fdoUpdate:
                                newItem = context.Mapper.Map<UpdateSynchronizationItem>(fdoUpdate);
                                break;
                            case FutureDateOrderDeleteSynchronizationItem fdoDelete:
                                newItem = context.Mapper.Map<DeleteSynchronizationItem>(fdoDelete);
                                break;
                            case LaborScheduleAddSynchronizationItem laborScheduleAdd:
                                newItem = context.Mapper.Map<AddSynchronizationItem>(laborScheduleAdd);
                                break;
                            case LaborScheduleUpdateSynchronizationItem laborScheduleUpdate:
                                newItem = context.Mapper.Map<UpdateSynchronizationItem>(laborScheduleUpdate);
                                break;
                            case LaborScheduleDeleteSynchronizationItem laborScheduleDelete:
                                newItem = context.Mapper.Map<DeleteSynchronizationItem>(laborScheduleDelete);
                                break;
                            case ShiftAddSynchronizationItem shiftAdd:
                                newItem = context.Mapper.Map<AddSynchronizationItem>(shiftAdd);
                                break;
                            case ShiftUpdateSynchronizationItem shiftUpdate:
                                newItem = context.Mapper.Map<UpdateSynchronizationItem>(shiftUpdate);
                                break;
                            case ShiftDeleteSynchronizationItem shiftDelete:
                                newItem = context.Mapper.Map<DeleteSynchronizationItem>(shiftDelete);
                                break;
                            default:
                                throw new Exception($"Mapping of {item.GetType().Name} to any {nameof(SynchronizationItem)} is not supported");
                        }

                        result.Add(newItem);
                    }

                    return result;
                }));
        }

        /// <summary>
        /// Collapses the item types specific to each entity into the five generic domain kinds. For
        /// example, ShiftUpdate and FingerprintUpdate both become Update.
        /// </summary>
        private Pos.Synchronization.SynchronizationItemType MapToPosSynchronizationItemType(SynchronizationItemType itemType)
        {
            switch (itemType)
            {
                case SynchronizationItemType.FingerprintAdd:
                case SynchronizationItemType.FutureDateOrderAdd:
                case SynchronizationItemType.LaborScheduleAdd:
                case SynchronizationItemType.ShiftAdd:
                    return Pos.Synchronization.SynchronizationItemType.Add;
                case SynchronizationItemType.Notify:
                    return Pos.Synchronization.SynchronizationItemType.Notify;
                case SynchronizationItemType.FingerprintRequest:
                case SynchronizationItemType.FutureDateOrderRequest:
                case SynchronizationItemType.LaborScheduleRequest:
                case SynchronizationItemType.ShiftRequest:
                    return Pos.Synchronization.SynchronizationItemType.Request;
                case SynchronizationItemType.FingerprintUpdate:
                case SynchronizationItemType.FutureDateOrderUpdate:
                case SynchronizationItemType.LaborScheduleUpdate:
                case SynchronizationItemType.ShiftUpdate:
                    return Pos.Synchronization.SynchronizationItemType.Update;
                case SynchronizationItemType.FingerprintDelete:
                case SynchronizationItemType.FutureDateOrderDelete:
                case SynchronizationItemType.LaborScheduleDelete:
                case SynchronizationItemType.ShiftDelete:
                    return Pos.Synchronization.SynchronizationItemType.Delete;
            }

            // Reached for any value without a case above, which turns an unexpected item type into
            // an exception instead of a default.
            throw new Exception($"Mapping for {itemType} is not defined");
        }

        #region Helper methods

        /// <summary>
        /// Decodes packed fingerprint bytes into the domain FingerprintData and converts them into
        /// the contract type with the supplied mapper.
        /// </summary>
        internal static FingerprintData UnpackData(byte[] data, IRuntimeMapper mapper)
        {
            var fingerprintData = FingerprintDataPackager.Unpack(data);
            return mapper.Map<FingerprintData>(fingerprintData);
        }

        /// <summary>
        /// Inverse of UnpackData for responses. Null input returns null, and the DateTimeOffset is
        /// reduced to its UTC DateTime before packing.
        /// </summary>
        internal static byte[] PackData(Contracts.Synchronization.FingerprintData fingerprintData)
        {
            if (fingerprintData == null)
            {
                return null;
            }

            return FingerprintDataPackager.Pack(new Fingerprint(
                fingerprintData.EmployeeId,
                fingerprintData.Data,
                fingerprintData.ModifiedTime.UtcDateTime));
        }

        /// <summary>
        /// Builds domain labor schedule data from the contract object, converting the schedule with
        /// the supplied mapper and the modified time to UTC. A null data argument throws when
        /// Schedule is read.
        /// </summary>
        internal static byte[] GetPack(Contracts.Synchronization.LaborScheduleData data, IRuntimeMapper mapper)
        {
            var schedule = mapper.Map<Pos.LaborScheduleDay>(data.Schedule);
            var laborData = new Pos.Synchronization.LaborSchedule.LaborScheduleData(data.BusinessDate, schedule, data.ModifiedTime.UtcDateTime);
            return LaborScheduleDataPackager.PackData(laborData);
        }

        /// <summary>
        /// Reads XML into a Shift, using name as the expected element name, and returns the packed
        /// bytes.
        /// </summary>
        internal static byte[] Pack(string name, string xml)
        {
            var shift = XmlSerializer.ReadObject<Shift>(name, xml);
            return ShiftDataPackager.PackData(shift);
        }

        /// <summary>
        /// Translates the four domain synchronization types one to one and throws for any other
        /// value. MapSyncTypeContracts2Pos below is its inverse for the same four values.
        /// </summary>
        internal static SynchronizationType MapSyncTypePos2Contracts(Pos.Synchronization.SynchronizationType src)
        {
            switch (src)
            {
                case Pos.Synchronization.SynchronizationType.Fingerprint:
                    return SynchronizationType.Fingerprint;
                case Pos.Synchronization.SynchronizationType.FutureDateOrder:
                    return SynchronizationType.FutureDateOrder;
                case Pos.Synchronization.SynchronizationType.Shift:
                    return SynchronizationType.Shift;
                case Pos.Synchronization.SynchronizationType.LaborSchedule:
                    return SynchronizationType.LaborSchedule;
            }

            throw new Exception($"Mapping for {nameof(Pos.Synchronization.SynchronizationType)} value {src} is not defined");
        }

        /// <summary>
        /// Inverse of MapSyncTypePos2Contracts for the same four values, so a type survives a round
        /// trip unchanged.
        /// </summary>
        internal static Pos.Synchronization.SynchronizationType MapSyncTypeContracts2Pos(SynchronizationType src)
        {
            switch (src)
            {
                case SynchronizationType.Fingerprint:
                    return Pos.Synchronization.SynchronizationType.Fingerprint;
                case SynchronizationType.FutureDateOrder:
                    return Pos.Synchronization.SynchronizationType.FutureDateOrder;
                case SynchronizationType.Shift:
                    return Pos.Synchronization.SynchronizationType.Shift;
                case SynchronizationType.LaborSchedule:
                    return Pos.Synchronization.SynchronizationType.LaborSchedule;
            }

            throw new Exception($"Mapping for {nameof(Pos.Synchronization.SynchronizationType)} value {src} is not defined");
        }

        #endregion
    }
}
