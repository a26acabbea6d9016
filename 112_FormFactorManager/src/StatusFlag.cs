namespace FormFactorManager
{
    /// <summary>
    /// The value written at a place of the install matrix.
    /// </summary>
    public enum StatusFlag
    {
        INCOMPLETE = 0,
        COMPLETE = 1
    }
}
