/*
 * Drives an Image element from a native video engine. On each WPF rendering pass it looks up the
 * render id for the current user and stream. It then either hands the engine's Direct3D surface to
 * a D3DImage, or copies the engine's raw pixel buffer into a WriteableBitmap when the engine asks
 * for software fallback. Property callbacks, hiding and cleanup all lead to Reset, which clears
 * the picture and the flags so the next pass starts over. The private flags are shared by the
 * rendering handler, the size handler and Reset.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TutorEngineAdapter.sylafen;
using Tutor.Foundation;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Logger;
using Tutor.Logic.Live;

namespace Tutor.UI.Behavior
{
    using Tutor.EngineWrapper;

    public class EngineD3DImageBehavior : SafeBehavior<Image>
    {
        public static readonly DependencyProperty UserIdProperty = DependencyProperty.Register
            (
                "UserId",
                typeof(int),
                typeof(EngineD3DImageBehavior),
                new FrameworkPropertyMetadata(default(int), OnUserIdChanged)
            );

        public static readonly DependencyProperty StreamTypeProperty = DependencyProperty.Register
            (
                "StreamType",
                typeof(StreamType),
                typeof(EngineD3DImageBehavior),
                new FrameworkPropertyMetadata(StreamType.Default, OnStreamTypeChanged)
            );

        public static readonly DependencyProperty ResetOnVisibleProperty = DependencyProperty.Register
            (
                "ResetOnVisible",
                typeof(bool),
                typeof(EngineD3DImageBehavior),
                new FrameworkPropertyMetadata(false)
            );

        public static readonly DependencyProperty KeyFrameRenderedProperty = DependencyProperty.Register
            (
                "KeyFrameRendered",
                typeof(bool),
                typeof(EngineD3DImageBehavior),
                new PropertyMetadata(false, OnKeyFrameRenderedChanged)
            );

        /// <summary>
        /// Property-changed callbacks run only when the value actually changes. Every drawn frame
        /// sets KeyFrameRendered to true, but OnKeyFrameRendered is invoked once, on the first
        /// frame after Reset has set it back to false.
        /// </summary>
        private static void OnKeyFrameRenderedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ins = d as EngineD3DImageBehavior;
            var isRendered = (bool)e.NewValue;
            if (isRendered)
            {
                ins?.OnKeyFrameRendered?.Invoke();
            }
        }

        public static readonly DependencyProperty OnKeyFrameRenderedProperty = DependencyProperty.Register
            (
                "OnKeyFrameRendered",
                typeof(Action),
                typeof(EngineD3DImageBehavior),
                new PropertyMetadata(null)
            );
        /// <summary>
        /// Binds two-way by default so that writing false back here also clears the bound source.
        /// The next true from the source then counts as a change again.
        /// </summary>
        public static readonly DependencyProperty ResetVideoProperty = DependencyProperty.Register
            (
                "ResetVideo",
                typeof(bool),
                typeof(EngineD3DImageBehavior),
                new FrameworkPropertyMetadata(false, OnResetVideoChanged)
                {
                    BindsTwoWayByDefault = true
                }
            );

        /// <summary>
        /// Writing false re-enters this callback with a false value, which the check ignores. The
        /// reset itself is deferred to the next rendering pass through _externalResetRequest.
        /// </summary>
        private static void OnResetVideoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ins = d as EngineD3DImageBehavior;
            if (ins != null && (e.NewValue is bool) && (bool) e.NewValue)
            {
                ins._externalResetRequest = true;
                //设置为false避免连续触发
                ins.ResetVideo = false;
            }
        }

        /// <summary>
        /// _isLostDevice and _isDeviceError only keep each device problem from being logged on
        /// every frame; a ready status clears both.
        /// </summary>
        private bool _isLostDevice = false;
        private bool _isDeviceError = false;
        /// <summary>
        /// Set when the back-buffer hand-off throws. From then on the rendering handler returns
        /// before it asks the engine for anything.
        /// </summary>
        private bool _setbackBufferFailed = false;

        /// <summary>
        /// 避免多帧之间没有渲染问题
        /// </summary>
        private bool _isReseted = false;

        private bool _externalResetRequest = false;

        /// <summary>
        /// RenderingTime of the last drawn frame. WPF can raise Rendering more than once for the
        /// same frame, and comparing against this value keeps a frame from being drawn twice.
        /// </summary>
        private TimeSpan _lastRender;

        /// <summary>
        /// True while the Image shows a WriteableBitmap filled from the engine's raw buffer instead
        /// of a D3DImage.
        /// </summary>
        private bool _usingSoftwareFallback = false;

        /// <summary>
        /// 视频对应用户ID
        /// </summary>
        public int UserId
        {
            get { return (int)GetValue(UserIdProperty); }
            set { SetValue(UserIdProperty, value); }
        }

        /// <summary>
        /// 视频对应流类型
        /// </summary>
        public StreamType StreamType
        {
            get { return (StreamType)GetValue(StreamTypeProperty); }
            set { SetValue(StreamTypeProperty, value); }
        }

        /// <summary>
        /// 在组件不可见時候图像数据
        /// </summary>
        public bool ResetOnVisible
        {
            get { return (bool)GetValue(ResetOnVisibleProperty); }
            set { SetValue(ResetOnVisibleProperty, value); }
        }

        /// <summary>
        /// 关键帧渲染完成
        /// </summary>
        public Action OnKeyFrameRendered
        {
            get { return (Action) GetValue(OnKeyFrameRenderedProperty); }
            set { SetValue(OnKeyFrameRenderedProperty, value); }
        }

        public bool ResetVideo
        {
            get {return (bool) GetValue(ResetVideoProperty);}
            set { SetValue(ResetVideoProperty, value);}
        }

        /// <summary>
        /// 标识已渲染第一帧(KeyFrame)
        /// </summary>
        public bool KeyFrameRendered
        {
            get {return (bool) GetValue(KeyFrameRenderedProperty);}
            set { SetValue(KeyFrameRenderedProperty, value);}
        }

        private static void OnUserIdChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ins = d as EngineD3DImageBehavior;
            ins?.OnRenserSourceChanged();
        }

        private static void OnStreamTypeChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ins = d as EngineD3DImageBehavior;
            ins?.OnRenserSourceChanged();
        }

        /// <summary>
        /// Removing the handlers before adding them keeps a repeated setup from subscribing twice.
        /// CompositionTarget.Rendering is static, so its subscription keeps this behavior alive
        /// until OnCleanup removes it.
        /// </summary>
        protected override void OnSetup()
        {
            base.OnSetup();
            AssociatedObject.SizeChanged -= AssociatedObject_SizeChanged;
            AssociatedObject.SizeChanged += AssociatedObject_SizeChanged;
            CompositionTarget.Rendering -= CompositionTarget_Rendering;
            CompositionTarget.Rendering += CompositionTarget_Rendering;
        }

        protected override void OnCleanup()
        {
            base.OnCleanup();

            AssociatedObject.SizeChanged -= AssociatedObject_SizeChanged;
            CompositionTarget.Rendering -= CompositionTarget_Rendering;
            if (AllowReload && ResetOnVisible)
            {
                Reset();
            }
        }

        /// <summary>
        /// Resets only once a source exists, so a UserId or StreamType change before the first
        /// frame does nothing here. The next pass simply looks up the new render id.
        /// </summary>
        private void OnRenserSourceChanged()
        {
            if (AssociatedObject?.Source != null)
            {
                Reset();
            }
        }

        private void CompositionTarget_Rendering(object sender, EventArgs eventArgs)
        {
            // While the element is hidden or a reset is pending, no frame is drawn. A pending reset
            // always runs; otherwise Reset runs at most once in such a stretch, and only when
            // ResetOnVisible is set, because _isReseted stays true until a visible pass clears it below.
            if (!AssociatedObject.IsVisible || _externalResetRequest)
            {
                if (_externalResetRequest || (ResetOnVisible && !_isReseted))
                {
                    Reset();
                }
                return;
            }
            if (_setbackBufferFailed) return;

            _isReseted = false;
            var renderId = TutorEngineAdapter.GetRenderId(UserId, StreamType);

            D3DImage image = AssociatedObject.Source as D3DImage;
            // The D3DImage is created on the first visible pass. It is also created after Reset
            // has cleared the fallback flag while a WriteableBitmap is still the source, which
            // swaps the element back to Direct3D.
            if (!_usingSoftwareFallback && image == null)
            {
                image = new D3DImage();
                AssociatedObject.Source = image;
            }

            // These are the element's set Width and Height, not its laid-out size; anything below
            // 1 skips the frame.
            int width = (int)AssociatedObject.Width;
            int height = (int)AssociatedObject.Height;

            if (width <= 0 || height <= 0) return;
            // The switch happens once. The bitmap matches the element at 96 DPI with 4 bytes per
            // pixel, and image is nulled so the Direct3D branch is skipped. The engine is told the
            // unscaled size on every pass so its buffer keeps matching the bitmap.
            if (TutorEngineAdapter.GetNeedSoftwareFallback(renderId))
            {
                if (!_usingSoftwareFallback)
                {
                    AssociatedObject.Source = new WriteableBitmap(width, height, 96, 96, PixelFormats.Pbgra32, null);
                    image = null;
                    _usingSoftwareFallback = true;
                }
                TutorEngineAdapter.SetSize(renderId, (uint)width, (uint)height);
            }

            if (!TutorEngineAdapter.IsFrameUpdated(renderId))
            {
                return;
            }

            var renderTime = (RenderingEventArgs)eventArgs;
            if (_usingSoftwareFallback && _lastRender != renderTime.RenderingTime)
            {
                var bitmap = AssociatedObject.Source as WriteableBitmap;
                IntPtr ptr;
                TutorEngineAdapter.GetRawBufferNoRef(renderId, out ptr);
                // Even without a buffer, the unlock and RenderOffFrame calls still follow
                // GetRawBufferNoRef, just as after a successful copy.
                if (ptr == IntPtr.Zero)
                {
                    TutorEngineAdapter.UnlockRawBuffer(renderId);
                    TutorEngineAdapter.RenderOffFrame(renderId);
                    return;
                }
                using (var ctx = bitmap.GetBitmapContext())
                {
                    var w = ctx.Width;
                    var h = ctx.Height;
                    if (w <= 0 || h <= 0)
                        return;
                    // Pbgra32 takes 4 bytes per pixel, so a 640 by 360 bitmap needs 4 × 640 × 360
                    // = 921,600 bytes. The copy assumes the engine's buffer has the same size and
                    // row layout.
                    int count = 4 * w * h;
                    BlockCopy(ptr, 0, ctx, 0, count);
                }
                TutorEngineAdapter.UnlockRawBuffer(renderId);
                TutorEngineAdapter.RenderOffFrame(renderId);
                _lastRender = renderTime.RenderingTime;
                KeyFrameRendered = true;
            }
            else if (image != null && image.IsFrontBufferAvailable && _lastRender != renderTime.RenderingTime)
            {
                // Only status 0 goes on to draw; the listed error codes return and retry on later
                // passes. Device-not-reset first asks the engine to reset the device, and codes
                // not listed fall through and draw.
                switch (TutorEngineAdapter.CheckDeviceStatus(renderId))
                {
                    case 0:
                        _isDeviceError = false;
                        _isLostDevice = false;
                        break;
                    case 1: // D3DERR_DEVICELOST
                        if (!_isLostDevice)
                        {
                            _isLostDevice = true;
                            CommonLogger.Info("D3d device D3DERR_DEVICELOST");
                        }
                        _isDeviceError = false;
                        return;
                    case 2: // D3DERR_DEVICENOTRESET
                        _isDeviceError = false;
                        _isLostDevice = false;
                        CommonLogger.Info("D3d device D3DERR_DEVICENOTRESET");
                        TutorEngineAdapter.ResetDevice(renderId);
                        return;
                    case -1: // Need recreate or not ready to init
                        if (!_isDeviceError)
                        {
                            _isDeviceError = true;
                            CommonLogger.Info("D3d device need Recreate() or Init() not finished");
                        }
                        return;
                }

                try
                {
                    // The Direct3D path sizes the surface in physical pixels. A 320 by 180 element
                    // at scale 1.5 asks the engine for 480 by 270.
                    TutorEngineAdapter.SetSize(renderId,
                        (uint) (width*DpiUtils.CurrentDpiScaleX),
                        (uint) (height*DpiUtils.CurrentDpiScaleY));

                    IntPtr surfaceBackBuffer;
                    TutorEngineAdapter.GetBackBufferNoRef(renderId, out surfaceBackBuffer);

                    if (surfaceBackBuffer != IntPtr.Zero)
                    {
                        // The back buffer may only be set and marked dirty between Lock and
                        // Unlock. Render is called while the image is locked so the engine draws
                        // into the surface before WPF reads it, and the whole surface is marked
                        // dirty.
                        image.Lock();
                        try
                        {
                            image.SetBackBuffer(D3DResourceType.IDirect3DSurface9, surfaceBackBuffer);
                            TutorEngineAdapter.Render(renderId);
                            image.AddDirtyRect(new Int32Rect(0, 0, image.PixelWidth, image.PixelHeight));
                        }
                        finally
                        {
                            image.Unlock();
                        }
                        _lastRender = renderTime.RenderingTime;
                        KeyFrameRendered = true;
                    }
                }
                catch (Exception e)
                {
                    _setbackBufferFailed = true;
                    // Only the inner exception's text is reported, so the value is null when there
                    // is none.
                    LarkDelegates.SendEntry("EngineD3DImageBehaviorException",
                        new Dictionary<string, string>
                        {
                            {"value", e.InnerException?.ToString()}
                        },
                        null, LarkLogLevel.Error);
                }
            }
        }

        /// <summary>
        /// Only the software bitmap has to be rebuilt here; the Direct3D surface is resized through
        /// SetSize on the next pass. The old picture is scaled into the new bitmap, so the last
        /// frame stays visible, stretched, until the engine supplies one at the new size.
        /// </summary>
        private void AssociatedObject_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_usingSoftwareFallback)
            {
                int width = (int)AssociatedObject.Width;
                int height = (int)AssociatedObject.Height;
                if (width <= 0 || height <= 0) return;

                WriteableBitmap bitmap_old = AssociatedObject.Source as WriteableBitmap;
                WriteableBitmap bitmap_new = new WriteableBitmap(width, height, 96, 96, PixelFormats.Pbgra32, null);
                AssociatedObject.Source = bitmap_new;

                if (bitmap_old != null && bitmap_old.PixelWidth > 0 && bitmap_old.PixelHeight > 0)
                {
                    // Going from 640×360 to 320×180 gives a scale of 0.5 each way. The rescaled
                    // image is then 320×180, with a stride of 320×4 = 1,280 bytes and a buffer of
                    // 1,280×180 = 230,400 bytes.
                    double scaleX = (double)bitmap_new.PixelWidth / (double)bitmap_old.PixelWidth;
                    double scaleY = (double)bitmap_new.PixelHeight / (double)bitmap_old.PixelHeight;
                    var rescaled = new TransformedBitmap(bitmap_old, new ScaleTransform(scaleX, scaleY));
                    int rawstride = rescaled.PixelWidth * (rescaled.Format.BitsPerPixel / 8);
                    byte[] rawpixel = new byte[rawstride * rescaled.PixelHeight];
                    rescaled.CopyPixels(rawpixel, rawstride, 0);
                    bitmap_new.WritePixels(new Int32Rect(0, 0, rescaled.PixelWidth, rescaled.PixelHeight), rawpixel, rawstride, 0);
                }
            }
        }

        /// <summary>
        /// Copies count bytes from the engine's buffer straight into the bitmap's pixel memory at
        /// the given offsets. dest.Pixels is usable only while the BitmapContext is open, which is
        /// why the caller copies inside its using block.
        /// </summary>
        [TargetedPatchingOptOutAttribute("Candidate for inlining across NGen boundaries for performance reasons")]
        static unsafe void BlockCopy(IntPtr src, int srcOffset, BitmapContext dest, int destOffset, int count)
        {
            Byte* pSrc = (Byte*)src;
            Byte* pDest;

            pDest = (Byte*)dest.Pixels;

            VcRuntime.CopyUnmanagedMemory(pSrc, srcOffset, pDest, destOffset, count);
        }

        /// <summary>
        /// Clears all frame state so the next visible pass starts fresh. It turns fallback off, and
        /// sets KeyFrameRendered to false so the first-frame callback can fire again. A D3DImage
        /// has its back buffer set to a zero pointer inside Lock and Unlock, and a fallback bitmap
        /// is blanked.
        /// </summary>
        private void Reset()
        {
            _isReseted = true;
            _externalResetRequest = false;
            _usingSoftwareFallback = false;
            KeyFrameRendered = false;

            var image = AssociatedObject.Source as D3DImage;
            if (image != null)
            {
                image.Lock();
                try
                {
                    image.SetBackBuffer(
                        D3DResourceType.IDirect3DSurface9,
                        IntPtr.Zero);
                }
                catch (Exception e)
                {
                    // A failure to detach the surface is only reported; Unlock still runs
                    // afterwards.
                    LarkDelegates.SendEntry("EngineD3DImageBehaviorException/Reset",
                        new Dictionary<string, string>
                        {
                            {"value", e.InnerException?.ToString()}
                        },
                        null,
                        LarkLogLevel.Error);
                }
                image.Unlock();
            }
            var bitmap = AssociatedObject.Source as WriteableBitmap;
            bitmap?.Clear();
        }
    }
}
