using System;
using System.Windows.Forms;
using DistanceMeter;
using Registration;

namespace Example
{
    /// <summary>
    /// Passes the trial gate, then shows a DistanceMeterControl with the live and the last measured distance.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string padURL = args.Length > 0 ? args[0] : "";
            if (new RegistrationCore("DistanceMeter", 30, padURL).PassOrExit() == RegistrationCore.SelectorStates.Exit)
                return;

            DistanceMeterControl meter = new DistanceMeterControl();
            double live = 0;
            double last = 0;
            Action show = delegate
            {
                meter.Clear();
                meter.WriteString(0, 0, "Distance: " + live);
                meter.WriteString(0, 1, "Measured: " + last);
                meter.Invalidate();
            };
            meter.DistanceMeasuring += delegate (object sender, DistanceMeasuringEventArgs e) { live = e.DistanceInDeltas; show(); };
            meter.DistanceMeasured += delegate (object sender, DistanceMeasuredEventArgs e) { last = e.DistanceInDeltas; show(); };
            show();

            Form form = new Form();
            form.Text = "DistanceMeter";
            form.ClientSize = meter.Size;
            form.Controls.Add(meter);
            Application.Run(form);
        }
    }
}
