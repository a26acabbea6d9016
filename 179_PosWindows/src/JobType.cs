namespace Pos.Windows
{
    /// <summary>
    /// The kind of job a JobDependentOption call needs.
    /// </summary>
    public enum JobType
    {
        Authorized
    }
}
