using System.Windows;

// The kitchen display's controls (145) take their templates from Themes/Generic.xaml of this
// assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
