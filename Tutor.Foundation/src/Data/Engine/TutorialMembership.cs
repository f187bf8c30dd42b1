/*
 * Wraps a membership proto whose user count is derived from the list of entered users instead of
 * being stored.
 */
using Tutor.Foundation.Proto.TutorProto;
namespace Tutor.Foundation.Data.Engine
{
    public class TutorialMembership
    {
        private MembershipProto _protoData;

        public MembershipProto ProtoData
        {
            get { return _protoData ?? (_protoData = new MembershipProto()); }
            set { _protoData = value; }
        }

        public int UserCount
        {
            get
            {
                // A null list counts as zero users, and the count cannot be set.
                return ProtoData.EnteredUser == null ? 0 : ProtoData.EnteredUser.Count;
            }
        }
    }
}
