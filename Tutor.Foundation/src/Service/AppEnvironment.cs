/*
 * Static access point for the app environment. The five interfaces point at
 * TutorAppEnvironment.DefaultEnv until Inject swaps them. Device and OS details are read
 * once, when the class is first used.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using Tutor.Foundation.Util;

namespace Tutor.Foundation.Service
{
    public static class AppEnvironment
    {
        public static IProductAware Product { get; private set; } = TutorAppEnvironment.DefaultEnv;
        public static IFeatureAware Feature { get; private set; } = TutorAppEnvironment.DefaultEnv;
        public static IFeatureGreyAware FeatureGrey { get; private set; } = TutorAppEnvironment.DefaultEnv;
        public static ILiveCategoryAware LiveCategory { get; private set; } = TutorAppEnvironment.DefaultEnv;
        public static IWidgetFeatureAware WidgetFeature { get; private set; } = TutorAppEnvironment.DefaultEnv;

        /// <summary>
        /// These values are read once at type initialisation and never refreshed, so a later change
        /// (of network type, for example) is not reflected.
        /// </summary>
        public static string DeviceModel { get; } = DeviceUtil.GetDeviceModel();
        public static string DeviceId { get; } = DeviceUtil.GetMachineUniqueId();
        public static string GlobalDeviceId { get; } = DeviceUtil.GetMachineUniqueId();
        public static NetworkType NetworkType { get; } = DeviceUtil.GetNetworkEnumType();
        public static string OsVersion { get; } = VersionHelper.GetOSVersion().ToString();
        public static string OsArch { get; } = VersionHelper.GetOSArch();

        public static string AppVersion { get; } = VersionHelper.GetExecutionVersion();
        /// <summary>
        /// Primary screen size in WPF device-independent units, truncated to int; 0 off Windows,
        /// where WPF does not load.
        /// </summary>
        public static int ScreenWidth => Environment.OSVersion.Platform == PlatformID.Win32NT ? PrimaryScreenWidth() : 0;
        public static int ScreenHeight => Environment.OSVersion.Platform == PlatformID.Win32NT ? PrimaryScreenHeight() : 0;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int PrimaryScreenWidth() => (int)SystemParameters.PrimaryScreenWidth;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int PrimaryScreenHeight() => (int)SystemParameters.PrimaryScreenHeight;

        /// <summary>
        /// Replaces all five at once. The arguments are stored without null checks, and each may be
        /// a different object.
        /// </summary>
        public static void Inject(IProductAware product, IFeatureAware feature, IFeatureGreyAware featureGrey, ILiveCategoryAware liveCategory, IWidgetFeatureAware widgetFeature)
        {
            Product = product;
            Feature = feature;
            FeatureGrey = featureGrey;
            LiveCategory = liveCategory;
            WidgetFeature = widgetFeature;
        }
    }
}
