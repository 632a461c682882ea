/*
 * A collectible basket that bobs up and down at its spawn point, is drawn with a yellow tint and,
 * when collected, plays a chime and restores the level player's health. The constructor stores the
 * level and position and then loads the texture. Update must run each frame for the bounce to
 * show. Until the first Update, Position equals the base position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    class Basket : GameScreen
    {
        public const int PointValue = 30;
        public readonly Color Color = Color.Yellow;

        Texture2D texture;
        Vector2 origin;
        Vector2 basePosition;
        float bounce;

        Level level;

        /// <summary>
        /// Health added per pickup; OnCollected caps the total at 100.
        /// </summary>
        int CollectValue = 15;

        public Level Level
        {
            get { return level; }
        }

        public Vector2 Position
        {
            get 
            {
                // The bounce value comes from the last Update; it is zero before the first one.
                return basePosition + new Vector2(0.0f, bounce);
            }
        }

        public Circle BoundingCircle
        {
            get
            {
                // The radius is a third of the tile width: 40 / 3 ≈ 13.33.
                return new Circle(Position, Tile.Size.X * 1.0f / 3.0f);
            }
        }

        public Basket(Level level, Vector2 position)
        {
            this.level = level;
            this.basePosition = position;

            LoadContent();
        }

        public override void LoadContent()
        {
            texture = Level.Content.Load<Texture2D>("Sprites\\Objects\\basket");
            origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);
        }

        public void Update(GameTime gameTime)
        {
            // Shifting the phase by X makes neighbouring baskets bob out of step. At 3 rad/s the
            // period is about 2.09 s.
            double time = gameTime.TotalGameTime.TotalSeconds * 3 + (Position.X * -0.75f);
            // The amplitude is 18% of the texture height; a 64 px sprite swings ±11.52 px.
            bounce = ((float)System.Math.Sin(time)) * 0.18f * texture.Height;
        }

        /// <summary>
        /// Called when this basket is collected by a player.
        /// </summary>
        public void OnCollected(Player collectedBy)
        {
            // SoundLevel 0, 1 and 2 give volumes 1.0, 0.5 and 0.2; any other value plays nothing.
            switch (level.SoundLevel)
            {
                case 0:
                    AudioManager.PlaySound("WaterBell", false, 1.0f);
                    break;
                case 1:
                    AudioManager.PlaySound("WaterBell", false, 0.5f);
                    break;
                case 2:
                    AudioManager.PlaySound("WaterBell", false, 0.2f);
                    break;
            }

            // Health goes to level.Player, not to collectedBy. For example, 90 + 15 = 105 is not
            // below 100, so health becomes 100, while 80 + 15 gives 95.
            if (level.Player.CurrentHealth + CollectValue < 100)
                level.Player.CurrentHealth += CollectValue;
            else
                level.Player.CurrentHealth = 100;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Drawn centred on the texture via origin, unrotated and at scale 1.
            spriteBatch.Draw(texture, Position, null, Color, 0.0f, origin, 1.0f, SpriteEffects.None, 0.0f);
        }
    }
}
