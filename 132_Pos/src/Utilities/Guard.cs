/*
 * Checks method arguments and throws an argument exception carrying the parameter name when a
 * value is null, default, empty, blank or not positive. Most checks return the value they tested,
 * so a check can sit inside an assignment, such as _x = Guard.StringArgumentNotNullOrEmpty(x,
 * "x").
 */
namespace Pos.Utilities
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// This class provides validation for method arguments that are preconditions.
    /// </summary>
    public static class Guard
    {
        #region Public Methods

        /// <summary>
        /// Checks a value to see if it is not the type default.
        /// </summary>
        public static T ArgumentNotDefault<T>(T argument, String name)
        {
            // The comparison uses the type's default comparer, so 0 for int, Guid.Empty and null
            // references all fail. The exception thrown is ArgumentException, not
            // ArgumentNullException.
            if (EqualityComparer<T>.Default.Equals(argument, default(T)))
                throw new ArgumentException(name);

            return argument;
        }

        /// <summary>
        /// Checks to see if the argument is a non-empty collection.
        /// </summary>
        public static void ArgumentNotEmpty<T>(T argument, String name) where T:ICollection
        {
            // The argument itself is not checked for null; a null collection throws
            // NullReferenceException when Count is read.
            if (argument.Count == 0)
                throw new ArgumentException(name);
        }

        /// <summary>
        /// Checks a reference to see if it is not a null reference.
        /// </summary>
        public static void ArgumentNotNull(object argument, String name)
        {
            // This overload boxes nothing extra and returns nothing; use the generic overload to
            // get the value back.
            ArgumentNotNullInternal(argument, name);
        }

        /// <summary>
        /// Checks a value to see if it is not the type default.
        /// </summary>
        public static T ArgumentNotNull<T>(this T argument, String name)
        {
            // A value type boxes to a non-null object, so this check only fails for a null
            // reference or a Nullable with no value.
            ArgumentNotNullInternal(argument, name);
            return argument;
        }

        /// <summary>
        /// Checks an argument to see if it is not a null reference or an
        /// empty enumeration.
        /// </summary>
        public static void ArgumentNotNullOrEmpty<T>(IEnumerable<T> argument, String name)
        {
            ArgumentNotNull(argument, name);
            // Any() begins enumeration to read one element, so a lazy query starts running here.
            if (!argument.Any())
                throw new ArgumentException(name);
        }

        /// <summary>
        /// Checks a string reference if it is neither an empty string ("") nor a null
        /// reference.
        /// </summary>
        public static String StringArgumentNotNullOrEmpty(string argument, String name)
        {
            // Only null and "" fail; "  " passes.
            if (String.IsNullOrEmpty(argument))
                throw new ArgumentException(name);
            return argument;
        }

        /// <summary>
        /// Checks a string reference if it is neither an empty string ("") nor a null
        /// reference or whitespace characters
        /// </summary>
        public static String StringArgumentNotNullOrWhiteSpace(string argument, String name)
        {
            // Strings made only of spaces, tabs or other white space, such as " " or "\t", fail
            // here as well.
            if (String.IsNullOrWhiteSpace(argument))
                throw new ArgumentException(name);
            return argument;
        }

        /// <summary>
        /// Checks a TimeSpan to see if it is greater than zero
        /// </summary>
        public static TimeSpan TimeSpanGreaterThanZero(TimeSpan argument, String name)
        {
            // Zero is rejected along with negative spans, and the exception is
            // ArgumentOutOfRangeException.
            if (argument <= TimeSpan.Zero)
                throw new ArgumentOutOfRangeException(name);
            return argument;
        }
        #endregion

        #region Private Methods

        private static void ArgumentNotNullInternal(object argument, String name)
        {
            // This is the only check that throws ArgumentNullException.
            if (argument == null)
                throw new ArgumentNullException(name);
        }
        #endregion
    }
}
