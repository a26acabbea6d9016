namespace Pos
{
    /// <summary>
    /// The register screen size the built-in panels are laid out for.
    /// </summary>
    public static class DisplayConstants
    {
        public const short WIDTH = 1024;
        public const short HEIGHT = 768;
    }
}
