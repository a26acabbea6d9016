namespace Pos.State
{
    /// <summary>
    /// State versions at which the state model changed shape.
    /// </summary>
    public static class StateModelConstants
    {
        /// <summary>From 17.0 parties and orders carry their own numbers.</summary>
        public const decimal StateVersionNumberWithCorrectPartyAndOrderNumber170 = 17.0M;

        /// <summary>From 3.8.0.200 (38.0200) the party keeps only its lane id.</summary>
        public const decimal StateVersionNumberWithCorrectPartyLaneId = 38.0200M;

        /// <summary>From 35.0240 expo stations see deferred modifiers.</summary>
        public const decimal StateVersionNumberWithFeatureExpoDeferredModifiers350240 = 35.0240M;

        /// <summary>
        /// From 16.0, the first version after the V15 journal format (whose payments the
        /// converters give till numbers), orders carry their till number in state.
        /// </summary>
        public const decimal StateVersionNumberWhenTillNumbersAreFlaggedInState = 16.0M;
    }
}
