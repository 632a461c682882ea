using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace EscapeHellPrison2
{
    /// <summary>
    /// A spear pick-up which restores some of the player's health.
    /// </summary>
    class Spear : GameScreen
    {
        public const int PointValue = 30;

        private Texture2D texture;
        private Vector2 origin;

        private Vector2 basePosition;
        private float bounce;



        /// <summary>
        /// Gets the current world-space position of the spear.
        /// </summary>
        public Vector2 Position
        {
            get { return basePosition + new Vector2(0.0f, bounce); }
        }

        /// <summary>
        /// Gets a circle which bounds this spear in world space.
        /// </summary>
        public Circle BoundingCircle
        {
            // The radius is a third of a tile width.
            get { return new Circle(Position, Tile.Width / 3.0f); }
        }

        public readonly Color Color = Color.Yellow;

        private Level level;

        /// <summary>
        /// Health restored per pick-up; the total is capped at 100 below.
        /// </summary>
        int CollectValue=10;

        public Level Level { get { return level; } }




        /// <summary>
        /// Constructs a new spear.
        /// </summary>
        public Spear(Level level, Vector2 position)
        {
            this.level = level;
            this.basePosition = position;

            // Runs after level is set, because LoadContent reads Level.Content.
            this.LoadContent();
        }

        /// <summary>
        /// Loads the spear texture.
        /// </summary>
        public override void LoadContent()
        {
            texture = Level.Content.Load<Texture2D>("Sprites\\spear");
            origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);
        }

        /// <summary>
        /// Bounces up and down in the air to entice players to collect them.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Bounce control constants
            const float BounceHeight = 0.5f;
            const float BounceRate = 3.0f;
            const float BounceSync = -0.75f;

            // Bounce along a sine curve over time.
            // Include the X coordinate so that neighboring spears bounce in a nice wave pattern.                    
            double t = gameTime.TotalGameTime.TotalSeconds * BounceRate + Position.X * BounceSync;
            // The amplitude is half the texture height: a 32-pixel texture bobs 16 pixels each
            // way, one cycle every 2π/3, about 2.1 s. Bounce only changes Y, so Position.X here is
            // the fixed base X.
            bounce = (float)Math.Sin(t) * BounceHeight * texture.Height;
        }

        /// <summary>
        /// Called when this spear is collected by a player.
        /// </summary>
        public void OnCollected(Player collectedBy)
        {
            // 0 is full volume, 1 half and 2 a fifth; any other level plays no sound.
            switch (level.SoundLevel)
            {
                case 0:
                    AudioManager.PlaySound("HitMetal", false, 1.0f);
                    break;
                case 1:
                    AudioManager.PlaySound("HitMetal", false, 0.5f);
                    break;
                case 2:
                    AudioManager.PlaySound("HitMetal", false, 0.2f);
                    break;
            }

            // Example: 85 health becomes 95, while 95 becomes 100, not 105.
            if (level.Player.CurrentHealth + CollectValue < 100)
                level.Player.CurrentHealth = level.Player.CurrentHealth + CollectValue;
            else
                level.Player.CurrentHealth = 100;
        }

        /// <summary>
        /// Draws the spear in the appropriate color.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, Position, null, Color, 0.0f, origin, 1.0f, SpriteEffects.None, 0.0f);
        }

       
    }
}
