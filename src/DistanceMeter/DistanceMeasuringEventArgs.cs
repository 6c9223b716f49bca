/*
 * Packs a distance in deltas, fixed at construction, into EventArgs for DistanceMeasuringHandler
 * subscribers, with the same shape as DistanceMeasuredEventArgs.
 */
using System;

namespace DistanceMeter
{
    public delegate void DistanceMeasuringHandler(object sender, DistanceMeasuringEventArgs e);

    public class DistanceMeasuringEventArgs : EventArgs
    {
        public readonly double DistanceInDeltas;

        public DistanceMeasuringEventArgs(double distanceInDeltas)
        {
            this.DistanceInDeltas = distanceInDeltas;
        }
    }
}
