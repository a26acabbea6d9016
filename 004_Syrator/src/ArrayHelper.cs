using System;

namespace Syrator
{
    public static class ArrayHelper
    {
        /// <summary>
        /// A new array holding the items of first followed by those of second.
        /// </summary>
        public static T[] Concat<T>(T[] first, T[] second)
        {
            var result = new T[first.Length + second.Length];
            Array.Copy(first, result, first.Length);
            Array.Copy(second, 0, result, first.Length, second.Length);
            return result;
        }

        public static bool IsNullOrEmpty<T>(T[] array)
        {
            return array == null || array.Length == 0;
        }
    }
}
