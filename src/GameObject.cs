/*
 * A plain holder for a sprite together with its position, rotation, center, velocity and alive
 * flag. The rectangle property derives a collision box from the position and the sprite size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    class GameObject
    {
        // An object on the playing field.
        public Texture2D sprite;
        public Vector2 position;

        public float rotation;

        public Vector2 center;

        // For collision detection.
        public Rectangle rectangle
        {
            get
            {
                // The position is truncated to whole pixels, so 10.9 becomes 10. The box takes the
                // sprite's full width and height.
                int x = (int)position.X;
                int width = sprite.Width;
                int y = (int)position.Y;
                int height = sprite.Height;

                return new Rectangle(x, y, width, height);
            }
        }
        // For physics.
        public Vector2 velocity;

        public bool alive;


        public GameObject(Texture2D loadedTexture)
        {
            rotation = 0;
            position = Vector2.Zero;

            sprite = loadedTexture;
            // Integer division rounds odd sizes down, so a 33-pixel-wide sprite gets a center X of
            // 16.
            center = new Vector2(sprite.Width / 2, sprite.Height / 2);
            velocity = Vector2.Zero;

            // Every new object starts out not alive until something sets the flag.
            alive = false;
        }
    }


}
