/*
 * Sample view objects for design-time previews, each parsed from a small JSON text in the server's format.
 */
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Design
{
	public static class JsonSamples
	{
		public static EntranceExamReportVo SampleEntranceExamReport => JsonHelper.StringToObject<EntranceExamReportVo>(@"{
			""exam"": { ""jamId"": 101, ""name"": ""入学测试"", ""startTime"": 1546300800000, ""endTime"": 1546304400000,
				""openMsBeforeStart"": 600000, ""closeMsAfterStart"": 1800000, ""participated"": true },
			""score"": 87.5,
			""levelDesc"": ""A档"",
			""levelRuleDesc"": ""85分及以上为A档"",
			""keypoints"": [ { ""id"": 1, ""name"": ""函数"", ""questionCount"": 4, ""correctQuestionCount"": 3 } ],
			""questions"": [ { ""id"": 11, ""index"": 1, ""scoreRatio"": 1.0 }, { ""id"": 12, ""index"": 2, ""scoreRatio"": 0.5 } ],
			""analysisUrl"": ""http://localhost/analysis""
		}");

		public static HomeworkReportVo SampleHomeworkReport => JsonHelper.StringToObject<HomeworkReportVo>(@"{
			""homework"": { ""homeworkId"": 201, ""exerciseUrl"": ""http://localhost/exercise"", ""analysisUrl"": ""http://localhost/analysis"" },
			""exerciseReport"": { ""elapsedTime"": 1260, ""difficulty"": 3.5, ""correctRatio"": 0.8,
				""answers"": [ { ""questionId"": 1, ""questionIndex"": 1 }, { ""questionId"": 2, ""questionIndex"": 2 } ] },
			""myRank"": { ""avatarId"": """", ""nickname"": ""小明"", ""submittedTime"": 1546308000000, ""rank"": 3 },
			""topRanks"": [ { ""avatarId"": """", ""nickname"": ""小红"", ""submittedTime"": 1546307000000, ""rank"": 1 },
				{ ""avatarId"": """", ""nickname"": ""小刚"", ""submittedTime"": 1546307500000, ""rank"": 2 } ],
			""episodeName"": ""第3讲 函数的性质"",
			""mentorNickname"": ""王老师"",
			""mentorType"": ""辅导老师""
		}");

		public static LessonJamDetailVo SampleJamDetail => JsonHelper.StringToObject<LessonJamDetailVo>(@"{
			""id"": 301, ""lessonId"": 31, ""name"": ""期中考试"", ""title"": ""期中考试"", ""subtitle"": ""数学"",
			""startTime"": 1546300800000, ""endTime"": 1546308000000,
			""openMsBeforeStart"": 600000, ""closeMsAfterStart"": 1800000,
			""participated"": true, ""submitted"": false,
			""url"": ""http://localhost/jam"", ""analysisUrl"": ""http://localhost/analysis""
		}");

		public static JamReportVo SampleJamReport => JsonHelper.StringToObject<JamReportVo>(@"{
			""userId"": 1001,
			""jamReport"": { ""jamId"": 301, ""jamName"": ""期中考试"", ""lessonId"": 31, ""lessonName"": ""高一数学"", ""rank"": 5, ""score"": 92, ""beatRate"": 0.9 },
			""chapters"": [ { ""name"": ""第一章 集合"", ""questionCount"": 5, ""presetScore"": 50, ""realScore"": 45 },
				{ ""name"": ""第二章 函数"", ""questionCount"": 5, ""presetScore"": 50, ""realScore"": 47 } ],
			""singleQuestionUrlPrefix"": ""http://localhost/question/"",
			""wrongQuestionsUrlPrefix"": ""http://localhost/wrong/"",
			""allQuestionsUrlPrefix"": ""http://localhost/all/""
		}");

		public static BaseProductListItemVo SampleProductListItem => JsonHelper.StringToObject<BaseProductListItemVo>(@"{
			""id"": 401, ""lessonId"": 31, ""agendaCount"": 12,
			""title"": ""高一数学寒假班"", ""subtitle"": ""函数专题"", ""subname"": ""寒假班"",
			""startTime"": 1546300800000, ""endTime"": 1548979200000,
			""episodeCountDesc"": ""共12讲"", ""teacherAndTimeDesc"": ""王老师 1月1日-2月1日"",
			""finished"": false, ""unread"": true
		}");

		public static StudentEpisodePage SampleStudentEpisodePage => JsonHelper.StringToObject<StudentEpisodePage>(@"{
			""pageInfo"": { ""totalItem"": 2, ""totalPage"": 1, ""pageSize"": 20, ""currentPage"": 0 },
			""list"": [
				{ ""category"": ""tutorial"", ""id"": 501, ""name"": ""第1讲 集合"", ""subName"": ""一对一"", ""timeDesc"": ""1月1日 19:00-20:00"",
					""startTime"": 1546340400000, ""endTime"": 1546344000000, ""unread"": false },
				{ ""category"": ""tutorial"", ""id"": 502, ""name"": ""第2讲 函数"", ""subName"": ""一对一"", ""timeDesc"": ""1月8日 19:00-20:00"",
					""startTime"": 1546945200000, ""endTime"": 1546948800000, ""unread"": true }
			]
		}");

		public static StudentSummaryVo SampleStudentSummary => JsonHelper.StringToObject<StudentSummaryVo>(@"{
			""id"": 1001, ""identity"": ""student"", ""nickname"": ""小明"", ""balance"": ""0.00"",
			""studentPhoneNumber"": ""13800000000"", ""parentPhoneNumber"": ""13900000000"",
			""unusedCouponCount"": 1, ""replaySuccessEpisodeCount"": 8, ""studyPhase"": ""gaozhong"",
			""inBlackList"": false, ""passwordExist"": true, ""avatar"": """"
		}");
	}
}
