using System;

namespace DistanceMeter
{
    public class DistanceMeasuredEventArgs : EventArgs
    {
        public readonly double DistanceInDeltas;

        public DistanceMeasuredEventArgs(double distanceInDeltas)
        {
            this.DistanceInDeltas = distanceInDeltas;
        }
    }
}
