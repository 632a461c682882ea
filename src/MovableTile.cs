using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    /// <summary>
    /// A platform made from a tile texture that moves back and forth, turning where it would run
    /// into an impassable tile or off the level. Level carries a player standing on it along.
    /// </summary>
    class MovableTile
    {
        private const float MoveSpeed = 80.0f;

        private Texture2D texture;
        private Vector2 origin;
        private Vector2 position;
        private Vector2 velocity;
        private FaceDirection direction = FaceDirection.Right;
        private Level level;

        public Level Level
        {
            get { return level; }
        }

        public TileCollision Collision { get; private set; }

        /// <summary>
        /// How far the tile moved in the last Update, in pixels.
        /// </summary>
        public Vector2 Velocity
        {
            get { return velocity; }
        }

        public bool PlayerIsOn { get; set; }

        public Rectangle BoundingRectangle
        {
            get
            {
                return new Rectangle((int)Math.Round(position.X - origin.X), (int)Math.Round(position.Y - origin.Y),
                                     Tile.Width, Tile.Height);
            }
        }

        public MovableTile(Level level, Vector2 position, TileCollision collision, string tileUsed)
        {
            this.level = level;
            this.position = position;
            Collision = collision;

            texture = level.Content.Load<Texture2D>("Tiles/" + tileUsed);
            origin = new Vector2(Tile.Width / 2.0f, Tile.Height / 2.0f);
        }

        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            velocity = new Vector2((int)direction * MoveSpeed * elapsed, 0.0f);

            // The tile holding the leading edge after this move; GetCollision answers Impassable
            // beyond the left and right edges of the level.
            float edge = position.X + velocity.X + (int)direction * Tile.Width / 2.0f;
            int x = (int)Math.Floor(edge / Tile.Width);
            int y = (int)Math.Floor(position.Y / Tile.Height);

            if (level.GetCollision(x, y) == TileCollision.Impassable)
            {
                direction = (FaceDirection)(-(int)direction);
                velocity = Vector2.Zero;
            }

            position += velocity;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position, null, Color.White, 0.0f, origin, 1.0f, SpriteEffects.None, 0.0f);
        }
    }
}
