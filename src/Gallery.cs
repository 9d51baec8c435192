/*
 * Keeps a three-picture window (previous, current, next) over a list of image files and shows it
 * in the main window's three image controls and its text block. The file list is built once, when
 * the object is created: JPEGs under an images folder, else PNGs there, else the same search under
 * My Pictures. Each step forward or back moves two bitmaps within the window, loads only the newly
 * exposed neighbour, and pushes all three to the window. Positions wrap around the list, so
 * stepping never runs off either end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using System.Diagnostics;

namespace MiraRix
{
    class Gallery
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the list is filled before the
        /// constructor's LoadPicture calls read it; it is never rebuilt afterwards.
        /// </summary>
        private readonly string[] picturePaths = CreatePicturePaths();
        MainWindow main;
        public BitmapImage PreviousPicture { get; private set; }
        public BitmapImage Picture { get; private set; }
        public BitmapImage NextPicture { get; private set; }
        /// <summary>
        /// Starting at 1 makes the constructor load list entries 0, 1 and 2, so the first picture
        /// appears as the previous one.
        /// </summary>
        private int indexField = 1;

        public Gallery(MainWindow mains)
        {
            main = mains;
            PreviousPicture = LoadPicture(Index - 1);
            Picture = LoadPicture(Index);
            NextPicture = LoadPicture(Index + 1);
        }

        /// <summary>
        /// Previous must take Picture before Picture takes Next; swapping these two steps would
        /// lose the current bitmap.
        /// </summary>
        public BitmapImage getNextImage()
        {
            Index++;
            PreviousPicture = Picture;
            Picture = NextPicture;
            NextPicture = LoadPicture(Index +1);

            main.textBlock1.Text = Index.ToString();
            main.galleryImage.Source = Picture;
            main.previousImage.Source = PreviousPicture;
            main.nextImage.Source = NextPicture;

            return Picture;
        }

        /// <summary>
        /// Mirror of getNextImage: only the new previous picture is read from disk.
        /// </summary>
        public BitmapImage getPreviousImage()
        {
            Index--;

            NextPicture = Picture;
            Picture = PreviousPicture;
            PreviousPicture = LoadPicture(Index - 1);
            
            main.textBlock1.Text = Index.ToString();
            main.galleryImage.Source = Picture;
            main.previousImage.Source = PreviousPicture;
            main.nextImage.Source = NextPicture;

            return Picture;
        }

        private static string[] CreatePicturePaths()
        {
            List<string> result = new List<string>();

            // The images folder is looked for two levels above the current directory.
            DirectoryInfo d = new DirectoryInfo(System.Environment.CurrentDirectory);

            //Obtain the grandpa directory path  
            String grandPaDirPath = d.Parent.Parent.FullName;

            //Yield your code on top of this grandpa directory  
            String AbsolutePath = grandPaDirPath + Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"\images");

            // A missing folder gives no picture, so My Pictures below is used.
            if (Directory.Exists(AbsolutePath))
            {
                // Add in the subfolders that come from the sample data.
                result.AddRange(Directory.GetFiles(AbsolutePath, "*.jpg", SearchOption.AllDirectories));

                // PNGs are gathered only when the folder holds no JPEG at all, so a mix of both
                // yields just the JPEGs.
                if (result.Count == 0)
                {
                    result.AddRange(Directory.GetFiles(AbsolutePath, "*.png", SearchOption.AllDirectories));
                }
            }

            // This runs when the images folder is missing or holds neither JPEGs nor PNGs.
            if (result.Count == 0)
            {
                // Fall back on the My Pictures
                string myPictures = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
                result.AddRange(Directory.GetFiles(myPictures, "*.jpg", SearchOption.AllDirectories));

                if (result.Count == 0)
                {
                    result.AddRange(Directory.GetFiles(myPictures, "*.png", SearchOption.AllDirectories));
                }
            }

            return result.ToArray();
        }

        private BitmapImage LoadPicture(int index)
        {
            BitmapImage result;
            if (picturePaths.Length != 0)
            {
                // The remainder keeps the sign of index, so negatives need a shift: with 3 paths,
                // index -1 gives -1, then 2, the last file.
                int actualIndex = index % picturePaths.Length;
                if (actualIndex < 0)
                {
                    actualIndex += picturePaths.Length;
                }

                Debug.Assert(0 <= actualIndex, "Index used will be non-negative");
                Debug.Assert(actualIndex < picturePaths.Length, "Index is within bounds of path array");
                try
                {
                    // A result of null is stored in the window like any other picture.
                    result = new BitmapImage(new Uri(picturePaths[actualIndex]));
                }
                catch (NotSupportedException)
                {
                    // Corrupt files fail with a NotSupportedException.  Handle them
                    // the same as a missing picture.
                    result = null;
                }
            }
            else
            {
                // With no files found, every window slot is null, and stepping still changes
                // Index.
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Only the displayed sources are cleared; the three picture properties and Index are kept,
        /// so a later step shows pictures again.
        /// </summary>
        public void stopImages()
        {
            main.galleryImage.Source = null;
            main.nextImage.Source = null;
            main.previousImage.Source = null;
        }

        public int Index
        {
            get { return this.indexField; }

            // No bounds are applied here; LoadPicture wraps whatever value Index has.
            set
            {
                if (this.indexField != value)
                {
                    this.indexField = value;
                }
            }
        }
    }
}
