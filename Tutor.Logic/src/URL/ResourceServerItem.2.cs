/*
 * Describes a resource server by its base URL and whether it is a CDN server.
 */
namespace Tutor.Logic.URL {
    public class ResourceServerItem {
        public string BaseUrl { get; set; }
        public bool IsCdnServer { get; set; }
    }
}
