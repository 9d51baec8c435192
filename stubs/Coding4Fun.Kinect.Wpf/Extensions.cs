// Replacement for Coding4Fun.Kinect.Wpf, which no package registry serves: the three members that
// the program calls, written from their callers.
using System.IO;
using System.Windows.Media.Imaging;
using Microsoft.Kinect;

namespace Coding4Fun.Kinect.Wpf
{
    public enum ImageFormat
    {
        Jpeg
    }

    public static class Extensions
    {
        /// <summary>
        /// Maps X from -maxSkeletonX..maxSkeletonX onto 0..width and Y from maxSkeletonY..-maxSkeletonY
        /// onto 0..height, each clamped to its range. Z is kept.
        /// </summary>
        public static Joint ScaleTo(this Joint joint, int width, int height, float maxSkeletonX, float maxSkeletonY)
        {
            SkeletonPoint position = joint.Position;
            position.X = scale(position.X, maxSkeletonX, width);
            position.Y = scale(-position.Y, maxSkeletonY, height);
            joint.Position = position;
            return joint;
        }

        private static float scale(float value, float max, int size)
        {
            float scaled = (value + max) / (2 * max) * size;
            if (scaled < 0)
                return 0;
            if (scaled > size)
                return size;
            return scaled;
        }

        /// <summary>
        /// Encodes the bitmap into the file at path, which it creates or overwrites.
        /// </summary>
        public static void Save(this BitmapSource bitmap, string path, ImageFormat format)
        {
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                encoder.Save(stream);
            }
        }
    }
}
