/*
 * Converts between GDI+ bitmaps and WPF bitmap sources in both directions as extension methods.
 * One direction goes through a GDI bitmap handle, the other through an in-memory BMP encoding.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace CustomControlLibrary.Helpers
{
    public static class ImageHelper
    {
        [DllImport("Gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        public static BitmapSource Bitmap2BitmapSource(this Bitmap bitmap)
        {
            if(bitmap == null)
            {
                return null;
            }

            // GetHbitmap makes a GDI object that the garbage collector does not free, so the
            // finally block deletes it with DeleteObject. That block also disposes the input
            // bitmap, so callers must not use the bitmap afterwards.
            IntPtr hObject = bitmap.GetHbitmap();
            try
            {
                return Imaging.CreateBitmapSourceFromHBitmap(hObject, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                bitmap?.Dispose();
                DeleteObject(hObject);
            }
        }

        public static Bitmap BitmapSource2Bitmap(this BitmapSource source)
        {
            using (MemoryStream outStream = new MemoryStream())
            {
                // Encodes the source as BMP into memory so GDI+ can decode it back.
                BmpBitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(source));
                enc.Save(outStream);
                // A bitmap read from a stream needs that stream open for its whole life, so a copy
                // that owns its pixels is returned before the stream is disposed.
                using (Bitmap streamBitmap = new Bitmap(outStream))
                {
                    return new Bitmap(streamBitmap);
                }
            }
        }
    }
}
