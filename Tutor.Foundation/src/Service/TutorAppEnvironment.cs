/*
 * Holds the running product, its enabled feature switches and the widget feature versions
 * supported by each organisation, and reports the version that applies to a live category. The
 * constructor turns a flag enum into the boolean FeatureSetProto once. After that only the widget
 * map changes: SetWidgetFeature replaces it and AddExtraWidgetFeatureVersion merges into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Tutor.Foundation.Const;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.Engine;
using Tutor.Foundation.Util.Extension;

namespace Tutor.Foundation.Service
{
    public class TutorAppEnvironment : IProductAware, IFeatureAware, IFeatureGreyAware, ILiveCategoryAware, IWidgetFeatureAware
    {
        /// <summary>
        /// Keyed by OrgId. It starts with organisation 1 at version 1, an entry that
        /// SetWidgetFeature drops when it replaces the map.
        /// </summary>
        private Dictionary<int, WidgetFeatureProtocolProto> _widgetFeatures = new Dictionary<int, WidgetFeatureProtocolProto>()
        {
            {1, new WidgetFeatureProtocolProto() { OrgId = 1, SupportedFeatureVersion = 1, OtherFeatureVersion = new List<int>() }}
        };

        public TutorAppEnvironment(Product product, FeatureSetEnum featureSet)
        {
            Product = product;
            SentryId = product.SentryId();
            // Each bool mirrors one flag of featureSet; note that SmallRoomUnifiedQuiz reads the
            // SmallUnifiedQuiz flag.
            FeatureSetProto = new FeatureSetProto
            {
                LiveQuiz = featureSet.HasFlag(FeatureSetEnum.LiveQuiz),
                PageState = featureSet.HasFlag(FeatureSetEnum.PageState),
                EnterResult = featureSet.HasFlag(FeatureSetEnum.EnterResult),
                SingleQuestionQuiz = featureSet.HasFlag(FeatureSetEnum.SingleQuestionQuiz),
                StraightCorrectSystemMessage = featureSet.HasFlag(FeatureSetEnum.StraightCorrectSystemMessage),
                UnifiedQuiz = featureSet.HasFlag(FeatureSetEnum.UnifiedQuiz),
                SmallRoomUnifiedQuiz = featureSet.HasFlag(FeatureSetEnum.SmallUnifiedQuiz),
                BlankFilling = featureSet.HasFlag(FeatureSetEnum.BlankFilling),
                VideoMic = featureSet.HasFlag(FeatureSetEnum.VideoMic),
                InteractiveKeynote = featureSet.HasFlag(FeatureSetEnum.InteractiveKeynote),
                LectureSpeaking = featureSet.HasFlag(FeatureSetEnum.LectureSpeaking),
                Ballot = featureSet.HasFlag(FeatureSetEnum.Ballot),
                ImageMessage = featureSet.HasFlag(FeatureSetEnum.ImageMessage),
                MultiSsrc = featureSet.HasFlag(FeatureSetEnum.MultiSsrc),
                EnglishQuiz = featureSet.HasFlag(FeatureSetEnum.EnglishQuiz),
                LargeInteractiveKeynote = featureSet.HasFlag(FeatureSetEnum.LargeInteractiveKeynote),
                MultiSsrcV2 = featureSet.HasFlag(FeatureSetEnum.MultiSsrcV2),
                RolePlay = featureSet.HasFlag(FeatureSetEnum.RolePlay),
                WidgetSpeaking = featureSet.HasFlag(FeatureSetEnum.WidgetSpeaking)
            };
        }

        public Product Product { get; }
        public int ProductId => (int)Product;
        public string AppType => Product.GetEnumDescription();
        public string SentryId { get; }
        public FeatureSetProto FeatureSetProto { get; }
        /// <summary>
        /// Used by AppEnvironment until Inject supplies another environment.
        /// </summary>
        public static readonly TutorAppEnvironment DefaultEnv = new TutorAppEnvironment(Product.Test, FeatureSetEnum.All);

        /// <summary>
        /// The listed Zhong categories map to 1, XiaoLargeForeign maps to 2, and every other
        /// category maps to 0.
        /// </summary>
        public int GetLiveCategoryVersion(EpisodeLiveCategory liveCategory)
        {
            switch (liveCategory)
            {
                case EpisodeLiveCategory.ZhongBase:
                case EpisodeLiveCategory.ZhongSinicize:
                case EpisodeLiveCategory.ZhongOfficial:
                case EpisodeLiveCategory.ZhongOfficialAssessment:
                case EpisodeLiveCategory.ZhongForeign:
                case EpisodeLiveCategory.ZhongBaseHigh:
                case EpisodeLiveCategory.ZhongBaseMiddle:
                    return 1;
                case EpisodeLiveCategory.XiaoLargeForeign:
                    return 2;
                default:
                    break;
            }
            return 0;
        }
        /// <summary>
        /// A new list is built on every read.
        /// </summary>
        public List<WidgetFeatureProtocolProto> WidgetFeatureProtocolProto => _widgetFeatures.Values.ToList();

        /// <summary>
        /// A null argument leaves the map untouched. Otherwise the map is cleared and refilled; a
        /// duplicate OrgId makes Dictionary.Add throw, leaving only the entries added before it.
        /// </summary>
        public void SetWidgetFeature(IEnumerable<WidgetFeatureProtocolProto> widgetFeature)
        {
            if(widgetFeature == null)
            {
                return;
            }

            _widgetFeatures.Clear();
            foreach (var item in widgetFeature)
            {
                _widgetFeatures.Add(item.OrgId, item);
            }
        }

        /// <summary>
        /// Merges extra versions into one organisation's entry, creating the entry if needed.
        /// SupportedFeatureVersion climbs through every consecutive run of known versions, and the
        /// remaining versions wait in OtherFeatureVersion. Example: supported 1 with extras {2, 3,
        /// 5} gives supported 3 and others [5]; a later call with {4} raises supported to 5 and
        /// empties others.
        /// </summary>
        public void AddExtraWidgetFeatureVersion(int orgId, IEnumerable<int> extraSupportedVersions, int overrideSupportedFeatureVersion = 1)
        {
            if (!_widgetFeatures.ContainsKey(orgId))
            {
                _widgetFeatures.Add(orgId, new WidgetFeatureProtocolProto() { OrgId = orgId, SupportedFeatureVersion = overrideSupportedFeatureVersion });
            }
            var featureProto = _widgetFeatures[orgId];
            // The override can only raise the supported version, never lower it.
            featureProto.SupportedFeatureVersion = Math.Max(featureProto.SupportedFeatureVersion, overrideSupportedFeatureVersion);
            // Union drops duplicates, and the ascending order lets a single pass extend the
            // consecutive run.
            var orderedList = extraSupportedVersions.Union(featureProto.OtherFeatureVersion).OrderBy(x => x);
            foreach (var item in orderedList)
            {
                if(item == featureProto.SupportedFeatureVersion + 1)
                {
                    featureProto.SupportedFeatureVersion = item;
                }
            }
            // Versions at or below the new supported version are discarded.
            featureProto.OtherFeatureVersion = orderedList.Where(x => x > featureProto.SupportedFeatureVersion).ToList();
        }
    }
}
