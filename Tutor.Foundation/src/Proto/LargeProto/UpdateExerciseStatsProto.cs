/*
 * Two protobuf-net messages. UpdateExerciseStatsProto carries exercise statistics as a required
 * opaque byte array. UpdateExerciseStatsResultProto returns an integer result together with an
 * optional InsertSectionProto describing where a section goes. Both keep unrecognised wire fields
 * in an extension object.
 */
using ProtoBuf;
using System.ComponentModel;

namespace Tutor.Foundation.Proto.LargeProto
{
    [ProtoContract(Name = @"UpdateExerciseStatsProto")]
    [global::System.Serializable]
    public class UpdateExerciseStatsProto : IExtensible
    {
        /// <summary>
        /// Stored and returned as the same array reference, so changing its bytes after assignment
        /// changes what gets serialized.
        /// </summary>
        private byte[] _exerciseStats;
        [ProtoMember(1, IsRequired = true, Name = @"exerciseStats", DataFormat = DataFormat.Default)]
        public byte[] ExerciseStats
        {
            get { return _exerciseStats; }
            set { _exerciseStats = value; }

        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [ProtoContract(Name = @"UpdateExerciseStatsResultProto")]
    [global::System.Serializable]
    public class UpdateExerciseStatsResultProto : IExtensible
    {
        /// <summary>
        /// Required, so it is written even when it is zero.
        /// </summary>
        private int _result;
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }
        /// <summary>
        /// Null leaves field 2 out of the message; when present it carries the parent id, sibling
        /// id and section consumed by SectionProto.InsertSubSection.
        /// </summary>
        private InsertSectionProto _insertSection;
        [ProtoMember(2, IsRequired = false, Name = @"insertSection", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public InsertSectionProto InsertSection
        {
            get { return _insertSection; }
            set { _insertSection = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
