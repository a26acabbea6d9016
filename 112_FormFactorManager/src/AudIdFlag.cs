namespace FormFactorManager
{
    /// <summary>
    /// Whether the terminal's registration time stamp has been sent to the host.
    /// </summary>
    public enum AudIdFlag
    {
        NotSent = 0,
        Sent = 1
    }
}
