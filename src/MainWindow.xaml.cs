/*
 * Drives a Kinect sensor for the window. On load it takes the first connected sensor, enables
 * colour, depth and smoothed skeleton streams, and subscribes two frame handlers. The depth
 * handler paints each depth frame into image1, colouring player pixels and three distance bands.
 * The all-frames handler copies colour pixels into view2 and picks the tracked skeleton nearest
 * the sensor. It then smooths that skeleton's right hand over the last five frames, scales it to
 * 1280x720, and passes it to the Controler either as a drawing point or for a collision check. The
 * joint fields are public and are refreshed on each such frame, and the sensor is stopped when the
 * window closes.
 */
using System;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using Microsoft.Kinect;
using Coding4Fun.Kinect.Wpf;


namespace MiraRix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        double zaxis;


        //variables for collision detection
		private bool collision;
        /// <summary>
        /// Depth frame rendered as colour. It is shown in image1 and rewritten by
        /// _sensor_DepthFrameReady on every depth frame.
        /// </summary>
        private WriteableBitmap colorBitmap;
        /// <summary>
        /// Per-frame buffers sized in Window_Loaded from the depth stream. colorPixels holds four
        /// bytes per depth pixel to match Bgr32.
        /// </summary>
        private DepthImagePixel[] depthPixels;
        private byte[] colorPixels;
        /// <summary>
        /// Live colour camera image, written in _sensor_AllFramesReady. Command.Capture shows it in
        /// image2 and saves it.
        /// </summary>
        public WriteableBitmap view2;
        private int lRhand = 0;

        /// <summary>
        /// Joint positions in 320x240 depth-image coordinates, refreshed in getCameraPoint for the
        /// nearest tracked skeleton. Between tracked frames they keep their last values.
        /// </summary>
        public DepthImagePoint left;
        public DepthImagePoint right;
        public DepthImagePoint leftShoulder;
        public DepthImagePoint rightShoulder;
        public DepthImagePoint head;       
        public DepthImagePoint leftElbow;
        public DepthImagePoint rightElbow;
        //============================

        //variables for noise
        private static float ALPHA = 0.15f;
        /// <summary>
        /// Last five raw X and Y positions of the scaled right hand, used by
        /// ExponentialWeightedAvg. X and Y are always enqueued and dequeued together, so their
        /// counts match.
        /// </summary>
        private readonly Queue<double> _weightedX = new Queue<double>();
        private readonly Queue<double> _weightedY = new Queue<double>();
        private readonly Queue<double> _weightedZ = new Queue<double>();

        //variables for collision
        private Skeleton[] skel;
		private Point p;
        private Point smoothed_hand;
		private Point smoothed_elbow;
		private SwipeGesture worker;
		private Controler cont;

        /// <summary>
        /// First sensor found at load. It stays null when none is attached, and then no frame
        /// handler is ever subscribed.
        /// </summary>
        private KinectSensor _sensor;
        public MainWindow()
        {

			
            InitializeComponent();
			progressBar1.Value = 0.0;
            // Command.Capture adds one per call and saves at 100, so a full bar means a capture
            // has happened.
            progressBar1.Maximum = 100.0;
            progressBar1.Minimum = 0.0;
            progressBar2.Visibility = Visibility.Hidden;
            Combo.Text = "Gesture";
            Combo.Visibility = Visibility.Collapsed;

            textBlock4.Visibility = Visibility.Hidden;

           
           
        }

		
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            #region skeletal detection stuff
            // Only the first listed sensor is used, and only if it is already Connected; otherwise
            // the window loads with no Kinect handling.
            if (KinectSensor.KinectSensors.Count > 0)
            {
                _sensor = KinectSensor.KinectSensors[0];

                if (_sensor.Status == KinectStatus.Connected)
                {
                    // The Controler is created before the frame handler is subscribed, so
                    // getCameraPoint never sees cont as null.
                    cont = new Controler(this, _sensor);
                    Kinectstatus.Content = "connected";
					collision = false;

                    _sensor.ColorStream.Enable();
                    _sensor.DepthStream.Enable();
                    _sensor.AllFramesReady += new EventHandler<AllFramesReadyEventArgs>(_sensor_AllFramesReady);
                   
                    // Enabling again with an explicit format sets depth to 320x240. The buffers
                    // below and every MapSkeletonPointToDepthPoint call assume that size.
                    _sensor.DepthStream.Enable(DepthImageFormat.Resolution320x240Fps30);
					p = new Point(0, 0);
                    smoothed_hand = new Point(0, 0);
                    smoothed_elbow = new Point(0, 0);
                    // Six empty slots, so a first frame without skeleton data still has an array
                    // to scan; the null entries are skipped.
                    skel = new Skeleton[6];

                    #region depth initializiation

                    depthPixels = new DepthImagePixel[_sensor.DepthStream.FramePixelDataLength];
                    // Four bytes per depth pixel; for example, 320x240 = 76,800 pixels gives
                    // 307,200 bytes.
                    colorPixels = new byte[_sensor.DepthStream.FramePixelDataLength * 4];
                    colorBitmap = new WriteableBitmap(_sensor.DepthStream.FrameWidth, _sensor.DepthStream.FrameHeight, 96, 96, PixelFormats.Bgr32, null);
                    view2 = new WriteableBitmap(_sensor.ColorStream.FrameWidth, _sensor.ColorStream.FrameHeight, 96, 96, PixelFormats.Bgr32, null);

                    image1.Source = colorBitmap;
                    _sensor.DepthFrameReady += new EventHandler<DepthImageFrameReadyEventArgs>(_sensor_DepthFrameReady);
                    #endregion

                    // The runtime's own joint smoothing; the right hand is smoothed a second time
                    // by ExponentialWeightedAvg.
                    var parameters = new TransformSmoothParameters { Smoothing = 0.7f, 
                        Correction = 0.3f,
                        Prediction = 0.3f,
                        JitterRadius = 0.4f,
                        MaxDeviationRadius = 0.5f };
                    _sensor.SkeletonStream.Enable(parameters);
                    // The runtime picks which skeletons to track; _sensor_AllFramesReady then
                    // chooses the nearest one on each frame.
                    _sensor.SkeletonStream.AppChoosesSkeletons = false;
                    zaxis = 0;

                    

                    _sensor.Start();
                   

                    _sensor.ElevationAngle = 10;


                }

            }
            #endregion skeletal detection stuff
        }
        void _sensor_AllFramesReady(object sender, AllFramesReadyEventArgs e)
        {

            using (var frame = e.OpenColorImageFrame())
            {
                // A missing colour frame returns before the skeleton step, so that frame's hand
                // position is skipped too.
                if (frame == null)
                    return;

                byte[] picturePhoto = new byte[frame.PixelDataLength];
                frame.CopyPixelDataTo(picturePhoto);

                // The stride is the width times four bytes for Bgr32. The buffer comes straight
                // from the frame, so its length has to match view2's size.
                view2.WritePixels(new Int32Rect(0, 0, view2.PixelWidth, view2.PixelHeight), picturePhoto, view2.PixelWidth * 4, 0);
                
            }
			
            
            
			// Placeholder that is replaced only by a tracked skeleton. If none is tracked, it
			// fails the check below and nothing is mapped.
			Skeleton first = new Skeleton();
            #region skeletal detection stuff
            using (SkeletonFrame skeletonFrame = e.OpenSkeletonFrame())
            {

                if (skeletonFrame != null)
                {
                    // When no skeleton frame arrives, skel keeps the previous frame's data and
                    // that data is scanned again.
                    skel = new Skeleton[skeletonFrame.SkeletonArrayLength];
                    skeletonFrame.CopySkeletonDataTo(skel);
                }

                if (skel.Length == 0) return ;
              
                else
                {
                    double leastDistance = Double.MaxValue;

                    foreach (Skeleton sd in skel)
                    {
                        if (sd != null)
                        {

                            if (sd.TrackingState == SkeletonTrackingState.Tracked)
                            {

                                // Squared distance from the sensor. Comparing squares picks the
                                // same skeleton without a square root; for example, (0.5, 0, 2)
                                // gives 4.25.
                                float distance = sd.Position.X * sd.Position.X + sd.Position.Y * sd.Position.Y + sd.Position.Z * sd.Position.Z;

                                if (distance < leastDistance)
                                {
                                    leastDistance = distance;
                                    first = sd;
                                  
                                }
                            }
                        }

                        
                    }
                   

                    if (first.TrackingState == SkeletonTrackingState.Tracked)
                        getCameraPoint(first, e);



                }
            }
			#endregion skeletal detection stuff

        }
		#region Noise reduction

        /// <summary>
        /// Weights the newest sample 1 and each older one by a further factor of baseValue, then
        /// adds the window's mean with weight baseValue^n. For [1,2,3] with 0.9, the sum is 5.61 +
        /// 1.458 and the weights are 2.71 + 0.729, giving about 2.055. An empty array gives NaN.
        /// </summary>
        public double ExponentialMovingAverage(double[] data, double baseValue)
        {
            double weights = 0;
            double sum = 0;

            double avg = data.Sum();
            avg = avg / data.Length;

            for (int i = 0; i < data.Length; i++)
            {
                sum += (data[i] * Math.Pow(baseValue, (data.Length - i - 1)));
                weights += Math.Pow(baseValue, (data.Length - i - 1));
            }
            sum += (avg) * Math.Pow(baseValue, data.Length);
            weights += Math.Pow(baseValue, data.Length);
            return sum / weights;

        }
        /// <summary>
        /// Returns Double.MinValue as a marker when the lengths differ. For example, data [2,4]
        /// with weights [1,3] gives 14 / 4 = 3.5.
        /// </summary>
        public double WeightedAverage(double[] data, double[] weights)
        {
            double result = 0;
            if (data.Length != weights.Length)
            {
                return Double.MinValue;
            }
            result = data.Select((t, i) => t * weights[i]).Sum();
            return result / weights.Sum();
        }

        /// <summary>
        /// Moves each output value 15% of the way towards the input, in place; an output of 0 with
        /// an input of 10 becomes 1.5. A null output returns the input array itself.
        /// </summary>
        protected float[] lowPass(float[] input, float[] output)
        {
            if (output == null) return input;
            for (int i = 0; i < input.Length; i++)
            {
                output[i] = output[i] + MainWindow.ALPHA * (input[i] - output[i]);
            }
            return output;
        }

        private Point ExponentialWeightedAvg(Joint joint)
        {
            _weightedX.Enqueue(joint.Position.X);
            _weightedY.Enqueue(joint.Position.Y);

            // From the sixth sample on, each new one pushes out the oldest. The average therefore
            // starts from a single value and uses the full five after five frames.
            if (_weightedX.Count > 5)
            {
                _weightedX.Dequeue();
                _weightedY.Dequeue();
            }
            double averageX = ExponentialMovingAverage(_weightedX.ToArray(), 0.9);
            double averageY = ExponentialMovingAverage(_weightedY.ToArray(), 0.9);

            return new Point(averageX, averageY);
        }
        
		#endregion noise reduction

        private void getCameraPoint(Skeleton first, AllFramesReadyEventArgs e)
        {
            // The depth frame is opened only to confirm that depth data exists for this frame; its
            // pixels are not read here.
            using (DepthImageFrame depth = e.OpenDepthImageFrame())
            {
                if (depth == null ||
                    _sensor == null)
                {
                    return;
                }
				// Every joint is mapped into the 320x240 depth space that matches the depth
				// stream's format.
				right = _sensor.CoordinateMapper.MapSkeletonPointToDepthPoint(first.Joints[JointType.HandRight].Position, DepthImageFormat.Resolution320x240Fps30);
                left = _sensor.CoordinateMapper.MapSkeletonPointToDepthPoint(first.Joints[JointType.HandLeft].Position, DepthImageFormat.Resolution320x240Fps30);
                head = _sensor.CoordinateMapper.MapSkeletonPointToDepthPoint(first.Joints[JointType.Head].Position, DepthImageFormat.Resolution320x240Fps30);
                rightShoulder = _sensor.CoordinateMapper.MapSkeletonPointToDepthPoint(first.Joints[JointType.ShoulderRight].Position, DepthImageFormat.Resolution320x240Fps30);
                leftShoulder = _sensor.CoordinateMapper.MapSkeletonPointToDepthPoint(first.Joints[JointType.ShoulderLeft].Position, DepthImageFormat.Resolution320x240Fps30);
                leftElbow = _sensor.CoordinateMapper.MapSkeletonPointToDepthPoint(first.Joints[JointType.ElbowLeft].Position, DepthImageFormat.Resolution320x240Fps30);

                // Only this point's type is kept. Its X and Y are replaced below with the smoothed
                // hand position.
                ColorImagePoint ri = _sensor.CoordinateMapper.MapDepthPointToColorPoint(DepthImageFormat.Resolution320x240Fps30, right, ColorImageFormat.RgbResolution640x480Fps30); //right hand
                rightElbow = _sensor.CoordinateMapper.MapSkeletonPointToDepthPoint(first.Joints[JointType.ElbowRight].Position, DepthImageFormat.Resolution320x240Fps30);
                ColorImagePoint re = _sensor.CoordinateMapper.MapDepthPointToColorPoint(DepthImageFormat.Resolution320x240Fps30, rightElbow, ColorImageFormat.RgbResolution640x480Fps30);

				// Scales the right hand into a 1280x720 area with Coding4Fun's ScaleTo, so
				// icon_hand and the region test below use that pixel space.
				Joint scaledRight = first.Joints[JointType.HandRight].ScaleTo(1280, 720, .3f, .3f);
				smoothed_hand = ExponentialWeightedAvg(scaledRight);
                Canvas.SetLeft(icon_hand, smoothed_hand.X);
                Canvas.SetTop(icon_hand, smoothed_hand.Y);
               
                ri.X = Convert.ToInt32(smoothed_hand.X);
                ri.Y = Convert.ToInt32(smoothed_hand.Y);
                // Inside x < 1138 and 9 < y < 500 the hand draws; anywhere else it is checked for
                // collision. For example, (600, 300) draws and (1200, 300) goes to check.
                if (ri.X < 1138 && ri.Y > 9 && ri.Y < 500 )
                {
                    cont.Draw(right, ri, re, rightElbow); // Draw code
                    
                    
                }
                else
                {
                    collision = cont.check(ri, re, right, rightElbow); // 하나의 이벤트로 한다.
                }
               
			}
            
            
		}

        /// <summary>
        /// Audio is stopped only if the sensor was running; a null or stopped sensor does nothing.
        /// </summary>
        private void StopKinect(KinectSensor sensor)
        {
            if (sensor != null)
            {
                if (sensor.IsRunning)
                {
                    sensor.Stop();
                    if (sensor.AudioSource != null)
                    {
                        sensor.AudioSource.Stop();
                    }
                }
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            StopKinect(_sensor);
        }

        #region DepthImageRender code
        void _sensor_DepthFrameReady(object sender, DepthImageFrameReadyEventArgs e)
        {
            using (DepthImageFrame depth = e.OpenDepthImageFrame())
            {
                if (depth == null)
                {
                    return;
                }
                // depthPixels was sized from the same 320x240 stream, so the copy fits.
                depth.CopyDepthImagePixelDataTo(depthPixels);


                int min = depth.MinDepth;
                int max = depth.MaxDepth;


                int colorPixelIndex = 0;

                // colorPixelIndex advances three times for B, G and R, then once more below to
                // skip the unused fourth Bgr32 byte.
                for (int i = 0, j = 0; i < depthPixels.Length; i++, j += 4)
                {
                    short data = depthPixels[i].Depth;
                    int id = depthPixels[i].PlayerIndex;
                    // A pixel belonging to a player (PlayerIndex above zero) gets one colour
                    // whatever its depth. All other pixels fall into three depth bands in
                    // millimetres.
                    if (id > 0)
                    {
                        colorPixels[colorPixelIndex++] = 0;
                        colorPixels[colorPixelIndex++] = 0xd7;
                        colorPixels[colorPixelIndex++] = 0xff;
                    }
                    else if (data <= 900)
                    {
                        // Bytes go in B, G, R order: up to 900 mm is blue, below 2000 is green and
                        // 2000 or more is red. A depth of 0 also lands in this blue band, and 1500
                        // comes out green.
                        colorPixels[colorPixelIndex++] = 0xff;
                        colorPixels[colorPixelIndex++] = 0;
                        colorPixels[colorPixelIndex++] = 0;
                    }
                    else if (data > 900 && data < 2000)
                    {
                        colorPixels[colorPixelIndex++] = 0;
                        colorPixels[colorPixelIndex++] = 0xff;
                        colorPixels[colorPixelIndex++] = 0;
                    }
                    else if (data >= 2000)
                    {
                        colorPixels[colorPixelIndex++] = 0;
                        colorPixels[colorPixelIndex++] = 0;
                        colorPixels[colorPixelIndex++] = 0xff;
                    }
                    ++colorPixelIndex;
                }

                colorBitmap.WritePixels(
                    new Int32Rect(0, 0, colorBitmap.PixelWidth, colorBitmap.PixelHeight),
                    colorPixels,
                    colorBitmap.PixelWidth * 4,
                    0);
            }

        }
        #endregion
    }
}
