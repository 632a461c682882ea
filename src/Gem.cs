/*
 * Draws a gem that starts hidden behind a barrel image. Once BARREL_SHOWING is cleared from
 * outside, the gem bobs like the collectibles, and while it is drawn the barrel's breaking
 * animation plays over it. Draw sets Complete when that animation reaches its last frame, so
 * Complete changes only while the gem is being drawn.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    /// <summary>
    /// A gem hidden in a barrel. The barrel shows until the player attacks it; then the gem bobs
    /// while the barrel's breaking animation plays, and the gem can be taken once that is Complete.
    /// </summary>
    class Gem : GameScreen
    {
        Texture2D texture;
        Texture2D barrelTexture;
        Vector2 origin;
        Vector2 barrelOrigin;
        Vector2 basePosition;
        float bounce;
        Animation explodeAnimation;
        /// <summary>
        /// Given the breaking animation in LoadContent, and drawn only after the barrel is gone.
        /// </summary>
        AnimationPlayer AnimationPlayer;
        Level level;

        /// <summary>
        /// True from construction until it is set false through BARREL_SHOWING; nothing in this
        /// class clears it.
        /// </summary>
        bool bShowBarrel = true;
        /// <summary>
        /// Set once in Draw and never cleared.
        /// </summary>
        bool bComplete;

        public readonly Color Color = Color.Yellow;

        public Level Level
        {
            get { return level; }
        }

        public bool BARREL_SHOWING
        {
            get { return bShowBarrel; }
            set { bShowBarrel = value; }
        }

        public bool Complete
        {
            get { return bComplete; }
        }

        public Vector2 Position
        {
            get { return basePosition + new Vector2(0.0f, bounce); }
        }

        public Circle BoundingCircle
        {
            // A radius of a third of a tile, centred on the bobbing position.
            get { return new Circle(Position, Tile.Width / 3.0f); }
        }

        public Gem(Level level, Vector2 position)
        {
            this.level = level;
            basePosition = position;

            LoadContent();
        }

        public override void LoadContent()
        {
            texture = Level.Content.Load<Texture2D>("Sprites/Objects/Gem");
            barrelTexture = Level.Content.Load<Texture2D>("Sprites/Objects/wooden_barrel");
            explodeAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Animations/exploding_barrel"), 0.2f, false);
            AnimationPlayer.PlayAnimation(explodeAnimation);

            origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);
            barrelOrigin = new Vector2(barrelTexture.Width / 2.0f, barrelTexture.Height / 2.0f);
        }

        public void Update(GameTime gameTime)
        {
            // While hidden, bounce keeps its starting zero, so the gem stays at its base position
            // until the barrel is gone.
            if (!bShowBarrel)
            {
                // Bob along a sine curve, out of step with neighbours by X.
                double t = gameTime.TotalGameTime.TotalSeconds * 3.0f + basePosition.X * -0.75f;
                bounce = (float)Math.Sin(t) * 0.18f * texture.Height;
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (bShowBarrel)
            {
                // The barrel does not bob; it is drawn at the base position in its own colours.
                spriteBatch.Draw(barrelTexture, basePosition, null, Color.White, 0.0f, barrelOrigin, 1.0f, SpriteEffects.None, 0.0f);
            }
            else
            {
                spriteBatch.Draw(texture, Position, null, Color, 0.0f, origin, 1.0f, SpriteEffects.None, 0.0f);
                if (!bComplete)
                {
                    // Drawn at the base position, over the gem, each frame until Complete.
                    AnimationPlayer.DrawObjects(gameTime, spriteBatch, basePosition, SpriteEffects.None, Color.White);
                    // Compares IsPlaying's result with the last frame index, FrameCount - 1. For
                    // example, an 8-frame strip completes when it returns 7.
                    if (AnimationPlayer.IsPlaying(explodeAnimation) == explodeAnimation.FrameCount - 1)
                        bComplete = true;
                }
            }
        }
    }
}
