/*
 * Carries a distance in deltas, fixed at construction, from a DistanceMeasuredHandler event to its
 * subscribers.
 */
using System;

namespace DistanceMeter
{
    public delegate void DistanceMeasuredHandler(object sender, DistanceMeasuredEventArgs e);

    public class DistanceMeasuredEventArgs : EventArgs
    {
        public readonly double DistanceInDeltas;

        /// <summary>
        /// The value is stored as given, with no range or sign check, and the field cannot be
        /// reassigned after this constructor.
        /// </summary>
        public DistanceMeasuredEventArgs(double distanceInDeltas)
        {
            this.DistanceInDeltas = distanceInDeltas;
        }
    }
}
