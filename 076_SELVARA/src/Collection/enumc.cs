namespace SELVARA.Collection
{
    /// <summary>
    /// The ASCII separators between the fields, groups and records of a FIPAY record.
    /// </summary>
    public enum enumc
    {
        FS = 0x1C,
        GS = 0x1D,
        RSC = 0x1E
    }
}
