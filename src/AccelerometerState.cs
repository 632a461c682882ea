using Microsoft.Xna.Framework;
using System;

namespace EscapeHellPrison2
{
    /// <summary>
    /// Returns the current state of the Accelerometer on your Windows Phone device
    /// in a non-intrusive way.
    /// </summary>
    public struct AccelerometerState
    {
        public Vector3 Acceleration { get; private set; }

        public bool IsActive { get; private set; }


        /// <summary>
        /// Chaining to this() is required so a struct's auto-properties can be assigned in its
        /// constructor.
        /// </summary>
        public AccelerometerState(Vector3 acceleration, bool isActive)
            : this()
        {
            this.Acceleration = acceleration;
            this.IsActive = isActive;
        }

        public override string ToString()
        {
            return String.Format("Acceleration: {0}, IsActive: {1}",
                this.Acceleration, this.IsActive);
        }
    }
}
