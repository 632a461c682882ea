/*
 * A bobbing skull object that shares the basket's movement, collision circle and tinted drawing.
 * It bobs with a much larger swing. Collecting it only plays a metallic hit sound at a volume
 * chosen by the level's sound setting; this class changes no player state. The texture is loaded
 * in the constructor, so Update and Draw can run at once.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    class Bullskull : GameScreen
    {
        public readonly Color Color = Color.Yellow;

        Texture2D texture;
        Vector2 origin;
        Vector2 basePosition;
        float bounce;
        Level level;

        public Level Level
        {
            get { return level; }
        }

        public Vector2 Position
        {
            get
            {
                // This is the base position plus the vertical offset from the last Update.
                return basePosition + new Vector2(0.0f, bounce);
            }
        }

        public Circle BoundingCircle
        {
            get
            {
                // The radius is a third of the tile width, about 13.33 px.
                return new Circle(Position, Tile.Size.X * 1.0f / 3.0f);
            }
        }

        public Bullskull(Level level, Vector2 position)
        {
            this.level = level;
            this.basePosition = position;

            LoadContent();
        }

        public override void LoadContent()
        {
            texture = Level.Content.Load<Texture2D>("Sprites\\Objects\\Bull");
            origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);
        }

        public void Update(GameTime gameTime)
        {
            double time = gameTime.TotalGameTime.TotalSeconds * 3 + (Position.X * -0.75f);
            // The amplitude is half the texture height: a 64 px sprite moves ±32 px, so the swing
            // is nearly three times the basket's.
            bounce = ((float)System.Math.Sin(time)) * 0.5f * texture.Height;
        }

        public void OnCollected(Player collectedBy)
        {
            // Volumes are 1.0, 0.5 and 0.2 for SoundLevel 0 to 2; other values are silent.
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
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, Position, null, Color, 0.0f, origin, 1.0f, SpriteEffects.None, 0.0f);
        }
    }
}
