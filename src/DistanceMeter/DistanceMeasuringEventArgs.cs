using System;

namespace DistanceMeter
{
    public class DistanceMeasuringEventArgs : EventArgs
    {
        public readonly double DistanceInDeltas;

        public DistanceMeasuringEventArgs(double distanceInDeltas)
        {
            this.DistanceInDeltas = distanceInDeltas;
        }
    }
}
