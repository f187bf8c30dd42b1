/*
 * Holds a server URL with flags marking it CDN or last.
 */
#region


#endregion

namespace Tutor.Logic.URL
{
    public class ServerItem
    {
        public string ServerUrl { get; set; }
        public bool IsCdnServer { get; set; }
        public bool IsLastServer { get; set; }
    }
}
