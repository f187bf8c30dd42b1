/*
 * Wraps stage protos: Stage exposes one stage's start and end times, active flag and type, and
 * StageInfo exposes the stage list, the current and active stage indexes and a current time.
 * Values are read and written directly on the proto, so every property except StageInfo.Stage
 * throws when ProtoData is null.
 */
using System.Collections.Generic;
using Tutor.Foundation.Proto.LargeProto;

namespace Tutor.Foundation.Data.Engine
{
    public class Stage
    {
        public StageProto ProtoData { get; set; }

        public long StartTime
        {
            get
            {
                return ProtoData.StartTime;
            }
            set
            {
                ProtoData.StartTime = value;
            }
        }

        public long EndTime
        {
            get
            {
                return ProtoData.EndTime;
            }
            set
            {
                ProtoData.EndTime = value;
            }
        }

        public bool Active
        {
            get
            {
                return ProtoData.Active;
            }
            set
            {
                ProtoData.Active = value;
            }
        }

        public StageProto.StageType StateType
        {
            get
            {
                return ProtoData.Type;
            }
            set
            {
                ProtoData.Type = value;
            }
        }
    }

    public class StageInfo
    {
        public StageInfoProto ProtoData { get; set; }

        /// <summary>
        /// Returns null when ProtoData is null; otherwise each read calls GetAllStages again
        /// instead of caching a list.
        /// </summary>
        public IList<Stage> Stage
        {
            get
            {
                if (ProtoData == null)
                {
                    return null;
                }
                return StatgeInfoProtoExtention.GetAllStages(this.ProtoData);
            }
        }

        /// <summary>
        /// CurrentStageIndex and ActiveStageIndex are separate proto fields; nothing here keeps
        /// them equal or checks them against the length of the stage list.
        /// </summary>
        public int CurrentStageIndex
        {
            get
            {
                return ProtoData.CurrentStageIndex;
            }
            set
            {
                ProtoData.CurrentStageIndex = value;
            }
        }

        public int ActiveStageIndex
        {
            get
            {
                return ProtoData.ActiveStageIndex;
            }
            set
            {
                ProtoData.ActiveStageIndex = value;
            }
        }

        public long CurrentTime
        {
            get
            {
                return ProtoData.CurrentTime;
            }
            set
            {
                ProtoData.CurrentTime = value;
            }
        }
    }
}
