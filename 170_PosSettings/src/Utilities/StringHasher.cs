namespace Pos.Settings.Utilities
{
   using System;

   /// <summary>
   /// Produces a stable non-negative id from text, using the same input for the same result on
   /// every run. This differs from String.GetHashCode, which is not guaranteed to stay the same
   /// between runs.
   /// </summary>
   public static class StringHasher
   {
      /// <summary>
      /// Works as a 31-bit (2-billion) hash algorithm.
      /// </summary>
      /// <param name="value">The string to hash.</param>
      /// <returns>A 31-bit hash.</returns>
      public static Int32 GenerateSettingsId(String value)
      {
         // Two running hashes of the form h = h * 33 ^ ch, starting at 5381. They differ only in
         // that hash2 skips NUL characters. For "a": 5381 * 33 = 177573, and 177573 ^ 97 = 177604
         // for each hash, so the result is 355208. For an empty string the result is 5381 + 5381 =
         // 10762. A null value throws when the loop starts.
         Int32 hash = 5381;
         Int32 hash2 = hash;

         foreach (Char ch in value)
         {
            hash = ((hash << 5) + hash) ^ ch;
            if (ch != 0)
            {
               hash2 = ((hash2 << 5) + hash2) ^ ch;
            }
         }

         // The sum wraps silently in unchecked arithmetic. If it wraps to Int32.MinValue, Math.Abs
         // throws OverflowException.
         return Math.Abs(hash + hash2);
      }
   }
}
