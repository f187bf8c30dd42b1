/*
 * Models nineteen optional on/off feature flags exchanged as a protobuf-net message, at tags 1
 * through 19 with snake_case wire names. Every flag follows one pattern. A nullable bool field
 * holds it. A property reads false while the field is unset and marks it set on any assignment. A
 * Specified flag can clear the field or pin it to its current value. The ShouldSerialize methods
 * return those flags, so only assigned flags are written, and the Reset methods clear them. Fields
 * the class does not declare go to the extension object.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Tutor.Foundation.Proto.Engine
{
	[Serializable]
	[ProtoContract(Name="FeatureSetProto")]
	public class FeatureSetProto : IExtensible
	{
		/// <summary>
		/// Null means never assigned, which is distinct from an explicit false: an explicit false
		/// is still written to the wire.
		/// </summary>
		private bool? _liveQuiz;

		private bool? _pageState;

		private bool? _enterResult;

		private bool? _singleQuestionQuiz;

		private bool? _straightCorrectSystemMessage;

		private bool? _unifiedQuiz;

		private bool? _smallRoomUnifiedQuiz;

		private bool? _blankFilling;

		private bool? _videoMic;

		private bool? _interactiveKeynote;

		private bool? _lectureSpeaking;

		private bool? _ballot;

		private bool? _imageMessage;

		private bool? _multiSsrc;

		private bool? _englishQuiz;

		private bool? _largeInteractiveKeynote;

		private bool? _multiSsrcV2;

		private bool? _rolePlay;

		private bool? _widgetSpeaking;

		/// <summary>
		/// Storage for fields this class does not declare. It is created only when
		/// GetExtensionObject is asked to create it.
		/// </summary>
		private IExtension extensionObject;

		/// <summary>
		/// Tag 1, wire name live_quiz. For a bool, DataFormat.Default means a varint of 0 or 1.
		/// </summary>
		[ProtoMember(1, IsRequired=false, Name="live_quiz", DataFormat=DataFormat.Default)]
		public bool LiveQuiz
		{
			get
			{
				// An unset flag and an explicit false both read as false here, and only
				// LiveQuizSpecified can tell them apart.
				bool? nullable = this._liveQuiz;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				// Assigning false still stores a value, so LiveQuizSpecified becomes true and tag
				// 1 is written as 0.
				this._liveQuiz = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool LiveQuizSpecified
		{
			get
			{
				return this._liveQuiz.HasValue;
			}
			set
			{
				// The branch runs only when the requested state differs from the current one.
				// Setting true on a flag that already holds a value keeps that value, and setting
				// false on an unset flag does nothing.
				if (value == !this._liveQuiz.HasValue)
				{
					// The local is only an alias for this instance; the assignment below still
					// targets this object's own field.
					FeatureSetProto featureSetProto = this;
					// When switching from unset to set, the getter returns false, so the field is
					// pinned to an explicit false rather than left null.
					bool? nullable = (value ? new bool?(this.LiveQuiz) : null);
					featureSetProto._liveQuiz = nullable;
				}
			}
		}

		/// <summary>
		/// Tag 2, wire name page_state.
		/// </summary>
		[ProtoMember(2, IsRequired=false, Name="page_state", DataFormat=DataFormat.Default)]
		public bool PageState
		{
			get
			{
				bool? nullable = this._pageState;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				// For example, PageState = true followed by PageStateSpecified = false drops the
				// value: the getter then reads false and ShouldSerializePageState skips tag 2.
				this._pageState = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool PageStateSpecified
		{
			get
			{
				return this._pageState.HasValue;
			}
			set
			{
				if (value == !this._pageState.HasValue)
				{
					FeatureSetProto featureSetProto = this;
					bool? nullable = (value ? new bool?(this.PageState) : null);
					featureSetProto._pageState = nullable;
				}
			}
		}

		/// <summary>
		/// Tag 3, wire name enter_result.
		/// </summary>
		[ProtoMember(3, IsRequired=false, Name="enter_result", DataFormat=DataFormat.Default)]
		public bool EnterResult
		{
			get
			{
				// A null field takes the early return; otherwise GetValueOrDefault simply yields
				// the stored bool.
				bool? nullable = this._enterResult;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				this._enterResult = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool EnterResultSpecified
		{
			get
			{
				return this._enterResult.HasValue;
			}
			set
			{
				// For example, on an unset EnterResult, setting EnterResultSpecified = true stores
				// false, so tag 3 now appears in the output with value 0.
				if (value == !this._enterResult.HasValue)
				{
					FeatureSetProto featureSetProto = this;
					bool? nullable = (value ? new bool?(this.EnterResult) : null);
					featureSetProto._enterResult = nullable;
				}
			}
		}

		/// <summary>
		/// Tag 4, wire name single_question_quiz.
		/// </summary>
		[ProtoMember(4, IsRequired=false, Name="single_question_quiz", DataFormat=DataFormat.Default)]
		public bool SingleQuestionQuiz
		{
			get
			{
				bool? nullable = this._singleQuestionQuiz;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				this._singleQuestionQuiz = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool SingleQuestionQuizSpecified
		{
			get
			{
				return this._singleQuestionQuiz.HasValue;
			}
			set
			{
				// Setting SingleQuestionQuizSpecified = true after SingleQuestionQuiz = true is a
				// no-op: the state already matches, so the stored true is kept.
				if (value == !this._singleQuestionQuiz.HasValue)
				{
					FeatureSetProto featureSetProto = this;
					bool? nullable = (value ? new bool?(this.SingleQuestionQuiz) : null);
					featureSetProto._singleQuestionQuiz = nullable;
				}
			}
		}

		/// <summary>
		/// Tag 5, wire name straight_correct_system_message.
		/// </summary>
		[ProtoMember(5, IsRequired=false, Name="straight_correct_system_message", DataFormat=DataFormat.Default)]
		public bool StraightCorrectSystemMessage
		{
			get
			{
				bool? nullable = this._straightCorrectSystemMessage;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				this._straightCorrectSystemMessage = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool StraightCorrectSystemMessageSpecified
		{
			get
			{
				return this._straightCorrectSystemMessage.HasValue;
			}
			set
			{
				// Clearing turns a stored true or false back into null. The property then reads
				// false and the flag is left out of the output.
				if (value == !this._straightCorrectSystemMessage.HasValue)
				{
					FeatureSetProto featureSetProto = this;
					bool? nullable = (value ? new bool?(this.StraightCorrectSystemMessage) : null);
					featureSetProto._straightCorrectSystemMessage = nullable;
				}
			}
		}

		/// <summary>
		/// Tag 6, wire name unified_quiz.
		/// </summary>
		[ProtoMember(6, IsRequired=false, Name="unified_quiz", DataFormat=DataFormat.Default)]
		public bool UnifiedQuiz
		{
			get
			{
				bool? nullable = this._unifiedQuiz;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				// Once this is assigned, the only way back to unset is through
				// UnifiedQuizSpecified or ResetUnifiedQuiz.
				this._unifiedQuiz = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool UnifiedQuizSpecified
		{
			get
			{
				return this._unifiedQuiz.HasValue;
			}
			set
			{
				if (value == !this._unifiedQuiz.HasValue)
				{
					FeatureSetProto featureSetProto = this;
					bool? nullable = (value ? new bool?(this.UnifiedQuiz) : null);
					featureSetProto._unifiedQuiz = nullable;
				}
			}
		}

		/// <summary>
		/// Tag 7, wire name small_room_unified_quiz. Nothing in this class links its value to
		/// UnifiedQuiz; each has its own storage.
		/// </summary>
		[ProtoMember(7, IsRequired=false, Name="small_room_unified_quiz", DataFormat=DataFormat.Default)]
		public bool SmallRoomUnifiedQuiz
		{
			get
			{
				bool? nullable = this._smallRoomUnifiedQuiz;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				this._smallRoomUnifiedQuiz = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool SmallRoomUnifiedQuizSpecified
		{
			get
			{
				return this._smallRoomUnifiedQuiz.HasValue;
			}
			set
			{
				if (value == !this._smallRoomUnifiedQuiz.HasValue)
				{
					FeatureSetProto featureSetProto = this;
					bool? nullable = (value ? new bool?(this.SmallRoomUnifiedQuiz) : null);
					featureSetProto._smallRoomUnifiedQuiz = nullable;
				}
			}
		}

		/// <summary>
		/// Tag 8, wire name blank_filling.
		/// </summary>
		[ProtoMember(8, IsRequired=false, Name="blank_filling", DataFormat=DataFormat.Default)]
		public bool BlankFilling
		{
			get
			{
				bool? nullable = this._blankFilling;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				this._blankFilling = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool BlankFillingSpecified
		{
			get
			{
				return this._blankFilling.HasValue;
			}
			set
			{
				// Turning BlankFillingSpecified from false to true marks the flag present with
				// value false, which a reader of the message sees as an explicit false.
				if (value == !this._blankFilling.HasValue)
				{
					FeatureSetProto featureSetProto = this;
					bool? nullable = (value ? new bool?(this.BlankFilling) : null);
					featureSetProto._blankFilling = nullable;
				}
			}
		}

		/// <summary>
		/// Tag 9, wire name video_mic.
		/// </summary>
		[ProtoMember(9, IsRequired=false, Name="video_mic", DataFormat=DataFormat.Default)]
		public bool VideoMic
		{
			get
			{
				bool? nullable = this._videoMic;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				this._videoMic = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool VideoMicSpecified
		{
			get
			{
				return this._videoMic.HasValue;
			}
			set
			{
				if (value == !this._videoMic.HasValue)
				{
					FeatureSetProto featureSetProto = this;
					bool? nullable = (value ? new bool?(this.VideoMic) : null);
					featureSetProto._videoMic = nullable;
				}
			}
		}

		/// <summary>
		/// Tag 10, wire name interactive_keynote.
		/// </summary>
		[ProtoMember(10, IsRequired=false, Name="interactive_keynote", DataFormat=DataFormat.Default)]
		public bool InteractiveKeynote
		{
			get
			{
				bool? nullable = this._interactiveKeynote;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				this._interactiveKeynote = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool InteractiveKeynoteSpecified
		{
			get
			{
				return this._interactiveKeynote.HasValue;
			}
			set
			{
				if (value == !this._interactiveKeynote.HasValue)
				{
					FeatureSetProto featureSetProto = this;
					bool? nullable = (value ? new bool?(this.InteractiveKeynote) : null);
					featureSetProto._interactiveKeynote = nullable;
				}
			}
		}

		/// <summary>
		/// Tag 11, wire name lecture_speaking.
		/// </summary>
		[ProtoMember(11, IsRequired=false, Name="lecture_speaking", DataFormat=DataFormat.Default)]
		public bool LectureSpeaking
		{
			get
			{
				bool? nullable = this._lectureSpeaking;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				this._lectureSpeaking = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool LectureSpeakingSpecified
		{
			get
			{
				return this._lectureSpeaking.HasValue;
			}
			set
			{
				if (value == !this._lectureSpeaking.HasValue)
				{
					FeatureSetProto featureSetProto = this;
					bool? nullable = (value ? new bool?(this.LectureSpeaking) : null);
					featureSetProto._lectureSpeaking = nullable;
				}
			}
		}

		/// <summary>
		/// Tag 12, wire name ballot.
		/// </summary>
		[ProtoMember(12, IsRequired=false, Name="ballot", DataFormat=DataFormat.Default)]
		public bool Ballot
		{
			get
			{
				bool? nullable = this._ballot;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				this._ballot = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool BallotSpecified
		{
			get
			{
				return this._ballot.HasValue;
			}
			set
			{
				if (value == !this._ballot.HasValue)
				{
					FeatureSetProto featureSetProto = this;
					bool? nullable = (value ? new bool?(this.Ballot) : null);
					featureSetProto._ballot = nullable;
				}
			}
		}

		/// <summary>
		/// Tag 13, wire name image_message.
		/// </summary>
		[ProtoMember(13, IsRequired=false, Name="image_message", DataFormat=DataFormat.Default)]
		public bool ImageMessage
		{
			get
			{
				bool? nullable = this._imageMessage;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				this._imageMessage = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool ImageMessageSpecified
		{
			get
			{
				return this._imageMessage.HasValue;
			}
			set
			{
				if (value == !this._imageMessage.HasValue)
				{
					FeatureSetProto featureSetProto = this;
					bool? nullable = (value ? new bool?(this.ImageMessage) : null);
					featureSetProto._imageMessage = nullable;
				}
			}
		}

		/// <summary>
		/// Tag 14, wire name multi_ssrc. MultiSsrcV2 at tag 17 is a separate flag that shares no
		/// state with this one.
		/// </summary>
		[ProtoMember(14, IsRequired=false, Name="multi_ssrc", DataFormat=DataFormat.Default)]
		public bool MultiSsrc
		{
			get
			{
				bool? nullable = this._multiSsrc;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				this._multiSsrc = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool MultiSsrcSpecified
		{
			get
			{
				return this._multiSsrc.HasValue;
			}
			set
			{
				if (value == !this._multiSsrc.HasValue)
				{
					FeatureSetProto featureSetProto = this;
					bool? nullable = (value ? new bool?(this.MultiSsrc) : null);
					featureSetProto._multiSsrc = nullable;
				}
			}
		}

		/// <summary>
		/// Tag 15, wire name english_quiz.
		/// </summary>
		[ProtoMember(15, IsRequired=false, Name="english_quiz", DataFormat=DataFormat.Default)]
		public bool EnglishQuiz
		{
			get
			{
				bool? nullable = this._englishQuiz;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				this._englishQuiz = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool EnglishQuizSpecified
		{
			get
			{
				return this._englishQuiz.HasValue;
			}
			set
			{
				if (value == !this._englishQuiz.HasValue)
				{
					FeatureSetProto featureSetProto = this;
					bool? nullable = (value ? new bool?(this.EnglishQuiz) : null);
					featureSetProto._englishQuiz = nullable;
				}
			}
		}

		/// <summary>
		/// Tag 16, wire name large_interactive_keynote. It is stored independently of
		/// InteractiveKeynote at tag 10.
		/// </summary>
		[ProtoMember(16, IsRequired=false, Name="large_interactive_keynote", DataFormat=DataFormat.Default)]
		public bool LargeInteractiveKeynote
		{
			get
			{
				bool? nullable = this._largeInteractiveKeynote;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				this._largeInteractiveKeynote = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool LargeInteractiveKeynoteSpecified
		{
			get
			{
				return this._largeInteractiveKeynote.HasValue;
			}
			set
			{
				if (value == !this._largeInteractiveKeynote.HasValue)
				{
					FeatureSetProto featureSetProto = this;
					bool? nullable = (value ? new bool?(this.LargeInteractiveKeynote) : null);
					featureSetProto._largeInteractiveKeynote = nullable;
				}
			}
		}

		/// <summary>
		/// Tag 17, wire name multi_ssrc_v2.
		/// </summary>
		[ProtoMember(17, IsRequired=false, Name="multi_ssrc_v2", DataFormat=DataFormat.Default)]
		public bool MultiSsrcV2
		{
			get
			{
				bool? nullable = this._multiSsrcV2;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				this._multiSsrcV2 = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool MultiSsrcV2Specified
		{
			get
			{
				return this._multiSsrcV2.HasValue;
			}
			set
			{
				if (value == !this._multiSsrcV2.HasValue)
				{
					FeatureSetProto featureSetProto = this;
					bool? nullable = (value ? new bool?(this.MultiSsrcV2) : null);
					featureSetProto._multiSsrcV2 = nullable;
				}
			}
		}

		/// <summary>
		/// Tag 18, wire name role_play.
		/// </summary>
		[ProtoMember(18, IsRequired=false, Name="role_play", DataFormat=DataFormat.Default)]
		public bool RolePlay
		{
			get
			{
				bool? nullable = this._rolePlay;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				this._rolePlay = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool RolePlaySpecified
		{
			get
			{
				return this._rolePlay.HasValue;
			}
			set
			{
				if (value == !this._rolePlay.HasValue)
				{
					FeatureSetProto featureSetProto = this;
					bool? nullable = (value ? new bool?(this.RolePlay) : null);
					featureSetProto._rolePlay = nullable;
				}
			}
		}

		/// <summary>
		/// Tag 19, wire name widget_speaking. Tags 1 to 19 are all taken, and existing numbers must
		/// stay unchanged for previously written data to decode into the same properties.
		/// </summary>
		[ProtoMember(19, IsRequired=false, Name="widget_speaking", DataFormat=DataFormat.Default)]
		public bool WidgetSpeaking
		{
			get
			{
				bool? nullable = this._widgetSpeaking;
				if (!nullable.HasValue)
				{
					return false;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				this._widgetSpeaking = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool WidgetSpeakingSpecified
		{
			get
			{
				return this._widgetSpeaking.HasValue;
			}
			set
			{
				if (value == !this._widgetSpeaking.HasValue)
				{
					FeatureSetProto featureSetProto = this;
					bool? nullable = (value ? new bool?(this.WidgetSpeaking) : null);
					featureSetProto._widgetSpeaking = nullable;
				}
			}
		}

		/// <summary>
		/// Every flag starts null, so a fresh instance reads false everywhere and serializes to an
		/// empty message.
		/// </summary>
		public FeatureSetProto()
		{
		}

		/// <summary>
		/// protobuf-net calls ShouldSerialize followed by the member name before writing a member
		/// and skips the member when it returns false. Each method here returns the matching
		/// Specified flag; they are ordered by name, not by tag.
		/// </summary>
		private bool ShouldSerializeBallot()
		{
			return this.BallotSpecified;
		}

		private bool ShouldSerializeBlankFilling()
		{
			return this.BlankFillingSpecified;
		}

		private bool ShouldSerializeEnglishQuiz()
		{
			return this.EnglishQuizSpecified;
		}

		private bool ShouldSerializeEnterResult()
		{
			return this.EnterResultSpecified;
		}

		private bool ShouldSerializeImageMessage()
		{
			return this.ImageMessageSpecified;
		}

		private bool ShouldSerializeInteractiveKeynote()
		{
			return this.InteractiveKeynoteSpecified;
		}

		private bool ShouldSerializeLargeInteractiveKeynote()
		{
			return this.LargeInteractiveKeynoteSpecified;
		}

		private bool ShouldSerializeLectureSpeaking()
		{
			return this.LectureSpeakingSpecified;
		}

		private bool ShouldSerializeLiveQuiz()
		{
			return this.LiveQuizSpecified;
		}

		private bool ShouldSerializeMultiSsrc()
		{
			return this.MultiSsrcSpecified;
		}

		private bool ShouldSerializeMultiSsrcV2()
		{
			return this.MultiSsrcV2Specified;
		}

		private bool ShouldSerializePageState()
		{
			return this.PageStateSpecified;
		}

		private bool ShouldSerializeRolePlay()
		{
			return this.RolePlaySpecified;
		}

		private bool ShouldSerializeSingleQuestionQuiz()
		{
			return this.SingleQuestionQuizSpecified;
		}

		private bool ShouldSerializeSmallRoomUnifiedQuiz()
		{
			return this.SmallRoomUnifiedQuizSpecified;
		}

		private bool ShouldSerializeStraightCorrectSystemMessage()
		{
			return this.StraightCorrectSystemMessageSpecified;
		}

		private bool ShouldSerializeUnifiedQuiz()
		{
			return this.UnifiedQuizSpecified;
		}

		private bool ShouldSerializeVideoMic()
		{
			return this.VideoMicSpecified;
		}

		private bool ShouldSerializeWidgetSpeaking()
		{
			return this.WidgetSpeakingSpecified;
		}

		/// <summary>
		/// Hands protobuf-net the store for unknown fields, creating it on demand only when
		/// createIfMissing is true; otherwise the result may be null.
		/// </summary>
		IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		/// <summary>
		/// Each Reset method sets its Specified flag to false. That nulls the field, so the getter
		/// reads false and the flag is no longer serialized.
		/// </summary>
		private void ResetBallot()
		{
			this.BallotSpecified = false;
		}

		private void ResetBlankFilling()
		{
			this.BlankFillingSpecified = false;
		}

		private void ResetEnglishQuiz()
		{
			this.EnglishQuizSpecified = false;
		}

		private void ResetEnterResult()
		{
			this.EnterResultSpecified = false;
		}

		private void ResetImageMessage()
		{
			this.ImageMessageSpecified = false;
		}

		private void ResetInteractiveKeynote()
		{
			this.InteractiveKeynoteSpecified = false;
		}

		private void ResetLargeInteractiveKeynote()
		{
			this.LargeInteractiveKeynoteSpecified = false;
		}

		private void ResetLectureSpeaking()
		{
			this.LectureSpeakingSpecified = false;
		}

		private void ResetLiveQuiz()
		{
			this.LiveQuizSpecified = false;
		}

		private void ResetMultiSsrc()
		{
			this.MultiSsrcSpecified = false;
		}

		private void ResetMultiSsrcV2()
		{
			this.MultiSsrcV2Specified = false;
		}

		private void ResetPageState()
		{
			this.PageStateSpecified = false;
		}

		private void ResetRolePlay()
		{
			this.RolePlaySpecified = false;
		}

		private void ResetSingleQuestionQuiz()
		{
			this.SingleQuestionQuizSpecified = false;
		}

		private void ResetSmallRoomUnifiedQuiz()
		{
			this.SmallRoomUnifiedQuizSpecified = false;
		}

		private void ResetStraightCorrectSystemMessage()
		{
			this.StraightCorrectSystemMessageSpecified = false;
		}

		private void ResetUnifiedQuiz()
		{
			this.UnifiedQuizSpecified = false;
		}

		private void ResetVideoMic()
		{
			this.VideoMicSpecified = false;
		}

		private void ResetWidgetSpeaking()
		{
			// Calling this on an already unset flag leaves it null, because the Specified setter
			// acts only on a change of state.
			this.WidgetSpeakingSpecified = false;
		}
	}
}
