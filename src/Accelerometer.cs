using System;
using Microsoft.Xna.Framework;

namespace EscapeHellPrison2
{
    /// <summary>
    /// Nonintrusive wrapper for Windows Phone accelerometer sensor
    /// </summary>
    public static class Accelerometer
    {
        /// <summary>
        /// Marks the accelerometer as initialized
        /// </summary>
        public static void Initialize()
        {
            if (!isInitialized)
            {

            }
            // Repeat calls are harmless; the only effect is to allow GetState.
            isInitialized = true;
        }




        /// <summary>
        /// Returns the state of the accelerometer
        /// </summary>
        public static AccelerometerState GetState()
        {
            // GetState throws until Initialize has run once.
            if (!isInitialized)
            {
                throw new InvalidOperationException("You must Initialize before you can call GetState");
            }

            // Always reports zero acceleration, and isActive is never set, so IsActive is false.
            return new AccelerometerState(new Vector3(0f, 0f, 0f), isActive);
        }


        // is our accelerometer initialized yet?
        static bool isInitialized = false;

        // is the accelerometer currently active
        static bool isActive = false;

    }
}
