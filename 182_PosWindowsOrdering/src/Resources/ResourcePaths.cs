namespace Pos.Windows.Ordering.Resources
{
    /// <summary>
    /// Pack URIs for loading resources from assemblies.
    /// </summary>
    public static class ResourcePaths
    {
        /// <summary>
        /// Resolves against the Register assembly, so that assembly must be loaded.
        /// </summary>
        public const string GridReports = "pack://application:,,,/Register;component/ResourceDictionary/GridReports.xaml";

        /// <summary>
        /// Verbatim string keeps the backslash in the path exactly as written.
        /// </summary>
        public const string PointCursor = @"pack://application:,,,/Enterprise;component/Resources\PointCursor.cur";

        /// <summary>
        /// The user defined button's template (180), which the register merges at its start.
        /// </summary>
        public const string UserDefinedButtonControl = "pack://application:,,,/Enterprise;component/Themes/UserDefinedButtonControl.xaml";
    }
}
