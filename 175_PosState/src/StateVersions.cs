/*
 * Lists the decimal state versions that event-processing code compares against to choose
 * behaviour.
 */
namespace Pos.State
{
    /// <summary>
    /// State versions at which event processing changed, named by their digits: StateVersion380130
    /// is 38.0130, StateVersion3219 is 32.19, StateVersion120 is 12.0.
    /// </summary>
    public static class StateVersions
    {
        public const decimal StateVersion120 = 12.0M;
        public const decimal StateVersion170 = 17.0M;
        public const decimal StateVersion250 = 25.0M;
        public const decimal StateVersion300 = 30.0M;
        public const decimal StateVersion303 = 30.3M;
        public const decimal StateVersion313 = 31.3M;
        public const decimal StateVersion3219 = 32.19M;
        /// <summary>
        /// Decimal keeps the scale of trailing zeros, but comparisons go by value. So 36.0100M
        /// equals 36.01M and sorts below 38.0130M, which itself sorts below 38.0250M.
        /// </summary>
        public const decimal StateVersion360100 = 36.0100M;
        public const decimal StateVersion380130 = 38.0130M;
        public const decimal StateVersion380250 = 38.0250M;
        public const decimal StateVersion420030 = 42.0030M;
        public const decimal StateVersion440040 = 44.0040M;
        public const decimal StateVersion470050 = 47.0050M;
        public const decimal StateVersion470100 = 47.0100M;
    }
}
