// Stand-in for NBug (outside code no registry serves): only the members this project calls.
using System;

namespace NBug.Core.Util.Exceptions
{
    public class NBugConfigurationException : Exception
    {
        public NBugConfigurationException(string message)
            : base(message)
        {
        }
    }
}
