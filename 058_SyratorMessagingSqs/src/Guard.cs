using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrator.Messaging.Sqs
{
    internal static class Guard
    {
        /// <summary>
        /// Ensures the specified argument is not <c>null</c>.
        /// </summary>
        /// <typeparam name="T">The type of the argument.</typeparam>
        /// <param name="argument">The argument to validate against <c>null</c>.</param>
        /// <param name="name">The name of the argument.</param>
        /// <returns>The validated argument.</returns>
        public static T ArgumentNotNull<T>(T argument, string name)
        {
            ArgumentNotNullInternal(argument, name);
            return argument;
        }

        /// <summary>
        /// Ensures the specified argument is not <c>null</c>.
        /// </summary>
        /// <param name="argument">The argument to validate against <c>null</c>.</param>
        /// <param name="name">The name of the argument.</param>
        private static void ArgumentNotNullInternal(object argument, string name)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        /// <summary>
        /// Guards that the specified argument is not <c>null</c> or empty.
        /// </summary>
        /// <param name="argument">The argument to validate as not <c>null</c> or empty.</param>
        /// <param name="name">The name of the argument.</param>
        /// <exception cref="ArgumentNullException"><paramref name="argument"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><paramref name="argument"/> is empty.</exception>
        public static void ArgumentNotNullOrEmpty<T>(IEnumerable<T> argument, string name)
        {
            // A null argument throws before Any() runs, so it never hits a null enumerable.
            ArgumentNotNull(argument, name);

            // Strings count as enumerables here, so "" fails while " " passes.
            if (!argument.Any())
            {
                throw new ArgumentException(name);
            }
        }
    }
}
