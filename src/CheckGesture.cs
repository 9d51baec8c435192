using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace MiraRix
{
    /// <summary>
    /// Recognises a gesture of four (x, y) samples by its Zernike moments. The stored gestures live
    /// in gestures.txt beside the program, one a line: the name, then x and y of each point.
    /// </summary>
    class CheckGesture
    {
        // the moments of orders 0 to maxOrder are compared
        private const int maxOrder = 4;

        private string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gestures.txt");

        // the stored gestures: names[i] has the moments moments[i]
        private List<string> names = new List<string>();
        private List<double[]> moments = new List<double[]>();

        /// <summary>
        /// Reads the stored gestures; the window is not needed for that.
        /// </summary>
        public void LoadGesture(MainWindow main)
        {
            loadGestures();
        }

        public void loadGestures()
        {
            names.Clear();
            moments.Clear();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                double[,] points = new double[4, 2];
                for (int i = 0; i < 8; i++)
                    points[i / 2, i % 2] = double.Parse(parts[i + 1], CultureInfo.InvariantCulture);
                names.Add(parts[0]);
                moments.Add(zernikeMoments(points));
            }
        }

        /// <summary>
        /// Stores the gesture in the file and in the set that checking compares with.
        /// </summary>
        public void AddGesture(string name, double[,] points)
        {
            string line = name;
            for (int i = 0; i < 4; i++)
                line += " " + points[i, 0].ToString(CultureInfo.InvariantCulture) + " " + points[i, 1].ToString(CultureInfo.InvariantCulture);
            File.AppendAllText(path, line + Environment.NewLine);
            names.Add(name);
            moments.Add(zernikeMoments(points));
        }

        /// <summary>
        /// Returns the name of the stored gesture whose moments are nearest to those of points.
        /// </summary>
        public string checking(double[,] points)
        {
            if (names.Count == 0)
                return "no gesture is stored";
            double[] wanted = zernikeMoments(points);
            int nearest = 0;
            double nearestDistance = double.MaxValue;
            for (int g = 0; g < moments.Count; g++)
            {
                double distance = 0;
                for (int k = 0; k < wanted.Length; k++)
                    distance += (wanted[k] - moments[g][k]) * (wanted[k] - moments[g][k]);
                if (distance < nearestDistance)
                {
                    nearest = g;
                    nearestDistance = distance;
                }
            }
            return names[nearest];
        }

        /// <summary>
        /// The real and imaginary parts of Z(n, m) for 0 &lt;= m &lt;= n &lt;= maxOrder, n - m even, of
        /// the points centred on their mean and scaled so that the farthest lies on the unit circle.
        /// Z(n, m) = (n + 1) / pi * sum of R(n, m)(rho) * e^(-i m theta) over the points.
        /// </summary>
        private static double[] zernikeMoments(double[,] points)
        {
            int count = points.GetLength(0);
            double meanX = 0, meanY = 0;
            for (int i = 0; i < count; i++)
            {
                meanX += points[i, 0] / count;
                meanY += points[i, 1] / count;
            }
            double[] rho = new double[count];
            double[] theta = new double[count];
            double radius = 0;
            for (int i = 0; i < count; i++)
            {
                rho[i] = Math.Sqrt((points[i, 0] - meanX) * (points[i, 0] - meanX) + (points[i, 1] - meanY) * (points[i, 1] - meanY));
                theta[i] = Math.Atan2(points[i, 1] - meanY, points[i, 0] - meanX);
                radius = Math.Max(radius, rho[i]);
            }
            // a hand that did not move leaves every point on the centre
            if (radius == 0)
                radius = 1;

            List<double> result = new List<double>();
            for (int n = 0; n <= maxOrder; n++)
                for (int m = n % 2; m <= n; m += 2)
                {
                    double real = 0, imaginary = 0;
                    for (int i = 0; i < count; i++)
                    {
                        double r = radial(n, m, rho[i] / radius);
                        real += r * Math.Cos(m * theta[i]);
                        imaginary -= r * Math.Sin(m * theta[i]);
                    }
                    result.Add((n + 1) / Math.PI * real);
                    result.Add((n + 1) / Math.PI * imaginary);
                }
            return result.ToArray();
        }

        // the radial polynomial R(n, m) of the Zernike moments
        private static double radial(int n, int m, double rho)
        {
            double sum = 0;
            for (int s = 0; s <= (n - m) / 2; s++)
                sum += (s % 2 == 0 ? 1 : -1) * factorial(n - s) / (factorial(s) * factorial((n + m) / 2 - s) * factorial((n - m) / 2 - s)) * Math.Pow(rho, n - 2 * s);
            return sum;
        }

        private static double factorial(int k)
        {
            double result = 1;
            for (int i = 2; i <= k; i++)
                result *= i;
            return result;
        }
    }
}
