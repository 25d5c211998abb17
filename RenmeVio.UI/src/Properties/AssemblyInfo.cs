using System.Windows;

// The control templates (Themes/Generic.xaml) are in this assembly; there are no per-theme
// dictionaries.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
