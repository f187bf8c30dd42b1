// Stand-in for DCSoft.RTF (outside code no registry serves): only the members this project calls.
namespace DCSoft.RTF
{
    /// <summary>
    /// A {\pict ...} group; Data holds the picture bytes decoded from the group's hex text.
    /// </summary>
    public class RTFDomImage : RTFDomElement
    {
        public byte[] Data { get; set; }
    }
}
