/*
 * A protobuf-net message describing a room. It holds an optional membership sub-message, a
 * repeated list of exercise statistics, optional start and end times, two optional teacher flags,
 * and optional stage, ballot and ban sub-messages at tags 7 to 9. Scalar fields use the
 * nullable-plus-Specified pattern, so an unset field is left off the wire and reads as zero or
 * false. Sub-message fields use null to mean absent, and unknown tags are held by the extension
 * object.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Tutor.Foundation.Proto.LargeProto;

namespace Tutor.Foundation.Proto.LectureProto
{
	[Serializable, ProtoContract(Name=@"RoomInfoProto")]
	public class RoomInfoProto : IExtensible
	{
		public RoomInfoProto() {}
		
		/// <summary>
		/// Null means absent. DefaultValue(null) tells the serializer there is nothing to write,
		/// and a reader gets null rather than an empty MembershipProto when tag 1 was missing.
		/// </summary>
		private MembershipProto _membership;
		[ProtoMember(1, IsRequired = false, Name=@"membership", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
		public MembershipProto Membership
		{
			get { return _membership; }
			set { _membership = value; }
		}
		/// <summary>
		/// Starts as an empty list, so callers can add to it or iterate it without a null check.
		/// protobuf-net adds decoded items to the existing list, and an empty list writes nothing
		/// for tag 2. The setter accepts any list, including null, which would remove that
		/// guarantee.
		/// </summary>
		private List<ExerciseStatisticsProto> _exerciseStatistics = new List<ExerciseStatisticsProto>();
		[ProtoMember(2, Name=@"exercise_statistics", DataFormat = DataFormat.Default)]
        public List<ExerciseStatisticsProto> ExerciseStatistics
		{
			get { return _exerciseStatistics; }
			set { _exerciseStatistics = value; }
		}
		private long? _startTime;
		/// <summary>
		/// TwosComplement encodes the time as a plain signed varint, so a negative value takes ten
		/// bytes.
		/// </summary>
		[ProtoMember(3, IsRequired = false, Name=@"start_time", DataFormat = DataFormat.TwosComplement)]
		public long StartTime
		{
			get { return _startTime ?? default(long); }
			set { _startTime = value; }
		}
		[XmlIgnore]
        [Browsable(false)]
		public bool StartTimeSpecified
		{
            get { return _startTime != null; }
			set
			{
                // Works like the other Specified setters. Enabling it on an unset field stores 0,
                // and disabling it clears the value so that ShouldSerializeStartTime skips tag 3.
                if (value == (_startTime == null))
					_startTime = value ? StartTime : (long?)null;
			}
		}
		private bool ShouldSerializeStartTime() { return StartTimeSpecified; }
		private void ResetStartTime() { StartTimeSpecified = false; }
		private long? _endTime;
		[ProtoMember(4, IsRequired = false, Name=@"end_time", DataFormat = DataFormat.TwosComplement)]
		public long EndTime
		{
			get { return _endTime ?? default(long); }
			set { _endTime = value; }
		}
		[XmlIgnore]
        [Browsable(false)]
		public bool EndTimeSpecified
		{
            get { return _endTime != null; }
			set
			{
                if (value == (_endTime == null))
					_endTime = value ? EndTime : (long?)null;
			}
		}
		private bool ShouldSerializeEndTime() { return EndTimeSpecified; }
		private void ResetEndTime() { EndTimeSpecified = false; }
		/// <summary>
		/// The flags at tags 5 and 6 read false both when sent as false and when absent. Check the
		/// matching Specified property to tell the two cases apart.
		/// </summary>
		private bool? _teacherCameraAvailable;
		[ProtoMember(5, IsRequired = false, Name=@"teacher_camera_available", DataFormat = DataFormat.Default)]
		public bool TeacherCameraAvailable
		{
			get { return _teacherCameraAvailable ?? default(bool); }
			set { _teacherCameraAvailable = value; }
		}
		[XmlIgnore]
        [Browsable(false)]
		public bool TeacherCameraAvailableSpecified
		{
            get { return _teacherCameraAvailable != null; }
			set
			{
                if (value == (_teacherCameraAvailable == null))
					_teacherCameraAvailable = value ? TeacherCameraAvailable : (bool?)null;
			}
		}
		private bool ShouldSerializeTeacherCameraAvailable() { return TeacherCameraAvailableSpecified; }
		private void ResetTeacherCameraAvailable() { TeacherCameraAvailableSpecified = false; }
		private bool? _teacherVideoSending;
		[ProtoMember(6, IsRequired = false, Name=@"teacher_video_sending", DataFormat = DataFormat.Default)]
		public bool TeacherVideoSending
		{
			get { return _teacherVideoSending ?? default(bool); }
			set { _teacherVideoSending = value; }
		}
		[XmlIgnore]
        [Browsable(false)]
		public bool TeacherVideoSendingSpecified
		{
            get { return _teacherVideoSending != null; }
			set
			{
                if (value == (_teacherVideoSending == null))
					_teacherVideoSending = value ? TeacherVideoSending : (bool?)null;
			}
		}
		private bool ShouldSerializeTeacherVideoSending() { return TeacherVideoSendingSpecified; }
		private void ResetTeacherVideoSending() { TeacherVideoSendingSpecified = false; }
		/// <summary>
		/// Tags 7 to 9 hold whole sub-messages. Each stays null unless the incoming data carried
		/// it, so readers must test for null before using it.
		/// </summary>
		private StageInfoProto _stageInfo;
		[ProtoMember(7, IsRequired = false, Name=@"stage_info", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public StageInfoProto StageInfo
		{
			get { return _stageInfo; }
			set { _stageInfo = value; }
		}
		private BallotStatisticsProto _ballotStatistics;
		[ProtoMember(8, IsRequired = false, Name=@"ballot_statistics", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public BallotStatisticsProto BallotStatistics
		{
			get { return _ballotStatistics; }
			set { _ballotStatistics = value; }
		}
		private AllBanProto _allBan;
		[ProtoMember(9, IsRequired = false, Name=@"all_ban", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
		public AllBanProto AllBan
		{
			get { return _allBan; }
			set { _allBan = value; }
		}
		private ProtoBuf.IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
    
}
