/*
 * Replay player message carrying its type, a long Npt value and an untyped SimulateRoom object.
 */
namespace Tutor.Logic.Message
{
    public class ReplayPlayerMessage : BaseMessage
    {
        public ReplayPlayerMessageType MessageType { get; set; }

        public long Npt { get; set; }
        public object SimulateRoom { get; set; }

        public ReplayPlayerMessage()
        {
        }
    }
}
