// Stand-in for the Kinect for Windows SDK v1 (Microsoft.Kinect): skeletons, joints and the mapping
// of skeleton space (metres, the sensor at the origin, Z pointing away from it) onto the images.
namespace Microsoft.Kinect
{
    public enum SkeletonTrackingState
    {
        NotTracked,
        Tracked
    }

    public enum JointType
    {
        Head,
        ShoulderLeft,
        ShoulderRight,
        ElbowLeft,
        ElbowRight,
        HandLeft,
        HandRight
    }

    public struct SkeletonPoint
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    }

    public struct Joint
    {
        public SkeletonPoint Position { get; set; }
    }

    public class JointCollection
    {
        private readonly Joint[] joints = new Joint[(int)JointType.HandRight + 1];

        public Joint this[JointType jointType]
        {
            get { return joints[(int)jointType]; }
        }
    }

    public class Skeleton
    {
        public Skeleton()
        {
            Joints = new JointCollection();
        }

        public SkeletonTrackingState TrackingState { get; private set; }
        public SkeletonPoint Position { get; private set; }
        public JointCollection Joints { get; private set; }
    }

    public struct DepthImagePoint
    {
        public int X { get; set; }
        public int Y { get; set; }

        // millimetres
        public int Depth { get; set; }
    }

    public struct ColorImagePoint
    {
        public int X { get; set; }
        public int Y { get; set; }
    }

    /// <summary>
    /// A plain perspective projection: both cameras sit at the origin and look along Z, with a
    /// horizontal field of view of about 57 degrees.
    /// </summary>
    public class CoordinateMapper
    {
        // focal length in pixels, per pixel of image width
        private const float focalPerWidth = 0.92f;

        public DepthImagePoint MapSkeletonPointToDepthPoint(SkeletonPoint skeletonPoint, DepthImageFormat depthImageFormat)
        {
            int width = DepthImageStream.widthOf(depthImageFormat);
            float focal = width * focalPerWidth;
            DepthImagePoint point = new DepthImagePoint();
            point.X = (int)(width / 2 + focal * skeletonPoint.X / skeletonPoint.Z);
            point.Y = (int)(DepthImageStream.heightOf(depthImageFormat) / 2 - focal * skeletonPoint.Y / skeletonPoint.Z);
            point.Depth = (int)(skeletonPoint.Z * 1000);
            return point;
        }

        // With one centre and one field of view for both cameras, projecting the point again only
        // scales it from the depth image's size to the colour image's.
        public ColorImagePoint MapDepthPointToColorPoint(DepthImageFormat depthImageFormat, DepthImagePoint depthPoint, ColorImageFormat colorImageFormat)
        {
            int depthWidth = DepthImageStream.widthOf(depthImageFormat);
            ColorImagePoint point = new ColorImagePoint();
            point.X = depthPoint.X * 640 / depthWidth;
            point.Y = depthPoint.Y * 480 / DepthImageStream.heightOf(depthImageFormat);
            return point;
        }
    }
}
