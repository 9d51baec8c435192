/*
 * Recognises a right- or left-hand swipe within a window of about two seconds and turns it into a
 * gallery step. runWorker starts a BackgroundWorker that, about every 20 ms, reports progress to
 * progressBar2 and calls checkSwipeGesture. That method compares the latest joint values given
 * through the setters and records each arm phase once, in the order first seen. When a run ends,
 * RunWorkerCompleted reads the recorded phases, writes the result to textBlock4, moves the gallery
 * and starts a one-second timer. Until that timer resets the phases and coordinates and sets delay
 * back to true, runWorker will not start a new run.
 */
using System;
using System.Linq;
using Microsoft.Kinect;
using System.ComponentModel;
using System.Windows.Threading;
using System.Collections;






namespace MiraRix
{
    class SwipeGesture
    {
        MainWindow main;
        BackgroundWorker mWorker;
        DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Starts true. setCollision(false) ends a running window early.
        /// </summary>
        private bool collision;
		/// <summary>
		/// runWorker starts a run only while this is true. RunWorkerCompleted clears it and the
		/// timer tick sets it again.
		/// </summary>
		private bool delay;
        /// <summary>
        /// True from the end of a run until the next timer tick.
        /// </summary>
        private bool status;

        /// <summary>
        /// Latest joint coordinates pushed in through the setters. checkSwipeGesture compares them
        /// in whatever units they arrive in, and the timer resets them to 0.
        /// </summary>
        private int right_hand, head,right_shoulder, left_hand, left_shoulder;


        /// <summary>
        /// 1 checks the right arm and 2 the left; any other value records nothing.
        /// </summary>
        private int lRhand; // 오른손으로 실행할지 왼손으로 실행할지
		/// <summary>
		/// Holds phase codes 1 and 2 for the right arm; the left list holds 3 and 4. Each code is
		/// stored at most once, in first-seen order.
		/// </summary>
		private ArrayList finalGestureR; //orientation flag
		private ArrayList finalGestureL; //orientation flag

        private Gallery gallery;
        private Controler controler;

        private string res;
		
        public SwipeGesture(MainWindow mains, Controler controler1)
        {

            main = mains;
            controler = controler1;
            // Owned here and driven only from RunWorkerCompleted and stopImage.
            gallery = new Gallery(main);
            collision = true;
            delay = true;
            status = false;
            lRhand = 0;
            res = "";
            right_hand = 0;
            head = 0;
            right_shoulder = 0;
            left_hand = 0;
            left_shoulder = 0;
			finalGestureR = new ArrayList();
			finalGestureL = new ArrayList();
            //left_hand / right_shoulder / head / right_shoulder
            // right_hand / right_shoulder / head / right_shoulder 두가지의 케이스로 나뉸다.

            mWorker = new BackgroundWorker();

            // Create a background worker thread that ReportsProgress &
            // SupportsCancellation
            // Hook up the appropriate events.
            mWorker.DoWork += new DoWorkEventHandler(mWorker_DoWork);
            mWorker.ProgressChanged += new ProgressChangedEventHandler(mWorker_ProgressChanged);
            mWorker.WorkerReportsProgress = true;
            mWorker.WorkerSupportsCancellation = true;
            mWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mWorker_RunWorkerCompleted);


