namespace Pos.State
{
    /// <summary>
    /// Justifications given with suppressed code-analysis messages.
    /// </summary>
    internal static class CodeReviewConsts
    {
        /// <summary>The member implements an interface explicitly by hand (for example, serialization).</summary>
        public const string ManualImplementation = "Implemented by hand.";
    }
}
