using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    /// <summary>
    /// An armour pick-up. Level sets Player.HaveArmour when it is collected; the armour halves the
    /// damage of each hit.
    /// </summary>
    class Armour : GameScreen
    {
        Texture2D texture;
        Vector2 origin;
        Vector2 basePosition;
        float bounce;
        Level level;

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

        public Armour(Level level, Vector2 position)
        {
            this.level = level;
            basePosition = position;

            LoadContent();
        }

        public override void LoadContent()
        {
            texture = Level.Content.Load<Texture2D>("Sprites/Objects/Armour");
            origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);
        }

        public void Update(GameTime gameTime)
        {
            double t = gameTime.TotalGameTime.TotalSeconds * 3.0f + basePosition.X * -0.75f;
            bounce = (float)Math.Sin(t) * 0.18f * texture.Height;
        }

        public void OnCollected(Player collectedBy)
        {
            PlayCollectSound(level, "HitMetal");
        }

        /// <summary>
        /// Plays a pick-up sound at the level's sound setting: 0 full, 1 half, 2 a fifth.
        /// </summary>
        public static void PlayCollectSound(Level level, string name)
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
