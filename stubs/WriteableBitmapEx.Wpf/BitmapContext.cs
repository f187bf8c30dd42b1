// Stand-in for WriteableBitmapEx (outside code no registry serves): only the members this project calls.
using System;
using System.Windows;

namespace System.Windows.Media.Imaging
{
    /// <summary>
    /// Holds a WriteableBitmap locked for direct pixel access; disposing marks the whole bitmap
    /// dirty and unlocks it.
    /// </summary>
    public unsafe struct BitmapContext : IDisposable
    {
        private readonly WriteableBitmap _bitmap;

        internal BitmapContext(WriteableBitmap bitmap)
        {
            _bitmap = bitmap;
            _bitmap.Lock();
            Width = bitmap.PixelWidth;
            Height = bitmap.PixelHeight;
            Pixels = (int*)bitmap.BackBuffer;
        }

        public int Width { get; }

        public int Height { get; }

        public int* Pixels { get; }

        public void Dispose()
        {
            if (_bitmap == null)
            {
                return;
            }
            _bitmap.AddDirtyRect(new Int32Rect(0, 0, Width, Height));
            _bitmap.Unlock();
        }
    }

    public static class WriteableBitmapExtensions
    {
        public static BitmapContext GetBitmapContext(this WriteableBitmap bmp)
        {
            return new BitmapContext(bmp);
        }

        /// <summary>
        /// Sets every pixel to transparent black.
        /// </summary>
        public static unsafe void Clear(this WriteableBitmap bmp)
        {
            using (var context = bmp.GetBitmapContext())
            {
                var bytes = (byte*)bmp.BackBuffer;
                var length = (long)bmp.BackBufferStride * context.Height;
                for (long i = 0; i < length; i++)
                {
                    bytes[i] = 0;
                }
            }
        }
    }
}
