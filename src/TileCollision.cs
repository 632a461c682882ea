#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
#endregion

namespace EscapeHellPrison2
{
    /// <summary>
    /// Controls the collision detection and response behavior of a tile.
    /// </summary>
    enum TileCollision
    {
        /// <summary>
        /// A passable tile is one which does not hinder player motion at all.
        /// </summary>
        Passable = 0,

        /// <summary>
        /// An impassable tile is one which does not allow the player to move through
        /// it at all. It is completely solid.
        /// </summary>
        Impassable = 1,

        /// <summary>
        /// A platform tile is one which behaves like a passable tile except when the
        /// player is above it. A player can jump up through a platform as well as move
        /// past it to the left and right, but can not fall down through the top of it.
        /// </summary>
        Platform = 2,

        /// <summary>
        /// A ladder tile is one in which the player has no collision with.
        /// Instead, the vertical climbing input is translated into ladder
        /// climbing.
        /// </summary>
        Ladder = 3,

        /// <summary>
        /// Values are explicit, so anything that stores or compares tile kinds as numbers keeps its
        /// meaning if members are reordered. A new kind should take the next unused number.
        /// </summary>
        Checkpoint = 4,
    }
}
