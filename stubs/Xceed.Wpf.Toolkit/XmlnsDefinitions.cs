// Stand-in for Xceed.Wpf.Toolkit (outside code no registry serves): only the members this project calls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
