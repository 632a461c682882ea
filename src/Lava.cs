using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace EscapeHellPrison2
{
    /// <summary>
    /// An animated lava flame.
    /// </summary>
    class Lava : GameScreen
    {
        private Animation LavaFireAnimation;
        /// <summary>
        /// A struct, kept in a writable field so PlayAnimation and Draw update this field in place.
        /// </summary>
        private AnimationPlayer AnimationPlayer;

        private Vector2 basePosition;



        /// <summary>
        /// Gets the current world-space position of the flame.
        /// </summary>
        public Vector2 Position
        {
            get { return basePosition; }
        }

        /// <summary>
        /// Gets a rectangle which bounds this flame in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // AnimationPlayer.Origin is bottom-centre, so basePosition is the flame's base.
                int left = (int)Math.Round(Position.X - AnimationPlayer.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - AnimationPlayer.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }
        

        public readonly Color Color = Color.Yellow;

        private Rectangle localBounds;

        private Level level;

        private FaceDirection direction = FaceDirection.Left;

        public Level Level { get { return level; } }




        /// <summary>
        /// Constructs a new flame.
        /// </summary>
        public Lava(Level level, Vector2 position)
        {
            this.level = level;
            this.basePosition = position;
            

            this.LoadContent();
        }

        /// <summary>
        /// Loads the flame animation.
        /// </summary>
        public override void LoadContent()
        {
            // Loops at 0.1 s per frame. Playback starts here so BoundingRectangle and Draw have a
            // clip.
            LavaFireAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Animations/Flame"), 0.1f, true);
            AnimationPlayer.PlayAnimation(LavaFireAnimation);

            // Calculate bounds within texture size.
            int width = (int)(LavaFireAnimation.FrameWidth *0.5);
            // The box is half the frame width, centred, with a height of 80% of the frame width,
            // resting on the bottom edge. A 64-pixel frame gives width 32, left 16 and height 51.
            int left = (LavaFireAnimation.FrameWidth - width) / 2;
            int height = (int)(LavaFireAnimation.FrameWidth* 0.8);
            int top = LavaFireAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

        }

        /// <summary>
        /// Frames advance inside AnimationPlayer.Draw, so the flame animates without any work here.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            

            
        }

        /// <summary>
        /// Draws the animated flame.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // direction is never changed, so flames always draw unflipped.
            SpriteEffects effect = (int)direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            AnimationPlayer.Draw(gameTime, spriteBatch, basePosition, effect);
        }

       
    }
}
