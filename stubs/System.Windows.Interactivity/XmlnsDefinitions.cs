// Stand-in for System.Windows.Interactivity (outside code no registry serves): only the members this project calls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
