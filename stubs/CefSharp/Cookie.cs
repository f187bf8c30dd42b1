// Stand-in for CefSharp (outside code no registry serves): only the members this project calls.
using System;

namespace CefSharp
{
    public class Cookie
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public string Domain { get; set; }

        public DateTime Creation { get; set; }
    }
}
