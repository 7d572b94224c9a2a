/*
 * Holds an image as a managed byte array with four bytes per pixel, in row-major order and with no
 * row padding, so pixel (x, y) starts at byte (y * Width + x) * 4. GetPixel and SetPixel read and
 * write that array directly. The Bitmap constructor, Save and getBitmap each pin the array and
 * wrap it in a GDI+ Bitmap of format Format32bppArgb with stride Width * 4. They free the pin in a
 * finally block after the wrapping bitmap is disposed.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace JLib.JChart
{
    public class FastImage
    {
        /// <summary>
        /// Four bytes per pixel matches Format32bppArgb, and it sets both the buffer size and the
        /// stride passed to every wrapping Bitmap.
        /// </summary>
        private const int BytesPerPixel = 4;
        private const int ExtraSpace = 0;
        public byte[] _buffer;
        public int Width { get; set; }
        public int Height { get; set; }

        public FastImage(int width, int height)
        {
            Width = width;
            Height = height;
            // A 3 x 2 image, for example, gets 3 * 2 * 4 = 24 bytes, all zero, which is
            // transparent black.
            _buffer = new byte[Width * Height * BytesPerPixel];
        }

        public FastImage(Bitmap from)
        {
            Width = from.Width;
            Height = from.Height;
            _buffer = new byte[Width * Height * BytesPerPixel];

            // Pinning stops the garbage collector from moving the array while GDI+ holds its
            // address through scan0.
            var handle = GCHandle.Alloc(_buffer, GCHandleType.Pinned);
            try
            {
                var scan0 = Marshal.UnsafeAddrOfPinnedArrayElement(_buffer, 0);
                var stride = BytesPerPixel * Width;
                var format = PixelFormat.Format32bppArgb;
                using (var bitmap = new Bitmap(Width, Height, stride, format,
                                               scan0))
                using (var g = Graphics.FromImage(bitmap))
                {
                    // Drawing the source into the wrapper writes its pixels straight into _buffer,
                    // converted to 32bpp ARGB, at the source's own size from the top-left corner.
                    g.DrawImageUnscaled(from, 0, 0);
                }
            }
            finally
            {
                handle.Free();
            }
        }

        public Color GetPixel(int x, int y)
        {
            // For Width 3, the pixel (2, 1) starts at (1 * 3 + 2) * 4 = 20.
            int offset = (y * Width + x) * BytesPerPixel;
            // The bytes are stored as B, G, R, A, so alpha is read from offset + 3 and blue from
            // offset itself.
            return Color.FromArgb(
                _buffer[offset + 3],
                _buffer[offset + 2],
                _buffer[offset + 1],
                _buffer[offset]);
        }

        /// <summary>
        /// Writes bytes in B, G, R, A order, the memory layout of Format32bppArgb that GetPixel
        /// reads back.
        /// </summary>
        public void SetPixel(int x, int y, Color color)
        {
            int offset = (y * Width + x) * BytesPerPixel;
            _buffer[offset] = color.B;
            _buffer[offset + 1] = color.G;
            _buffer[offset + 2] = color.R;
            _buffer[offset + 3] = color.A;
        }

        public void Save(string filename)
        {
            // The pin has to outlast bitmap.Save, because the temporary Bitmap reads its pixels
            // from the array's address.
            var handle = GCHandle.Alloc(_buffer, GCHandleType.Pinned);
            try
            {
                var scan0 = Marshal.UnsafeAddrOfPinnedArrayElement(_buffer, 0);
                var stride = BytesPerPixel * Width;
                var format = PixelFormat.Format32bppArgb;
                using (var bitmap = new Bitmap(Width, Height, stride, format, scan0))
                {
                    bitmap.Save(filename);
                }
            }
            finally
            {
                handle.Free();
            }
        }

        public Bitmap getBitmap()
        {
            var handle = GCHandle.Alloc(_buffer, GCHandleType.Pinned);
            try
            {
                var scan0 = Marshal.UnsafeAddrOfPinnedArrayElement(_buffer, 0);
                var stride = BytesPerPixel * Width;
                var format = PixelFormat.Format32bppArgb;

                // The bitmap over the pinned buffer is copied, so the one returned owns its pixels
                // once the pin is released.
                using (var bitmap = new Bitmap(Width, Height, stride, format, scan0))
                {
                    return new Bitmap(bitmap);
                }
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
