/*
 * Process-wide singleton that wraps each service's primary and alternative hosts, from the
 * DomainConst set for the current server environment, in a DomainChoreographer, plus one
 * SchemaChoreographer for the URL scheme. Callers build URLs from the Schema and per-service host
 * properties and report failures back: Failed with a host name, HttpsFailed with a TLS failure
 * kind, as HttpsFailureAnalysor does. _cache maps every listed host to each choreographer that
 * lists it, so one failing host is reported to every service that shares it.
 */
using System;
using System.Collections.Generic;
using Tutor.Foundation.Util;

namespace Tutor.Logic.URL
{
    public class DomainManager
    {
        /// <summary>
        /// Created lazily by the first GetInstance call and never replaced afterwards.
        /// </summary>
        private static DomainManager _instance;

        private readonly SchemaChoreographer _schemaChoreographer;

        private readonly DomainChoreographer _apeApiChoreographer;

        private readonly DomainChoreographer _tutorMainChoreographer;

        private readonly DomainChoreographer _tutorInternalChoreographer;

        private readonly DomainChoreographer _frogChoreographer;

        private readonly DomainChoreographer _larkChoreographer;

        private readonly DomainChoreographer _h5DialogChoreographer;

        private readonly DomainChoreographer _galleryCdnChoreographer;

        private readonly DomainChoreographer _galleryServiceChoreographer;

        public static DomainManager GetInstance()
        {
            // Double-checked lock: the outer check skips locking once the instance exists, and the
            // inner check stops two threads that both saw null from building two managers.
            if (_instance == null)
            {
                lock (typeof(DomainManager))
                {
                    if (_instance == null)
                    {
                        DomainConst domainConst;
                        // The server type is read only on the first successful call; changing it
                        // later does not affect the manager that already exists.
                        switch (BackDoorConfig.ServerType)
                        {
                            case ServerTypeEnum.Online:
                                domainConst = DomainConst.Online;
                                break;
                            case ServerTypeEnum.Dev:
                                domainConst = DomainConst.Dev;
                                break;
                            case ServerTypeEnum.Test:
                                domainConst = DomainConst.Test;
                                break;
                            default:
                                // An unknown server type throws and leaves _instance null, so the
                                // next call tries again.
                                throw new ArgumentOutOfRangeException();
                        }

                        _instance = new DomainManager(domainConst);
                    }
                }
            }

            return _instance;
        }

        /// <summary>
        /// Key is a host name, whether primary or alternative; the field initializer runs before
        /// the constructor body, so the dictionary exists by the time SetupDomainChoreographer
        /// fills it. After construction it is only read.
        /// </summary>
        private readonly Dictionary<string, List<DomainChoreographer>> _cache =
            new Dictionary<string, List<DomainChoreographer>>(); 

        private DomainManager(DomainConst domainConst)
        {
            _schemaChoreographer = new SchemaChoreographer();
            SetupDomainChoreographer(out _apeApiChoreographer, domainConst.ApeApiDomain,
                domainConst.ApeApiDomainOptional);
            SetupDomainChoreographer(out _tutorMainChoreographer, domainConst.TutorMainDomain,
                domainConst.TutorMainDomainOptional);
            SetupDomainChoreographer(out _tutorInternalChoreographer, domainConst.TutorInternalDomain,
                domainConst.TutorInternalDomainOptional);
            SetupDomainChoreographer(out _frogChoreographer, domainConst.FrogDomain,
                domainConst.FrogDomainOptional);
            SetupDomainChoreographer(out _larkChoreographer, domainConst.LarkDomain,
                domainConst.LarkDomainOptional);
            SetupDomainChoreographer(out _h5DialogChoreographer, domainConst.H5DialogDomain,
                domainConst.H5DialogDomainOptional);
            SetupDomainChoreographer(out _galleryCdnChoreographer, domainConst.GalleryCdnDomain,
                domainConst.GalleryCdnDomainOptional);
            SetupDomainChoreographer(out _galleryServiceChoreographer, domainConst.GalleryServiceDomain,
                domainConst.GalleryServiceDomainOptional);
        }

        /// <summary>
        /// Registers the new choreographer under its primary host and each alternative. Example
        /// with the Test set: GalleryCdn and GalleryService both use testgallery plus testgallery1,
        /// so after both calls each of those two keys lists both choreographers.
        /// </summary>
        private void SetupDomainChoreographer(out DomainChoreographer domainChoreographer, string domainConstDomain,
            string[] domainConstDomainOptional)
        {
            domainChoreographer = new DomainChoreographer(domainConstDomain, domainConstDomainOptional);
            List<DomainChoreographer> choreographers = null;
            if (!_cache.TryGetValue(domainConstDomain, out choreographers))
            {
                choreographers = new List<DomainChoreographer>();
                _cache.Add(domainConstDomain, choreographers);
            }
            choreographers.Add(domainChoreographer);
            foreach (var optionalDomain in domainConstDomainOptional)
            {
                if (!_cache.TryGetValue(optionalDomain, out choreographers))
                {
                    choreographers = new List<DomainChoreographer>();
                    _cache.Add(optionalDomain, choreographers);
                }
                choreographers.Add(domainChoreographer);
            }
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for a host that is not in the active set. Each
        /// matching choreographer's Failed() is called without arguments, so it is told only that
        /// it had a failure, not which host failed.
        /// </summary>
        public void Failed(string domain)
        {
            foreach (var choreographer in _cache[domain])
            {
                choreographer.Failed();
            }
        }

        public void HttpsFailed(HttpsFailedType failedType)
        {
            _schemaChoreographer?.Failed(failedType);
        }

        /// <summary>
        /// Includes the "://" separator, so a URL is Schema + host + path.
        /// </summary>
        public string Schema => _schemaChoreographer.Schema;

        /// <summary>
        /// Read from the choreographer on every access rather than stored here.
        /// </summary>
        public string ApeApiDomain => _apeApiChoreographer.Domain;

        public string TutorMainDomain => _tutorMainChoreographer.Domain;

        public string TutorInternalDomain => _tutorInternalChoreographer.Domain;

        public string FrogDomain => _frogChoreographer.Domain;

        public string LarkDomain => _larkChoreographer.Domain;

        public string H5DialogDomain => _h5DialogChoreographer.Domain;

        public string GalleryCdnDomain => _galleryCdnChoreographer.Domain;

        public string GalleryServiceDomain => _galleryServiceChoreographer.Domain;
    }
}
