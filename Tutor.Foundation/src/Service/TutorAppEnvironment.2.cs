/*
 * Holds a product's runtime environment: the product id, its description and Sentry id, a
 * feature-flag proto built once from a FeatureSetEnum, live-category versions, and a per-org map
 * of widget feature versions. The map starts with org 1 at version 1. SetWidgetFeature replaces
 * the whole map, while AddExtraWidgetFeatureVersion merges versions into one org's entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Const;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.Engine;
using Tutor.Foundation.Util.Extension;

namespace Tutor.Foundation.Service
{
    public class TutorAppEnvironment : IProductAware, IFeatureAware, IFeatureGreyAware, ILiveCategoryAware, IWidgetFeatureAware
    {
        /// <summary>
        /// Static instance for the Test product with every flag; its widget map can be changed, and
        /// every user of DefaultEnv sees those changes.
        /// </summary>
        public static readonly TutorAppEnvironment DefaultEnv = new TutorAppEnvironment(Product.Test,
            FeatureSetEnum.All);

        /// <summary>
        /// Keyed by OrgId. AddExtraWidgetFeatureVersion keeps SupportedFeatureVersion at the top of
        /// a gap-free run and lists only later versions in OtherFeatureVersion.
        /// </summary>
        private Dictionary<int, WidgetFeatureProtocolProto> _widgetFeatures = new()
        {
            { 1, new WidgetFeatureProtocolProto() { OrgId = 1, SupportedFeatureVersion = 1, OtherFeatureVersion = new() } }
        };

        public TutorAppEnvironment(Product product, FeatureSetEnum featureSet)
        {
            Product = product;
            SentryId = product.SentryId();
            // Each field is set from one flag through HasFlag, so a combined value such as All
            // sets every field whose bits it contains.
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
                WidgetSpeaking = featureSet.HasFlag(FeatureSetEnum.WidgetSpeaking),
            };
        }

        public Product Product { get; }
        public int ProductId => (int)Product;
        public string AppType => Product.GetEnumDescription();
        public string SentryId { get; }
        public FeatureSetProto FeatureSetProto { get; }
        /// <summary>
        /// Returns 1 for the listed categories, 2 for XiaoLargeForeign and 0 for any other value.
        /// </summary>
        public int GetLiveCategoryVersion(EpisodeLiveCategory liveCategory)
        {
            switch (liveCategory)
            {
                case EpisodeLiveCategory.OneOnOne:
                case EpisodeLiveCategory.Solution:
                case EpisodeLiveCategory.XiaoSmall:
                case EpisodeLiveCategory.XiaoLarge:
                case EpisodeLiveCategory.XiaoLargeEng:
                case EpisodeLiveCategory.ZhongSmall:
                case EpisodeLiveCategory.ZhongLarge:
                    return 1;
                case EpisodeLiveCategory.XiaoLargeForeign:
                    return 2;
            }

            return 0;
        }

        /// <summary>
        /// Builds a new list on each read, so adding to or removing from it leaves the map
        /// unchanged.
        /// </summary>
        public List<WidgetFeatureProtocolProto> WidgetFeatureProtocolProto => _widgetFeatures.Values.ToList();

        public void SetWidgetFeature(IEnumerable<WidgetFeatureProtocolProto> widgetFeature)
        {
            // A null argument keeps the current map, including the default org 1 entry.
            if (widgetFeature is null)
            {
                return;
            }
            
            // Orgs missing from the input are dropped; a repeated OrgId makes Dictionary.Add throw
            // after the map was cleared.
            _widgetFeatures.Clear();
            foreach (var proto in widgetFeature)
            {
                _widgetFeatures.Add(proto.OrgId, proto);
            }
        }
        
        public void AddExtraWidgetFeatureVersion(int orgId, IEnumerable<int> extraSupportedVersions, int overrideSupportedFeatureVersion = 1)
        {
            // A new org starts at the override version.
            if (!_widgetFeatures.ContainsKey(orgId))
            {
                _widgetFeatures.Add(orgId, new WidgetFeatureProtocolProto()
                {
                    OrgId = orgId, SupportedFeatureVersion = overrideSupportedFeatureVersion
                });
            }
            
            var featureProto = _widgetFeatures[orgId];
            // The supported version never goes down: an override below the current value is
            // ignored.
            featureProto.SupportedFeatureVersion = Math.Max(featureProto.SupportedFeatureVersion, overrideSupportedFeatureVersion);
            // Union removes duplicates and OrderBy sorts ascending, so the loop climbs through a
            // consecutive run; e.g. supported 1 with extras {2, 3, 5} reaches 3.
            var versions = extraSupportedVersions.Union(featureProto.OtherFeatureVersion).OrderBy(x => x);
            foreach (var version in versions)
            {
                if (version == featureProto.SupportedFeatureVersion + 1)
                {
                    featureProto.SupportedFeatureVersion = version;
                }
            }

            // The lazy versions sequence is enumerated again here, against the raised supported
            // version: in the example only 5 is kept.
            featureProto.OtherFeatureVersion = versions.Where(x => x > featureProto.SupportedFeatureVersion).ToList();
        }
    }
}
