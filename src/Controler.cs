/*
 * Turns Kinect hand positions into drawing and menu actions on a MainWindow. check reads where the
 * right hand is in colour-image coordinates and acts on hover areas along the top edge and on a
 * drop-down at the right. Draw adds a Line to canvas1 from the previous hand point whenever no
 * mode is active and the hand's depth is under 2000. One counter, pro, times every hover and
 * gesture step and is mirrored into progressBar1, while the mode flags choose which branch each
 * frame takes. Gesture modes wait, then sample four hand-minus-elbow offsets into points before
 * CheckGesture classifies or stores them.
 */
using System;
using System.Linq;
using Microsoft.Kinect;
using System.Windows;
using System.Windows.Shapes;
using System.Speech.Synthesis;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MiraRix
{
    /// <summary>
    /// Holds all state between frames: pro, points, p, index and the flags carry over from call to
    /// call, so the same instance has to see every frame for hovers and gestures to complete.
    /// </summary>
    class Controler
    {
        /// <summary>
        /// Pairs a Line, used only as a holder for its Stroke brush, with a stroke thickness; Draw
        /// copies both into each new segment.
        /// </summary>
        public struct brushes
        {
            /// <summary>
            /// Only Stroke is read from this Line; the class never adds it to a canvas.
            /// </summary>
            public Line line2;
            /// <summary>
            /// Becomes the StrokeThickness of drawn segments.
            /// </summary>
            public int size;
        }

        // Flag that allows or not build gestures
        private bool flag_firstPoint;

        // this flag is used to check gesture and use Zernike Moments
        private bool flag_checkGesture;

        // this  flag is used to add a new gesture and save points
        private bool flag_addGesture;

        // this flag is used to start or stop voice command
        private bool flag_voiceCommand;

        // this flag is used to capture image
        private bool flag_captureImage;

        // use this flag to have time for gesture
        private bool flag_addMenu;

        // use this flag to run gallery
        private bool flag_gallery;

        // this flag is used to know then gallery is running
        private bool flag_galleryOn;

        /// <summary>
        /// Handed to VoiceRecognition in the constructor and not read anywhere else in this class.
        /// </summary>
        private KinectSensor _sensor;

        /// <summary>
        /// Slot number from the last menu hit: X/88 for the top bar, or (X-1163)/50 for the
        /// drop-down.
        /// </summary>
        private int index;

        // this variable is to set the index for for line2, used to draw the lines
        public brushes brush;
        /// <summary>
        /// All colour brushes start at size 2. Because brushes is a struct, array gets copies of
        /// these values, but the copies point at the same Line objects.
        /// </summary>
        public brushes red;
        public brushes green;
        public brushes blue;
        public brushes yellow;
        public brushes brown;
        public brushes black;
        public brushes white;
        public brushes up;
        public brushes down;
        public brushes self;

        // this point is used to draw lines
        private Point p;

        // progress bar to get time for appear gesture list 
        private double pro;

        // this string is used to know witch gesture you add now
        private string gestType;

        // instance of new gesture
        private CheckGesture gesture;

        // instance of  voice
        private VoiceRecognition voice;

        // instance of command
        private Command command;

        // instance of the gallery
        private SwipeGesture swipe;

        // this is store all points for check...
        public double[,] points;

        // these are the icon use in the gestures list...
        public System.Windows.Media.ImageBrush checkGestureOn;
        public System.Windows.Media.ImageBrush checkGestureOff;
        public System.Windows.Media.ImageBrush addGesture;
        public System.Windows.Media.ImageBrush addGestureSaving;
        public System.Windows.Media.ImageBrush captureImageOn;
        public System.Windows.Media.ImageBrush captureImageOff;
        public System.Windows.Media.ImageBrush voiceOn;
        public System.Windows.Media.ImageBrush voiceOff;
        public System.Windows.Media.ImageBrush galleryOn;
        public System.Windows.Media.ImageBrush galleryOff;
        public System.Windows.Media.ImageBrush swipeIcon;
        public System.Windows.Media.ImageBrush swipeIconR;
        public System.Windows.Media.ImageBrush swipeIconRL;
        public System.Windows.Media.ImageBrush swipeIconL;

        /// <summary>
        /// Window whose controls (progress bars, ellipses, canvas1, Combo, labels) and skeleton
        /// points this class reads and writes directly.
        /// </summary>
        private MainWindow main;
        /// <summary>
        /// The order of entries here decides which pen a top-bar slot gives, since slots 0 to 8
        /// index straight into this array.
        /// </summary>
        public brushes[] array = new brushes[10];

        /// <summary>
        /// Builds the helpers, brushes, slot table and icon brushes, and loads saved gestures into
        /// CheckGesture so that gestures can be classified from the first frame.
        /// </summary>
        public Controler(MainWindow main, KinectSensor sensor)
        {
            // all component need for gestures...
            pro = 0;
            this.main = main;
            _sensor = sensor;
            gestType = "";
            // voice and swipe are created before any brush, and each one is given the window and
            // this controller.
            voice = new VoiceRecognition(_sensor, this.main, this);
            swipe = new SwipeGesture(this.main, this);

            // this is the first brush initialized and used for start drawing
            brush = new brushes();
            // brush is the live pen. Picking a menu colour copies Stroke and size into it instead
            // of replacing its Line.
            brush.line2 = new System.Windows.Shapes.Line();
            brush.line2.Stroke = System.Windows.Media.Brushes.Black;
            brush.size = 2;

            // bellow are the brushes for colors...
            red = new brushes();
            red.line2 = new System.Windows.Shapes.Line();
            red.line2.Stroke = System.Windows.Media.Brushes.Red;
            red.size = brush.size;

            black = new brushes();
            black.line2 = new System.Windows.Shapes.Line();
            black.line2.Stroke = System.Windows.Media.Brushes.Black;
            black.size = brush.size;

            brown = new brushes();
            brown.line2 = new System.Windows.Shapes.Line();
            brown.line2.Stroke = System.Windows.Media.Brushes.Brown;
            brown.size = brush.size;

            white = new brushes();
            white.line2 = new System.Windows.Shapes.Line();
            white.line2.Stroke = System.Windows.Media.Brushes.White;
            white.size = brush.size;

            green = new brushes();
            green.line2 = new System.Windows.Shapes.Line();
            green.line2.Stroke = System.Windows.Media.Brushes.Green;
            green.size = brush.size;

            blue = new brushes();
            blue.line2 = new System.Windows.Shapes.Line();
            blue.line2.Stroke = System.Windows.Media.Brushes.Blue;
            blue.size = brush.size;

            yellow = new brushes();
            yellow.line2 = new System.Windows.Shapes.Line();
            yellow.line2.Stroke = System.Windows.Media.Brushes.Yellow;
            yellow.size = brush.size;

            //bellow are the brushes with differents size of strokes
            up = new brushes();
            up.line2 = new System.Windows.Shapes.Line();
            // These take the stroke and size brush has at this moment, which are Black and 2. So
            // up is always size 3, down is always size 1 and self is always size 2. Later changes
            // to brush do not reach them.
            up.line2.Stroke = brush.line2.Stroke;
            up.size = brush.size + 1;

            down = new brushes();
            down.line2 = new System.Windows.Shapes.Line();
            down.line2.Stroke = brush.line2.Stroke;
            down.size = brush.size - 1;

            self = new brushes();
            self.line2 = new System.Windows.Shapes.Line();
            self.line2.Stroke = brush.line2.Stroke;
            self.size = brush.size;

            // this part is important bue to set the index for drawing lines...
            array[0] = red;
            array[1] = blue;
            array[2] = green;
            array[3] = yellow;
            array[4] = brown;
            array[5] = white;
            array[6] = black;
            array[7] = up;
            array[8] = down;
            array[9] = self;

            // With flag_firstPoint true, the first pen-down frame in Draw only records p and does
            // not draw a segment from the default (0,0) point.
            index = 0;
            flag_firstPoint = true;

            // instance of check gesture
            gesture = new CheckGesture();

            // the predifined gestures are loaded...
            gesture.LoadGesture(main);
            // Four rows of (x, y) offsets, one per sample taken at pro 0, 25, 50 and 75 during a
            // gesture.
            points = new double[4, 2];
            for (int i = 0; i < 4; i++)
            {
                points[i, 0] = 0;
                points[i, 1] = 0;

            }

            // bellow are all the falgs passed to false accept the one that start the voice commands...
            flag_checkGesture = false;
            flag_addGesture = false;
            // A true value here means voice recognition is currently off, so the first
            // voiceCommand call starts it.
            flag_voiceCommand = true;
            flag_captureImage = false;
            flag_gallery = false;

            // the flag for the buttons that appear on the screen when we do a gestrure...
            flag_addMenu = false;

            //bellow are the images for the buttons used to check gesture, add gesture, capture, voice and gallery...
            checkGestureOn = new System.Windows.Media.ImageBrush();
            checkGestureOn.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/gesture2.jpg"));

            checkGestureOff = new System.Windows.Media.ImageBrush();
            checkGestureOff.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/gesture1.jpg"));

            addGesture = new System.Windows.Media.ImageBrush();
            addGesture.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/Add1.jpg"));

            addGestureSaving = new System.Windows.Media.ImageBrush();
            addGestureSaving.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/Add2.jpg"));

            captureImageOn = new System.Windows.Media.ImageBrush();
            captureImageOn.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/Cam2.jpg"));

            captureImageOff = new System.Windows.Media.ImageBrush();
            captureImageOff.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/Cam1.jpg"));

            voiceOn = new System.Windows.Media.ImageBrush();
            voiceOn.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/voice1.jpg"));

            voiceOff = new System.Windows.Media.ImageBrush();
            voiceOff.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/voice2.jpg"));

            galleryOff = new System.Windows.Media.ImageBrush();
            galleryOff.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/galleryOff.jpg"));

            galleryOn = new System.Windows.Media.ImageBrush();
            galleryOn.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/galleryOn.jpg"));

            swipeIcon = new System.Windows.Media.ImageBrush();
            swipeIcon.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/swipeGesture1.jpg"));

            swipeIconR = new System.Windows.Media.ImageBrush();
            swipeIconR.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/swipeGesture2.jpg"));

            swipeIconRL = new System.Windows.Media.ImageBrush();
            swipeIconRL.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/swipeGesture3.jpg"));

            swipeIconL = new System.Windows.Media.ImageBrush();
            swipeIconL.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/swipeGesture4.jpg"));
            
            // Command performs the save, close and capture actions that recognised gestures
            // trigger.
            command = new Command(main);
        }

        /// <summary>
        /// this is used to check if we recognize a gesture...
        /// </summary>
        /// <returns></returns>
        public string checkGesture()
        {
            // Each call advances pro by one. Only once pro has reached 100 does it classify the
            // four samples, clear the gesture mode and return the result; before that it returns
            // Wait.
            string ret = "Wait";
            if (pro >= 100)
            {
                // The string from gesture.checking is passed straight back to the caller, which
                // matches it by substring.
                ret = gesture.checking(points);
                pro = 0;
                main.progressBar1.Value = 0;
                flag_checkGesture = false;
                flag_addMenu = false;
                main.ellipse8.Fill = checkGestureOff;

            }
            // After a result, progressBar1 shows 0 and pro ends at 1, because the increment below
            // still runs.
            main.progressBar1.Value = pro;
            pro++;
            return ret;
        }

        /// <summary>
        /// used to add new gesture...
        /// </summary>
        /// <returns></returns>
        public string addGestures()
        {
            // Uses the same 100-call countdown as checkGesture, but stores points under gestType
            // instead of classifying them.
            string ret = "Wait";
            if (pro >= 100)
            {
                gesture.AddGesture(gestType, points);
                pro = 0;
                main.progressBar1.Value = 0;
                flag_addGesture = false;
                flag_addMenu = false;
                main.ellipse13.Fill = addGesture;
                // Reloading after AddGesture lets the next check-gesture round match the new
                // entry.
                gesture.LoadGesture(main);
                main.Combo.Visibility = System.Windows.Visibility.Collapsed;
                ret = gestType + "  is ADD successfully";

            }
            main.progressBar1.Value = pro;
            pro++;
            return ret;


        }

        /// <summary>
        /// function used for voice commands...
        /// </summary>
        /// <returns></returns>
        public string voiceCommand()
        {
            // Toggles recognition. When the flag is true, recognition is stopped, so this starts
            // it and returns Wait; otherwise it stops it and returns off. check ignores the
            // returned value.
            string ret = "Wait";
            if (flag_voiceCommand)
            {

                // init_voiceRecognition runs on every start, not only on the first one.
                voice.init_voiceRecognition();
                voice.start_voiceRecognition();
                pro = 0;
                main.progressBar1.Value = 0;
                flag_voiceCommand = false;
                main.ellipse7.Fill = voiceOn;
            }
            else
            {
                flag_voiceCommand = true;
                voice.stop_voiceRecognition();
                main.ellipse7.Fill = voiceOff;
                ret = "off";
            }
            return ret;

        }



        /// <summary>
        /// function used for start or end gallery process
        /// </summary>
        /// <returns></returns>
        public string gallery()
        {
            string ret = "Wait";
            if (flag_gallery)
            {
                flag_gallery = false;
                // Turning the gallery off calls swipe.stopImage and returns off.
                main.photogallery.Fill = galleryOff;
                swipe.stopImage();
                ret = "off";

            }
            else
            {
                // Turning the gallery on resets pro and shows progressBar2 and textBlock4, which
                // stay visible until setFlag_gallery hides them.
                pro = 0;
                main.progressBar1.Value = 0;
                flag_gallery = true;
                main.photogallery.Fill = galleryOn;
                main.progressBar2.Visibility = System.Windows.Visibility.Visible;
                main.textBlock4.Visibility = System.Windows.Visibility.Visible;
            }
            return ret;
        }

        /// <summary>
        /// this is used to set the value of the flag for gallery...
        /// </summary>
        /// <param name="flag"></param>
        public void setFlag_gallery(bool flag)
        {
            // Unlike gallery(), this does not call swipe.stopImage. It only sets the flag and
            // restores the idle icon and hidden controls.
            flag_gallery = flag;
            main.progressBar2.Visibility = System.Windows.Visibility.Hidden;
            main.textBlock4.Visibility = System.Windows.Visibility.Hidden;
            main.photogallery.Fill = galleryOff;


        }


        /// <summary>
        /// this function is used to check that you choose correct menu and if do, start the coresponsing flag thaat allow you to open witch button you chose and start to draw lines with shapes used to make a frame... 
        /// </summary>
        /// <param name="color_right"></param>
        /// <param name="Elbow_right"></param>
        /// <param name="right"></param>
        /// <param name="Elbow"></param>
        /// <returns></returns>
        public bool check(ColorImagePoint color_right, ColorImagePoint Elbow_right, DepthImagePoint right, DepthImagePoint Elbow)
        {
            // Branches are tried in a fixed order (check gesture, add gesture, capture, then
            // gallery or menu), and only one runs per frame. It returns true for the first three
            // and when a pen is picked, and false otherwise.
            if (flag_checkGesture)
            {
                string resp = "";
                // Two phases share pro. First is a wait phase where pro rises by 3 per frame;
                // then, once flag_addMenu is set, a sampling phase where checkGesture raises it by
                // 1 per frame.
                if (flag_addMenu)
                {
                    // Samples only when pro is a whole multiple of 25: pro 0, 25, 50 and 75 fill
                    // rows 0 to 3. Pro 100 is skipped because checkGesture classifies on that same
                    // frame and points has no row 4.
                    if (Convert.ToInt32(pro) == Convert.ToInt32(pro / 25) * 25)
                        if (pro != 100)
                        {
                            // Offset of the right hand from the right elbow in colour-image
                            // pixels, so the sample depends on arm pose rather than on where the
                            // user stands.
                            points[Convert.ToInt32(pro) / 25, 0] = color_right.X - Elbow_right.X;
                            points[Convert.ToInt32(pro) / 25, 1] = color_right.Y - Elbow_right.Y;

                        }
                    main.ellipse8.Fill = checkGestureOn;
                    resp = checkGesture();

                    // Results are matched by substring, and the first matching word wins in the
                    // order save, capture, close.
                    if (resp.Contains("save"))
                    {
                        command.save();
                        main.label1.Content = "save successfully";
                    }
                    else
                        if (resp.Contains("capture"))
                        {
                            main.label1.Content = "save Capture";
                            // The capture itself happens on a later frame in the capture branch,
                            // because checkGesture has already cleared flag_checkGesture.
                            flag_captureImage = true;
                        }
                        else
                            if (resp.Contains("close"))
                            {
                                command.close();
                            }
                    
                     // label1 ends up showing resp itself, replacing any text set just above.
                     main.label1.Content = resp;
                }
                else
                    if (pro >= 100)
                    {
                        flag_addMenu = true;
                        main.progressBar1.Value = 0;
                       
                        pro = 0;
                    }
                    else
                    {
                        pro=pro+3;
                        main.progressBar1.Value = pro;
                    }
                return true;
            }

            else
                if (flag_addGesture)
                {
                    // Same two phases as the check branch, but the samples go to addGestures under
                    // the gestType picked from the drop-down.
                    if (flag_addMenu)
                    {
                        if (Convert.ToInt32(pro) == Convert.ToInt32(pro / 25) * 25)
                            if (pro != 100)
                            {
                                points[Convert.ToInt32(pro) / 25, 0] = color_right.X - Elbow_right.X;
                                points[Convert.ToInt32(pro) / 25, 1] = color_right.Y - Elbow_right.Y;

                            }
                        // label1 shows Wait on each frame until the added-gesture message comes
                        // back.
                        main.label1.Content = addGestures();
                    }
                    else
                    if (pro >= 100)
                    {
                        flag_addMenu = true;
                        main.progressBar1.Value = 0;
                        
                        pro = 0;
                    }
                    else
                    {
                        pro=pro+3;
                        main.progressBar1.Value = pro;
                    }
                    return true;
                }
                else
                    if (flag_captureImage)
                    {
                        // Capture is retried on every frame while it returns false; only a true
                        // result clears the flag.
                        if (!command.Capture())
                            main.ellipse14.Fill = captureImageOff;
                        else
                        {
                            main.ellipse14.Fill = captureImageOn;
                            flag_captureImage = false;
                        }
                        return true;
                    }
                    else
                    {
                        if (flag_gallery)
                        {
                            // A hand counts as raised when its Y is smaller than its elbow's,
                            // because image Y grows downward.
                            if (right.Y < Elbow.Y)
                            {
                                // Right-hand data go in with hand code 1 and left-hand data with
                                // code 2; both hands can feed the swipe in the same frame.
                                swipe.runWorker();
                                swipe.setLRhand(1);
                                swipe.setRight_Hand(right.X);
                                swipe.setRight_Shoulder(main.rightShoulder.X);
                                swipe.setHead(main.head.X);
                                swipe.setLRhand(1);
                            }
                            // Left-arm points come from the window's fields, not from the
                            // parameters.
                            if (main.left.Y < main.leftElbow.Y)
                            {
                                swipe.runWorker();
                                swipe.setLRhand(2);
                                swipe.setLeft(main.left.X);
                                swipe.setleft_Shoulder(main.leftShoulder.X);
                                swipe.setHead(main.head.X);
                                swipe.setLRhand(2);
                            }
                            
                        }
                        else
                          if (color_right.X > 0 && color_right.Y < 9)
                            {
                                pro=pro+2;
                                main.progressBar1.Value = pro;
                                flag_firstPoint = true;
                                // It fires after about 50 frames, whether pro was even or odd on
                                // entry. The final else below sets pro back to 0 whenever the hand
                                // is outside every area.
                                if (pro >= 100)
                                {
                                    main.progressBar1.Value = 0;
                                    pro = 0;
                                    // Example: X = 300 gives slot 3 (yellow), X = 800 gives 9
                                    // (check gesture), and X = 1000 gives 11 (voice toggle); slots
                                    // above 14 do nothing.
                                    index = color_right.X / 88;
                                    if (index < 9)
                                    {

                                        // Only Stroke and size are copied, so brush keeps its own
                                        // Line object.
                                        brush.line2.Stroke = array[index].line2.Stroke;
                                        brush.size = array[index].size;
                                        // Picking a pen returns true; every other slot falls
                                        // through to the return false at the end.
                                        return true;
                                    }
                                    else
                                        if (index == 9)
                                        {
                                            main.progressBar1.Value = 0;
                                            pro = 0;
                                            flag_checkGesture = true;

                                        }
                                        else
                                            if (index == 10)
                                            {
                                                main.progressBar1.Value = 0;
                                                pro = 0;
                                                // Slot 10 only shows the drop-down. Add-gesture mode
                                                // starts once a gesture type is chosen from the
                                                // list.
                                                main.Combo.Visibility = System.Windows.Visibility.Visible;
                                                main.ellipse13.Fill = addGestureSaving;
                                            }
                                            else
                                                if (index == 11)
                                                {
                                                    main.progressBar1.Value = 0;
                                                    pro = 0;
                                                    voiceCommand();
                                                }
                                                else
                                                    if (index == 12)
                                                    {
                                                        main.progressBar1.Value = 0;
                                                        pro = 0;
                                                        flag_captureImage = true;
                                                    }
                                                    else
                                                        if (index == 13)
                                                        {
                                                            main.progressBar1.Value = 0;
                                                            pro = 0;
                                                            // Slot 13 clears the drawing, then adds ink and
                                                            // image3 back so they stay on the canvas.
                                                            main.canvas1.Children.Clear();
                                                            main.canvas1.Children.Add(main.ink);
                                                            main.canvas1.Children.Add(main.image3);
                                                        }
                                                        else
                                                            if (index == 14)
                                                            {
                                                                main.progressBar1.Value = 0;
                                                                pro = 0;
                                                                gallery();

                                                            }
                                }
                            }

                            else
                                if (color_right.X < 1176 && color_right.X > 1130 && color_right.Y > 9 && color_right.Y < 100)
                                {

                                    // Hovering this strip opens the drop-down at once, with no
                                    // hover timer.
                                    main.Combo.IsDropDownOpen = true;

                                }
                                else
                                    if (color_right.X > 1180 && color_right.Y > 7 && color_right.Y < 120 && main.Combo.IsDropDownOpen)
                                    {
                                        pro=pro+2;
                                        main.progressBar1.Value = pro;
                                        // Example: X = 1200 gives 0 (save), X = 1220 gives 1
                                        // (capture), and X = 1270 gives 2. Any value from 2 up
                                        // maps to close.
                                        index = (color_right.X - 1163) / 50;
                                        // The highlighted item follows the hand on every frame,
                                        // before the hover completes.
                                        main.Combo.SelectedIndex = index;

                                        if (pro >= 100)
                                        {
                                            if (main.Combo.IsDropDownOpen)
                                            {
                                                index = (color_right.X - 1163) / 50;
                                                if (index == 0)
                                                {
                                                    gestType = "save";
                                                    flag_addGesture = true;
                                                }
                                                else
                                                    if (index == 1)
                                                    {
                                                        gestType = "capture";
                                                        flag_addGesture = true;

                                                    }
                                                    else
                                                    {
                                                        gestType = "close";
                                                        flag_addGesture = true;
                                                    }
                                                // Closing the list ends the choice. From the next
                                                // frame the add-gesture branch takes over, since it
                                                // comes before the menu in the chain.
                                                main.Combo.IsDropDownOpen = false;
                                                pro = 0;
                                                main.progressBar1.Value = 0;
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // Outside every area the hover resets, so a selection
                                        // needs an unbroken hover.
                                        pro = 0;
                                        main.progressBar1.Value = 0;
                                    }

                        return false;
                    }
        }

        /// <summary>
        /// this function is used to draw lines...
        /// </summary>
        /// <param name="right"></param>
        /// <param name="color_right"></param>
        /// <param name="Elbow_right"></param>
        /// <param name="Elbow"></param>
        public void Draw(DepthImagePoint right, ColorImagePoint color_right, ColorImagePoint Elbow_right, DepthImagePoint Elbow)
        {
            // The pen only works when no mode is active, and in that case the mode branches below
            // do nothing either.
            if (!flag_checkGesture && !flag_addGesture && !flag_captureImage && !flag_gallery)
                if (right.Depth < 2000)
                {
                    main.progressBar1.Value = 0;
                    // Drawing also resets pro, so any menu hover in progress is lost.
                    pro = 0;
                    
                    // Each segment joins the previous hand point p to the current one and then
                    // moves p, which gives a continuous polyline.
                    if (!flag_firstPoint)
                    {
                        Line ms = new Line();
                        ms.Stroke = brush.line2.Stroke;
                        ms.StrokeThickness = brush.size;
                        ms.X1 = p.X;
                        ms.Y1 = p.Y;
                        ms.X2 = color_right.X;
                        ms.Y2 = color_right.Y;
                        p.X = color_right.X;
                        p.Y = color_right.Y;
                        main.canvas1.Children.Add(ms);
                    }
                    else
                    {
                        // icon_colors turns green while the pen is down and red while it is
                        // lifted.
                        main.icon_colors.Fill = new SolidColorBrush(System.Windows.Media.Colors.Green);
                        p.X = color_right.X;
                        p.Y = color_right.Y;
                        flag_firstPoint = false;
                    }
                }
                else
                {
                    flag_firstPoint = true;
                    main.icon_colors.Fill = new SolidColorBrush(System.Windows.Media.Colors.Red);
                }


            // From here the mode handling mirrors check, except that gesture results are tested in
            // the order save, close, capture, and the gallery writes swipe.getRes() to textBlock4.
            if (flag_checkGesture)
            {
                string resp = "";
                if (flag_addMenu)
                {
                    if (Convert.ToInt32(pro) == Convert.ToInt32(pro / 25) * 25)
                        if (pro != 100)
                        {
                            points[Convert.ToInt32(pro) / 25, 0] = color_right.X - Elbow_right.X;
                            points[Convert.ToInt32(pro) / 25, 1] = color_right.Y - Elbow_right.Y;

                        }
                    main.ellipse8.Fill = checkGestureOn;
                    resp = checkGesture();

                    if (resp.Contains("save"))
                    {
                        command.save();
                        main.label1.Content = "save successfully";
                    }
                    else
                        if (resp.Contains("close"))
                        {
                            command.close();
                        }
                        else
                            if (resp.Contains("capture"))
                            {

                                flag_captureImage = true;
                            }
                    main.label1.Content = resp;
                }
                else
                    if (pro >= 100)
                    {
                        flag_addMenu = true;
                        main.progressBar1.Value = 0;
                        
                        pro = 0;
                    }
                    else
                    {
                        pro=pro+3;
                        main.progressBar1.Value = pro;
                    }




            }
            else
                if (flag_addGesture)
                {
                    if (flag_addMenu)
                    {
                        if (Convert.ToInt32(pro) == Convert.ToInt32(pro / 25) * 25)
                            if (pro != 100)
                            {
                                points[Convert.ToInt32(pro) / 25, 0] = color_right.X - Elbow_right.X;
                                points[Convert.ToInt32(pro) / 25, 1] = color_right.Y - Elbow_right.Y;

                            }
                        main.label1.Content = addGestures();
                    }
                    else
                    if (pro >= 100)
                    {
                        flag_addMenu = true;
                        main.progressBar1.Value = 0;
                        
                        pro = 0;
                    }
                        else
                        {
                            pro=pro+3;
                            main.progressBar1.Value = pro;
                        }

                }

                else
                    if (flag_captureImage)
                    {
                        if (!command.Capture())
                            main.ellipse14.Fill = captureImageOff;
                        else
                        {
                            main.ellipse14.Fill = captureImageOn;
                            flag_captureImage = false;
                        }
                    }
                    else
                    {
                        if (flag_gallery)
                        {
                            if (right.Y < Elbow.Y)
                            {
                                swipe.runWorker();
                                swipe.setLRhand(1);
                                swipe.setRight_Hand(right.X);
                                swipe.setRight_Shoulder(main.rightShoulder.X);
                                swipe.setHead(main.head.X);
                                swipe.setLRhand(1);

                                // textBlock4 shows the swipe result after each raised-hand update.
                                main.textBlock4.Text = swipe.getRes();
                            }
                            if (main.left.Y < main.leftElbow.Y)
                            {
                                swipe.runWorker();
                                swipe.setLRhand(2);
                                swipe.setLeft(main.left.X);
                                swipe.setleft_Shoulder(main.leftShoulder.X);
                                swipe.setHead(main.head.X);
                                swipe.setLRhand(2);
                                main.textBlock4.Text = swipe.getRes();
                            }
                        }

                    }

                    }

        /// <summary>
        /// Puts the given picture into galleryImage.
        /// </summary>
        public void displayImage(BitmapImage image)
        {
            main.galleryImage.Source = image;

        }

        
    }
}
