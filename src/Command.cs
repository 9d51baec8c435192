using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using Coding4Fun.Kinect.Wpf;
namespace MiraRix
{
    /// <summary>
    /// Photo capture and drawing export; both write to the root of the D: drive.
    /// </summary>
    class Command
    {
		private MainWindow main;
	

        private Boolean previewStarted;

        private int progress;

        public Command(MainWindow main)
        {
			
            this.main = main;
            previewStarted = false;
            progress = 0;
           

        }
		
	
		
        /// <summary>
        /// The first call shows the live view2 feed in image2 and returns. Each later call adds one
        /// to the progress bar; the 100th saves a JPEG, shows it in image3 and returns true.
        /// previewStarted stays true, so later captures go straight to counting.
        /// </summary>
        public bool Capture()
        {

   
            if (previewStarted == false)
            {
                 main.image2.Source = main.view2;
                 main.image2.Visibility = Visibility.Visible;
                 previewStarted = true;
                 return false; // 캡처를 안해도 아무일 없음.
            }
            else
            {
                progress++;
                main.progressBar1.Value = progress;
                if (progress == 100)
                {
                    //BitmapImage 캡처 소스 
                    BitmapSource capture = (BitmapSource)main.image2.Source;
                    // 캡처할 이미지 저장 위치 (경로 + 이름)
                    // Padded date and time to the millisecond, e.g. 14 Feb 2026 at 9:05:07.250 gives
                    // "20260214090507250.jpeg".
                    string savePath = "D:\\" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".jpeg";
                    capture.Save(savePath, Coding4Fun.Kinect.Wpf.ImageFormat.Jpeg); // Save는 기본 확장프로그램을 제공
                    previewStarted = true;
                    main.image3.Source = new BitmapImage(new Uri(savePath)); //경로 변환.
                    main.image2.Visibility = Visibility.Hidden;
                    progress = 0;
                    main.progressBar1.Value = 0;
                    return true;
                }
                else
                {
                    return false;
                }
                
            }

        }
        public void close()
        {
            main.Close();
        }

        /// <summary>
        /// Renders canvas1 (white background plus ink) into a bitmap the size of ink at 96 DPI, one
        /// pixel per unit, and writes it PNG-encoded to savePath.
        /// </summary>
        public void save()
        {
            #region 윈폼 그림판 저장 기능을 pngbitmap으로 변환 코드(에러수정 완료)
            string savePath = "D:\\" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".png";

            PngBitmapEncoder encoder = new PngBitmapEncoder();
			RenderTargetBitmap bmp = new RenderTargetBitmap((int)main.ink.ActualWidth, (int)main.ink.ActualHeight, 96, 96, PixelFormats.Pbgra32);

            // here's the important part: capture a UIElement 
            Rect bounds = VisualTreeHelper.GetDescendantBounds(main.canvas1);
            Console.WriteLine(bounds.X + "|" + bounds.Y + "  " + bounds.Width + "|" + bounds.Height);
            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext dc = dv.RenderOpen())
            {
                VisualBrush vb = new VisualBrush(main.canvas1);
                dc.DrawRectangle(vb, null, new Rect(bounds.Location, bounds.Size));
            }
            bmp.Render(dv);

            // here's the important part: encode to PNGBitmapEncoder (other types include
            // BmpBitmapEncoder JpegBitmapEncoder, GifBitmapEncoder, and TiffBitmapEncoder)

            encoder.Frames.Add(BitmapFrame.Create(bmp));

            // use normal FileStream object to write the damn thing
            using (FileStream fStream = File.Create(savePath))
            {
                // File.Create overwrites an existing file with the same name.
                encoder.Save(fStream);
            }
            #endregion
        }
    }
}
