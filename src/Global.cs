/*
 * Holds static values shared across screens: the chosen save device and the names of the options
 * file and its container.
 */
using Microsoft.Xna.Framework.Storage;

//easy
using EasyStorage;

namespace EscapeHellPrison2
{
        public class Global
        {

        /// <summary>
        /// Stays null until something assigns a device.
        /// </summary>
        public static IAsyncSaveDevice SaveDevice;

        public Global()
        {
          
        }
        public static string fileName_options = "YourGame_Options";
        public static string containerName = "YourGame_Save";

    }
}
