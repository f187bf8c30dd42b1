using ProtoBuf;
using Tutor.Foundation.Proto.CommonProto;

namespace Tutor.Foundation.Proto
{
    /// <summary>
    /// 命令编号
    /// </summary>
    public enum CommandType
    {
        #region 最大可用范围为：[1,36]

        /// <summary>
        /// 房间信息
        /// C->S
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.RoomInfoProto))]
        RoomInfo = 1,

        /// <summary>
        /// 进入房间
        /// C->S
        /// </summary>       
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.MembershipProto))]
        MemberShip,

        /// <summary>
        /// 开始上课
        /// C->S
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.StartClassProto))]
        StartClass,

        /// <summary>
        /// 开始上课结果
        /// 通过membershipresult返回
        /// S->C
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.StartClassResultProto))]
        StartClassResult,

        /// <summary>
        /// 结束上课
        /// C->S
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.EndClassProto))]
        EndClass,

        /// <summary>
        /// 结束上课结果
        /// S->C
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.EndClassResultProto))]
        EndClassResult,

        /// <summary>
        /// 讲台文字信息,已废弃,使用E2E模式或使用小班消息
        /// C->S
        /// </summary>
        [TutorialProto]
        [SuppressProtoLogging]
        [ProtoMapping(typeof(TutorProto.SendMessageProto))]
        SendMessage,

        /// <summary>
        /// 讲台文字信息结果
        /// S->C
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.SendMessageResultProto))]
        SendMessageResult,

        /// <summary>
        /// 切换页面
        /// C->S
        /// </summary>

        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.PageToProto))]
        PageTo,

        /// <summary>
        /// 新的笔画加入
        /// C->S
        /// </summary>      

        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.StrokeProto))]
        [SuppressProtoLogging]
        Stroke,

        /// <summary>
        /// 插入新的一页
        /// C->S
        /// </summary>

        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.InsertPageAfterProto))]
        InsertPageAfter,

        /// <summary>
        /// 插入新的一页结果
        /// S->C
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.InsertPageResultProto))]
        InsertPageAfterResult,

        /// <summary>
        /// 开始做题
        /// 通过membershipresult返回
        /// C->S
        /// </summary>       
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.StartExerciseProto))]
        StartExercise,

        /// <summary>
        /// 提交答案
        /// 通过membershipresult返回
        /// C->S
        /// </summary>        
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.SendAnswerProto))]
        SendAnswer,

        /// <summary>
        /// 结束做题
        /// C->S
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.EndExerciseProto))]
        EndExercise,
        /// <summary>
        ///  更新某一章的状态(如正常、下课、上课),如果已经上课或下课，则通过startclass/endclass命令上下课
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.UpdateSectionProto))]
        UpdateSection,

        /// <summary>
        /// 更新某一章的状态结果
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.UpdateSectionResultProto))]
        UpdateSectionResult,

        /// <summary>
        /// 开始发送实时笔画数据
        /// C->S
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.StartSendProto))]
        StartSend,

        /// <summary>
        /// 停止发送实时笔画数据
        /// C->S
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.StopSendProto))]
        StopSend,

        /// <summary>
        /// 开始接收实时笔画数据
        /// C->S
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.StartReceiveProto))]
        StartReceive,

        /// <summary>
        /// 停止接收实时笔画数据
        /// C->S
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.StopReceiveProto))]
        StopReceive,

        /// <summary>
        /// 打开实时推流设备
        /// C->S
        /// </summary>       
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.OpenDeviceProto))]
        OpenDevice,

        /// <summary>
        /// 关闭实时推流设备
        /// C->S
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.CloseDeviceProto))]
        CloseDevice,

        /// <summary>
        /// 发送图片
        /// C->S
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.SendImageProto))]
        SendImage,

        /// <summary>
        /// 讲台上鼠标移动
        /// C->S
        /// 假设kinect上点击了某个按钮
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.MouseMoveProto))]
        MouseMove,
        /// <summary>
        /// 切换页面结果
        /// S->C
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.PageToResultProto))]
        PageToResult,
        /// <summary>
        /// 开始做题结果
        /// S->C
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.StartExerciseResultProto))]
        StartExerciseResult,
        /// <summary>
        /// 结束作答结果
        /// S->C
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.EndExerciseResultProto))]
        EndExerciseResult,
        /// <summary>
        /// 暂停
        /// C->S
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.PauseProto))]
        Pause,
        /// <summary>
        /// 暂停上课结果
        /// S->C
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.PauseResultProto))]
        PauseResult,
        /// <summary>
        /// 继续直播
        /// C->S
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.ResumeProto))]
        Resume,
        /// <summary>
        /// 继续直播结果
        /// S->C
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.ResumeResultProto))]
        ResumeResult,
        /// <summary>
        /// 代理服务器通知点播视频信息,已废弃
        /// S->C
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.VodInfoProto))]
        VodInfo,

        /// <summary>
        /// 回到首页 (TutorialStatusSubViewModel leaves its reset state on it); it carries no proto.
        /// </summary>
        BackToHomePage = 34,

        /// <summary>
        /// Pinned to 36, skipping 35, which no member takes; 36 is the top of the [1,36] tutorial
        /// range and the members above use 1 to 34, so 35 is the only free tutorial value left.
        /// Maps TutorProto.RoomSnapshotProto, the tutorial counterpart of LargeRoomSnapshot at 176
        /// and SmallRoomSnapshot at 1001.
        /// </summary>
        [TutorialProto]
        [ProtoMapping(typeof(TutorProto.RoomSnapshotProto))]
        TutorRoomSnapshot = 36,

        #endregion
        #region 最大可用范围为：[128,322]
        /// <summary>
        /// 房间信息
        /// C->S
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.RoomInfoProto))]
        LargeRoomInfo = 128,

        /// <summary>
        /// 进入房间
        /// C->S        
        /// </summary>       
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.MembershipProto))]
        LargeMemberShip = 130,

        /// <summary>
        /// 开始上课
        /// C->S
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.StartClassProto))]
        LargeStartClass = 134,

        /// <summary>
        /// 开始上课结果
        /// 通过membershipresult返回
        /// S->C
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.StartClassResultProto))]
        LargeStartClassResult = 136,

        /// <summary>
        /// 结束上课
        /// C->S
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.EndClassProto))]
        LargeEndClass = 138,

        /// <summary>
        /// 结束上课结果
        /// S->C
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.EndClassResultProto))]
        LargeEndClassResult = 140,

        /// <summary>
        /// 讲台文字信息
        /// C->S
        /// </summary>
        [LargeProto]
        [SuppressProtoLogging]
        [ProtoMapping(typeof(LargeProto.SendMessageProto))]
        LargeSendMessage = 142,

        /// <summary>
        /// 讲台文字信息结果
        /// S->C
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.SendMessageResultProto))]
        LargeSendMessageResult = 143,

        /// <summary>
        /// 每一页的笔画数
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.KeynoteInfoProto))]
        LargeKeynoteInfo = 144,

        /// <summary>
        /// 笔画信息
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.StrokeInfoProto))]
        LargeStrokeInfo = 146,

        /// <summary>
        /// 切换页面
        /// C->S
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.PageToProto))]
        LargePageTo = 148,

        /// <summary>
        /// 切换页面结果
        /// S->C
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.PageToResultProto))]
        LargePageToResult = 149,

        /// <summary>
        /// 插入新的一页
        /// C->S
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.InsertPageAfterProto))]
        LargeInsertPageAfter = 150,

        /// <summary>
        /// 插入新的一页结果
        /// S->C
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.InsertPageResultProto))]
        LargeInsertPageAfterResult = 152,

        /// <summary>
        /// 实时笔迹
        /// C->S
        /// </summary>
        [LargeProto]
        [SuppressProtoLogging]
        [ProtoMapping(typeof(LargeProto.StrokeProto))]
        LargeStroke = 154,

        /// <summary>
        /// 做题实时统计结果,
        /// S->C
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.ExerciseStatisticsProto))]
        LargeExerciseStatistics = 156,

        /// <summary>
        /// 开始做题
        /// 通过membershipresult返回
        /// C->S
        /// </summary>        
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.StartExerciseProto))]
        LargeStartExercise = 158,

        /// <summary>
        /// 开始做题结果
        /// 通过membershipresult返回
        /// S->C
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.StartExerciseResultProto))]
        LargeStartExerciseResult = 159,

        /// <summary>
        /// 结束做题
        /// C->S
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.EndExerciseProto))]
        LargeEndExercise = 160,

        /// <summary>
        /// 结束作答结果
        /// S->C
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.EndExerciseResultProto))]
        LargeEndExerciseResult = 161,

        /// <summary>
        /// 打开实时推流设备
        /// C->S
        /// </summary>       
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.OpenDeviceProto))]
        LargeOpenDevice = 164,

        /// <summary>
        /// 关闭实时推流设备
        /// C->S
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.CloseDeviceProto))]
        LargeCloseDevice = 166,

        /// <summary>
        /// 开始接收实时笔画数据
        /// C->S
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.StartReceiveProto))]
        LargeStartReceive = 168,

        /// <summary>
        /// 停止接收实时笔画数据
        /// C->S
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.StopReceiveProto))]
        LargeStopReceive = 170,

        /// <summary>
        /// 开始发送实时笔画数据
        /// C->S
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.StartSendProto))]
        LargeStartSend = 172,

        /// <summary>
        /// 停止发送实时笔画数据
        /// C->S
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.StopSendProto))]
        LargeStopSend = 174,

        /// <summary>
        /// 房间快照
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.RoomSnapshotProto))]
        LargeRoomSnapshot = 176,

        /// <summary>
        /// Pinned to 180, leaving 177 to 179 unused after LargeRoomSnapshot at 176. The next four
        /// members have no explicit value, so LargeBanResult, LargeUnBan, LargeUnBanResult and
        /// LargeBanSnapshot become 181, 182, 183 and 184; inserting a member inside this run would
        /// shift every later value in it.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.BanProto))]
        LargeBan = 180,

        /// <summary>
        /// Value 181 (LargeBan + 1). Written as [LargeProtoAttribute] rather than [LargeProto]; C#
        /// lets the Attribute suffix of an attribute name be left off, so both spellings put the
        /// same family tag on the member.
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.BanResultProto))]
        LargeBanResult,

        /// <summary>
        /// Value 182; maps LargeProto.UnbanProto, the request that undoes LargeBan at 180.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.UnbanProto))]
        LargeUnBan,

        /// <summary>
        /// Value 183; the reply paired with LargeUnBan, following the request-then-Result order
        /// used through most of this range.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.UnbanResultProto))]
        LargeUnBanResult,

        /// <summary>
        /// Value 184, the last of the implicit run that starts at 180; 185 is left unused before
        /// LargeApplyMic is pinned to 186, and the related LargeBanInfo and LargeAllBan sit apart
        /// at 198 and 223.
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.BanSnapshotProto))]
        LargeBanSnapshot,

        /// <summary>
        /// 用户请求上麦
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.ApplyMicProto))]
        LargeApplyMic = 186,

        /// <summary>
        /// 用户请求上麦返回
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.ApplyMicResultProto))]
        LargeApplyMicResult,

        /// <summary>
        /// 用户取消申请上麦
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.CancelMicProto))]
        LargeCancelMic,

        /// <summary>
        /// Value 189: LargeApplyMic is pinned to 186, so LargeApplyMicResult is 187, LargeCancelMic
        /// 188 and this reply 189. The approve pair that follows takes 190 and 191.
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.CancelMicResultProto))]
        LargeCancelMicResult,

        /// <summary>
        /// 老师允许用户上麦
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.ApproveMicProto))]
        LargeApproveMic,

        /// <summary>
        /// 老师允许用户上麦结果返回
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.ApproveMicResultProto))]
        LargeApproveMicResult,

        /// <summary>
        /// Value 192, counted on from LargeApproveMicResult at 191; maps
        /// LargeProto.CancelAllMicProto, whose small-family counterpart SmallCancelAllMic sits at
        /// 1043.
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.CancelAllMicProto))]
        LargeCancelAllMic,

        /// <summary>
        /// Value 193, the reply to LargeCancelAllMic at 192.
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.CancelAllMicResultProto))]
        LargeCancelAllMicResult,

        /// <summary>
        /// Value 194, the last implicit member after the pin at 186; 195 stays free because the
        /// next member is pinned to 196.
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.MicQueueProto))]
        LargeMicQueue,

        /// <summary>
        /// Pinned to 196 rather than taking the implicit 195, so 195 is unused; maps
        /// LargeProto.RoomApplyMicStateProto.
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.RoomApplyMicStateProto))]
        LargeRoomApplyMicState = 196,

        /// <summary>
        /// Pinned to 198, leaving 197 unused; the ban info entry is kept apart from the ban run at
        /// 180 to 184, while the small family places its SmallBanInfo inside its ban run at 1035.
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.BanInfoProto))]
        LargeBanInfo = 198,

        /// <summary>
        /// 推送做题实时统计,
        /// C->S
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.UpdateExerciseStatsProto))]
        LargeUpdateExerciseStats = 200,

        /// <summary>
        /// 推送做题实时统计结果,
        /// S->C
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.UpdateExerciseStatsResultProto))]
        LargeUpdateExerciseStatsResult,

        /// <summary>
        /// 课程信息
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.UpdateSectionProto))]
        LargeUpdateSection = 202,

        /// <summary>
        /// 章片段信息
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.InsertSectionProto))]
        LargeInsertSection = 204,

        /// <summary>
        /// 舞台信息
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.StageInfoProto))]
        LargeStageInfo = 206,

        /// <summary>
        /// 更新舞台
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.UpdateStageProto))]
        LargeUpdateStage = 208,
        /// <summary>
        /// 激活舞台
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.ActiveStageProto))]
        LargeActiveStage = 210,
        /// <summary>
        /// 激活舞台成功
        /// 若对方已经是当前舞台则命令仍然成功
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.ActiveStageResultProto))]
        LargeActiveStageResult = 211,

        /// <summary>
        /// 通知命令
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.ServerNotifyProto))]
        LargeServerNotify = 212,

        /// <summary>
        /// 选择统计,推送给老师端
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.BallotStatisticsProto))]
        LargeBallotStatistics = 214,

        /// <summary>
        /// 开始选择统计
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.StartBallotProto))]
        LargeStartBallot = 216,

        /// <summary>
        /// Pinned to 217, one above LargeStartBallot at 216; the ballot commands here go in
        /// request/reply pairs on consecutive numbers (216/217 and 218/219), while the statistics
        /// push LargeBallotStatistics stands alone at 214.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.StartBallotResultProto))]
        LargeStartBallotResult = 217,

        /// <summary>
        /// 结束制表统计
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.EndBallotProto))]
        LargeEndBallot = 218,

        /// <summary>
        /// 结束制表统计结果
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.EndBallotResultProto))]
        LargeEndBallotResult = 219,

        /// <summary>
        /// 实时笔画点数信息
        /// </summary>
        [LargeProto]
        [SuppressProtoLogging]
        [ProtoMapping(typeof(LargeProto.RealTimeStrokeHeaderProto))]
        LargeRealTimeStrokeHeader = 220,

        /// <summary>
        /// 实时笔画
        /// </summary>
        [LargeProto]
        [SuppressProtoLogging]
        [ProtoMapping(typeof(LargeProto.RealTimeStrokeProto))]
        LargeRealTimeStroke = 222,

        /// <summary>
        /// 所有禁言列表
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.AllBanProto))]
        LargeAllBan,

        /// <summary>
        /// 所有禁言列表结果
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.AllBanResultProto))]
        LargeAllBanResult,

        /// <summary>
        /// 队伍信息
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.TeamInfoProto))]
        LargeTeamInfo,

        /// <summary>
        /// Implicit value 226: LargeRealTimeStroke is pinned to 222, so LargeAllBan,
        /// LargeAllBanResult and LargeTeamInfo take 223, 224 and 225 before this member.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.UnfoldExerciseRankProto))]
        LargeUnfoldExerciseRank,

        /// <summary>
        /// Value 227, the reply to the unfold request at 226.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.UnfoldExerciseRankResultProto))]
        LargeUnfoldExerciseRankResult,

        /// <summary>
        /// Value 228; maps LargeProto.FoldExerciseRankProto, the opposite of the unfold request two
        /// values below.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.FoldExerciseRankProto))]
        LargeFoldExerciseRank,

        /// <summary>
        /// Value 229; after it LargeExerciseRanl takes 230 and the implicit run carries on to
        /// LargeRandomApproveMic at 237.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.FoldExerciseRankResultProto))]
        LargeFoldExerciseRankResult,

        /// <summary>
        /// 做题榜
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.ExerciseRankProto))]
        LargeExerciseRanl,

        /// <summary>
        /// 开启麦序
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.OpenMicQueueProto))]
        LargeOpenMicQueue,

        /// <summary>
        /// 关闭麦序
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.CloseMicQueueProto))]
        LargeCloseMicQuque,

        /// <summary>
        /// 已经在之前提交 目前的随机请求逻辑已经不变化 
        /// 保留这个类似防止之前客户端出现
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.DeprecatedRandomApproveMicProto))]
        LargeDeprecatedRandomApproveMic,

        /// <summary>
        ///  rtc上传个人信息
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.UpdateUserInfoProto))]
        LargeUpdateUserInfo,

        /// <summary>
        /// Value 235, reached by counting up from the pin at 222 through the unpinned members in
        /// between; maps LargeProto.UserMicStateProto.
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.UserMicStateProto))]
        LargeUserMicState,

        /// <summary>
        /// Value 236; LargeRandomApproveMic then takes 237, the last implicit value before
        /// LargePageState is pinned to 240.
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.RoomOnMicStateProto))]
        LargeRoomOnMicState,

        /// <summary>
        /// WEB正式环境图片上课，改为随机点名
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.RandomApproveMicProto))]
        LargeRandomApproveMic,

        /// <summary>
        /// Pinned to 240, leaving 238 and 239 unused after the implicit run that ends at 237; maps
        /// LargeProto.PageStateProto, as SmallPageState does for the small family at 1003.
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.PageStateProto))]
        LargePageState = 240,

        /// <summary>
        /// Value 241; opens the live quiz group, which runs by implicit numbering to 247 in the
        /// order start, end, state, statistics, rank, close rank, straight end.
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.StartLiveQuizProto))]
        LargeStartLiveQuiz,

        /// <summary>
        /// Value 242; ends the live quiz that 241 starts.
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.EndLiveQuizProto))]
        LargeEndLiveQuiz,

        /// <summary>
        /// Value 243, the live quiz state message; the single-question quiz group at 300 to 306
        /// uses the same slot order, so each member there is the live quiz value plus 59 (243 + 59
        /// = 302 for its state).
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.LiveQuizStateProto))]
        LargeLiveQuizState,

        /// <summary>
        /// Value 244; 244 + 59 = 303 gives its single-question counterpart
        /// LargeSingleQuestionQuizStatisticsUpdatedProto.
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.LiveQuizStatisticsUpdatedProto))]
        LargeLiveQuizStatisticsUpdated,

        /// <summary>
        /// Value 245; 245 + 59 = 304 gives its single-question counterpart
        /// LargeSingleQuestionQuizRankUpdatedProto.
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.LiveQuizRankUpdatedProto))]
        LargeLiveQuizRankUpdated,

        /// <summary>
        /// Value 246. Unlike most members, its name keeps a Proto suffix; that suffix is part of
        /// the enum member name, so any code naming the member uses it too.
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.CloseLiveQuizRankProto))]
        LargeCloseLiveQuizRankProto,

        /// <summary>
        /// Value 247, the last of the live quiz group; 248 and 249 stay unused before
        /// LargeTeacherInfo is pinned to 250.
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.StraightEndLiveQuizProto))]
        LargeStraightEndLiveQuizProto,

        /// <summary>
        /// Pinned to 250; opens the explicitly numbered run 250 to 255 of teacher info, student
        /// state, the three per-role enter results and the online type update.
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.TeacherInfoProto))]
        LargeTeacherInfo = 250,

        /// <summary>
        /// 学生加入房间/重新进入房间，通知其他用户，每次重新进入房间都会发送该命令（如刷新）
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.StudentStateProto))]
        LargeStudentState = 251,

        /// <summary>
        /// 通知学生客户端学生是否进入房间成功
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.StudentEnterResultProto))]
        LargeStudentEnterResult = 252,

        /// <summary>
        /// 通知教师客户端教师是否进入房间成功
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.TeacherEnterResultProto))]
        LargeTeacherEnterResult = 253,

        /// <summary>
        /// 通知班主任客户端班主任是否进入房间成功
        /// </summary>
        [LargeProtoAttribute]
        [ProtoMapping(typeof(LargeProto.MentorEnterResultProto))]
        LargeMentorEnterResult = 254,

        /// <summary>
        /// 更新学生当前在线状态类型（后台等）
        /// 学生端发送的请求是透传请求，中间服务器需要补齐学生有关信息
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.UpdateStudentOnlineTypeProto))]
        LargeUpdateStudentOnlineType = 255,

        /// <summary>
        /// Pinned to 260, leaving 256 to 259 unused after LargeUpdateStudentOnlineType at 255. The
        /// common SignInConfig and FullAttendanceConfig, declared near the end of the enum, take
        /// 261 and 262, which is why the next large member is pinned to 263.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.RoomConfigProto))]
        LargeRoomConfig = 260,

        /// <summary>
        /// Pinned to 263 so it lands just after the common sign-in and full attendance config
        /// values 261 and 262; an implicit value here would have been 261 and collided with
        /// SignInConfig.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.QuizConfigProto))]
        LargeQuizConfigProto = 263,

        /// <summary>
        /// Pinned to 264, one above the quiz config; no member uses 265.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.StyleConfigProto))]
        LargeStyleConfig = 264,

        /// <summary>
        /// Pinned to 266; the role configs for student, teacher and mentor take 266, 267 and 268.
        /// The small family maps only the student and teacher forms, at 1091 and 1092, and has no
        /// mentor room config.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.StudentRoomConfigProto))]
        LargeStudentRoomConfig = 266,

        /// <summary>
        /// Pinned to 267; maps LargeProto.TeacherRoomConfigProto, the teacher counterpart of the
        /// student config at 266.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.TeacherRoomConfigProto))]
        LargeTeacherRoomConfig = 267,

        /// <summary>
        /// Pinned to 268; 269 is unused, and 270 and 271 belong to the common SignInState and
        /// TeamSignInUpdated declared further down.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.MentorRoomConfigProto))]
        LargeMentorRoomConfig = 268,

        /// <summary>
        /// Pinned to 280, opening the team score group; open and close rank follow implicitly as
        /// 281 and 282, while LargeTeamScoreRankUpdated is placed apart at 322.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.TeamScoreStateProto))]
        LargeTeamScoreState = 280,

        /// <summary>
        /// Value 281 (280 + 1); maps LargeProto.OpenTeamScoreRankProto.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.OpenTeamScoreRankProto))]
        LargeOpenTeamScoreRank,

        /// <summary>
        /// Value 282; 283 to 289 are unused, and 290 and 291 go to the common FullAttendanceState
        /// and CloseFullAttendanceRank.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.CloseTeamScoreRankProto))]
        LargeCloseTeamScoreRank,

        /// <summary>
        /// Pinned to 300 for the single-question quiz group, which fills 300 to 306 in the same
        /// order as the live quiz group at 241 to 247.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.StartSingleQuestionQuizProto))]
        LargeStartSingleQuestionQuizProto = 300,

        /// <summary>
        /// Value 301, ending the quiz started at 300.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.EndSingleQuestionQuizProto))]
        LargeEndSingleQuestionQuizProto,

        /// <summary>
        /// Value 302, the quiz state message.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.SingleQuestionQuizStateProto))]
        LargeSingleQuestionQuizStateProto,

        /// <summary>
        /// Value 303, the statistics update push.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.SingleQuestionQuizStatisticsUpdatedProto))]
        LargeSingleQuestionQuizStatisticsUpdatedProto,

        /// <summary>
        /// Value 304, the rank update push.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.SingleQuestionQuizRankUpdatedProto))]
        LargeSingleQuestionQuizRankUpdatedProto,

        /// <summary>
        /// Value 305; closes the rank that 304 updates.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.CloseSingleQuestionQuizRankProto))]
        LargeCloseSingleQuestionQuizRankProto,

        /// <summary>
        /// Value 306, the last of the group; nothing takes 307 to 309 before LargeUserStyleState is
        /// pinned to 310.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.StraightEndSingleQuestionQuizProto))]
        LargeStraightEndSingleQuestionQuizProto,

        /// <summary>
        /// Pinned to 310; maps LargeProto.UserStyleStateProto, a per-user style state beside the
        /// room-level LargeStyleConfig at 264.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.UserStyleStateProto))]
        LargeUserStyleState = 310,

        /// <summary>
        /// Pinned to 320, leaving 311 to 319 unused; the poll vote item follows implicitly at 321.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.PollVoteProto))]
        LargePollVoteProto = 320,

        /// <summary>
        /// Value 321 (320 + 1); maps LargeProto.PollVoteItemProto.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.PollVoteItemProto))]
        LargePollVoteItemProto,

        /// <summary>
        /// Pinned to 322, the top of the [128,322] range named by the region heading, so a new
        /// large command has to take one of the unused values below it.
        /// </summary>
        [LargeProto]
        [ProtoMapping(typeof(LargeProto.TeamScoreRankUpdatedProto))]
        LargeTeamScoreRankUpdated = 322,
        #endregion
        #region 最大可用范围为：[1001,2000]
        /// <summary>
        /// 房间快照
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.RoomSnapshotProto))]
        SmallRoomSnapshot = 1001,

        /// <summary>
        /// 房间信息
        /// C->S
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.RoomInfoProto))]
        SmallRoomInfo = 1002,

        /// <summary>
        /// 房间页面基础状态
        /// S->C
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.PageStateProto))]
        SmallPageState = 1003,

        /// <summary>
        /// 教师信息结构
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.TeacherInfoProto))]
        SmallTeacherInfo = 1004,

        /// <summary>
        /// 通知学生客户端学生是否进入房间成功
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.StudentEnterResultProto))]
        SmallStudentEnterResult = 1005,

        /// <summary>
        /// 通知教师客户端教师是否进入房间成功
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.TeacherEnterResultProto))]
        SmallTeacherEnterResult = 1006,

        /// <summary>
        /// 学生加入房间/重新进入房间，通知其他用户，每次重新进入房间都会发送该命令（如刷新）
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.StudentStateProto))]
        SmallStudentState = 1007,

        /// <summary>
        /// 讲台进入房间
        /// C->S
        /// </summary>       
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.MembershipProto))]
        SmallMembership = 1008,

        /// <summary>
        /// 更新学生当前在线状态类型（后台等）
        /// 学生端发送的请求是透传请求，中间服务器需要补齐学生有关信息
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.UpdateStudentOnlineTypeProto))]
        SmallUpdateStudentOnlineType = 1009,

        /// <summary>
        /// 发送文字信息
        /// </summary>
        [SmallProto]
        [SuppressProtoLogging]
        [ProtoMapping(typeof(SmallProto.SendMessageProto))]
        SmallSendMessage = 1013,

        /// <summary>
        /// 发送文字信息结果
        /// S->C
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.SendMessageResultProto))]
        SmallSendMessageResult = 1014,

        /// <summary>
        /// 切换页面
        /// C->S
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.PageToProto))]
        SmallPageTo = 1015,

        /// <summary>
        /// 切换页面结果
        /// S->C
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.PageToResultProto))]
        SmallPageToResult = 1016,

        /// <summary>
        /// 页面基本信息（包括问题，选项，设置等）
        /// S->C
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.PageProto))]
        SmallPage = 1017,

        /// <summary>
        /// 插入新的一页
        /// C->S
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.InsertPageAfterProto))]
        SmallInsertPageAfter = 1018,

        /// <summary>
        /// 插入新的一页结果
        /// S->C
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.InsertPageResultProto))]
        SmallInsertPageResult = 1019,

        /// <summary>
        /// 实时笔迹
        /// C->S
        /// 单次笔画
        /// </summary>
        [SmallProto]
        [SuppressProtoLogging]
        [ProtoMapping(typeof(SmallProto.StrokeProto))]
        SmallStroke = 1021,

        /// <summary>
        /// 笔画信息
        /// S->C
        /// 单次笔画
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.StrokeInfoProto))]
        SmallStrokeInfo = 1022,

        /// <summary>
        /// 章节信息
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.SectionProto))]
        SmallSection = 1023,

        /// <summary>
        /// 每一页的笔画数
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.KeynoteInfoProto))]
        SmallKeynoteInfo = 1026,

        /// <summary>
        /// 开始接收数据
        /// 如audio,video,page,message
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.StartReceiveProto))]
        SmallStartReceive = 1027,

        /// <summary>
        /// 停止接收数据
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.StopReceiveProto))]
        SmallStopReceive = 1028,

        /// <summary>
        /// 开始发送
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.StartSendProto))]
        SmallStartSend = 1029,

        /// <summary>
        /// 暂停发送
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.StopSendProto))]
        SmallStopSend = 1030,

        /// <summary>
        /// Pinned to 1031, the same value the implicit count would give, since SmallStopSend is
        /// 1030; the ban commands that follow run implicitly to SmallBanSnapshot at 1036.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.BanProto))]
        SmallBan = 1031,

        /// <summary>
        /// Pinned to 1032, exactly what SmallBan + 1 would give, so the explicit number repeats the
        /// implicit one and keeps it fixed if a member is ever inserted above.
        /// </summary>
        [SmallProtoAttribute]
        [ProtoMapping(typeof(SmallProto.BanResultProto))]
        SmallBanResult = 1032,

        /// <summary>
        /// Value 1033 by implicit numbering; maps SmallProto.UnbanProto.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.UnbanProto))]
        SmallUnban,

        /// <summary>
        /// Value 1034, the reply to SmallUnban.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.UnbanResultProto))]
        SmallUnbanResult,

        /// <summary>
        /// Value 1035; here the ban info sits inside the ban run, whereas the large family keeps
        /// LargeBanInfo apart at 198.
        /// </summary>
        [SmallProtoAttribute]
        [ProtoMapping(typeof(SmallProto.BanInfoProto))]
        SmallBanInfo,

        /// <summary>
        /// Value 1036; SmallUserEntry is then pinned to 1037, again equal to the implicit value.
        /// </summary>
        [SmallProtoAttribute]
        [ProtoMapping(typeof(SmallProto.BanSnapshotProto))]
        SmallBanSnapshot,

        /// <summary>
        /// 用户进入
        /// </summary>
        [SmallProtoAttribute]
        [ProtoMapping(typeof(SmallProto.UserEntryProto))]
        SmallUserEntry = 1037,

        /// <summary>
        /// 用户举手
        /// </summary>
        [SmallProtoAttribute]
        [ProtoMapping(typeof(SmallProto.HandsUpProto))]
        SmallHandsUp,

        /// <summary>
        /// Value 1039, right after SmallHandsUp at 1038 whose request it withdraws.
        /// </summary>
        [SmallProtoAttribute]
        [ProtoMapping(typeof(SmallProto.CancelHandsUpProto))]
        SmallCancelHandsUp,

        /// <summary>
        /// Value 1040; the mic and stage members that follow count implicitly to SmallStageInfo at
        /// 1045, and the explicit 1046 on SmallUpdateStage agrees with that count.
        /// </summary>
        [SmallProtoAttribute]
        [ProtoMapping(typeof(SmallProto.RoomMicStateProto))]
        SmallRoomMicState,

        /// <summary>
        /// 允许用户上麦
        /// </summary>
        [SmallProtoAttribute]
        [ProtoMapping(typeof(SmallProto.ApproveMicProto))]
        SmallApproveMic,

        /// <summary>
        /// 下麦请求
        /// </summary>
        [SmallProtoAttribute]
        [ProtoMapping(typeof(SmallProto.RemoveMicProto))]
        SmallRemoveMic,

        /// <summary>
        /// 停止所有学生发言，强制下麦
        /// </summary>
        [SmallProtoAttribute]
        [ProtoMapping(typeof(SmallProto.CancelAllMicProto))]
        SmallCancelAllMic,

        /// <summary>
        /// 舞台
        /// </summary>
        [SmallProtoAttribute]
        [ProtoMapping(typeof(SmallProto.StageProto))]
        SmallStage,

        /// <summary>
        /// 板书说明书信息，从服务器获取,start send续用
        /// </summary>
        [SmallProtoAttribute]
        [ProtoMapping(typeof(SmallProto.StageInfoProto))]
        SmallStageInfo,

        /// <summary>
        /// 更新舞台
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.UpdateStageProto))]
        SmallUpdateStage = 1046,

        /// <summary>
        /// 激活舞台
        /// C->S
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.ActiveStageProto))]
        SmallActiveStage,

        /// <summary>
        /// 激活舞台成功
        /// S->C
        /// 若对方已经是当前舞台则命令仍然成功
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.ActiveStageResultProto))]
        SmallActiveStageResult,

        /// <summary>
        /// 通知命令
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.ServerNotifyProto))]
        SmallServerNotify = 1049,

        /// <summary>
        /// 实时笔画点数信息
        /// </summary>
        [SmallProto]
        [SuppressProtoLogging]
        [ProtoMapping(typeof(SmallProto.RealTimeStrokeHeaderProto))]
        SmallRealTimeStrokeHeader,

        /// <summary>
        /// 实时笔画
        /// </summary>
        [SmallProto]
        [SuppressProtoLogging]
        [ProtoMapping(typeof(SmallProto.RealTimeStrokeProto))]
        SmallRealTimeStroke,

        /// <summary>
        /// 网页推送用户信息
        /// </summary>
        [SmallProtoAttribute]
        [ProtoMapping(typeof(SmallProto.UpdateUserInfoProto))]
        SmallUpdateUserInfo = 1052,

        /// <summary>
        /// Value 1053, after SmallUpdateUserInfo at 1052; maps SmallProto.StudentInfoProto.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.StudentInfoProto))]
        SmallStudentInfo,

        /// <summary>
        /// Value 1054. The common speaking and reward commands take 1055 to 1061, so
        /// SmallGiveReward below is pinned to 1062 to step over them.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.StudentInfoListProto))]
        SmallStudentInfoList,

        /// <summary>
        /// 奖励
        /// </summary>
        [SmallProtoAttribute]
        [ProtoMapping(typeof(SmallProto.GiveRewardProto))]
        SmallGiveReward = 1062,

        /// <summary>
        /// Value 1063 (SmallGiveReward at 1062 plus one).
        /// </summary>
        [SmallProtoAttribute]
        [ProtoMapping(typeof(SmallProto.OpenRewardRankProto))]
        SmallOpenRewardRank,

        /// <summary>
        /// Value 1064; closes the reward rank that 1063 opens.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.CloseRewardRankProto))]
        SmallCloseRewardRank,

        /// <summary>
        /// Value 1065; maps SmallProto.RewardStateProto.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.RewardStateProto))]
        SmallRewardState,

        /// <summary>
        /// Value 1066; opens the ballot card group, which runs implicitly to SmallEndBallotCard at
        /// 1071.
        /// </summary>
        [SmallProtoAttribute]
        [ProtoMapping(typeof(SmallProto.BallotCardStateProto))]
        SmallBallotCardState,

        /// <summary>
        /// Value 1067, the ballot card statistics update.
        /// </summary>
        [SmallProtoAttribute]
        [ProtoMapping(typeof(SmallProto.BallotCardStatisticsUpdatedProto))]
        SmallBallotCardStatisticsUpdated,

        /// <summary>
        /// Value 1068; starts a ballot card.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.StartBallotCardProto))]
        SmallStartBallotCard,

        /// <summary>
        /// Value 1069; stops a ballot card, a separate step from ending it at 1071.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.StopBallotCardProto))]
        SmallStopBallotCard,

        /// <summary>
        /// Value 1070; publishes a ballot card.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.PublishBallotCardProto))]
        SmallPublishBallotCard,

        /// <summary>
        /// Value 1071, the last of the ballot card group.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.EndBallotCardProto))]
        SmallEndBallotCard,

        /// <summary>
        /// Value 1072; the common RecreateSpeakingCard takes 1073, so the next small member is
        /// pinned to 1074.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.UpdateTeacherInfoProto))]
        SmallUpdateTeacherInfo,

        /// <summary>
        /// Pinned to 1074 to step over RecreateSpeakingCard at 1073; an implicit value here would
        /// have been 1073 and collided with it.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.RoomConfigProto))]
        SmallRoomConfig = 1074,

        /// <summary>
        /// Value 1075 (1074 + 1).
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.QuizConfigProto))]
        SmallQuizConfig,

        /// <summary>
        /// Pinned to 1091, jumping over 1076 to 1090; the teacher config then takes 1092.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.StudentRoomConfigProto))]
        SmallStudentRoomConfig = 1091,

        /// <summary>
        /// Value 1092 (1091 + 1); maps SmallProto.TeacherRoomConfigProto.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.TeacherRoomConfigProto))]
        SmallTeacherRoomConfig,

        /// <summary>
        /// Pinned back down to 1076, so declaration order and numeric order part here: this member
        /// and the five after it count 1076 to 1081, below the room configs at 1091 and 1092
        /// declared above them.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.SingleQuestionQuizStateProto))]
        SmallSingleQuestionQuizState = 1076,

        /// <summary>
        /// Value 1077, the single-question quiz statistics update.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.SingleQuestionQuizStatisticsUpdatedProto))]
        SmallSingleQuestionQuizStatisticsUpdated,

        /// <summary>
        /// Value 1078; starts a single-question quiz.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.StartSingleQuestionQuizProto))]
        SmallStartSingleQuestionQuiz,

        /// <summary>
        /// Value 1079; ends a single-question quiz.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.EndSingleQuestionQuizProto))]
        SmallEndSingleQuestionQuiz,

        /// <summary>
        /// Value 1080; publishes the quiz rank, a step the large family does not have, since its
        /// group goes from rank update straight to close.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.PublishSingleQuestionQuizRankProto))]
        SmallPublishSingleQuestionQuizRank,

        /// <summary>
        /// Value 1081, the last of the quiz group; 1082 to 1090 stay unused.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.CloseSingleQuestionQuizRankProto))]
        SmallCloseSingleQuestionQuizRank,

        /// <summary>
        /// Pinned to 1100, leaving 1093 to 1099 unused; the role play group runs implicitly to
        /// 1103, the highest small value in use and well below the 2000 range limit.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.RolePlayStateProto))]
        SmallRolePlayState = 1100,

        /// <summary>
        /// Value 1101; maps SmallProto.ApproveRolePlayProto.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.ApproveRolePlayProto))]
        SmallApproveRolePlay,

        /// <summary>
        /// Value 1102; maps SmallProto.RemoveRolePlayProto.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.RemoveRolePlayProto))]
        SmallRemoveRolePlay,

        /// <summary>
        /// Value 1103; removes all role play at once, as SmallCancelAllMic does for the mic.
        /// </summary>
        [SmallProto]
        [ProtoMapping(typeof(SmallProto.RemoveAllRolePlayProto))]
        SmallRemoveAllRolePlay,
        #endregion

        /// <summary>
        /// 系统消息
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.SystemMessageProto))]
        SystemMessage = 10000,

        /// <summary>
        /// H5跨应用Dialog广播通知
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.H5DialogProto))]
        H5Dialog = 10001,

        /// <summary>
        /// Pinned to 10002, after SystemMessage at 10000 and H5Dialog at 10001; like the other
        /// members from here down it carries both the large and small tags and maps a CommonProto
        /// type.
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.PlayingStateProto))]
        PlayVideoState = 10002,

        /// <summary>
        /// Pinned to 10003; maps CommonProto.StartPlayingProto.
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.StartPlayingProto))]
        StartPlayVideo = 10003,

        /// <summary>
        /// Pinned to 10004; maps CommonProto.StopPlayingProto.
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.StopPlayingProto))]
        StopPlayVideo = 10004,

        /// <summary>
        /// Pinned to 10005; maps CommonProto.NotifyVideoRestartProto.
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.NotifyVideoRestartProto))]
        NotifyVideoRestart = 10005,

        /// <summary>
        /// Pinned to 10006; maps CommonProto.BizProto.
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.BizProto))]
        Biz = 10006,

        /// <summary>
        /// Pinned to 10007; maps CommonProto.AppBoxStateProto.
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.AppBoxStateProto))]
        AppBoxState = 10007,

        /// <summary>
        /// Pinned to 10008; after it the numbering drops into the small range for the reward and
        /// speaking commands, then returns to 10009.
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.AppBoxCreatePageProto))]
        AppBoxCreatePage = 10008,

        /// <summary>
        /// Pinned to 1060, inside the [1001,2000] small range although declared outside that
        /// region; no small member uses it, since SmallStudentInfoList ends at 1054 and
        /// SmallGiveReward starts at 1062.
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.RoomRewardUpdatedProto))]
        RoomRewardUpdated = 1060,

        /// <summary>
        /// Pinned to 1061, one above RoomRewardUpdated and one below SmallGiveReward at 1062.
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.UserRewardUpdatedProto))]
        UserRewardUpdated = 1061,

        /// <summary>
        /// Pinned to 1055; with 1056 to 1059 pinned below, the speaking group fills 1055 to 1059,
        /// the gap between SmallStudentInfoList (1054) and RoomRewardUpdated (1060).
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.SpeakingStateProto))]
        SpeakingState = 1055,

        /// <summary>
        /// Pinned to 1056; maps CommonProto.CreateSpeakingCardProto.
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.CreateSpeakingCardProto))]
        CreateSpeakingCard = 1056,

        /// <summary>
        /// Pinned to 1057; maps CommonProto.StartSpeakingProto.
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.StartSpeakingProto))]
        StartSpeaking = 1057,

        /// <summary>
        /// Pinned to 1058; the speaking statistics update.
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.SpeakingStatisticsUpdatedProto))]
        SpeakingStatisticsUpdated = 1058,

        /// <summary>
        /// Pinned to 1059, the last of the speaking slots before RoomRewardUpdated at 1060.
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.EndSpeakingProto))]
        EndSpeaking = 1059,

        /// <summary>
        /// Pinned to 1073, the one free value between SmallUpdateTeacherInfo (1072) and
        /// SmallRoomConfig (1074).
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.RecreateSpeakingCardProto))]
        RecreateSpeakingCard = 1073,

        /// <summary>
        /// Pinned to 10009, back in the 10000 block after AppBoxCreatePage at 10008.
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.StraightEndSpeakingProto))]
        StraightEndSpeaking = 10009,

        /// <summary>
        /// Pinned to 10010; closes the speaking rank.
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.CloseSpeakingRankProto))]
        CloseSpeakingRank = 10010,

        /// <summary>
        /// 开口卡配置
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.SpeakingCardConfigProto))]
        SpeakingCardConfig = 10011,

        /// <summary>
        /// 课堂签到配置
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.SignInConfigProto))]
        SignInConfig = 261,

        /// <summary>
        /// 全勤配置
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.FullAttendanceConfigProto))]
        FullAttendanceConfig,

        /// <summary>
        /// 课堂签到状态
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.SignInStateProto))]
        SignInState = 270,

        /// <summary>
        /// 课堂签到队伍统计
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.TeamSignInUpdatedProto))]
        TeamSignInUpdated,

        /// <summary>
        /// 全勤状态
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.FullAttendanceStateProto))]
        FullAttendanceState = 290,

        /// <summary>
        /// Value 291, one above FullAttendanceState at 290; it sits in the large range gap between
        /// LargeCloseTeamScoreRank (282) and LargeStartSingleQuestionQuizProto (300).
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.CloseFullAttendanceRankProto))]
        CloseFullAttendanceRank,

        /// <summary>
        /// 套圈配置
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.OpenLassoProto))]
        OpenLasso = 10012,

        /// <summary>
        /// Pinned to 10013, one above OpenLasso at 10012.
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.CloseLassoProto))]
        CloseLasso = 10013,

        /// <summary>
        /// Pinned to 10014; WidgetEvent then jumps to 11000, leaving 10015 to 10999 unused.
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.LassoStateProto))]
        LassoState = 10014,

        /// <summary>
        /// 控件交互
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.WidgetEventProto))]
        WidgetEvent = 11000,

        /// <summary>
        /// 控件状态
        /// </summary>
        [LargeProtoAttribute]
        [SmallProtoAttribute]
        [ProtoMapping(typeof(CommonProto.WidgetStateProto))]
        WidgetState = 11001
    }
}
