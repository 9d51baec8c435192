/*
 * Tests CheckGesture against the gestures.txt beside the test program. They check that each stored
 * gesture is still recognised after being scaled and shifted, that an added gesture is found at
 * once and again after reloading the file, and that with nothing loaded the answer names no
 * command.
 */
using System;
using System.IO;
using System.Linq;
using MiraRix;
using Xunit;

public class CheckGestureTests
{
    private static readonly string gestureFile = Path.Combine(AppContext.BaseDirectory, "gestures.txt");

    /// <summary>
    /// Reads the eight numbers after the name as four (x, y) points and maps each to value * scale
    /// + shift; 100 with scale 0.4 and shift 35 gives 75.
    /// </summary>
    private static double[,] pointsOf(string[] parts, double scale, double shift)
    {
        double[,] points = new double[4, 2];
        for (int i = 0; i < 8; i++)
            points[i / 2, i % 2] = double.Parse(parts[i + 1], System.Globalization.CultureInfo.InvariantCulture) * scale + shift;
        return points;
    }

    [Fact]
    public void EachShippedGestureIsRecognisedScaledAndShifted()
    {
        CheckGesture gesture = new CheckGesture();
        gesture.loadGestures();
        string[][] lines = File.ReadAllLines(gestureFile).Select(line => line.Split(' ')).ToArray();

        // The file must hold exactly these three names in this order.
        Assert.Equal(new[] { "save", "capture", "close" }, lines.Select(parts => parts[0]));
        foreach (string[] parts in lines)
            Assert.Equal(parts[0], gesture.checking(pointsOf(parts, 0.4, 35)));
    }

    [Fact]
    public void AddedGestureIsRecognisedAndKeptInTheFile()
    {
        // AddGesture appends to this same file, so its text is kept here and written back in
        // finally.
        string shipped = File.ReadAllText(gestureFile);
        double[,] zigzag = { { 0, 0 }, { 60, 90 }, { 120, 0 }, { 180, 90 } };
        try
        {
            CheckGesture gesture = new CheckGesture();
            gesture.loadGestures();
            gesture.AddGesture("zigzag", zigzag);
            Assert.Equal("zigzag", gesture.checking(zigzag));

            CheckGesture fresh = new CheckGesture();
            fresh.loadGestures();
            Assert.Equal("zigzag", fresh.checking(zigzag));
        }
        finally
        {
            File.WriteAllText(gestureFile, shipped);
        }
    }

    [Fact]
    public void WithNothingStoredNoCommandIsNamed()
    {
        // A CheckGesture that has loaded nothing answers with a fixed message, whatever the
        // points.
        string answer = new CheckGesture().checking(new double[,] { { 0, 0 }, { 10, 0 }, { 20, 0 }, { 30, 0 } });

        Assert.DoesNotContain("save", answer);
        Assert.DoesNotContain("capture", answer);
        Assert.DoesNotContain("close", answer);
    }
}
