/*
 * A collectible skull that bobs up and down on a sine curve. The curve's phase depends on the
 * skull's X position, so neighboring skulls move out of step. Collecting it plays a sound at a
 * volume chosen by the level's sound setting. A power-up skull, which is drawn red instead of
 * yellow, also calls PowerUp on the player who collected it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    class Skull : GameScreen
    {
        // Physics state
        public const int PointValue = 30;
        public const int CollectValue = 100;

        Texture2D SkullTexture;
        Vector2 origin;

        /// <summary>
        /// The resting point; Position adds the current bounce offset to it.
        /// </summary>
        Vector2 basePosition;

        /// <summary>
        /// Vertical offset in pixels, recomputed in each Update.
        /// </summary>
        float bounce;

        private Level level;

public bool IsPowerUp { get; private set; }

        public Level Level
        {
            get { return level; }

        }


        public Vector2 Position
        {
            get
            {
                return basePosition + new Vector2(0.0f, bounce);
            }
        }


        public Circle BoundingCircle
        {
            get
            {
                // The radius is fixed at about 13.33 pixels whatever the texture size, and the
                // circle follows the bounced Position.
                return new Circle(Position, 13.333333f);
            }
        }

        public readonly Color Color = Color.Yellow;

        public Skull(Level level, Vector2 position, bool isPowerUp)
        {
            this.level = level;
            basePosition = position;
            IsPowerUp = isPowerUp;

            if (IsPowerUp)
            {

                // The readonly field may only be assigned in the constructor, so the power-up
                // color is fixed for the skull's lifetime.
                Color = Color.Red;
            }
            else
            {
                Color = Color.Yellow;
            }

            LoadContent();
        }

        public override void LoadContent()
        {
            SkullTexture = Level.Content.Load<Texture2D>("Sprites\\Objects\\Skull");
            origin = new Vector2(SkullTexture.Width / 2.0f, SkullTexture.Height / 2.0f);
           
        }


        public void Update(GameTime gameTime)
        {

             // Bounce control constants
            const float BounceHeight = 0.18f;
            const float BounceRate = 3.0f;
            const float BounceSync = -0.75f;

            // Bounce along a sine curve over time.
            // Include the X coordinate so that neighboring items are out of sync.
            double t = gameTime.TotalGameTime.TotalSeconds * BounceRate + Position.X * BounceSync;

            // The bounce amplitude is 0.18 of the texture height, so a 32-pixel-tall skull moves
            // up to about 5.76 pixels each way. Two skulls 1 pixel apart in X are 0.75 radians
            // apart in phase.
            bounce = (float)Math.Sin(t) * BounceHeight * SkullTexture.Height;

             
        }


        public void OnCollected(Player collectedBy)
        {
    // A SoundLevel of 0 plays at full volume, 1 at half and 2 at 0.2. Any other value plays no
    // sound, but a power-up is still granted.
    switch (level.SoundLevel)
                   {
                        case 0:
                            AudioManager.PlaySound("NewHighScore", false, 1f);
                            break;
                        case 1:
                            AudioManager.PlaySound("NewHighScore", false, 0.5f);
                            break;
                        case 2:
                            AudioManager.PlaySound("NewHighScore", false, 0.2f);
                            break;


                    }
            if (IsPowerUp)
                collectedBy.PowerUp();
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The sprite is centered on the bounced Position through origin.
            spriteBatch.Draw(SkullTexture, Position, null, Color,
                0.0f, origin, 1.0f, SpriteEffects.None, 0.0f);
        }
    }
}
