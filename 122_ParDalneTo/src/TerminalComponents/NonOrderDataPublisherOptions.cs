namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Registered with the other options; the publisher has no settings of its own yet.
    /// </summary>
    internal class NonOrderDataPublisherOptions : OptionsBase
    {
        public override void Validate(string name)
        {
        }
    }
}
