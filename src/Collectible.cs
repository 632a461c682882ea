using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    /// <summary>
    /// A pick-up drawn from one texture that bobs in place, bounded by a circle a third of a tile
    /// wide. Armour and Axe are collectibles.
    /// </summary>
    abstract class Collectible : GameScreen
    {
        Texture2D texture;
        Vector2 origin;
        Vector2 basePosition;
        float bounce;
        string textureName;
        protected Level level;

        public readonly Color Color = Color.Yellow;

        public Level Level
        {
            get { return level; }
        }

        public Vector2 Position
        {
            get { return basePosition + new Vector2(0.0f, bounce); }
        }

        public Circle BoundingCircle
        {
            get { return new Circle(Position, Tile.Width / 3.0f); }
        }

        protected Collectible(Level level, Vector2 position, string textureName)
        {
            this.level = level;
            this.textureName = textureName;
            basePosition = position;

            LoadContent();
        }

        public override void LoadContent()
        {
            texture = Level.Content.Load<Texture2D>(textureName);
            origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);
        }

        public void Update(GameTime gameTime)
        {
            // Bob along a sine curve, out of step with neighbours by X.
            double t = gameTime.TotalGameTime.TotalSeconds * 3.0f + basePosition.X * -0.75f;
            bounce = (float)Math.Sin(t) * 0.18f * texture.Height;
        }

        /// <summary>
        /// Plays the pick-up sound at the level's sound setting: 0 full, 1 half, 2 a fifth.
        /// </summary>
        protected void PlayCollectSound(string name)
        {
            switch (level.SoundLevel)
            {
                case 0:
                    AudioManager.PlaySound(name, false, 1.0f);
                    break;
                case 1:
                    AudioManager.PlaySound(name, false, 0.5f);
                    break;
                case 2:
                    AudioManager.PlaySound(name, false, 0.2f);
                    break;
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, Position, null, Color, 0.0f, origin, 1.0f, SpriteEffects.None, 0.0f);
        }
    }
}
