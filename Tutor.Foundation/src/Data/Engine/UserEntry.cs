/*
 * Exposes a UserEntryProto's user id and nickname; the proto is not created on demand, so set
 * ProtoData before using either property or it throws.
 */
using Tutor.Foundation.Proto.LargeProto;

namespace Tutor.Foundation.Data.Engine
{
    public class UserEntry
    {
        public UserEntryProto ProtoData { get; set; }

        public int UserId
        {
            get { return ProtoData.UserId; }
            set { ProtoData.UserId = value; }
        }

        public string NickName
        {
            get { return ProtoData.Nickname; }
            set { ProtoData.Nickname = value; }
        }
    }
}
