/*
 * Announces that the labor schedule changed for a list of business dates. The binary form is a
 * count followed by that many dates. XML uses the framework's DateTime list helpers, with
 * BusinessDate as the per-item name.
 */
namespace Pos.State.Events
  {
  using System;
  using System.Collections.Generic;
  using Syrator.Foundation;

  public class LaborScheduleChangedEvent : EventBase
    {
    private List<DateTime> _businessDates;

    public List<DateTime> BusinessDates => _businessDates;

    public LaborScheduleChangedEvent() : base(Event.LaborScheduleChanged, true)
      {
      }

    public LaborScheduleChangedEvent(List<DateTime> businessDates) : this()
      {
      _businessDates=businessDates;
      }

    protected override void Read(IReader reader)
      {
      base.Read(reader);

      // The count written by Write drives the loop. A stream holding 3 yields a list pre-sized to
      // 3 and holding three dates, and a stream holding 0 yields an empty list.
      int businessDatesCount=reader.ReadInt32();

      _businessDates=new List<DateTime>(businessDatesCount);

      for (int i=0;i<businessDatesCount;i++)
        {
        var businessDate=reader.ReadDateTime();

        _businessDates.Add(businessDate);
        }
      }

    protected override void Write(IWriter writer)
      {
      base.Write(writer);

      // Write reads Count from the list, so BusinessDates must be set; the parameterless
      // constructor leaves it null until Read runs.
      writer.WriteInt32(_businessDates.Count);

      foreach (var businessDate in _businessDates)
        {
        writer.WriteDateTime(businessDate);
        }
      }

    protected override void Read(IXmlReader reader)
      {
      base.Read(reader);

      _businessDates=reader.ReadDateTimeList<List<DateTime>>(nameof(BusinessDates),"BusinessDate",_businessDates);
      }

    protected override void Write(IXmlWriter writer)
      {
      base.Write(writer);

      writer.WriteDateTimeList(nameof(BusinessDates),"BusinessDate",_businessDates);
      }
    }
  }
