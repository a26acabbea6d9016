/*
 * An event with no payload of its own, raised as Event.StateCleared.
 */
using Syrator;

namespace Pos.State.Events
{
   public class ClearStateEvent : EventBase
   {
      /// <summary>
      /// The constructor
      /// </summary>
      public ClearStateEvent()
         : base( Event.StateCleared, false )
      {
      }
   }
}
