using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DistanceMeter;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class DistanceMeterTests
    {
        class HostedMeter : DistanceMeterControl
        {
            public void Down(MouseButtons button) { OnMouseDown(new MouseEventArgs(button, 1, 10, 10, 0)); }
            public void Wheel(int delta) { OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 10, 10, delta)); }
            public void Up(MouseButtons button) { OnMouseUp(new MouseEventArgs(button, 1, 10, 10, 0)); }
        }

        [Fact]
        public void MiddleButtonAndWheelMeasureTheDistance()
        {
            HostedMeter meter = new HostedMeter();
            List<string> events = new List<string>();
            meter.DistanceMeasuring += delegate (object sender, DistanceMeasuringEventArgs e) { events.Add("measuring " + e.DistanceInDeltas); };
            meter.DistanceMeasured += delegate (object sender, DistanceMeasuredEventArgs e) { events.Add("measured " + e.DistanceInDeltas); };

            meter.Wheel(-120);
            meter.Down(MouseButtons.Left);
            meter.Wheel(-120);
            meter.Up(MouseButtons.Left);
            Assert.Empty(events);

            meter.Down(MouseButtons.Middle);
            meter.Wheel(-120);
            meter.Wheel(-120);
            meter.Wheel(120);
            meter.Wheel(-120);
            meter.Up(MouseButtons.Middle);
            meter.Wheel(-120);

            Assert.Equal(new[] { "measuring 0", "measuring 120", "measuring 240", "measuring 120", "measuring 240",
                "measured 240", "measuring 240" }, events);
        }

        // Colour of dot (i, j) of the cell at (colomn, row): cells are 16 pixels apart across and
        // 25 down from the display's corner at (15, 26), dots 3 pixels apart.
        static Color Dot(Bitmap bitmap, int colomn, int row, int i, int j)
        {
            return bitmap.GetPixel(15 + 16 * colomn + 3 * i, 26 + 25 * row + 3 * j);
        }

        static Bitmap Paint(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
            return bitmap;
        }

        [Fact]
        public void WrittenTextShowsAsBlueDotsOnTheDisplay()
        {
            Color blue = Color.FromArgb(255, 0, 0, 255);
            Color grey = Color.FromArgb(255, 192, 192, 192);
            DistanceMeterControl meter = new DistanceMeterControl();

            // '|' lights dots 0 to 6 of its middle column only.
            meter.WriteString(0, 0, "|");
            meter.WriteString(-2, 1, "AB|");
            meter.WriteString(22, 0, " |||");
            Bitmap bitmap = Paint(meter);
            Assert.Equal(Color.FromArgb(255, 211, 211, 211), bitmap.GetPixel(2, 2));
            Assert.Equal(Color.FromArgb(255, 255, 255, 0), bitmap.GetPixel(17, 26));
            Assert.Equal(blue, Dot(bitmap, 0, 0, 2, 0));
            Assert.Equal(blue, Dot(bitmap, 0, 0, 2, 6));
            Assert.Equal(grey, Dot(bitmap, 0, 0, 2, 7));
            Assert.Equal(grey, Dot(bitmap, 0, 0, 1, 0));
            Assert.Equal(blue, Dot(bitmap, 0, 1, 2, 0));
            Assert.Equal(grey, Dot(bitmap, 1, 1, 2, 0));
            Assert.Equal(grey, Dot(bitmap, 22, 0, 2, 0));
            Assert.Equal(blue, Dot(bitmap, 23, 0, 2, 0));

            meter.Clear();
            bitmap = Paint(meter);
            Assert.Equal(grey, Dot(bitmap, 0, 0, 2, 0));
            Assert.Equal(grey, Dot(bitmap, 0, 1, 2, 0));
            Assert.Equal(grey, Dot(bitmap, 23, 0, 2, 0));
        }
    }
}
