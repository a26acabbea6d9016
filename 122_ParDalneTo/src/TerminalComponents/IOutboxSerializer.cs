namespace Par.DalneTo.TerminalComponents
{
   public interface IOutboxSerializer
   {
      /// <summary>
      /// Takes the compressed form that Serialize produces.
      /// </summary>
      T Deserialize<T>(byte[] compressedBuffer);

      (byte[] uncompressedBuffer, byte[] compressedBuffer) Serialize(object instance);
   }
}
