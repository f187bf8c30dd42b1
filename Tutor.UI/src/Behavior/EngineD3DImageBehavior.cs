/*
 * Attached to an Image, this behavior draws an engine video stream once per WPF composition frame.
 * On each Rendering tick it gets the render id from UserId and StreamType. It then either hands
 * the engine's Direct3D back buffer to a D3DImage or, when the engine asks for software fallback,
 * copies the engine's raw pixel buffer into a WriteableBitmap. Visibility, size, device status and
 * frame updates are checked first. Reset releases the current surface and is triggered by source
 * changes, hiding, ResetVideo and cleanup; KeyFrameRendered turns true on the first frame drawn
 * after it.
 */
using Tutor.EngineWrapper;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Tutor.UI.Behavior
{
    public class EngineD3DImageBehavior : SafeBehavior<Image>
    {
        /// <summary>
        /// Changing UserId or StreamType resets the current image if one exists, and the next tick
        /// draws with the new render id.
        /// </summary>
        public static readonly DependencyProperty UserIdProperty =
            DependencyProperty.Register("UserId", typeof(int), typeof(EngineD3DImageBehavior),
                new FrameworkPropertyMetadata(0, OnUserIdChanged));

        public int UserId
        {
            get { return (int) GetValue(UserIdProperty); }
            set { SetValue(UserIdProperty, value); }
        }

        public static readonly DependencyProperty StreamTypeProperty =
            DependencyProperty.Register("StreamType", typeof(TutorEngineAdapter.sylafen.StreamType), typeof(EngineD3DImageBehavior),
                new FrameworkPropertyMetadata(TutorEngineAdapter.sylafen.StreamType.STREAM_TYPE_DEFAULT, OnStreamTypeChanged));

        public TutorEngineAdapter.sylafen.StreamType StreamType
        {
            get { return (TutorEngineAdapter.sylafen.StreamType)GetValue(StreamTypeProperty); }
            set { SetValue(StreamTypeProperty, value); }
        }

        public static readonly DependencyProperty ResetOnVisibleProperty =
            DependencyProperty.Register("ResetOnVisible", typeof(bool), typeof(EngineD3DImageBehavior),
                new FrameworkPropertyMetadata(false));

        public bool ResetOnVisible
        {
            get { return (bool)GetValue(ResetOnVisibleProperty); }
            set { SetValue(ResetOnVisibleProperty, value); }
        }

        /// <summary>
        /// Reset sets this to false and each drawn frame sets it to true. WPF calls the change
        /// callback only when the value changes, so OnKeyFrameRendered runs once per reset, on the
        /// first frame drawn after it.
        /// </summary>
        public static readonly DependencyProperty KeyFrameRenderedProperty =
            DependencyProperty.Register(
                "KeyFrameRendered", 
                typeof(bool),
                typeof(EngineD3DImageBehavior), 
                new PropertyMetadata(false, OnKeyFrameRenderedChanged));

        public bool KeyFrameRendered
        {
            get { return (bool)GetValue(KeyFrameRenderedProperty); }
            set { SetValue(KeyFrameRenderedProperty, value); }
        }

        private static void OnKeyFrameRenderedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!((bool) e.NewValue))
            {
                return;
            }
            var b = d as EngineD3DImageBehavior;
            if (b?.OnKeyFrameRendered != null)
            {
                b.OnKeyFrameRendered();
            }
        }

        public static readonly DependencyProperty OnKeyFrameRenderedProperty =
            DependencyProperty.Register("OnKeyFrameRendered", typeof(Action), typeof(EngineD3DImageBehavior), new PropertyMetadata(null));

        public Action OnKeyFrameRendered
        {
            get { return (Action)GetValue(OnKeyFrameRenderedProperty); }
            set { SetValue(OnKeyFrameRenderedProperty, value); }
        }

        /// <summary>
        /// Acts as a one-shot trigger: a true value queues a reset, and the callback writes false
        /// back, which the two-way binding pushes to the source so the next true is a change again.
        /// </summary>
        public static readonly DependencyProperty ResetVideoProperty =
            DependencyProperty.Register("ResetVideo", typeof (bool), typeof (EngineD3DImageBehavior),
                new FrameworkPropertyMetadata(false, OnResetVideoChanged)
                {
                    BindsTwoWayByDefault = true
                });

        public bool ResetVideo
        {
            get { return (bool)GetValue(ResetVideoProperty); }
            set { SetValue(ResetVideoProperty, value); }
        }

        private static void OnResetVideoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var b = d as EngineD3DImageBehavior;
            if (b != null && e.NewValue is bool && ((bool)e.NewValue)) {
                // No request is queued when the element is already reset. While a request is
                // pending, Rendering draws nothing and resets on its next pass; any Reset call
                // clears the request.
                b._externalResetRequest = !b._isReseted;
                b.ResetVideo = false;
            }
        }

        private static void OnUserIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var b = d as EngineD3DImageBehavior;
            if (b != null)
                b.OnRenserSourceChanged();
        }

        private static void OnStreamTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var b = d as EngineD3DImageBehavior;
            if (b != null)
                b.OnRenserSourceChanged();
        }

        protected override void OnSetup()
        {
            base.OnSetup();
            this.AssociatedObject.SizeChanged -= AssociatedObject_SizeChanged;
            this.AssociatedObject.SizeChanged += AssociatedObject_SizeChanged;
            // CompositionTarget.Rendering is a static event, so the handler has to be removed in
            // OnCleanup or it keeps running for this instance.
            CompositionTarget.Rendering -= CompositionTarget_Rendering;
            CompositionTarget.Rendering += CompositionTarget_Rendering;
        }

        protected override void OnCleanup()
        {
            base.OnCleanup();
            this.AssociatedObject.SizeChanged -= AssociatedObject_SizeChanged;
            CompositionTarget.Rendering -= CompositionTarget_Rendering;
            if (AllowReload && ResetOnVisible)
            {
                Reset();
            }
        }

        private void OnRenserSourceChanged()
        {
            if (this.AssociatedObject?.Source != null)
            {
                Reset();
            }
        }

        /// <summary>
        /// _isLostDevice and _isDeviceError make each log message appear once per run of that
        /// status; a 0 status clears both.
        /// </summary>
        private bool _isLostDevice;

        private bool _isDeviceError;

        /// <summary>
        /// Set when drawing the hardware frame throws; from then on every Rendering tick returns
        /// early, and nothing in this class clears it.
        /// </summary>
        private bool _setbackBufferFailed;

        /// <summary>
        /// True from Reset until the next tick that passes the visibility and request check, so
        /// each hiding causes at most one reset.
        /// </summary>
        private bool _isReseted;

        private bool _externalResetRequest;

        /// <summary>
        /// Rendering can fire more than once with the same RenderingTime, and comparing against
        /// this stops a second copy or render of that frame.
        /// </summary>
        private TimeSpan _lastRender;

        private bool _usingSoftwareFallback;

        void CompositionTarget_Rendering(object sender, EventArgs eventArgs)
        {
            if (!this.AssociatedObject.IsVisible || _externalResetRequest)
            {
                if (_externalResetRequest || (ResetOnVisible && !_isReseted))
                {
                    Reset();
                }
                return;
            }
            if (_setbackBufferFailed)
                return;

            _isReseted = false;

            int renderId = EngineWrapper.TutorEngineAdapter.GetRenderId(UserId, StreamType);
            var image = this.AssociatedObject.Source as D3DImage;

            // After Reset clears the fallback flag, a leftover WriteableBitmap source is not a
            // D3DImage, so it is replaced here and hardware drawing is tried again.
            if(!_usingSoftwareFallback && image == null){
                image = new D3DImage();
                this.AssociatedObject.Source = image;
            }

            var width = (int)Tutor.Foundation.Util.DpiUtils.GetScaledWidth(this.AssociatedObject.Width);
            var height = (int)Tutor.Foundation.Util.DpiUtils.GetScaledHeight(this.AssociatedObject.Height);

            // Pixel size comes from the element's Width and Height scaled by DpiUtils; a zero or
            // negative result skips the frame, after any D3DImage above was already created.
            if(width <= 0 || height <= 0){
                return;
            }

            // The engine decides per render id whether fallback is needed; the bitmap is created
            // once at the current size, and SetSize keeps the engine's output at that size on
            // every tick.
            if(EngineWrapper.TutorEngineAdapter.GetNeedSoftwareFallback(renderId)){
                if(!_usingSoftwareFallback){
                    this.AssociatedObject.Source = new WriteableBitmap(width, height, Tutor.Foundation.Util.DpiUtils.DpiX, Tutor.Foundation.Util.DpiUtils.DpiY, PixelFormats.Pbgra32, null);
                    image = null;
                    _usingSoftwareFallback = true;
                }

                EngineWrapper.TutorEngineAdapter.SetSize(renderId, (UInt32)width, (UInt32)height);
            }

            if(!EngineWrapper.TutorEngineAdapter.IsFrameUpdated(renderId)){
                return;
            }

            var args = (RenderingEventArgs)eventArgs;
            if(_usingSoftwareFallback) {
                if(_lastRender != args.RenderingTime) {
                    var source = this.AssociatedObject.Source as WriteableBitmap;
                    IntPtr pBits;
                    // Every exit after getting the raw buffer calls UnlockRawBuffer and then
                    // RenderOffFrame, also when the pointer is null.
                    EngineWrapper.TutorEngineAdapter.GetRawBufferNoRef(renderId, out pBits);
                    if(pBits == IntPtr.Zero) {
                        EngineWrapper.TutorEngineAdapter.UnlockRawBuffer(renderId);
                        EngineWrapper.TutorEngineAdapter.RenderOffFrame(renderId);
                        return;
                    }
                        
                    using(var bitmap = source.GetBitmapContext()) {
                        var w = bitmap.Width;
                        var h = bitmap.Height;

                        if(w <= 0 || h <= 0) {
                            EngineWrapper.TutorEngineAdapter.UnlockRawBuffer(renderId);
                            EngineWrapper.TutorEngineAdapter.RenderOffFrame(renderId);
                            return;
                        }

                        // Pbgra32 uses 4 bytes per pixel, so a 640 by 360 bitmap copies 4 * 640 *
                        // 360 = 921,600 bytes as one block from the engine buffer.
                        var len = 4 * w * h;
                        BlockCopy(pBits, 0, bitmap, 0, len);
                    }

                    EngineWrapper.TutorEngineAdapter.UnlockRawBuffer(renderId);
                    EngineWrapper.TutorEngineAdapter.RenderOffFrame(renderId);
                    _lastRender = args.RenderingTime;
                    KeyFrameRendered = true;
                }
                return;
            }

            // The hardware path needs a D3DImage with an available front buffer and a frame not
            // yet drawn at this RenderingTime.
            if (image != null && image.IsFrontBufferAvailable && _lastRender != args.RenderingTime)
            {
                
                // Status 1 (logged as device lost) waits; 2 (logged as not reset) asks the engine
                // to reset the device and waits; -1 waits; 0 and any other value go on to draw.
                var result = EngineWrapper.TutorEngineAdapter.CheckDeviceStatus(renderId);
                if (result == 0)
                {
                    _isDeviceError = false;
                    _isLostDevice = false;
                }
                else if (result == 1)
                {
                    if (!_isLostDevice)
                    {
                        _isLostDevice = true;
                        Tutor.Foundation.Util.Logger.CommonLogger.Info("D3d device D3DERR_DEVICELOST");
                    }
                    _isDeviceError = false;
                    return;
                }
                else if (result == 2)
                {
                    _isDeviceError = false;
                    _isLostDevice = false;
                    Tutor.Foundation.Util.Logger.CommonLogger.Info("D3d device D3DERR_DEVICENOTRESET");
                    EngineWrapper.TutorEngineAdapter.ResetDevice(renderId);
					return;
                }
                else if (result == -1)
                {
                    if (!_isDeviceError)
                    {
                        _isDeviceError = true;
                        Tutor.Foundation.Util.Logger.CommonLogger.Info("D3d device need Recreate() or Init() not finished");
                    }
                    return;
                }
                
                try
                {
                    EngineWrapper.TutorEngineAdapter.SetSize(renderId, (uint)width, (uint)height);
                    IntPtr pSurface;
                    EngineWrapper.TutorEngineAdapter.GetBackBufferNoRef(renderId, out pSurface);
                    if (pSurface != IntPtr.Zero)
                    {
                        // Between Lock and Unlock the back buffer is set, the engine renders into
                        // it, and the whole image is marked dirty so WPF presents the new frame.
                        image.Lock();
                        try
                        {
                            image.SetBackBuffer(D3DResourceType.IDirect3DSurface9, pSurface);
                            EngineWrapper.TutorEngineAdapter.Render(renderId);

                            image.AddDirtyRect(new Int32Rect(0, 0, image.PixelWidth, image.PixelHeight));
                        }
                        finally
                        {
                            image.Unlock();
                        }

                        _lastRender = args.RenderingTime;
                        KeyFrameRendered = true;
                    }
                }
                catch (Exception ex)
                {
                    _setbackBufferFailed = true;
                    var exceptionDict = new System.Collections.Generic.Dictionary<string, string> { { "value", ex.InnerException?.ToString() } };
                    Tutor.Logic.Live.LarkDelegates.SendEntry("EngineD3DImageBehaviorException", exceptionDict);
                }
            }
        }
        private void AssociatedObject_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only the software bitmap is rebuilt here; the D3DImage path passes the size to
            // SetSize on every tick.
            if(_usingSoftwareFallback) {
                var width = (int)Tutor.Foundation.Util.DpiUtils.GetScaledWidth(this.AssociatedObject.Width);
                var height = (int)Tutor.Foundation.Util.DpiUtils.GetScaledHeight(this.AssociatedObject.Height);
                // As in the render tick, a zero or negative size keeps the current bitmap.
                if(width <= 0 || height <= 0) {
                    return;
                }
                var last = this.AssociatedObject.Source as WriteableBitmap;
                var newBitmap = new WriteableBitmap(width, height, Tutor.Foundation.Util.DpiUtils.DpiX, Tutor.Foundation.Util.DpiUtils.DpiY, PixelFormats.Pbgra32, null);
                this.AssociatedObject.Source = newBitmap;
                // The new bitmap is already the Source, so a missing or empty previous bitmap just
                // leaves it blank.
                if(last == null || last.PixelWidth <= 0 || last.PixelHeight <= 0) {
                    return;
                }
                // The old frame is scaled into the new size so it stays shown until the engine
                // draws one at that size; going from 800x600 to 400x300 gives scaleX = scaleY =
                // 0.5, and a stride of 400 * 4 = 1,600 bytes.
                var scaleX = (double)newBitmap.PixelWidth / last.PixelWidth;
                var scaleY = (double)newBitmap.PixelHeight / last.PixelHeight;
                var transformedBitmap = new TransformedBitmap(last, new ScaleTransform(scaleX, scaleY));
                var stride = transformedBitmap.PixelWidth * (transformedBitmap.Format.BitsPerPixel / 8);
                var buffer = new byte[stride * transformedBitmap.PixelHeight];
                transformedBitmap.CopyPixels(buffer, stride, 0);
                newBitmap.WritePixels(new Int32Rect(0, 0, transformedBitmap.PixelWidth, transformedBitmap.PixelHeight), buffer, stride, 0);
            }
        }

        //Copies from src to dest assuming dest contains only a 1-D array
        [System.Runtime.TargetedPatchingOptOut("Candidate for inlining across NGen boundaries for performance reasons")]
        static unsafe void BlockCopy(IntPtr src, int srcOffset, BitmapContext dest, int destOffset, int count)
        {
            // dest.Pixels is the bitmap's pixel pointer, usable while the BitmapContext from
            // GetBitmapContext is open, which the caller's using block ensures.
            Tutor.Foundation.NativeApi.VcRuntime.CopyUnmanagedMemory((byte*)src, srcOffset,(byte*) dest.Pixels, destOffset, count);
        }

        private void Reset()
        {
            // Also drops a pending ResetVideo request and sets KeyFrameRendered back to false, so
            // the first frame after the reset fires OnKeyFrameRendered again.
            _isReseted = true;
            _externalResetRequest = false;
            _usingSoftwareFallback = false;
            KeyFrameRendered = false;
            var image = this.AssociatedObject.Source as D3DImage;
            if (image != null) {
                image.Lock();
                try {
                    // Setting a null back buffer under Lock detaches the engine surface from the
                    // D3DImage; a failure is reported and Unlock still runs.
                    image.SetBackBuffer(D3DResourceType.IDirect3DSurface9, IntPtr.Zero);
                }
                catch (Exception ex) {
                    var exceptionDict = new System.Collections.Generic.Dictionary<string, string> { { "value", ex.InnerException?.ToString() } };
                    Tutor.Logic.Live.LarkDelegates.SendEntry("EngineD3DImageBehaviorException/Reset", exceptionDict);
                }
                image.Unlock();
                return;
            }
            var bitmap = this.AssociatedObject.Source as WriteableBitmap;
            if(bitmap == null) {
                return;
            }
            // In fallback the bitmap is cleared with WriteableBitmapEx Clear and stays as Source
            // until the next visible tick swaps in a D3DImage.
            bitmap.Clear();
        }
    }
}
