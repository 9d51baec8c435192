// Stand-in for the Kinect for Windows SDK v1 (Microsoft.Kinect): the colour, depth and skeleton
// streams and their frames. A frame holds blank pixels (black colour, depth 0 with no player) and
// skeletons none of which is tracked. A stream that is not enabled gives no frame (null).
using System;

namespace Microsoft.Kinect
{
    public enum ColorImageFormat
    {
        RgbResolution640x480Fps30
    }

    public enum DepthImageFormat
    {
        Resolution640x480Fps30,
        Resolution320x240Fps30
    }

    public class ColorImageStream
    {
        private bool enabled;

        public int FrameWidth
        {
            get { return 640; }
        }

        public int FrameHeight
        {
            get { return 480; }
        }

        public void Enable()
        {
            enabled = true;
        }

        internal ColorImageFrame openFrame()
        {
            return enabled ? new ColorImageFrame(FrameWidth, FrameHeight) : null;
        }
    }

    public class DepthImageStream
    {
        private bool enabled;
        private DepthImageFormat format = DepthImageFormat.Resolution640x480Fps30;

        public int FrameWidth
        {
            get { return widthOf(format); }
        }

        public int FrameHeight
        {
            get { return heightOf(format); }
        }

        public int FramePixelDataLength
        {
            get { return FrameWidth * FrameHeight; }
        }

        public void Enable()
        {
            Enable(DepthImageFormat.Resolution640x480Fps30);
        }

        public void Enable(DepthImageFormat format)
        {
            this.format = format;
            enabled = true;
        }

        internal static int widthOf(DepthImageFormat format)
        {
            return format == DepthImageFormat.Resolution320x240Fps30 ? 320 : 640;
        }

        internal static int heightOf(DepthImageFormat format)
        {
            return widthOf(format) * 3 / 4;
        }

        internal DepthImageFrame openFrame()
        {
            return enabled ? new DepthImageFrame(FramePixelDataLength) : null;
        }
    }

    public class SkeletonStream
    {
        private bool enabled;

        public bool AppChoosesSkeletons { get; set; }

        // Nobody is tracked here, so there is nothing for the parameters to smooth.
        public void Enable(TransformSmoothParameters parameters)
        {
            enabled = true;
        }

        internal SkeletonFrame openFrame()
        {
            return enabled ? new SkeletonFrame() : null;
        }
    }

    public struct TransformSmoothParameters
    {
        public float Smoothing { get; set; }
        public float Correction { get; set; }
        public float Prediction { get; set; }
        public float JitterRadius { get; set; }
        public float MaxDeviationRadius { get; set; }
    }

    public class ColorImageFrame : IDisposable
    {
        internal ColorImageFrame(int width, int height)
        {
            PixelDataLength = width * height * 4;
        }

        // Bgr32: four bytes a pixel
        public int PixelDataLength { get; private set; }

        public void CopyPixelDataTo(byte[] pixelData)
        {
            Array.Clear(pixelData, 0, PixelDataLength);
        }

        /// <summary>
        /// Dispose releases nothing in this stub, while the SDK's frame gives its buffer back to
        /// the sensor when disposed.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public struct DepthImagePixel
    {
        // millimetres; 0 where nothing was measured
        public short Depth { get; private set; }
        public short PlayerIndex { get; private set; }
    }

    public class DepthImageFrame : IDisposable
    {
        private readonly int pixelDataLength;

        internal DepthImageFrame(int pixelDataLength)
        {
            this.pixelDataLength = pixelDataLength;
        }

        // the range in millimetres that the sensor measures
        public int MinDepth
        {
            get { return 800; }
        }

        public int MaxDepth
        {
            get { return 4000; }
        }

        public void CopyDepthImagePixelDataTo(DepthImagePixel[] pixelData)
        {
            Array.Clear(pixelData, 0, pixelDataLength);
        }

        public void Dispose()
        {
        }
    }

    public class SkeletonFrame : IDisposable
    {
        public int SkeletonArrayLength
        {
            get { return 6; }
        }

        public void CopySkeletonDataTo(Skeleton[] skeletonData)
        {
            for (int i = 0; i < SkeletonArrayLength; i++)
                skeletonData[i] = new Skeleton();
        }

        public void Dispose()
        {
        }
    }

    public class AllFramesReadyEventArgs : EventArgs
    {
        private readonly KinectSensor sensor;

        internal AllFramesReadyEventArgs(KinectSensor sensor)
        {
            this.sensor = sensor;
        }

        /// <summary>
        /// An enabled stream always gives a frame here, unlike the SDK, which can also return null
        /// for an enabled stream once a newer frame has replaced the one this event announced.
        /// </summary>
        public ColorImageFrame OpenColorImageFrame()
        {
            return sensor.ColorStream.openFrame();
        }

        public DepthImageFrame OpenDepthImageFrame()
        {
            return sensor.DepthStream.openFrame();
        }

        public SkeletonFrame OpenSkeletonFrame()
        {
            return sensor.SkeletonStream.openFrame();
        }
    }

    public class DepthImageFrameReadyEventArgs : EventArgs
    {
        private readonly DepthImageStream stream;

        internal DepthImageFrameReadyEventArgs(DepthImageStream stream)
        {
            this.stream = stream;
        }

        public DepthImageFrame OpenDepthImageFrame()
        {
            return stream.openFrame();
        }
    }
}
