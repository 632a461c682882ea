/*
 * A collectible star pickup that bobs slightly on a sine curve. When collected, it plays a metal
 * hit sound at a volume chosen by the level's sound setting and adds 6 to the level player's STAR
 * count. It is drawn centered and tinted yellow.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    class Star : GameScreen
    {
        // Physics state
        public const int PointValue = 30;
 

        Texture2D texture;
        Vector2 origin;

        Vector2 basePosition;

        /// <summary>
        /// Vertical pixel offset from basePosition, refreshed in each Update.
        /// </summary>
        float bounce;

        private Level level;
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
                // The collision circle has a fixed radius of about 13.33 pixels around the bounced
                // Position.
                return new Circle(Position, 13.333333f);
            }
        }


        public readonly Color Color = Color.Yellow;

        public Star(Level level, Vector2 position)
        {
            this.level = level;
            basePosition = position;

            LoadContent();
        }

        public override void LoadContent()
        {
            texture = Level.Content.Load<Texture2D>("Sprites\\Objects\\StarPickup");
            origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);
           
        }


        public void Update(GameTime gameTime)
        {
             

             // Bounce control constants
            const float BounceHeight = 0.02f;
            // BounceRate sets the angular speed; at 3.0, one full cycle takes about 2.09 seconds.
            const float BounceRate = 3.0f;
            const float BounceSync = -0.75f;

            // Bounce along a sine curve over time.
            // Include the X coordinate so that neighboring items are out of sync.
            double t = gameTime.TotalGameTime.TotalSeconds * BounceRate + Position.X * BounceSync;

            // At 0.02 of the texture height, a 40-pixel star moves only 0.8 pixels each way, far
            // less than a Skull.
            bounce = (float)Math.Sin(t) * BounceHeight * texture.Height;

        }


        public void OnCollected(Player collectedBy)
        {
            // Volume is 1 for SoundLevel 0, 0.5 for 1 and 0.2 for 2. Other values skip the sound
            // but still award the stars.
            switch (level.SoundLevel)
            {
                case 0:
                    AudioManager.PlaySound("HitMetal", false, 1f);
                    break;
                case 1:
                    AudioManager.PlaySound("HitMetal", false, 0.5f);
                    break;
                case 2:
                    AudioManager.PlaySound("HitMetal", false, 0.2f);
                    break;


            }
            // The count goes to level.Player rather than to a collector passed in, so the star
            // always credits the level's player.
            level.Player.STAR = level.Player.STAR + 6;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
                spriteBatch.Draw(texture, Position, null, Color,
                0.0f, origin, 1.0f, SpriteEffects.None, 0.0f);
        }
    }
}
