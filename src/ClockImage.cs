/*
 * Loads a picture file with GDI+, turns it into a WPF BitmapSource resized by Scale, and puts it
 * in an Image control that shows it at that pixel size. For day-dependent hands it builds a file
 * name from the day number and has the Hand reload itself, so FaceWidth, FaceHeight, ImageRoot and
 * Scale must be set before GetDayImage is called.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Windows.Interop;
using System.Windows;
using Image = System.Windows.Controls.Image;

namespace clock
{
    class ClockImage
    {
        public double Scale { get; set; }
        public int FaceWidth { get; set; }
        public int FaceHeight { get; set; }
        public string ImageRoot { get; set; }

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        public Image CreateImage(string path, out int w, out int h)
        {
            Image image = new Image();
            LoadImage(image, path, out w, out h);
            return image;
        }

        public void LoadImage(Image image, string path, out int w, out int h)
        {
            BitmapSource source = LoadImageSource(path, out w, out h);
            image.Source = source;
            image.Stretch = System.Windows.Media.Stretch.None;
        }

        public BitmapSource LoadImageSource(string path, out int w, out int h)
        {
            Bitmap originalImage = new Bitmap(path);

            // Sizes are truncated toward zero, so a 301-pixel width at scale 1.5 gives 451.
            int newWidth = (int)(originalImage.Width * Scale);
            int newHeight = (int)(originalImage.Height * Scale);

            IntPtr ptr = originalImage.GetHbitmap();
            originalImage.Dispose();
            var source = Imaging.CreateBitmapSourceFromHBitmap(ptr, IntPtr.Zero, Int32Rect.Empty,
                BitmapSizeOptions.FromWidthAndHeight(newWidth, newHeight));
            // The source holds its own copy of the pixels, so the GDI handle can go.
            DeleteObject(ptr);

            w = newWidth;
            h = newHeight;
            return source;
        }

        public void GetDayImage(Hand hand, int day)
        {
            string[] parts = hand.ImageName.Split('.');
            // The original name is put back after loading so that each day starts again from the
            // base name: with "day.png", day 7 loads "day7.png" and day 8 later loads "day8.png".
            string backup = hand.ImageName;
            hand.ImageName = string.Format("{0}{1}.{2}", parts[0], day, parts[1]);
            hand.LoadImage(FaceWidth, FaceHeight, ImageRoot, Scale);
            hand.ImageName = backup;
        }
    }
}
