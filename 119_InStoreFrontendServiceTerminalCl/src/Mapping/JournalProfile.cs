/*
 * Converts journal requests, state source sequences and journal entries between the register's
 * types and the service contracts. An outgoing journal entry is sent as XML of the whole entry,
 * plus plain copies of its event's location, sequence and source. On the way back, the event is
 * read out of that XML, and those fields are then overwritten from the plain copies.
 */
using AutoMapper;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Persistence;
using XmlSerializer = Syrator.Foundation.XmlSerializer;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    public class JournalProfile : Profile
    {
        public JournalProfile()
        {
            CreateMap<Pos.InStoreClientService.Message.GetJournalEntriesRequest, Syrator.InStoreFrontendService.Contracts.State.GetJournalEntriesRequest>();

            CreateMap<StateSourceSequence, Syrator.InStoreFrontendService.Contracts.State.StateSourceSequence>();
            // IncludeBase reuses the StateSourceSequence member rules for the count subtype. Only
            // the base type has a reverse map below.
            CreateMap<StateSourceSequenceCount, Syrator.InStoreFrontendService.Contracts.State.StateSourceSequenceCount>()
                .IncludeBase<StateSourceSequence, Syrator.InStoreFrontendService.Contracts.State.StateSourceSequence>();

            CreateMap<Syrator.InStoreFrontendService.Contracts.State.StateSourceSequence, StateSourceSequence>();

            CreateMap<Syrator.InStoreFrontendService.Contracts.State.JournalEntry, Pos.State.Persistence.JournalEntry>()
                .ForMember(dst => dst.Event, opt => opt.ResolveUsing(src => XmlSerializer.ReadObject<Pos.State.Persistence.JournalEntry>("JournalEntry", src.JournalEntryXml).Event))
                .AfterMap((src, dst) => 
                { 
                    // Because AfterMap runs after the event is read from XML, these plain fields
                    // win over the values stored in the XML. FormatVersion is reset to zero on
                    // every entry read.
                    dst.Event.LocationId = src.EventLocationId;
                    dst.Event.Sequence = src.EventSequence;
                    dst.Event.Source = src.EventSource;
                    dst.Sequence = src.Sequence;
                    dst.Event.FormatVersion = 0;
                });

            CreateMap<Pos.State.Persistence.JournalEntry, Syrator.InStoreFrontendService.Contracts.State.JournalEntry>()
                .ForMember(dst => dst.JournalEntryXml, opt => opt.ResolveUsing(src => XmlSerializer.WriteObject("JournalEntry", src)))
                .ForMember(dst => dst.EventSequence, opt => opt.ResolveUsing(src => src.Event.Sequence))
                .ForMember(dst => dst.EventLocationId, opt => opt.ResolveUsing(src => src.Event.LocationId))
                .ForMember(dst => dst.EventSource, opt => opt.ResolveUsing(src => src.Event.Source));
        }
    }
}
