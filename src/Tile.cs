/*
 * A map tile value pairing a texture with its collision kind, plus the fixed 40×32 tile
 * dimensions.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace EscapeHellPrison2
{
    struct Tile
    {
        public const int Width = 40;
        public const int Height = 32;
        
        /// <summary>
        /// The basket and skull derive their collision radius from Size.X.
        /// </summary>
        public static readonly Vector2 Size = new Vector2(Width, Height);
        
        /// <summary>
        /// allows for drawing of origin at any angel
        /// </summary>
        public const int Center = 20;
        public Texture2D Texture;
        public TileCollision Collision;

        public Tile(Texture2D texture, TileCollision collision)
        {
            Texture = texture;
            Collision = collision;
        }
    }
}
