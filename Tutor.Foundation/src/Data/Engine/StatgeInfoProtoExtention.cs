/*
 * Wraps each StageProto of a StageInfoProto in a Stage by setting its ProtoData, in list order; no
 * stages gives an empty list, never null.
 */
using System.Collections.Generic;
using Tutor.Foundation.Proto.LargeProto;

namespace Tutor.Foundation.Data.Engine
{
    internal static class StatgeInfoProtoExtention
    {
        public static IList<Stage> GetAllStages(this StageInfoProto proto)
        {
            IList<Stage> allStrokes = new List<Stage>();

            foreach (StageProto stageProto in proto.Stage)
            {
                Stage strokeInfo = new Stage {ProtoData = stageProto};
                allStrokes.Add(strokeInfo);
            }
            
            return allStrokes;
        }
    }
}
