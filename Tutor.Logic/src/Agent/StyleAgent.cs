/*
 * Keeps the chat styles by version: downloads the latest version number and the style records,
 * and turns a style's nickname colour, icon and message colours into brushes and images for the
 * chat views. Anything not downloaded yet gives null, so the views fall back to their defaults.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Tutor.Logic.API;
using Tutor.Logic.URL;

namespace Tutor.Logic.Agent
{
    /// <summary>
    /// All state is static and shared by every chat view in the process.
    /// </summary>
    public static class StyleAgent
    {
        /// <summary>
        /// Style records keyed by the requested version; a repeat download for the same key
        /// overwrites the entry.
        /// </summary>
        private static readonly ConcurrentDictionary<int, StyleVo> Styles = new ConcurrentDictionary<int, StyleVo>();
        /// <summary>
        /// Keyed by image id, "@" and height, e.g. "abc@20", so one image at two heights is cached
        /// twice.
        /// </summary>
        private static readonly ConcurrentDictionary<string, ImageSource> Icons = new ConcurrentDictionary<string, ImageSource>();
        /// <summary>
        /// Holds versions already requested. The error handler removes its version so a later call
        /// can retry.
        /// </summary>
        private static readonly ConcurrentDictionary<int, bool> Requested = new ConcurrentDictionary<int, bool>();
        /// <summary>
        /// Volatile so a reference set by a completion handler is seen by readers on other threads.
        /// GetMessageColor is the only reader.
        /// </summary>
        private static volatile StyleVo _latestStyle;

        /// <summary>
        /// Receives the latest version number just before that version's style download starts.
        /// </summary>
        public static Action<int> CompleteHandler { get; set; }

        public static void DownloadLatestStyle()
        {
            var api = new LatestStyleVersionApi
            {
                CompleteHandler = version =>
                {
                    // Listeners are told the version before its records exist, so style lookups
                    // for it still return null until DownloadStyle completes.
                    CompleteHandler?.Invoke(version);
                    DownloadStyle(version);
                }
            };
            api.StartRequest();
        }

        public static void DownloadStyle(int version)
        {
            // TryAdd fails for a version already in Requested, so repeated or concurrent calls
            // start at most one request per version.
            if (!Requested.TryAdd(version, true))
            {
                return;
            }

            var api = new StyleApi(version)
            {
                CompleteHandler = style =>
                {
                    Styles[version] = style;
                    // Compares against the requested version, not style.Version. With latest 5, a
                    // late reply for 3 is kept only in Styles, while a repeat of 5 replaces the
                    // latest.
                    if (_latestStyle == null || _latestStyle.Version <= version)
                    {
                        _latestStyle = style;
                    }
                },
                ErrorHandler = _ => Requested.TryRemove(version, out var _)
            };
            api.StartRequest();
        }

        public static Brush GetNickNameColor(int styleVersion, int styleType)
        {
            return ToBrush(FindStyle(styleVersion, styleType)?.NicknameColor);
        }

        public static ImageSource GetStyleIconImage(int styleVersion, int styleType)
        {
            var item = FindStyle(styleVersion, styleType);
            if (string.IsNullOrEmpty(item?.IconImageId))
            {
                return null;
            }

            // GetOrAdd builds the image only when the key is missing; under a race the factory may
            // run twice, but one result is kept.
            return Icons.GetOrAdd(item.IconImageId + "@" + item.IconHeight, _ =>
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.UriSource = new Uri(UrlFactory.FormatStyleIconImageUrl(item.IconImageId, item.IconHeight));
                // Decoding at the icon height avoids holding the full-size bitmap in memory.
                image.DecodePixelHeight = item.IconHeight;
                image.EndInit();
                return image;
            });
        }

        public static Brush GetMessageColor(int role, int color)
        {
            // Message colours ignore a message's own style version and always use the latest
            // style.
            var messageColor = _latestStyle?.MessageColors?.FirstOrDefault(c => c.Role == role && c.Color == color);
            return ToBrush(messageColor?.Value);
        }

        private static StyleItemVo FindStyle(int styleVersion, int styleType)
        {
            // An unknown version and an unknown type both give null, which callers turn into null
            // brushes or images.
            return Styles.TryGetValue(styleVersion, out var style)
                ? style.Styles?.FirstOrDefault(s => s.StyleType == styleType)
                : null;
        }

        private static Brush ToBrush(string color)
        {
            if (string.IsNullOrEmpty(color))
            {
                return null;
            }

            // ConvertFromString throws on text it cannot parse. Freeze makes the brush read-only
            // so it can be used on threads other than the one that created it.
            var brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
            brush.Freeze();
            return brush;
        }
    }
}
