/*
 * A trap on the level that shows a static wooden trap sprite until its Trap flag is set. While the
 * flag is set, it plays a looping animation instead. The trap clears the flag itself once the
 * player reports the value 6. Level supplies the content, and the animation frame size sets a
 * collision box anchored to the bottom of the frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    class Enemy_Trap : GameScreen
    {
        // Physics state
        public const int PointValue = 30;


        Texture2D texture;
        Vector2 origin;

        Vector2 basePosition;

        /// <summary>
        /// Frames advance every 0.1 seconds and loop, as set in LoadContent.
        /// </summary>
        Animation trapAnimation;

        AnimationPlayer AnimationPlayer;


        /// <summary>
        /// This box is relative to the animation frame. BoundingRectangle moves it into level
        /// coordinates.
        /// </summary>
        Rectangle localBounds;
        private Level level;
        public Level Level
        {
            get { return level; }

        }

        private bool btrap;
        public bool Trap
        {
            get { return btrap; }
            set { btrap = value; }
        }



        public Vector2 Position
        {
            get
            {
                return basePosition;
            }
        }


        public Rectangle BoundingRectangle
        {
            get
            {
                // Subtracting the player's origin gives the frame's top-left corner, and rounding
                // keeps the box aligned to pixels.
                int left = (int)System.Math.Round(Position.X - AnimationPlayer.Origin.X) + localBounds.X;
                int top = (int)System.Math.Round(Position.Y - AnimationPlayer.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }
        // Animations


        public readonly Color Color = Color.Yellow;

      

        /// <summary>
        /// Nothing shown changes this from Left, so Draw always picks SpriteEffects.None.
        /// </summary>
        FaceDirection direction = FaceDirection.Left;

        public Enemy_Trap(Level level, Vector2 position)
        {
            this.level = level;
            basePosition = position;

            LoadContent();
        }

        public override void LoadContent()
        {

            texture = Level.Content.Load<Texture2D>("Sprites\\Objects\\wooden_trap");
            origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);

            trapAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Enemy0/enemy_trap_0"), 0.1f, true);
            AnimationPlayer.PlayAnimation(trapAnimation);


            // The box is half the frame width, centered horizontally. Its height is 0.8 of the
            // frame width, and it sits on the frame's bottom. For a 64x64 frame: width 32, left
            // 16, height 51, top 13.
            int width = (int)(trapAnimation.FrameWidth * 0.5);
            int left = (trapAnimation.FrameWidth - width) / 2;
            int height = (int)(trapAnimation.FrameWidth * 0.8);
            int top = trapAnimation.FrameHeight - height;

            localBounds = new Rectangle(left, top, width, height);
        }


        public void Update(GameTime gameTime)
        {
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {

             SpriteEffects flip = direction == FaceDirection.Right ? SpriteEffects.FlipHorizontally : SpriteEffects.None;

             if (Trap)
             {

                 // The animation is drawn 100 pixels below basePosition, while the static sprite
                 // is drawn at basePosition itself.
                 AnimationPlayer.Draw(gameTime, spriteBatch, basePosition + new Vector2(0, 100), flip);

                 // Once the player reports 6 for this animation, Trap is cleared. From the next
                 // Draw on, the static sprite is shown instead.
                 if (AnimationPlayer.IsPlaying(trapAnimation) == 6)
                 {

                     Trap = false;
                 }

             }
             else
             {
                 // The static sprite is centered on basePosition through origin and tinted with
                 // the yellow Color field.
                 spriteBatch.Draw(texture, basePosition, null, Color,
                              0.0f, origin, 1.0f, SpriteEffects.None, 0.0f);

             }

     

        }
    }
}
