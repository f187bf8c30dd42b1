/*
 * Holds three fixed sets of host names, one each for the online, test and dev server environments,
 * each giving a primary host and a list of alternative hosts for eight services. The static
 * constructor builds all three instances once, before the class is first used, through object
 * initializers; the private setters mean no code outside this class can reassign a property
 * afterwards. DomainManager.GetInstance picks one of the three by BackDoorConfig.ServerType and
 * hands each primary host and its alternatives, as a pair, to its own DomainChoreographer.
 */
namespace Tutor.Logic.URL
{
    /// <summary>
    /// Each instance is one environment; a service's primary host and its alternatives come as a
    /// pair of properties named X and XOptional.
    /// </summary>
    public class DomainConst
    {
        public string ApeApiDomain { get; private set; }
        /// <summary>
        /// An empty array means the service has no alternative hosts; it must not be null, because
        /// DomainManager.SetupDomainChoreographer loops over it with foreach.
        /// </summary>
        public string[] ApeApiDomainOptional { get; private set; }

        public string TutorMainDomain { get; private set; }
        public string[] TutorMainDomainOptional { get; private set; }

        public string TutorInternalDomain { get; private set; }
        public string[] TutorInternalDomainOptional { get; private set; }

        public string FrogDomain { get; private set; }
        public string[] FrogDomainOptional { get; private set; }

        public string LarkDomain { get; private set; }
        public string[] LarkDomainOptional { get; private set; }

        /// <summary>
        /// Primary host for H5 dialog pages; in all three environments its alternative list is
        /// empty.
        /// </summary>
        public string H5DialogDomain { get; private set; }
        public string[] H5DialogDomainOptional { get; private set; }

        /// <summary>
        /// In Test and Dev this and GalleryServiceDomain hold the same primary and alternative
        /// hosts, so DomainManager files both services under the same host keys.
        /// </summary>
        public string GalleryCdnDomain { get; private set; }
        public string[] GalleryCdnDomainOptional { get; private set; }

        public string GalleryServiceDomain { get; private set; }
        public string[] GalleryServiceDomainOptional { get; private set; }

        /// <summary>
        /// Runs once per process, before any static field below is read. Test and Dev reuse many of
        /// the same test hosts (internal, frog, lark, H5 dialog, gallery). They differ mainly in
        /// the API host and the main site host: Dev points its API at a host under the test domain
        /// and its main site at a separate dev domain. The Online set gives alternatives only for
        /// the API, main site and gallery service hosts.
        /// </summary>
        static DomainConst()
        {
            // 线上
            Online = new DomainConst()
            {
                ApeApiDomain = "ape-api.edu-online.example",
                ApeApiDomainOptional = new[]
                {
                    "ape-api1.edu-online.example",
                    "ape-api2.edu-online.example",
                    "ape-api3.edu-online.example",
                },

                TutorMainDomain = "www.edu-online.example",
                TutorMainDomainOptional = new[]
                {
                    "www1.edu-online.example",
                    "www2.edu-online.example",
                    "www3.edu-online.example",
                },

                TutorInternalDomain = "tutor.corp-internal.example",
                TutorInternalDomainOptional = new string[]
                {
                },

                FrogDomain = "frog.stats-online.example",
                FrogDomainOptional = new string[]
                {
                },

                LarkDomain = "lark.stats-online.example",
                LarkDomainOptional = new string[]
                {
                },

                H5DialogDomain = "m.edu-online.example",
                H5DialogDomainOptional = new string[]
                {
                },

                GalleryCdnDomain = "gallery.cdn-content.example",
                GalleryCdnDomainOptional = new string[]
                {
                },

                GalleryServiceDomain = "gallery.edu-online.example",
                GalleryServiceDomainOptional = new[]
                {
                    "gallery1.edu-online.example",
                    "gallery2.edu-online.example",
                    "gallery3.edu-online.example",
                },
            };

            // 测试
            Test = new DomainConst()
            {
                ApeApiDomain = "ape-api.edu-test.example",
                ApeApiDomainOptional = new string[]
                {
                },

                TutorMainDomain = "ke.edu-test.example",
                TutorMainDomainOptional = new[]
                {
                    "ke1.edu-test.example",
                    "ke2.edu-test.example",
                },

                TutorInternalDomain = "tutor-test.corp-internal.example",
                TutorInternalDomainOptional = new string[]
                {
                },

                FrogDomain = "frog.stats-test.example",
                FrogDomainOptional = new string[]
                {
                },

                LarkDomain = "lark.stats-test.example",
                LarkDomainOptional = new string[]
                {
                },

                H5DialogDomain = "m.edu-test.example",
                H5DialogDomainOptional = new string[]
                {
                },

                GalleryCdnDomain = "testgallery.edu-test.example",
                GalleryCdnDomainOptional = new[]
                {
                    "testgallery1.edu-test.example",
                },

                GalleryServiceDomain = "testgallery.edu-test.example",
                GalleryServiceDomainOptional = new[]
                {
                    "testgallery1.edu-test.example",
                },
            };

            // 开发环境
            Dev = new DomainConst()
            {
                // 所有API域名
                ApeApiDomain = "api2.edu-test.example",
                ApeApiDomainOptional = new string[]
                {
                },

                TutorMainDomain = "dev.edu-dev.example",
                TutorMainDomainOptional = new string[]
                {
                },

                TutorInternalDomain = "tutor-test.corp-internal.example",
                TutorInternalDomainOptional = new string[]
                {
                },

                FrogDomain = "frog.stats-test.example",
                FrogDomainOptional = new string[]
                {
                },

                LarkDomain = "lark.stats-test.example",
                LarkDomainOptional = new string[]
                {
                },

                H5DialogDomain = "m.edu-test.example",
                H5DialogDomainOptional = new string[]
                {
                },

                GalleryCdnDomain = "testgallery.edu-test.example",
                GalleryCdnDomainOptional = new[]
                {
                    "testgallery1.edu-test.example",
                },

                GalleryServiceDomain = "testgallery.edu-test.example",
                GalleryServiceDomainOptional = new[]
                {
                    "testgallery1.edu-test.example",
                },
            };
        }

        /// <summary>
        /// Assigned only in the static constructor; readonly keeps later code from swapping the
        /// set, and none of the three is ever null once the class is initialised.
        /// </summary>
        public static readonly DomainConst Online;
        /// <summary>
        /// Test environment set; most of its services have no alternative hosts.
        /// </summary>
        public static readonly DomainConst Test;
        /// <summary>
        /// Dev environment set; it has no alternatives except the gallery hosts.
        /// </summary>
        public static readonly DomainConst Dev;
    }
}
