/*
 * Plain data record for one SignalR log entry, holding its text, error, type, first logged time
 * and a repeat count.
 */
using System;

namespace Pos.Windows.SignalR.Logging
{
   public class SignalRLogItem
   {
      public string Prefix { get; set; }
      public DateTime InitialLogTime { get; set; }
      public Exception Error { get; set; }
      public string Message { get; set; }
      public string MessageTypeName { get; set; }
      public LogTypes LogType { get; set; }
      public int Count { get; set; }
   }
}