            // DispatchTimer 선언
            dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // One second between the end of a run and the reset that allows the next run.
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1); //1초뒤에

        }
        public void stopImage()
        {
            gallery.stopImages();
        }

        void dispatcherTimer_Tick(object sender, EventArgs e)
        {

            // 초기 필요항목들 초기화
            delay = true;
            status = false;
            finalGestureR.Clear();
			finalGestureL.Clear();
            res = "";
            right_hand = 0;
            head = 0;
            right_shoulder = 0;
            left_hand = 0;
            left_shoulder = 0;


            // Stopping the timer makes the reset happen once per finished run.
            dispatcherTimer.Stop();
        }

        /// <summary>
        /// Runs after both a full and a cancelled run. delay false blocks runWorker until the timer
        /// ticks. The hand with more recorded phases decides. Exactly two phases, with phase 1
        /// (right) or 4 (left) first, count as a swipe. Equal counts, including none, and a run
        /// that stopWorker cancelled leave the text unchanged.
        /// </summary>
        void mWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            mWorker.Dispose();
            
            delay = false;
			status = true;
            
            //Progress가 1%~ 99%가 모두 수행되면 MainWindow에도 결과를 표시하며, 배경화면을 변환하는 method 수행.

			if (!mWorker.CancellationPending && finalGestureL.Count < finalGestureR.Count)
            {

				// Entries are boxed ints, so ToArray(typeof(int)) yields an int[].
				int[] array = finalGestureR.ToArray(typeof(int)) as int[];
				// [1, 2] gives "right" and the next image. [2, 1] gives "failed", stops the images
				// and clears the Controler's gallery flag.
				if (finalGestureR.Count == 2)
				{
					if (array[0]== 1)
					{
						main.textBlock4.Text = "right";
                        gallery.getNextImage();
					}
					else
					{
						main.textBlock4.Text = "failed";
                        stopImage();
                        controler.setFlag_gallery(false);
					}
				}
				else
				{
					main.textBlock4.Text = "not completed";
				}
            }
			else if (!mWorker.CancellationPending && finalGestureL.Count > finalGestureR.Count)
			{
				// [4, 3] gives "left" and the previous image; a failed left swipe changes only the
				// text.
				int[] array = finalGestureL.ToArray(typeof(int)) as int[];
				if (finalGestureL.Count == 2)
				{
					if (array[0] == 4)
					{
						main.textBlock4.Text = "left";
                        gallery.getPreviousImage();
					}
					else
					{
						main.textBlock4.Text = "failed";
					}
				}
				else
				{
					main.textBlock4.Text = "not completed";
				}
			}
            // Dispatch Gallery thread에 batch background image change event
            dispatcherTimer.Start();

        }

        void mWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            //Progress 증가표시
            // Reports that arrive after stopWorker reset the bar are dropped.
            if (!mWorker.CancellationPending)
                main.progressBar2.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Runs on a worker thread. It ends early with Cancel set once setCollision(false) or
        /// stopWorker has been called.
        /// </summary>
        void mWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            // 99 steps of 20 ms, about two seconds. The bar shows step i before each check.
            for (int i = 1; i < 100; i++)
            {
                mWorker.ReportProgress(i);
                System.Threading.Thread.Sleep(20);
				checkSwipeGesture(); //스와이핑 체크 및 방향별로 리스트에 저장.
                if (collision == false || mWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
            }
            
            // Reached only when no step cancelled, so the bar fills completely.
            mWorker.ReportProgress(100);

        }

        public void runWorker()
        {

            // A run starts only when none is running and delay allows it. Calls during a run, or
            // before the timer tick, do nothing.
            if (mWorker != null)
            {
                if (!mWorker.IsBusy)
                {
                    if(delay)
                        mWorker.RunWorkerAsync();
                }
            }

        }
        public void stopWorker()
        {

            if (mWorker != null)
            {
                if (mWorker.IsBusy)
                {
                    // RunWorkerCompleted still fires after the cancel and starts the timer again,
                    // so the reset still comes a second later.
                    mWorker.CancelAsync();
                    main.progressBar2.Value = 0;
                    if(dispatcherTimer!=null)
                    {
                        dispatcherTimer.Stop();
                    }
                }
            }

        }
        //값 받아오기.

        public void setCollision(Boolean flag)
        {
            this.collision = flag;
        }
        public void setDelay(Boolean flag)
        {
            this.delay = flag;
        }
        public Boolean getCollision()
        {
            return this.collision;
        }
        public Boolean getDelay()
        {
            return this.delay;
        }
        public Boolean getStatus()
        {
            return this.status;
        }
        public void setRight_Hand(int num)
        {
            this.right_hand = num;
        }
        public void setHead(int num)
        {
            this.head = num;
        }
        public void setRight_Shoulder(int num)
        {
            this.right_shoulder = num;
        }
        public void setleft_Shoulder(int num)
        {
            this.left_shoulder = num;
        }
        public void setLeft(int num)
        {
            this.left_hand = num;
        }
        public void setLRhand(int num)
        {
            this.lRhand = num;
        }
        
        public String checkSwipeGesture()
        {
            res = "";
            if (lRhand == 1)
            {
                // For example, with right_shoulder 200, a right_hand of 330 records 1. Otherwise,
                // a value below head + 20 records 2.
                if (right_hand > right_shoulder + 120)
                {
                    if (!finalGestureR.Contains(1))
                    {
                        finalGestureR.Add(1);
                    }
                }
                else if (right_hand < head + 20)
                {
                    if (!finalGestureR.Contains(2))
                    {
                        finalGestureR.Add(2);
                    }
                }
            }
            else if (lRhand == 2)
            {
                // With left_shoulder 200, a left_hand of 160 records 3 (210 > 200) and 110 records
                // 4 (below 120). A left_hand of 130 records nothing.
                if (left_hand + 50 > left_shoulder)
                {
                    if (!finalGestureL.Contains(3))
                    {
                        finalGestureL.Add(3);
                    }
                }
                else if (left_hand < left_shoulder - 80)
                {
                    if (!finalGestureL.Contains(4))
                    {
                        finalGestureL.Add(4);
                    }
                }
            }
			// res is set to empty above and not changed, so the returned string is always empty;
			// the outcome is kept in the two lists.
			return res;
        }
        public String getRes()
        {
            return this.res;
        }

    }
}
