/*
 * Builds request URLs as strings for the client's HTTP, WebSocket, CDN and storage endpoints. Most
 * methods follow one pattern: a scheme, then a domain read from a shared DomainManager instance,
 * then a service segment and the fixed "win" client segment, then a method-specific path and query
 * parameters. Most methods also append CommonQueryParams, a device and version dictionary built
 * once. The static constructor must finish before any method runs: it picks the secure-scheme
 * fallbacks, captures CommonQueryParams, then calls InitUrl. InitUrl selects the resource domain
 * and the ordered PDF resource server templates from BackDoorConfig.ServerType, and
 * FormatPdfResourceUrl, FormatAppBoxUrl and ToServerItems consume those templates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Newtonsoft.Json;

using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.API;
using Tutor.Logic.Biz;
using Tutor.EngineWrapper;

namespace Tutor.Logic.URL
{
    /// <summary>
    /// Holds no per-call state; each method starts a fresh StringBuilder, and the static fields
    /// below are assigned during type initialization and only read afterwards.
    /// </summary>
    public static class UrlFactory
    {
        /// <summary>
        /// Assigned once in InitUrl from DomainManager.GetInstance(). Every domain property below
        /// dereferences it, so it has to be set before any of them is read, including while InitUrl
        /// builds its own templates.
        /// </summary>
        private static DomainManager domainManager;

        /// <summary>
        /// Compile-time scheme constants. Http is also forced directly by the gallery image, OSS
        /// download and Https fallback code paths.
        /// </summary>
        private const string Http = "http://";
        private static readonly string Https;
        private const string Ws = "ws://";
        private static readonly string Wss;

        /// <summary>
        /// Holds strings evaluated once in the static constructor. Later changes to network type,
        /// device values or version are not reflected, because the stored values are fixed at type
        /// initialization. Many methods pass this same dictionary instance to AppendQueryParams,
        /// and FormatUserFeedbackApiUrl also serializes it as JSON.
        /// </summary>
        private static readonly Dictionary<string, string> CommonQueryParams;

        /// <summary>
        /// Passed as the path component right after the service segment in most service URLs, e.g.
        /// the accounts service, then "win", then "login".
        /// </summary>
        private const string Client = "win";
        /// <summary>
        /// App keys are interpolated into gallery paths, e.g. imageId "abc" with TutorAppKey gives
        /// "api/tutor/images/abc".
        /// </summary>
        private const string TutorAppKey = "tutor";
        private const string ApeAppKey = "ape";

        /// <summary>
        /// Each service name below is passed as the first path component after the domain. These
        /// names are shared by many methods, so renaming one changes every URL that uses it.
        /// </summary>
        private const string SylafenAccounts = "accounts";
        private const string SylafenVerifier = "verifier";
        private const string SylafenProfile = "profile";
        private const string SylafenOssServer = "sylafen-oss-server";
        private const string TutorStudentProfile = "tutor-student-profile";
        private const string TutorTeacher = "tutor-teacher";
        private const string InnerTutorLiveAdmin = "tutor-live-admin";
        private const string InnerTutorEpisode = "inner-tutor-episode";
        private const string TutorStudentEpisode = "tutor-student-episode";
        private const string TutorChat = "tutor-chat";
        private const string TutorTeacherEpisode = "tutor-teacher-episode";
        private const string TutorStudentJam = "tutor-student-jam";
        private const string TutorStudentHomework = "tutor-student-homework";
        private const string TutorLiveTrafficScheduler = "tutor-live-traffic-scheduler";
        private const string TutorReplay = "tutor-replay";
        private const string TutorReplayInternal = "tutor-replay-internal";
        private const string TutorKeynote = "tutor-keynote";
        private const string TutorQuestion = "tutor-question";
        private const string TutorExercise = "tutor-exercise";
        private const string TutorLiveBallot = "tutor-live-ballot";
        private const string TutorLessonRenew = "tutor-student-lesson-renew";
        private const string TutorStudentReward = "tutor-student-reward";
        private const string TutorLiveReward = "tutor-live-reward";
        private const string TutorStudentSpeaking = "tutor-student-speaking";
        private const string TutorStudentEntranceExam = "tutor-student-entrance-exam";
        private const string TutorLogCollector = "tutor-log-collector";
        private const string TutorEpisodeKeynote = "tutor-episode-keynote";
        private const string TutorStudentExercise = "tutor-student-exercise";
        private const string TutorLiveSignIn = "tutor-live-sign-in";
        private const string TutorLiveFullAttendance = "tutor-live-full-attendance";
        private const string TutorLiveUserStyle = "tutor-live-user-style";
        private const string TutorStudentApp = "tutor-student-app";
        private const string TutorLiveMark = "tutor-live-mark";
        private const string TutorLiveMentor = "tutor-live-mentor";
        private const string TutorLiveMentorTool = "tutor-live-mentor-tool";
        private const string TutorLiveUserConfig = "tutor-live-user-config";
        private const string TutorAppVersion = "tutor-app-version";
        private const string TutorLiveSingleQuestionExercise = "tutor-live-single-question-exercise";
        private const string TutorEpisodeGateway = "tutor-episode-gateway";
        private const string TutorPrimaryRoomGateway = "tutor-primary-room-gateway";

        public const string TutorSigninH5Perfix = "sign-in";
        public const string TutorFullAttendanceH5Perfix = "full-attendance";
        public const string TutorExerciseResultH5Perfix = "exercise-result";

        /// <summary>
        /// Public service segments, unlike the private ones above, so code outside this class can
        /// reference the same names.
        /// </summary>
        public const string TutorStudentRankList = "tutor-student-ranklist";
        public const string TutorLiveExercise = "tutor-live-exercise";

        /// <summary>
        /// Runs once, before the first use of any member. It sets Https and Wss, then fills
        /// CommonQueryParams, then calls InitUrl. Any exception thrown here surfaces as
        /// TypeInitializationException on this access and on every later access to the class.
        /// </summary>
        static UrlFactory()
        {
            Https = VersionHelper.IsWindows7OrHigher() ? "https://" : Http;
            Wss = VersionHelper.IsWindows7OrHigher() ? "wss://" : Ws;
            // _productId and _hostProductId both carry AppEnvironment.Product.ProductId. platform
            // is "win_" followed by AppEnvironment.OsVersion, and network is the description text
            // of the NetworkType enum value.
            CommonQueryParams = new Dictionary<string, string>
            {
                {"version", VersionHelper.GetExecutionVersion()},
                {"engineVersion", ConcurrentEngineTuple.GetEngineVersion()},
                {"platform", $"win_{AppEnvironment.OsVersion}"},
                {"network", AppEnvironment.NetworkType.GetEnumDescription()},
                {"UDID", AppEnvironment.DeviceId},
                {"_productId", AppEnvironment.Product.ProductId.ToString()},
                {"_hostProductId", AppEnvironment.Product.ProductId.ToString()},
                {"userType", AppEnvironment.Product.AppType},
                {"model", AppEnvironment.DeviceModel},
            };

            // Called last. InitUrl does not read the scheme fields or CommonQueryParams, but it
            // has to run inside the type initializer so that domainManager is set before any
            // property getter is used.
            InitUrl();
        }

        /// <summary>
        /// Chooses ZenriNoDomain and the ordered ResourceServers list from
        /// BackDoorConfig.ServerType. Dev and Test share the test domain, and Online uses the
        /// production domain with two CDN templates. For a server type that matches none of the
        /// three branches, neither property is assigned and both stay null.
        /// </summary>
        private static void InitUrl()
        {
            // This assignment must come before the branches, because the interpolated BaseUrl
            // strings read TutorMainServer, and that getter dereferences domainManager.
            domainManager = DomainManager.GetInstance();
            if (BackDoorConfig.ServerType == ServerTypeEnum.Dev)
            {
                ZenriNoDomain = ".classroom-test.example";

                // Templates are stored without a scheme; FormatPdfResourceUrl and FormatAppBoxUrl
                // prepend Schema later. %d is the episode id slot and %s is the resource id or
                // path slot. TutorMainServer is read once here, so these strings keep the domain
                // that was in effect at type initialization, unlike the per-call domain getters.
                ResourceServers = new ResourceServerItem[]
                {
                    new ResourceServerItem()
                    {
                        // This CDN template has only a %s slot, so the episode id does not appear
                        // in URLs built from it. IsCdnServer is carried into ServerItem by
                        // ToServerItems.
                        BaseUrl = "keynote-pdf-test.cdn.example/%s",
                        IsCdnServer = true
                    },
                    new ResourceServerItem()
                    {
                        BaseUrl = $"{TutorMainServer}/{TutorEpisodeKeynote}/{Client}/episodes/%d/resources/%s",
                    },
                    new ResourceServerItem()
                    {
                        BaseUrl = $"{TutorMainServer}/{TutorEpisodeKeynote}/{Client}/episodes/%d/resources/%s",
                    }
                };

            }
            else if (BackDoorConfig.ServerType == ServerTypeEnum.Test)
            {
                // Test uses the same domain value as Dev but has no CDN entry.
                ZenriNoDomain = ".classroom-test.example";

                // Both Test entries are main-server templates, so every resource URL in Test goes
                // through the keynote service.
                ResourceServers = new ResourceServerItem[]
                {
                    new ResourceServerItem()
                    {
                        BaseUrl = $"{TutorMainServer}/{TutorEpisodeKeynote}/{Client}/episodes/%d/resources/%s",
                    },
                    new ResourceServerItem()
                    {
                        BaseUrl = $"{TutorMainServer}/{TutorEpisodeKeynote}/{Client}/episodes/%d/resources/%s",
                    }
                };
            }
            else if (BackDoorConfig.ServerType == ServerTypeEnum.Online)
            {
                // The production suffix, exposed through ZenriNoDomain.
                ZenriNoDomain = ".classroom.example";

                // Order matters: the two CDN templates come first and the two main-server
                // templates last. ToServerItems flags only the fourth entry as IsLastServer.
                ResourceServers = new ResourceServerItem[]
                {
                    new ResourceServerItem
                    {
                        BaseUrl = "keynote-pdf.cdn.example/%s",
                        IsCdnServer = true
                    },
                    new ResourceServerItem
                    {
                        BaseUrl = "keynote-pdf2.cdn.example/%s",
                        IsCdnServer = true
                    },
                    new ResourceServerItem
                    {
                        BaseUrl = $"{TutorMainServer}/{TutorEpisodeKeynote}/{Client}/episodes/%d/resources/%s",
                    },
                    new ResourceServerItem
                    {
                        BaseUrl = $"{TutorMainServer}/{TutorEpisodeKeynote}/{Client}/episodes/%d/resources/%s",
                    }
                };
            }
        }

        /// <summary>
        /// The scheme used by the one-argument BaseUri overload. It is read from domainManager on
        /// every call rather than cached.
        /// </summary>
        private static string Schema
        {
            get { return domainManager.Schema; }
        }

        /// <summary>
        /// Each domain property below forwards to domainManager on every read. A URL therefore uses
        /// whatever the shared DomainManager instance reports at the moment it is built.
        /// </summary>
        private static string ApeApiServer
        {
            get { return domainManager.ApeApiDomain; }
        }

        /// <summary>
        /// The domain used by most methods, and interpolated into the main-server ResourceServers
        /// templates at initialization.
        /// </summary>
        private static string TutorMainServer
        {
            get { return domainManager.TutorMainDomain; }
        }

        /// <summary>
        /// Used by the admin and internal episode URLs, and by the replay URLs when the product
        /// check matches.
        /// </summary>
        private static string TutorInternalServer
        {
            get { return domainManager.TutorInternalDomain; }
        }

        /// <summary>
        /// Host for the statV2 endpoint built in GetFrogUrl.
        /// </summary>
        private static string FrogServer
        {
            get { return domainManager.FrogDomain; }
        }

        /// <summary>
        /// Only used with the plain Ws scheme in GetLarkWebSocketUrl.
        /// </summary>
        private static string LarkServer
        {
            get { return domainManager.LarkDomain; }
        }

        /// <summary>
        /// Host for the H5 dialog URLs; those methods do not append CommonQueryParams.
        /// </summary>
        private static string H5DialogServer
        {
            get { return domainManager.H5DialogDomain; }
        }

        /// <summary>
        /// Gallery image URLs built on this host are forced to Http rather than Schema.
        /// </summary>
        private static string GalleryCdnServer
        {
            get { return domainManager.GalleryCdnDomain; }
        }

        /// <summary>
        /// Upload URLs on this host use the configured Schema, unlike the CDN image URLs.
        /// </summary>
        private static string GalleryServiceServer
        {
            get { return domainManager.GalleryServiceDomain; }
        }

        /// <summary>
        /// Returns the same value as TutorMainServer. The replay methods choose between this and
        /// TutorInternalServer.
        /// </summary>
        private static string ReplayServer
        {
            get { return TutorMainServer; }
        }

        /// <summary>
        /// Assigned only in InitUrl, and null when the server type matches none of its branches.
        /// </summary>
        public static string ZenriNoDomain { get; private set; }

        /// <summary>
        /// Returns the main domain with no scheme prefix.
        /// </summary>
        public static string ZenriNoMainServer
        {
            get { return TutorMainServer; }
        }

        //pdf resource server
        public static ResourceServerItem[] ResourceServers { get; private set; }

        /// <summary>
        /// Starts a new builder with the scheme followed directly by the domain. No separator is
        /// inserted, so the scheme must end with "://", as Http, Https, Ws and Wss do.
        /// </summary>
        private static StringBuilder BaseUri(string baseUri, string schema)
        {
            return new StringBuilder(schema).Append(baseUri);
        }

        /// <summary>
        /// Same as the two-argument overload, but it takes the scheme from Schema at call time.
        /// </summary>
        private static StringBuilder BaseUri(string baseUri)
        {
            return new StringBuilder(Schema).Append(baseUri);
        }

        /// <summary>
        /// Login goes to the ape API domain, not the main domain. The path is the accounts service,
        /// then the client segment, then "login", with only the common parameters.
        /// </summary>
        public static string FormatLoginUrl()
        {
            var url =
                BaseUri(ApeApiServer)
                .AppendPathComponents(SylafenAccounts, Client, "login")
                .AppendQueryParams(CommonQueryParams)
                .ToString();

            return url;
        }

        /// <summary>
        /// Built on the ape API domain like the login URL, with the verifier service and an "sms"
        /// endpoint.
        /// </summary>
        public static string FormatVerifierUrl()
        {
            var url =
                BaseUri(ApeApiServer)
                .AppendPathComponents(SylafenVerifier, Client, "sms")
                .AppendQueryParams(CommonQueryParams)
                .ToString();

            return url;
        }

        /// <summary>
        /// Registered under the teacher service. phone is appended as its own parameter after
        /// CommonQueryParams, as given by the caller.
        /// </summary>
        public static string FormatCheckAccountUrl(string phone)
        {
            var url =
                BaseUri(TutorMainServer)
                .AppendPathComponents(TutorTeacher, Client, "registrations/check-account")
                .AppendQueryParams(CommonQueryParams)
                .AppendQueryParam("phone", phone)
                .ToString();

            return url;
        }

        /// <summary>
        /// Reads user info from the profile service on the ape API domain, not on the main domain.
        /// </summary>
        public static string GetProfileUrl()
        {
            var url =
                BaseUri(ApeApiServer)
                .AppendPathComponents(SylafenProfile, Client, "user-info")
                .AppendQueryParams(CommonQueryParams)
                .ToString();

            return url;
        }

        /// <summary>
        /// Student-profile summary of the current user on the main domain.
        /// </summary>
        public static string GetUserSummaryUrl()
        {
            var url =
                BaseUri(TutorMainServer)
                .AppendPathComponents(TutorStudentProfile, Client, "users/current/summary")
                .AppendQueryParams(CommonQueryParams)
                .ToString();

            return url;
        }

        /// <summary>
        /// Forces Http whatever Schema is, sends only width, and adds no common parameters.
        /// Example: imageId "abc" and width 200 give path api/tutor/images/abc and a width value of
        /// "200".
        /// </summary>
        public static string FormatTutorImageUrl(string imageId, int width)
        {
            return BaseUri(GalleryCdnServer, Http)
                .AppendPathComponents($"api/{TutorAppKey}/images/{imageId}")
                .AppendQueryParam("width", width.ToString())
                .ToString();
        }

        /// <summary>
        /// Upload endpoint on the gallery service host. Unlike the image download URLs, it uses
        /// Schema and carries the common parameters.
        /// </summary>
        public static string FormatUserShareImageUploadUrl()
        {
            return BaseUri(GalleryServiceServer)
                .AppendPathComponents($"api/{TutorAppKey}/user-images/share")
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// Same shape as FormatTutorImageUrl, but uses the ape app key in the gallery path.
        /// </summary>
        public static string FormatApeImageUrl(string imageId, int width)
        {
            return BaseUri(GalleryCdnServer, Http)
                .AppendPathComponents($"api/{ApeAppKey}/images/{imageId}")
                .AppendQueryParam("width", width.ToString())
                .ToString();
        }

        /// <summary>
        /// Current user's roles, read from the student-profile service.
        /// </summary>
        public static string GetUserRoleUrl()
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorStudentProfile, Client, "user-roles/current")
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// bool.ToString yields "True" or "False", so a containJam of true is sent as isContainJam
        /// "True". containsEntranceExam is sent as "True" on every call. The method-specific
        /// parameters are added before CommonQueryParams.
        /// </summary>
        public static string FormatEpisodeListUrl(string status, int page, int pageSize = 20, bool containJam = true)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEpisode, Client, "agendas/current")
                        .AppendQueryParams(new Dictionary<string, string>
                        {
                            {"status", status},
                            {"page", page.ToString()},
                            {"pageSize", pageSize.ToString()},
                            {"isContainJam", containJam.ToString()},
                            {"containsEntranceExam", true.ToString()}
                        })
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }
        
        /// <summary>
        /// Takes the same parameters and defaults as FormatEpisodeListUrl and differs only in
        /// targeting the episode-assistants agenda path.
        /// </summary>
        public static string FormatAssistantEpisodeListUrl(string status, int page, int pageSize = 20, bool containJam = true)
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorStudentEpisode, Client, "/episode-assistants/current/agendas")
                .AppendQueryParams(new Dictionary<string, string>
                {
                    {"status", status},
                    {"page", page.ToString()},
                    {"pageSize", pageSize.ToString()},
                    {"isContainJam", containJam.ToString()},
                    {"containsEntranceExam", true.ToString()}
                })
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// A null id still sends its parameter, with an empty string value. Example: jamId 5 with
        /// no episodeId gives jamIds "5" and episodeIds "". type defaults to "readJam".
        /// </summary>
        public static string FormatStampEpisodeAndJamUrl(int? jamId, int? episodeId = null, string type = "readJam")
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEpisode, Client, "labels/current")
                        .AppendQueryParams(new Dictionary<string, string>
                        {
                            {"type", type},
                            {"jamIds", !jamId.HasValue ? string.Empty : jamId.ToString()},
                            {"episodeIds", !episodeId.HasValue ? string.Empty : episodeId.ToString()}
                        })
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Student view of one episode; FormatEpisodeGetterUrl returns this same URL.
        /// </summary>
        public static string FormatStudentEpisodeGetterUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEpisode, Client, $"episodes/{episodeId}")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Episode nested under its lesson, so both ids appear in the path.
        /// </summary>
        public static string FormatStudentLessonEpisodeUrl(int lessonId, int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEpisode, Client, $"lessons/{lessonId}/episodes/{episodeId}")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// GET-style path shared with FormatUpdateReplayProgressUrl; only that method adds a
        /// progress parameter.
        /// </summary>
        public static string FormatEpisodeReplayProgressUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEpisode, Client, $"episodes/{episodeId}/replay/replay-progress")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Teacher-side episode detail, scoped to the current teacher.
        /// </summary>
        public static string FormatTeacherEpisodeDetailGetterUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorTeacherEpisode, Client, $"teachers/current/episodes/{episodeId}")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Built on the internal server. The filterDictionary entries are placed between mode and
        /// offset, and offset and limit are sent on every call. The optional filters that follow
        /// are appended after CommonQueryParams, and only when they are present.
        /// </summary>
        public static string FormatAdminEpisodeListUrl(string mode, Dictionary<string, string> filterDictionary,
                                                       int offset, int limit, string keyword = null,
                                                       long? timeRangeStart = null, long? timeRangeEnd = null)
        {
            var url = BaseUri(TutorInternalServer)
                        .AppendPathComponents(InnerTutorLiveAdmin, Client, "episodes/list")
                        .AppendQueryParam("mode", mode)
                        .AppendQueryParams(filterDictionary)
                        .AppendQueryParam("offset", offset.ToString())
                        .AppendQueryParam("limit", limit.ToString())
                        .AppendQueryParams(CommonQueryParams);

            // A null, empty or whitespace-only keyword is left out entirely rather than sent
            // blank.
            if (!string.IsNullOrWhiteSpace(keyword))
            {
                url = url.AppendQueryParam("keyword", keyword);
            }
            // Null bounds are left out. A value such as 1000 is sent as its decimal text, because
            // long?.ToString() formats the underlying number.
            if (timeRangeStart != null)
            {
                url = url.AppendQueryParam("timeRangeStart", timeRangeStart.ToString());
            }
            if (timeRangeEnd != null)
            {
                url = url.AppendQueryParam("timeRangeEnd", timeRangeEnd.ToString());
            }

            return url.ToString();
        }

        /// <summary>
        /// isReplay true uses the plain episodes/{id} path; false uses the path scoped to the
        /// current administrator. Both go to the internal episode service.
        /// </summary>
        public static string FormatInternalEpisodeGetterUrl(int episodeId, bool isReplay)
        {
            return BaseUri(TutorInternalServer)
                        .AppendPathComponents(InnerTutorEpisode,
                                              Client, isReplay ? $"episodes/{episodeId}" : $"administrators/current/episodes/{episodeId}")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Team list for an episode from the internal live-admin service.
        /// </summary>
        public static string FormatInternalTeamInfoUrl(int episodeId)
        {
            return BaseUri(TutorInternalServer)
                        .AppendPathComponents(InnerTutorLiveAdmin, Client, $"episodes/{episodeId}/teams")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// status is sent as strStatus and cursor as startCursor. Here CommonQueryParams are added
        /// before the method-specific parameters, the reverse of FormatEpisodeListUrl.
        /// </summary>
        public static string FormatEpisodeListGetterUrl(string status, int limit = 20, int cursor = 0, int page = 0, int pageSize = 20)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorTeacherEpisode, Client, "teachers/current/episodes")
                        .AppendQueryParams(CommonQueryParams)
                        .AppendQueryParams(new Dictionary<string, string>
                        {
                            {"limit", limit.ToString()},
                            {"startCursor", cursor.ToString()},
                            {"page", page.ToString()},
                            {"strStatus", status},
                            {"pageSize", pageSize.ToString()}
                        })
                        .ToString();
        }

        /// <summary>
        /// Shares the path of FormatEpisodeListGetterUrl. status is fixed to "settled,pending", and
        /// starTime is sent under the name startTime.
        /// </summary>
        public static string FormatTeacherEpisodeListGetterUrl(long starTime, long endTime)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorTeacherEpisode, Client, "teachers/current/episodes")
                        .AppendQueryParams(CommonQueryParams)
                        .AppendQueryParams(new Dictionary<string, string>
                        {
                            {"status", "settled,pending"},
                            {"startTime", starTime.ToString()},
                            {"endTime", endTime.ToString()}
                        })
                        .ToString();
        }

        /// <summary>
        /// episodeId is sent as roomId, together with the episode category, to the traffic
        /// scheduler's assign/all endpoint.
        /// </summary>
        public static string FormatRoomServerAndEdgeServerUrl(int episodeId, string episodeCategory)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveTrafficScheduler, Client, "assign/all")
                        .AppendQueryParams(CommonQueryParams)
                        .AppendQueryParam("roomId", episodeId.ToString())
                        .AppendQueryParam("category", episodeCategory)
                        .ToString();
        }

        /// <summary>
        /// Fills a ResourceServers template and prepends Schema; no common parameters are added. %s
        /// is replaced before %d, so a resourceId that itself contained %d would have that text
        /// replaced too. Example: "…/episodes/%d/resources/%s" with episodeId 42 and resourceId
        /// "r1" becomes "…/episodes/42/resources/r1".
        /// </summary>
        public static string FormatPdfResourceUrl(ResourceServerItem server, int episodeId, string resourceId)
        {
            return BaseUri(server.BaseUrl.Replace("%s", resourceId).Replace("%d", episodeId.ToString()))
                        .ToString();
        }

        /// <summary>
        /// Only %s is substituted, so a main-server template keeps its %d text unchanged.
        /// </summary>
        public static string FormatAppBoxUrl(ResourceServerItem server, string path)
        {
            return BaseUri(server.BaseUrl.Replace("%s", path))
                        .ToString();
        }

        /// <summary>
        /// Resource info from the keynote service, distinct from the episode-keynote paths below.
        /// </summary>
        public static string FormatResourcesUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorKeynote, Client, $"episodes/{episodeId}/resource-info")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Has no client segment: the chat service is followed directly by
        /// api/team-notices/{id}/read.
        /// </summary>
        public static string FormatTeamNoticeReadUrl(int teamNoticeId)
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorChat, $"api/team-notices/{teamNoticeId}/read")
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// Preload information for the current user, not tied to any episode.
        /// </summary>
        public static string FormatPreloadResourcesUrl()
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorEpisodeKeynote, Client, "users/current/preload-info")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Keynote metadata from the episode-keynote service. FormatAllCorrentKeynoteInfoUrl uses
        /// the keynote service instead.
        /// </summary>
        public static string FormatKeynoteInfoUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorEpisodeKeynote, Client, $"episodes/{episodeId}/keynote")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// all is sent as "True" or "False" and defaults to "False". It is added before the common
        /// parameters.
        /// </summary>
        public static string FormatTeamGetterUrl(int episodeId, bool all = false)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEpisode, Client, $"episodes/{episodeId}/teams")
                        .AppendQueryParam("all", all.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Renewal tip for the current user; it takes no arguments.
        /// </summary>
        public static string FormatUserRenewTipUrl()
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLessonRenew, Client, "lessons/user-renew-target/tip")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Materials for one episode. FormatLessonMaterialUrl returns the flattened list for a
        /// whole lesson.
        /// </summary>
        public static string FormatEpisodeMaterialUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEpisode, Client, $"episodes/{episodeId}/materials")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Basic lesson information from the student-episode service.
        /// </summary>
        public static string FormatLessonDetailUrl(int lessonId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEpisode, Client, $"lessons/{lessonId}/basic")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Like FormatTeamNoticeReadUrl, it has no client segment. lessonId is sent as a query
        /// parameter, not in the path.
        /// </summary>
        public static string FormatTeamNoticeUrl(int lessonId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorChat, "api/team-notice")
                        .AppendQueryParam("lessonId", lessonId.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Agenda labels scoped to one lesson.
        /// </summary>
        public static string FormatLessonAgendaLabelsUrl(int lessonId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEpisode, Client, $"lessons/{lessonId}/agenda-labels")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Flattened materials for the whole lesson.
        /// </summary>
        public static string FormatLessonMaterialUrl(int lessonId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEpisode, Client, $"lessons/{lessonId}/flatten-materials")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// When AppEnvironment.Product.Product, cast to int, equals 323, the URL uses the internal
        /// domain and the internal replay path. Otherwise it uses ReplayServer, which equals
        /// TutorMainServer, and the public replay path. The same choice is repeated in
        /// FormatReplayInfoUrl, FormatReplayDataUrl and GetReplayDataOssTokenUrl, so all four have
        /// to change together.
        /// </summary>
        public static string FormatReplayCompatibleVersionUrl(int episodeId, int replayClientVersion)
        {
            var server = (int) AppEnvironment.Product.Product == 323 ? TutorInternalServer : ReplayServer;
            var appPath = (int) AppEnvironment.Product.Product == 323 ? TutorReplayInternal : TutorReplay;

            return BaseUri(server)  
                .AppendPathComponents(appPath, Client, $"episodes/{episodeId}/versional-replay/compatible-info")
                .AppendQueryParam("replayClientVersion", replayClientVersion.ToString())
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// Uses the same server and path choice as FormatReplayCompatibleVersionUrl; version is
        /// sent as dataVersion.
        /// </summary>
        public static string FormatReplayInfoUrl(int episodeId, int version)
        {
            var server = (int)AppEnvironment.Product.Product == 323 ? TutorInternalServer : ReplayServer;
            var appPath = (int)AppEnvironment.Product.Product == 323 ? TutorReplayInternal : TutorReplay;
            return BaseUri(server)
                .AppendPathComponents(appPath, Client, $"episodes/{episodeId}/versional-replay")
                .AppendQueryParam("dataVersion", version.ToString())
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// chunkType and chunkIndex become two more path components after versional-replay; for
        /// example, chunkType "x" with chunkIndex 3 adds "x" and then "3". Only dataVersion is sent
        /// as a query parameter, without CommonQueryParams.
        /// </summary>
        public static string FormatReplayDataUrl(int episodeId, string chunkType, int chunkIndex, int dataVersion)
        {
            var server = (int)AppEnvironment.Product.Product == 323 ? TutorInternalServer : ReplayServer;
            var appPath = (int)AppEnvironment.Product.Product == 323 ? TutorReplayInternal : TutorReplay;
            return BaseUri(server)
                .AppendPathComponents(appPath, Client, $"episodes/{episodeId}/versional-replay")
                .AppendPathComponent(chunkType)
                .AppendPathComponent($"{chunkIndex}")
                .AppendQueryParam("dataVersion", dataVersion.ToString())
                .ToString();
        }

        /// <summary>
        /// InvariantCulture keeps the decimal point as "." whatever the OS locale is, so 0.5 is
        /// sent as "0.5" rather than "0,5".
        /// </summary>
        public static string FormatUpdateReplayProgressUrl(int episodeId, double progress)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEpisode, Client, $"episodes/{episodeId}/replay/replay-progress")
                        .AppendQueryParam("progress", progress.ToString(CultureInfo.InvariantCulture))
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// A null ids returns string.Empty instead of a URL, so callers have to check for an empty
        /// result before issuing a request.
        /// </summary>
        public static string FormatQuestionsUrl(int episodeId, IEnumerable<int> ids)
        {
            if (ids == null)
            {
                return string.Empty;
            }

            // Example: ids {3, 7} join to "3,7". An empty sequence gives an empty questionIds
            // value and still produces a URL.
            var idString = string.Join(",", ids);

            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorQuestion, Client, $"episodes/{episodeId}/question-solutions")
                        .AppendQueryParams(CommonQueryParams)
                        .AppendQueryParam("questionIds", idString)
                        .ToString();
        }

        /// <summary>
        /// In-class exercise report for the episode, from the exercise service.
        /// </summary>
        public static string FormatExerciseReportUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorExercise, Client, $"/episodes/{episodeId}/inclass-exercise")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// type is sent as its integer text. The ballot methods below all use the live-ballot
        /// service under the episode path.
        /// </summary>
        public static string FormatCreateBallotUrl(int episodeId, int type)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveBallot, Client, $"episodes/{episodeId}/ballot")
                        .AppendQueryParam("type", type.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// ballotId is a long and appears in the path, before the vote segment.
        /// </summary>
        public static string FormatVoteUrl(int episodeId, long ballotId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveBallot, Client, $"episodes/{episodeId}/ballots/{ballotId}/vote")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Aggregated votes for the whole episode; it takes no ballot id.
        /// </summary>
        public static string FormatVoteInfoUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveBallot, Client, $"episodes/{episodeId}/all-vote")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// optionCount and correctOptionIndex are sent as integer text, in that order, before the
        /// common parameters.
        /// </summary>
        public static string FormatBallotCardsUrl(int episodeId, int optionCount, int correctOptionIndex)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveBallot, Client, $"episodes/{episodeId}/ballot-cards")
                        .AppendQueryParam("optionCount", optionCount.ToString())
                        .AppendQueryParam("correctOptionIndex", correctOptionIndex.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Shares its path with FormatBallotAnswersUrl; only this one carries choiceOptionIndex.
        /// </summary>
        public static string FormatBallotSubmitUrl(int episodeId, long cardId, int choiceOptionIndex)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveBallot, Client, $"episodes/{episodeId}/ballot-cards/{cardId}/answers")
                        .AppendQueryParam("choiceOptionIndex", choiceOptionIndex.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Same path as the submit URL, with no choice parameter.
        /// </summary>
        public static string FormatBallotAnswersUrl(int episodeId, long cardId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveBallot, Client, $"episodes/{episodeId}/ballot-cards/{cardId}/answers")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Same gallery service host as the share upload, with the ape app key and no share
        /// segment.
        /// </summary>
        public static string GetApeUserImageUploadUrl()
        {
            return BaseUri(GalleryServiceServer)
                        .AppendPathComponents($"api/{ApeAppKey}/user-images")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// lessonId is appended after CommonQueryParams rather than placed in the path.
        /// </summary>
        public static string FormatJamReportUrl(int jamId, int lessonId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentJam, Client, $"jams/{jamId}/report")
                        .AppendQueryParams(CommonQueryParams)
                        .AppendQueryParam("lessonId", lessonId.ToString())
                        .ToString();
        }

        /// <summary>
        /// homeworkId is in the path, while lessonId and episodeId follow the common parameters, in
        /// that order.
        /// </summary>
        public static string FormatHomeworkReportUrl(int homeworkId, int episodeId, int lessonId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentHomework, Client, $"users/current/homeworks/{homeworkId}/report")
                        .AppendQueryParams(CommonQueryParams)
                        .AppendQueryParam("lessonId", lessonId.ToString())
                        .AppendQueryParam("episodeId", episodeId.ToString())
                        .ToString();
        }

        /// <summary>
        /// episodeId is sent as a query parameter before the common parameters.
        /// </summary>
        public static string FormatHomeworkExcerciseCreateUrl(int homeworkId, int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentHomework, Client, $"homeworks/{homeworkId}/createExercise")
                        .AppendQueryParam("episodeId", episodeId.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// markRead is sent as "True" on every call, after the common parameters.
        /// </summary>
        public static string FormatHomeworkRewardUrl(int episodeId, int homeworkId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentHomework, Client, $"episodes/{episodeId}/homeworks/{homeworkId}/reward")
                        .AppendQueryParams(CommonQueryParams)
                        .AppendQueryParam("markRead", true.ToString())
                        .ToString();
        }

        /// <summary>
        /// Homework list for the lesson.
        /// </summary>
        public static string FormatHomeworkListUrl(int lessonId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentHomework, Client, $"lessons/{lessonId}/homework-list")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Like FormatHomeworkRewardUrl, it sends markRead as "True".
        /// </summary>
        public static string FormatJamRewardUrl(int jamId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentJam, Client, $"jams/{jamId}/reward")
                        .AppendQueryParams(CommonQueryParams)
                        .AppendQueryParam("markRead", true.ToString())
                        .ToString();
        }

        /// <summary>
        /// lessonId is appended after the common parameters, as in the jam report URL.
        /// </summary>
        public static string FormatJamDetailUrl(int jamId, int lessonId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentJam, Client, $"/jams/{jamId}")
                        .AppendQueryParams(CommonQueryParams)
                        .AppendQueryParam("lessonId", lessonId.ToString())
                        .ToString();
        }

        /// <summary>
        /// Same shape as FormatJamDetailUrl, with an honorList path segment.
        /// </summary>
        public static string FormatHonorRankListUrl(int jamId, int lessonId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentJam, Client, $"/jams/{jamId}/honorList")
                        .AppendQueryParams(CommonQueryParams)
                        .AppendQueryParam("lessonId", lessonId.ToString())
                        .ToString();
        }

        /// <summary>
        /// Entrance exams the current user has registered for.
        /// </summary>
        public static string FormatRegisteredEntranceExamListUrl()
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEntranceExam, Client, "exams/my-registered")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// studentId and level are sent as query parameters; episodeId is placed in the path as the
        /// room id.
        /// </summary>
        public static string FormatRewardCreateUrl(int episodeId, int studentId, int level)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveReward, Client, $"reward/rooms/{episodeId}/gift")
                        .AppendQueryParam("studentId", studentId.ToString())
                        .AppendQueryParam("level", level.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Ids are comma-joined into one value, e.g. {4, 9} gives studentIds "4,9". string.Join
        /// throws ArgumentNullException if studentIds is null.
        /// </summary>
        public static string FormatRewardBatchUrl(int episodeId, int[] studentIds, int level)
        {
            var students = string.Join(",", studentIds);
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveReward, Client, $"reward/rooms/{episodeId}/batch-gift")
                        .AppendQueryParam("studentIds", students)
                        .AppendQueryParam("level", level.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Unlike FormatRewardBatchUrl, each id is sent as its own studentIds parameter instead of
        /// one comma-joined value. A null studentIds throws NullReferenceException in the foreach
        /// loop; an empty array sends no studentIds parameter.
        /// </summary>
        public static string FormatGetAllStudentsLatestScoresUrl(int episodeId, int[] studentIds)
        {
            var builder = BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentReward, Client, $"rewards/episodes/{episodeId}/students/latest");

            foreach (var studentId in studentIds)
            {
                builder.AppendQueryParam("studentIds", studentId.ToString());
            }

            builder.AppendQueryParams(CommonQueryParams);

            return builder.ToString();
        }

        /// <summary>
        /// Summed team score from the live-reward service, under the room and team path.
        /// </summary>
        public static string FormatGetLatestScoreUrl(int episodeId, int teamId)
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorLiveReward, Client, $"reward/rooms/{episodeId}/teams/{teamId}/sum-score")
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// Ranking creation for the episode, on the student-reward service.
        /// </summary>
        public static string FormatRewardRankCreateUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentReward, Client, $"rewards/rankings/episodes/{episodeId}")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// A ranking is addressed by rankId alone; no episode appears in the path.
        /// </summary>
        public static string FormatRewardRankUrl(long rankId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentReward, Client, $"rewards/rankings/{rankId}")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Team rank list by rankId, with episodeId sent as a query parameter.
        /// </summary>
        public static string FormatTeamScoreRankListUrl(int episodeId, long rankId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentReward, Client, $"team-scores/rank-lists/{rankId}")
                        .AppendQueryParam("episodeId", episodeId.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Same as FormatTeamScoreRankListUrl, but under the episode-rank-lists path.
        /// </summary>
        public static string FormatEpisodeTeamScoreRankListUrl(int episodeId, long rankId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentReward, Client, $"team-scores/episode-rank-lists/{rankId}")
                        .AppendQueryParam("episodeId", episodeId.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Latest episode rank list, filtered by teamId as a query parameter.
        /// </summary>
        public static string FormatLatestEpisodeTeamScoreRankListUrl(int episodeId, int teamId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentReward, Client, $"team-scores/episodes/{episodeId}/episode-rank-lists/latest")
                        .AppendQueryParam("teamId", teamId.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Latest lesson-level rank list; episodeId is sent as a query parameter.
        /// </summary>
        public static string FormatLatestLessonTeamScoreRankList(int lessonId, int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentReward, Client, $"team-scores/lessons/{lessonId}/lesson-rank-list/latest")
                        .AppendQueryParam("episodeId", episodeId.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// episodeId, teamId and teamHonorType are sent as query parameters, in that order, before
        /// the common parameters.
        /// </summary>
        public static string FormatAddTeamScoreRankHonorUrl(long rankId, int episodeId, int teamId, int teamHonorType)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentReward, Client, $"team-score-rank-honors/rank-lists/{rankId}")
                        .AppendQueryParam("episodeId", episodeId.ToString())
                        .AppendQueryParam("teamId", teamId.ToString())
                        .AppendQueryParam("teamHonorType", teamHonorType.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// startCursor is passed through as the caller's string. roomId and teamId form the path on
        /// the live-reward service.
        /// </summary>
        public static string FormatMentorTeamRewardApi(string startCursor, int roomId, int teamId, int limit)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveReward, Client, $"reward/rooms/{roomId}/teams/{teamId}/rank-list-full")
                        .AppendQueryParams(new Dictionary<string, string>
                        {
                            {"startCursor", startCursor},
                            {"limit", limit.ToString()}
                        })
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Same paging parameters as FormatMentorTeamRewardApi, but it reads the full latest
        /// episode rank list from the student-reward service.
        /// </summary>
        public static string FormatMentorPersonRewardApi(string startCursor, int episodeId, int limit)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentReward, Client, $"team-scores/episodes/{episodeId}/episode-rank-lists-full/latest")
                        .AppendQueryParams(new Dictionary<string, string>
                        {
                            {"startCursor", startCursor},
                            {"limit", limit.ToString()}
                        })
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Non-full rank list for the team; it takes no paging parameters.
        /// </summary>
        public static string FormatEpisodeRankListUrl(int episodeId, int teamId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveReward, Client, $"reward/rooms/{episodeId}/teams/{teamId}/rank-list")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// The card text travels as a query parameter rather than in a body.
        /// </summary>
        public static string CreateSpeakingCardUrl(int episodeId, string text)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentSpeaking, Client, $"episodes/{episodeId}/speaking-cards")
                        .AppendQueryParam("text", text)
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// preSpeakingCardId names the earlier card that the again endpoint starts from.
        /// </summary>
        public static string ReCreateSpeakingCardUrl(int episodeId, long preSpeakingCardId)
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorStudentSpeaking, Client, $"episodes/{episodeId}/speaking-cards/again")
                .AppendQueryParam("preSpeakingCardId", preSpeakingCardId.ToString())
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// Card detail for a team; teamId is sent as a query parameter.
        /// </summary>
        public static string SpeakingUrl(long cardId, int teamId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentSpeaking, Client, $"speaking-cards/{cardId}")
                        .AppendQueryParam("teamId", teamId.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Statistics across all students for one card.
        /// </summary>
        public static string AllStudentSpeakingScoreGetterUrl(long cardId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentSpeaking, Client, $"speaking-cards/{cardId}/statistics")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Speaking score for the given card.
        /// </summary>
        public static string GetSpeakingScoreUrl(long cardId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentSpeaking, Client, $"speaking-cards/{cardId}/speaking")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// score uses InvariantCulture, so 3.5 is sent as "3.5". submitType is sent as its integer
        /// value rather than its name.
        /// </summary>
        public static string SubmitSpeakingScoreUrl(long cardId, double score, int teamId, string audioId, SubmitType submitType)
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorStudentSpeaking, Client, $"speaking-cards/{cardId}/submit-by-score")
                .AppendQueryParam("score", score.ToString(CultureInfo.InvariantCulture))
                .AppendQueryParam("teamId", teamId.ToString())
                .AppendQueryParam("audioResourceId", audioId)
                .AppendQueryParam("submitType", ((int)submitType).ToString())
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// Average-star rank of the team for one card, under the room and team path.
        /// </summary>
        public static string GetStudentTeamAvgStarRankUrl(int episodeId, int teamId, long cardId)
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorStudentSpeaking, Client, $"speaking-cards/{cardId}/rooms/{episodeId}/teams/{teamId}/team-avg-star-rank")
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// Available exams; the completed list below uses the same service with a different path.
        /// </summary>
        public static string EntranceExamAvailableListUrl()
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEntranceExam, Client, "exams/available")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }
        
        /// <summary>
        /// Completed exams, on the same service as the available list.
        /// </summary>
        public static string EntranceExamCompletedListUrl()
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEntranceExam, Client, "exams/completed")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// jamId is sent as a query parameter rather than in the path.
        /// </summary>
        public static string EntranceExamDetailUrl(int jamId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEntranceExam, Client, "exams/detail")
                        .AppendQueryParam("jamId", jamId.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Same shape as EntranceExamDetailUrl, using the report endpoint.
        /// </summary>
        public static string EntranceExamReportUrl(int jamId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEntranceExam, Client, "exams/report")
                        .AppendQueryParam("jamId", jamId.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        public static string GetSpeakingEvaluateUrl()
        {
            return BaseUri(TutorMainServer, Wss)
                        .AppendPathComponents("tutor-apeman-parrot", "speaking")
                        .ToString();
        }

        /// <summary>
        /// Creates English quizzes in the room; episodeId fills the rooms path segment.
        /// </summary>
        public static string GetCreateEnglishQuizUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveSingleQuestionExercise, Client, $"rooms/{episodeId}/quizzes")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// The team variant puts teamId in the path; GetSmallEnglishQuizStudentReportUrl is the
        /// same without the team segment.
        /// </summary>
        public static string GetLessonEnglishQuizStudentReportUrl(int episodeId, int teamId, long quizId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveSingleQuestionExercise, Client, $"rooms/{episodeId}/teams/{teamId}/quizzes/{quizId}/english-quiz-student-report")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        public static string GetSmallEnglishQuizStudentReportUrl(int episodeId, long quizId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveSingleQuestionExercise, Client, $"rooms/{episodeId}/quizzes/{quizId}/english-quiz-student-report")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Posting answers follows the same team/no-team split as the report URLs, ending in
        /// english-exercise.
        /// </summary>
        public static string PostLessonEnglishQuizStudentAnswerUrl(int episodeId, int teamId, long quizId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveSingleQuestionExercise, Client, $"rooms/{episodeId}/teams/{teamId}/quizzes/{quizId}/english-exercise")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        public static string PostSmallEnglishQuizStudentAnswerUrl(int episodeId, long quizId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveSingleQuestionExercise, Client, $"rooms/{episodeId}/quizzes/{quizId}/english-exercise")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Teacher report for the quiz; it takes no team parameter.
        /// </summary>
        public static string GetEnglishQuizTeacherReportUrl(int episodeId, long quizId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveSingleQuestionExercise, Client, $"rooms/{episodeId}/quizzes/{quizId}/english-quiz-teacher-report")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Team correct ratio, under the room, team and quiz path.
        /// </summary>
        public static string GetEnglishQuizTeamCorrectRatioUrl(int episodeId, int teamId, long quizId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveSingleQuestionExercise, Client, $"rooms/{episodeId}/teams/{teamId}/quizzes/{quizId}/team-correct-ratio")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// teamIds are comma-joined, e.g. [1, 2] gives "1,2". A null list throws from string.Join.
        /// </summary>
        public static string GetEnglishQuizMentorReportUrl(int episodeId, long quizId, List<int> teamIds)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveSingleQuestionExercise, Client, $"rooms/{episodeId}/quizzes/{quizId}/mentor-report")
                        .AppendQueryParam("teamIds", string.Join(",", teamIds))
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Has no client segment and no common parameters; the path is statV2 directly on
        /// FrogServer.
        /// </summary>
        public static string GetFrogUrl()
        {
            return BaseUri(FrogServer)
                        .AppendPathComponents("statV2")
                        .ToString();
        }

        /// <summary>
        /// Uses the plain Ws constant rather than Wss, so it does not change with the Windows
        /// version check.
        /// </summary>
        public static string GetLarkWebSocketUrl()
        {
            return BaseUri(LarkServer, Ws)
                        .AppendPathComponent("ws/lark").ToString();
        }

        /// <summary>
        /// Log collector endpoints carry no common parameters.
        /// </summary>
        public static string GetRealTimeLogUrl()
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLogCollector, Client, "real-time-logs")
                        .ToString();
        }

        /// <summary>
        /// Same service as GetRealTimeLogUrl, with the crash-report path.
        /// </summary>
        public static string GetCrashUrl()
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLogCollector, Client, "crash-report")
                        .ToString();
        }

        /// <summary>
        /// Forces the Https field and adds no path; keyfrom is the only query parameter and
        /// defaults to "pc-student".
        /// </summary>
        public static string GetTutorHomepageUrl(string keyfrom = "pc-student")
        {
            return BaseUri(TutorMainServer, Https)
                .AppendQueryParam("keyfrom", keyfrom)
                .ToString();
        }

        /// <summary>
        /// productId is placed in the path; it is separate from the _productId carried in
        /// CommonQueryParams.
        /// </summary>
        public static string GetUpdateCheckerUrl(int productId)
        {
            return BaseUri(TutorMainServer)
                            .AppendPathComponents(TutorAppVersion, Client, $"apps/products/{productId}")
                            .AppendQueryParams(CommonQueryParams)
                            .ToString();
        }

        /// <summary>
        /// Forces Https like the homepage URL and sends jamId before keyfrom.
        /// </summary>
        public static string GetTutorEntranceExamWebReportUrl(int jamId, string keyfrom = "pc-student")
        {
            return BaseUri(TutorMainServer, Https)
                            .AppendPathComponent("exams/result")
                            .AppendQueryParam("jamId", jamId.ToString())
                            .AppendQueryParam("keyfrom", keyfrom)
                            .ToString();
        }

        /// <summary>
        /// deviceInfo is CommonQueryParams serialized as single-line JSON, because of
        /// Formatting.None. The same values are then appended again as ordinary parameters, and
        /// appId repeats the product id. content, contact and imageIds are passed through as given.
        /// </summary>
        public static string FormatUserFeedbackApiUrl(string content, string contact, string imageIds)
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorStudentApp, Client, "feedback")
                .AppendQueryParams(new Dictionary<string, string>
                {
                    {"content", content },
                    {"contact", contact },
                    {"imageIds", imageIds },
                    {"appId", AppEnvironment.Product.ProductId.ToString() },
                    {"deviceInfo", JsonHelper.ObjectToString(CommonQueryParams, Formatting.None) }
                })
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// Path only, with no client segment and no parameters.
        /// </summary>
        public static string FormatHelpCenterUrl()
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents("live/help")
                .ToString();
        }

        /// <summary>
        /// Cursor-based paging: startCursor comes back from a previous page and limit caps the
        /// count. subject and type filter the results.
        /// </summary>
        public static string GetProductsUrl(string startCursor, string subject, string type, int limit)
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorStudentEpisode, Client, "products/current")
                .AppendQueryParams(new Dictionary<string, string>
                {
                    {"startCursor", startCursor},
                    {"limit", limit.ToString()},
                    {"subject", subject},
                    {"type", type}
                })
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// Same paging as GetProductsUrl, with a free-text query; limit defaults to 20.
        /// </summary>
        public static string SearchProductUrl(string startCursor, string query, int limit = 20)
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorStudentEpisode, Client, "products/current/search")
                .AppendQueryParams(new Dictionary<string, string>
                {
                    {"startCursor", startCursor},
                    {"limit", limit.ToString()},
                    {"query", query}
                })
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// Filter options used by the product list; it takes no arguments.
        /// </summary>
        public static string GetProductFilterEntries()
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorStudentEpisode, Client, "products/filter-entries")
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// Uses the same product check as the other replay URLs, but adds no query parameters.
        /// </summary>
        public static string GetReplayDataOssTokenUrl(int episodeId)
        {
            var server = (int)AppEnvironment.Product.Product == 323 ? TutorInternalServer : ReplayServer;
            var appPath = (int)AppEnvironment.Product.Product == 323 ? TutorReplayInternal : TutorReplay;

            return BaseUri(server)
                .AppendPathComponents(appPath, Client, $"episodes/{episodeId}/versional-replay/oss-token")
                .ToString();
        }


        /// <summary>
        /// format defaults to "jpg" and is the only parameter. The private variant below differs
        /// only by path.
        /// </summary>
        public static string GetPublicImageOssUploadTokenUrl(string format = "jpg")
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(SylafenOssServer, Client, "image/public/uploadAuthorization")
                .AppendQueryParam("format", format)
                .ToString();
        }

        /// <summary>
        /// Same as the public token URL, using the image/private path.
        /// </summary>
        public static string GetPrivateImageOssUploadTokenUrl(string format = "jpg")
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(SylafenOssServer, Client, "image/private/uploadAuthorization")
                .AppendQueryParam("format", format)
                .ToString();
        }

        /// <summary>
        /// Built by plain concatenation with Http: the public bucket name, a fixed storage host,
        /// then imageId unencoded.
        /// </summary>
        public static string FormatPublicImageOssDownloadUrl(string imageId)
        {
            return Http + ImageUploadConst.PublicBucketName + "." + "oss-cn-beijing.aliyuncs.com" + "/" + imageId;
        }

        public static string FormatBizOssDownloadUrl(BizType bizType, string bizKey, bool useCdn)
        {
            if (useCdn)
            {
                return Http + BizOssConst.Bucket + "." + BizOssConst.CdnEndpoint + "/" + ((int)bizType) + "/" + bizKey;
            }
            return Http + BizOssConst.Bucket + "." + BizOssConst.EndPoint + "/" + ((int)bizType) + "/" + bizKey;
        }

        /// <summary>
        /// Team average correct-rate rank for a live quiz; liveQuizId precedes the rank segment in
        /// the path.
        /// </summary>
        public static string GetLiveQuizTeamAvgCorrectRateRank(long liveQuizId, int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentExercise, Client, $"episodes/{episodeId}/live-quiz/{liveQuizId}/team-avg-correct-rate-rank")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Sign-in information for one team in the episode.
        /// </summary>
        public static string FormatTeamSignInInfoUrl(int episodeId, int teamId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveSignIn, Client, $"episodes/{episodeId}/teams/{teamId}/team-sign-in")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Sign-in rank across the episode.
        /// </summary>
        public static string FormatSignInRankUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveSignIn, Client, $"episodes/{episodeId}/sign-in/rank")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Room-level sign-in information, without a team segment.
        /// </summary>
        public static string FormatRoomSignInInfoUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveSignIn, Client, $"episodes/{episodeId}/sign-in")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Sign-in action for the team; its path differs from the team info URL only in the last
        /// segment.
        /// </summary>
        public static string FormatSignInUrl(int episodeId, int teamId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveSignIn, Client, $"episodes/{episodeId}/teams/{teamId}/sign-in")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Full-attendance rank for the episode.
        /// </summary>
        public static string FormatFullAttendanceRankUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveFullAttendance, Client, $"episodes/{episodeId}/full-attendance/rank")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Settles full attendance for the episode.
        /// </summary>
        public static string FormatSettleFullAttendanceUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveFullAttendance, Client, $"episodes/{episodeId}/settle-full-attendance")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// The cointCount argument is sent under the name coinCount, and type is fixed to
        /// "inClass". No common parameters are added.
        /// </summary>
        public static string FormatEnglishQuizH5DialogUrl(int cointCount, int rightCount, int totalCount)
        {
            return BaseUri(H5DialogServer)
                .AppendPathComponents("live", "coin-toast")
                .AppendQueryParams(new Dictionary<string, string>
                {
                    {"coinCount",cointCount.ToString()},
                    {"rightCount",rightCount.ToString()},
                    {"totalCount",totalCount.ToString()},
                    {"type", "inClass" }
                })
                .ToString();
        }

        /// <summary>
        /// Same dialog path as FormatEnglishQuizH5DialogUrl, with starCount in place of the right
        /// and total counts, and type "speak".
        /// </summary>
        public static string FormatForeignSpeakingH5DialogUrl(int coinCount, int starCount)
        {
            return BaseUri(H5DialogServer)
                .AppendPathComponents("live", "coin-toast")
                .AppendQueryParams(new Dictionary<string, string>
                {
                    {"coinCount",coinCount.ToString()},
                    {"starCount",starCount.ToString()},
                    {"type", "speak" }
                })
                .ToString();
        }

        /// <summary>
        /// Computes _deviceId on each call, unlike UDID in CommonQueryParams. A non-blank
        /// extraParams is appended verbatim after "&amp;", without passing through
        /// AppendQueryParams. Example: "a=1&amp;b=2" adds "&amp;a=1&amp;b=2" to the end.
        /// </summary>
        public static string FormatH5DialogUrl(string path, int episodeId, int teamId, string extraParams = "")
        {
            return BaseUri(H5DialogServer)
                .AppendPathComponents("live", path)
                .AppendQueryParams(new Dictionary<string, string>
                {
                    {"_episodeId", episodeId.ToString() },
                    {"_teamId", teamId.ToString() },
                    {"_deviceId", DeviceUtil.GetMachineUniqueId() },
                })
                .Append(string.IsNullOrWhiteSpace(extraParams) ? string.Empty : $"&{extraParams}")
                .ToString();
        }

        /// <summary>
        /// Builds the same base parameters as the string overload, then merges extraParams into
        /// them before AppendQueryParams runs.
        /// </summary>
        public static string FormatH5DialogUrl(string path, int episodeId, int teamId, Dictionary<string, string> extraParams)
        {
            var dic = new Dictionary<string, string>
                {
                    {"_episodeId", episodeId.ToString() },
                    {"_teamId", teamId.ToString() },
                    {"_deviceId", DeviceUtil.GetMachineUniqueId() }
                };
            // A null extraParams is allowed and adds nothing.
            if (extraParams != null)
            {
                foreach (var kv in extraParams)
                {
                    // Dictionary.Add throws ArgumentException if extraParams repeats _episodeId,
                    // _teamId or _deviceId.
                    dic.Add(kv.Key, kv.Value);
                }
            }
            return BaseUri(H5DialogServer)
                .AppendPathComponents("live", path)
                .AppendQueryParams(dic)
                .ToString();
        }

        /// <summary>
        /// Web apps for the room scope, from the primary room gateway.
        /// </summary>
        public static string GetRoomScopeWebAppsUrl()
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorPrimaryRoomGateway, Client, "room-scope-web-apps")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Style for a specific version number, placed in the path.
        /// </summary>
        public static string FormatGetStyleUrl(int version)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveUserStyle, Client, $"style/versions/{version}")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
            
        }

        /// <summary>
        /// Latest style version; it takes no arguments.
        /// </summary>
        public static string FormatGetLatestStyleUrl()
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveUserStyle, Client, "style/latest-version")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
            
        }

        /// <summary>
        /// Like FormatTutorImageUrl, it forces Http and sends no common parameters, but sizes the
        /// image by height instead of width.
        /// </summary>
        public static string FormatStyleIconImageUrl(string imageId, int height)
        {
            return BaseUri(GalleryCdnServer, Http)
                .AppendPathComponents($"api/{TutorAppKey}/images/{imageId}")
                .AppendQueryParam("height", height.ToString())
                .ToString();
        }

        /// <summary>
        /// Multi-device login info for the current user.
        /// </summary>
        public static string GetLoginInfoUrl()
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorStudentApp, Client, "multi-device/login-info")
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// Same student-app service as GetLoginInfoUrl, with the logged-in path.
        /// </summary>
        public static string GetLoggedInUrl()
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorStudentApp, Client, "logged-in")
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// App configuration from the student-app service.
        /// </summary>
        public static string GetConfigsUrl()
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorStudentApp, Client, "app-configs")
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// Teams the current mentor has in the episode.
        /// </summary>
        public static string GetMentorLessonTeamInfo(int episodeId)
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorStudentEpisode, Client, $"mentors/current/episodes/{episodeId}/teams")
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// Shares its path with GetPageQuestions; only GetPageQuestions adds pageIds.
        /// </summary>
        public static string InsertPageQuestions(int episodeId)
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/questions")
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// pageIds are comma-joined, and a null list throws from string.Join.
        /// </summary>
        public static string GetPageQuestions(int episodeId, List<int> pageIds)
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/questions")
                .AppendQueryParam("pageIds", string.Join(",", pageIds))
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// Creates continuous quizzes; CreateSingleQuestionQuizz targets the single-question path
        /// instead.
        /// </summary>
        public static string CreateContinuousQuizzes(int episodeId)
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/continuous-quizzes")
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        public static string CreateSingleQuestionQuizz(int episodeId)
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/single-question-quizzes")
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// The mentor variant puts teamId in the path; the V2 methods below append a "v2" segment
        /// to these same two paths.
        /// </summary>
        public static string SubmitUnifiedQuizAnswerWithMentor(int episodeId, long quizId, int teamId)
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/teams/{teamId}/quizzes/{quizId}")
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        public static string SubmitUnifiedQuizAnswer(int episodeId, long quizId)
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/quizzes/{quizId}")
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// teamIds are comma-joined, as in GetEnglishQuizMentorReportUrl, but on the live-exercise
        /// service.
        /// </summary>
        public static string GetMentorUnifiedQuizReport(int episodeId, long quizId, List<int> teamIds)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/quizzes/{quizId}/mentor-report")
                        .AppendQueryParam("teamIds", string.Join(",", teamIds))
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Teacher report for the quiz; it takes no team parameter.
        /// </summary>
        public static string GetTeacherUnifiedQuizReport(int episodeId, long quizId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/quizzes/{quizId}/teacher-report")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// A teamId of 0 leaves out the teamId parameter; any other value is appended after the
        /// common parameters.
        /// </summary>
        public static string GetStudentUnifiedQuizReport(int episodeId, long quizId, int teamId)
        {
             return teamId == 0 ? BaseUri(TutorMainServer)
                                    .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/quizzes/{quizId}/student-report")
                                    .AppendQueryParams(CommonQueryParams)
                                    .ToString()
                                : BaseUri(TutorMainServer)
                                    .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/quizzes/{quizId}/student-report")
                                    .AppendQueryParams(CommonQueryParams)
                                    .AppendQueryParam("teamId", teamId.ToString())
                                    .ToString();
        }

        /// <summary>
        /// teamId is in the path here, not in the query.
        /// </summary>
        public static string GetStudentUnifiedQuizReward(int episodeId, long quizId, int teamId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/teams/{teamId}/quizzes/{quizId}/student-reward")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Team correct rate, with teamId placed in the path.
        /// </summary>
        public static string GetUnifiedQuizTeamCorrectRateRank(int episodeId, long quizId, int teamId)
        {
             return BaseUri(TutorMainServer)
                       .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/teams/{teamId}/quizzes/{quizId}/team-correct-rate")
                       .AppendQueryParams(CommonQueryParams)
                       .ToString();
        }

        /// <summary>
        /// Uses the exercise service rather than live-exercise, and sends teamId as a query
        /// parameter.
        /// </summary>
        public static string GetSingleQuestionTeamCorrectRateRank(int episodeId, int questionId, int teamId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorExercise, Client, $"episodes/{episodeId}/lesson-exercises/single-question-quiz/{questionId}/team-correct-rate-rank")
                        .AppendQueryParam("teamId", teamId.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// The student rank list and correct-count URLs below send teamId as a query parameter
        /// before the common parameters.
        /// </summary>
        public static string FormatQuizStudentRankListUrl(int episodeId, long quizId, int teamId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/quizzes/{quizId}/student-rank-list")
                        .AppendQueryParam("teamId", teamId.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Reports for all students in the quiz, with no team filter.
        /// </summary>
        public static string FormatQuizAllStudentReportUrl(int episodeId, long quizId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/quizzes/{quizId}/student-reports")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        public static string FormatCorrectCountRankStudentReportUrl(int episodeId, long quizId, int teamId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/quizzes/{quizId}/correct-count-rank-report")
                        .AppendQueryParam("teamId", teamId.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        public static string FormatCorrectCountRankUrl(int episodeId, long quizId, int teamId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/quizzes/{quizId}/correct-count-rank")
                        .AppendQueryParam("teamId", teamId.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Same as SubmitUnifiedQuizAnswerWithMentor, with a trailing "v2" path segment.
        /// </summary>
        public static string SubmitUnifiedQuizAnswerWithMentorV2(int episodeId, long quizId, int teamId)
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/teams/{teamId}/quizzes/{quizId}/v2")
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// Same as SubmitUnifiedQuizAnswer, with a trailing "v2" path segment.
        /// </summary>
        public static string SubmitUnifiedQuizAnswerV2(int episodeId, long quizId)
        {
            return BaseUri(TutorMainServer)
                .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/quizzes/{quizId}/v2")
                .AppendQueryParams(CommonQueryParams)
                .ToString();
        }

        /// <summary>
        /// Teacher soon-rank for the quiz.
        /// </summary>
        public static string FormatTeacherSoonRankUrl(int episodeId, long quizId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/quizzes/{quizId}/soon-rank")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Teacher report that combines the soon-rank with correct counts.
        /// </summary>
        public static string FormatTeacherSoonWithCorrectCountReportUrl(int episodeId, long quizId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveExercise, Client, $"rooms/{episodeId}/quizzes/{quizId}/soon-with-correct-count-report")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Comment endpoints go through the episode gateway and are scoped to the current student.
        /// </summary>
        public static string FormatUserCommentUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorEpisodeGateway, Client, $"comments/students/current/episodes/{episodeId}")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Comment tags for the episode, under the current student's comment path.
        /// </summary>
        public static string GetCommentTagsUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorEpisodeGateway, Client, $"comments/students/current/episodes/{episodeId}/tags")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Posting a comment sends only the common parameters; no episode appears in the URL.
        /// </summary>
        public static string GetUserPostCommentUrl()
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorEpisodeGateway, Client, "comments")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }
        
        /// <summary>
        /// Summary of the current student's comments.
        /// </summary>
        public static string GetUserCommentSummaryUrl()
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorEpisodeGateway, Client, "comments/students/current/summary")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Mentor-tool state for the team in the room.
        /// </summary>
        public static string FormatTeamOnlineStateUrl(int episodeId, int teamId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveMentorTool, Client, $"rooms/{episodeId}/teams/{teamId}/mentor-tool")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Team members addressed by teamId alone.
        /// </summary>
        public static string GetTeamMembersDetailUrl(int teamId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEpisode, Client, $"teams/{teamId}/members")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// userId is placed in the path; episodeId and teamId are query parameters.
        /// </summary>
        public static string FormatMentorStudentCardUrl(int userId, int episodeId, int teamId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveMentor, Client, $"student-cards/students/{userId}")
                        .AppendQueryParam("episodeId", episodeId.ToString())
                        .AppendQueryParam("teamId", teamId.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Mentor notifier configuration from the user-config service.
        /// </summary>
        public static string GetMentorNotifierConfigUrl()
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveUserConfig, Client, "mentor/notifier-config")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Reward ranks of the students in the team.
        /// </summary>
        public static string FormatRewardRanksOfStudents(int teamId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentRankList, Client, $"teams/{teamId}/reward-ranks-of-students")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// lessonId is placed in the path and teamId is sent as a query parameter.
        /// </summary>
        public static string FormatScoreRanksOfTeams(int lessonId, int teamId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentRankList, Client, $"lessons/{lessonId}/score-ranks-of-teams")
                        .AppendQueryParam("teamId", teamId.ToString())
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// The overload without npt addresses the room's whole mark collection; the next overload
        /// adds npt as a path segment.
        /// </summary>
        public static string FormatReplayMarkUrl(int roomId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveMark, Client, $"rooms/{roomId}/marks")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// npt is a long written into the path after marks.
        /// </summary>
        public static string FormatReplayMarkUrl(int roomId, long npt)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveMark, Client, $"rooms/{roomId}/marks/{npt}")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Image for one mark, addressed by its npt.
        /// </summary>
        public static string FormatReplayMarkImageUrl(int roomId, long npt)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorLiveMark, Client, $"rooms/{roomId}/marks/{npt}/image")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Replay watch statistics for the episode, through the episode gateway.
        /// </summary>
        public static string FormatReplayWatchStatUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorEpisodeGateway, Client, $"replay-stats/episodes/{episodeId}/watch-stats")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Builds a new array on each read from ResourceServers. If ResourceServers was left null
        /// by InitUrl, Select throws ArgumentNullException.
        /// </summary>
        public static ServerItem[] LessonCdnServers => ToServerItems(ResourceServers);

        /// <summary>
        /// Projects the same ResourceServers list as LessonCdnServers.
        /// </summary>
        public static ServerItem[] TutorialCdnServers => ToServerItems(ResourceServers);

        /// <summary>
        /// Preserves the order of the entries and marks only the final one as IsLastServer.
        /// Example: with four entries, indexes 0 to 2 get false and index 3 gets true. An empty
        /// array yields an empty result.
        /// </summary>
        private static ServerItem[] ToServerItems(ResourceServerItem[] servers)
        {
            return servers.Select((server, index) => new ServerItem
            {
                ServerUrl = server.BaseUrl,
                IsCdnServer = server.IsCdnServer,
                IsLastServer = index == servers.Length - 1
            }).ToArray();
        }

        /// <summary>
        /// pincode is appended after the common parameters.
        /// </summary>
        public static string FormatPincodeUrl(string pincode)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEpisode, Client, "pincode")
                        .AppendQueryParams(CommonQueryParams)
                        .AppendQueryParam("pincode", pincode)
                        .ToString();
        }

        /// <summary>
        /// Returns exactly the student episode getter URL.
        /// </summary>
        public static string FormatEpisodeGetterUrl(int episodeId)
        {
            return FormatStudentEpisodeGetterUrl(episodeId);
        }

        /// <summary>
        /// resourceIds is sent as the single string the caller built, after the common parameters.
        /// </summary>
        public static string FormatCheckSumUrl(int episodeId, string resourceIds)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorKeynote, Client, $"episodes/{episodeId}/resources/checksum")
                        .AppendQueryParams(CommonQueryParams)
                        .AppendQueryParam("resourceIds", resourceIds)
                        .ToString();
        }

        /// <summary>
        /// Keynote service, with an all-correct keynote path.
        /// </summary>
        public static string FormatAllCorrentKeynoteInfoUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorKeynote, Client, $"episodes/{episodeId}/keynote/all-correct")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Exercises for the episode from the exercise service.
        /// </summary>
        public static string FormatExerciseUrl(int episodeId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorExercise, Client, $"episodes/{episodeId}/exercises")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// exerciseId is a long, and questionId follows it in the path.
        /// </summary>
        public static string FormatAnswerUrl(int episodeId, long exerciseId, int questionId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorExercise, Client, $"episodes/{episodeId}/exercises/{exerciseId}/questions/{questionId}/answer")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Answer rank per question, which does not include an exercise id.
        /// </summary>
        public static string FormatAnswerRankUrl(int episodeId, int questionId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorExercise, Client, $"episodes/{episodeId}/questions/{questionId}/rank")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Same path as FormatStampEpisodeAndJamUrl, but without the type, jamIds or episodeIds
        /// parameters.
        /// </summary>
        public static string FormatEpisodeLabelsUrl()
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEpisode, Client, "labels/current")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Card records for the lesson; the next two methods add the unread and read segments.
        /// </summary>
        public static string FormatGetLessonCardRecordsUrl(int lessonId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEpisode, Client, $"lessons/{lessonId}/lesson-cards")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Unread subset of the lesson card records.
        /// </summary>
        public static string FormatUnreadLessonCardRecordsUrl(int lessonId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEpisode, Client, $"lessons/{lessonId}/lesson-cards/unread")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }

        /// <summary>
        /// Read endpoint for the lesson cards.
        /// </summary>
        public static string FormatPostLessonCardReadUrl(int lessonId)
        {
            return BaseUri(TutorMainServer)
                        .AppendPathComponents(TutorStudentEpisode, Client, $"lessons/{lessonId}/lesson-cards/read")
                        .AppendQueryParams(CommonQueryParams)
                        .ToString();
        }
    }
}
