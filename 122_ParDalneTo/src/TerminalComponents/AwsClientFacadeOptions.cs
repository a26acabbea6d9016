namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Registered with the other options; it has no settings of its own yet.
    /// </summary>
    internal class AwsClientFacadeOptions : OptionsBase
    {
        public override void Validate(string name)
        {
        }
    }
}
