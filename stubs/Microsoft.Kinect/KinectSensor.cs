// Stand-in for the Kinect for Windows SDK v1 (Microsoft.Kinect), which no package registry serves.
// It drives no device: it lists one connected sensor that, once started, raises its frame events
// about 30 times a second with blank images and no tracked skeleton, as a real sensor does with
// nobody in front of it. It holds only the types and members that the program calls.
using System;
using System.Collections.ObjectModel;
using System.Threading;

namespace Microsoft.Kinect
{
    public enum KinectStatus
    {
        Connected
    }

    public class KinectSensor
    {
        private static readonly ReadOnlyCollection<KinectSensor> sensors = new ReadOnlyCollection<KinectSensor>(new KinectSensor[] { new KinectSensor() });

        // ticks every 33 ms while the sensor runs; null while it is stopped
        private Timer timer;

        private KinectSensor()
        {
            ColorStream = new ColorImageStream();
            DepthStream = new DepthImageStream();
            SkeletonStream = new SkeletonStream();
            CoordinateMapper = new CoordinateMapper();
            AudioSource = new KinectAudioSource();
        }

        public static ReadOnlyCollection<KinectSensor> KinectSensors
        {
            get { return sensors; }
        }

        public KinectStatus Status
        {
            get { return KinectStatus.Connected; }
        }

        public ColorImageStream ColorStream { get; private set; }
        public DepthImageStream DepthStream { get; private set; }
        public SkeletonStream SkeletonStream { get; private set; }
        public CoordinateMapper CoordinateMapper { get; private set; }
        public KinectAudioSource AudioSource { get; private set; }
        public int ElevationAngle { get; set; }

        public bool IsRunning
        {
            get { return timer != null; }
        }

        public event EventHandler<AllFramesReadyEventArgs> AllFramesReady;
        public event EventHandler<DepthImageFrameReadyEventArgs> DepthFrameReady;

        public void Start()
        {
            if (timer != null)
                return;
            // the events are raised through the context of the thread that called Start
            SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
            timer = new Timer(state => context.Post(raiseFrames, null), null, 0, 33);
        }

        public void Stop()
        {
            if (timer == null)
                return;
            timer.Dispose();
            timer = null;
        }

        private void raiseFrames(object state)
        {
            // a tick posted just before Stop raises nothing
            if (timer == null)
                return;
            EventHandler<AllFramesReadyEventArgs> allFrames = AllFramesReady;
            if (allFrames != null)
                allFrames(this, new AllFramesReadyEventArgs(this));
            EventHandler<DepthImageFrameReadyEventArgs> depthFrame = DepthFrameReady;
            if (depthFrame != null)
                depthFrame(this, new DepthImageFrameReadyEventArgs(DepthStream));
        }
    }

    /// <summary>
    /// The microphone array. The stand-in records nothing, so there is nothing to stop.
    /// </summary>
    public class KinectAudioSource
    {
        public void Stop()
        {
        }
    }
}
