using System;
using Microsoft.Xna.Framework;

namespace EscapeHellPrison2
{
    /// <summary>
    /// Carries the player who raised a menu event.
    /// </summary>
    public class PlayerIndexEventArgs : EventArgs
    {
        public PlayerIndex PlayerIndex { get; private set; }

        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
        }
    }
}
