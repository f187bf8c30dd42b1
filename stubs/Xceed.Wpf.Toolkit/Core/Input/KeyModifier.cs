// Stand-in for Xceed.Wpf.Toolkit (outside code no registry serves): only the members this project calls.
namespace Xceed.Wpf.Toolkit.Core.Input
{
    internal enum KeyModifier
    {
        None
    }
}
