// Stand-in for DCSoft.RTF (outside code no registry serves): only the members this project calls.
using System.Collections.Generic;

namespace DCSoft.RTF
{
    public class RTFDomElement
    {
        public List<RTFDomElement> Elements { get; } = new List<RTFDomElement>();
    }
}
