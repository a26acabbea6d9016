namespace ServiceManager.UtilityManager
{
    /// <summary>
    /// Primary or secondary host of the older engine; its parts name them in several spellings.
    /// </summary>
    public enum UrlMode
    {
        PRIMARY = 1,
        FREQ = PRIMARY,
        Primary = PRIMARY,
        PrimaryURL = PRIMARY,
        SECONDARY = 2,
        Secondary = SECONDARY,
        SecondaryURL = SECONDARY,
        Test = 3
    }
}
