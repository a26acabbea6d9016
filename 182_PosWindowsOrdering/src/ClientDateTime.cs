/*
 * Builds display labels for a date and supplies a seven-day list starting today. Each label is
 * fixed when the object is constructed.
 */
namespace Pos.Windows.Ordering
{
  using System;
  using System.Collections.Generic;

  public class ClientDateTime
  {
    public DateTime Date { get; private set; }

    public string LongDisplayName { get; private set; }

    public string ShortDisplayName { get; private set; }

    public ClientDateTime(DateTime date)
    {
      Date = date;

      // Labels are computed against the clock at construction, so an instance made yesterday can
      // still read "Today".
      if (Date.Year == DateTime.Now.Year && Date.Month == DateTime.Now.Month && Date.Day == DateTime.Now.Day)
      {
        LongDisplayName = ShortDisplayName = "Today";
      }
      else if (Date.Date == DateTime.Now.AddDays(1).Date)
      {
        LongDisplayName = ShortDisplayName = "Tomorrow";
      }
      else
      {
        ShortDisplayName = Date.ToShortDateString();
        LongDisplayName = Date.ToShortDateString();
      }
    }

    public static List<ClientDateTime> GetDates()
    {
      List<ClientDateTime> dates = new List<ClientDateTime>();

      // i runs 0 to 6, giving today, tomorrow, then five short-date labels.
      for (int i = 0; i < 7; i++)
      {
        dates.Add(new ClientDateTime(DateTime.Now.AddDays(i)));
      }

      return dates;
    }

  }
}
