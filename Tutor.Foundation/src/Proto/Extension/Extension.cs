/*
 * Formats protos for display and turns them into bytes. Every user-bearing proto gets its display
 * name through the single FormatUserName rule. For polls, CreateBallotStatisticsProto builds a
 * fresh tally, FillDefaultChoiceStatisticsIfNeeded reshapes it to choices A to D, and
 * UpdateBallotStatisticsProto copies counts between tallies of the same ballot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.LargeProto;
using ProtoBuf;

namespace Tutor.Foundation.Proto.Extension
{
    public static class ProtoFormatExtensions
    {
        public static string FormatedUserName(this ApproveMicProto proto)
        {
            return ProtoFormatExtensions.FormatUserName(proto.TargetUserEntry.Nickname,
                proto.TargetUserEntry.UserId.ToString());
        }

        public static string FormatedUserName(this UserEntryProto proto)
        {
            return ProtoFormatExtensions.FormatUserName(proto.Nickname, proto.UserId.ToString());
        }

        public static string FormatedUserName(this ISendMessageProto proto)
        {
            return ProtoFormatExtensions.FormatUserName(proto.Nickname, proto.UserId.ToString());
        }
        public static string FormatedUserName(this IBanProto proto)
        {
            return ProtoFormatExtensions.FormatUserName(proto.Nickname, proto.UserId.ToString());
        }
        public static string FormatedUserName(this IUnbanProto proto)
        {
            return ProtoFormatExtensions.FormatUserName(proto.Nickname, proto.UserId.ToString());
        }
        /// <summary>
        /// A non-blank name is returned unchanged. Otherwise a fixed prefix is followed by the id's
        /// last four digits, zero-padded: id 1234567 gives 4567 and id 10005 gives 0005. int.Parse
        /// throws if id is not an integer in int range.
        /// </summary>
        public static string FormatUserName(this string name, string id)
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                return name;
            }
            else
            {
                var formatedId = (int.Parse(id) % 10000);
                return $"学生{formatedId:D4}";
            }
        }
    }

    public static class ProtoExtension
    {
        public static byte[] ToBytes(this IExtensible proto)
        {
            byte[] retVal = new byte[0];
            using (MemoryStream ms = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(ms, proto);
                retVal = new byte[ms.Length];
                // Serialize leaves the position at the end, so the stream is rewound before the
                // bytes are read back.
                ms.Position = 0;
                ms.Read(retVal, 0, retVal.Length);
            }
            return retVal;
        }

        public static BallotStatisticsProto CreateBallotStatisticsProto(this StartBallotProto proto)
        {
            var myProto = new BallotStatisticsProto
            {
                BallotId = proto.BallotId,
                BallotType = proto.BallotType,
                UserCount = 0,
                StartTime = proto.StartTime
            };
            // Normalises the new tally's choice list the same way as for any received tally.
            myProto.FillDefaultChoiceStatisticsIfNeeded();
            return myProto;
        }

        public static void FillDefaultChoiceStatisticsIfNeeded(this BallotStatisticsProto proto)
        {
            // Exactly four entries are taken as complete and only sorted ordinally by Choice;
            // their labels are not checked.
            if (proto.ChoiceStatistic.Count == 4)
            {
                proto.ChoiceStatistic.Sort((obj1, obj2) =>
                {
                    return string.Compare(obj1.Choice, obj2.Choice, StringComparison.Ordinal);
                });
                return;
            }

            // BallotId is copied so the id check in UpdateBallotStatisticsProto passes and the
            // existing counts carry over.
            var tempProto = new BallotStatisticsProto()
            {
                BallotId = proto.BallotId,
                BallotType = proto.BallotType,
            };

            for (var i = 0; i < 4; ++i)
            {
                var choice = new ChoiceStatisticProto()
                {
                    Choice = ((char)('A' + i)).ToString(),
                    UserCount = 0
                };
                tempProto.ChoiceStatistic.Add(choice);
            }

            // Counts from existing entries are copied onto A to D; entries that match none of them
            // are dropped by the replacement that follows.
            UpdateBallotStatisticsProto(tempProto, proto);
            proto.ChoiceStatistic.Clear();
            proto.ChoiceStatistic.AddRange(tempProto.ChoiceStatistic);
        }

        public static void UpdateBallotStatisticsProto(this BallotStatisticsProto proto,
            BallotStatisticsProto updateProto)
        {
            // Nothing is copied for a null tally or for a tally of a different ballot.
            if (proto == null || updateProto == null || proto.BallotId != updateProto.BallotId)
            {
                // Should not reach here.
                return;
            }

            foreach (var choice in updateProto.ChoiceStatistic)
            {
                foreach (var original in proto.ChoiceStatistic)
                {
                    // A choice matches when its label ends with the original's label, so A updates
                    // A; a later match overwrites an earlier one.
                    if (choice.Choice.EndsWith(original.Choice))
                    {
                        original.UserCount = choice.UserCount;
                    }
                }
            }
        }

        public static long GetSpanTime(this IRoomInfoProto roomInfo)
        {
            long spanTime = 0;
            if (roomInfo != null)
            {
                // A zero StartTime yields zero rather than the full current time.
                if (roomInfo.StartTime == 0)
                {
                    return 0;
                }
                spanTime = Util.TimeManager.UtcNowMillisecond - roomInfo.StartTime;
            }

            return spanTime;
        }
        public static string FormatSpanTime(this IRoomInfoProto roomInfo)
        {
            var span = roomInfo.GetSpanTime();
            // Whole minutes and leftover seconds, with minutes never wrapped into hours: 125000
            // gives 02:05 and 3725000 gives 62:05. A null roomInfo gives 00:00, because
            // GetSpanTime returns zero for it.
            return $@"{(int)(span / 1000 / 60):D2}:{(int)(span / 1000 % 60):D2}";
        }
    }
}
