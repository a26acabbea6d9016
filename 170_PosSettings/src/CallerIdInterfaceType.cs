namespace Pos.Settings
{
   /// <summary>
   /// Specifies the caller id serial interface type.
   /// </summary>
   public enum CallerIdInterfaceType : byte
   {
      /// <summary>
      /// There is no caller id serial interface.
      /// </summary>
      None = 0,

      /// <summary>
      /// There is a caller id serial interface.
      /// </summary>
      Serial = 1,
      Standard = 2,
      RS232 = 3,
      USB = 4,
   }
}
