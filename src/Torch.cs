/*
 * A decorative wall torch that plays a looping flame animation at its position. Each torch picks
 * one of six frame times at random when it loads, so torches flicker at different speeds. Its
 * Update changes nothing, and drawing is handed to its animation player.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    class Torch : GameScreen
    {


        /// <summary>
        /// The torch does not move, so Position returns this value unchanged.
        /// </summary>
        Vector2 basePosition;
        Animation torchAnimation;

        AnimationPlayer AnimationPlayer;

        private Level level;
        public Level Level
        {
            get { return level; }

        }

        public Vector2 Position
        {
            get
            {
                return basePosition;
            }
        }


         public readonly Color Color = Color.Yellow;

         /// <summary>
         /// Each torch has its own Random; .NET seeds each new one differently, so torches created
         /// together still pick their cases independently.
         /// </summary>
         System.Random TorchFlame = new System.Random();

        public Torch(Level level, Vector2 position)
        {
            this.level = level;
            basePosition = position;

            LoadContent();
        }

        public override void LoadContent()
        {
         
           
            // Every case loads the same torch0 sheet and differs only in seconds per frame. For
            // example, Next(6) returning 1 gives 0.05 seconds, the fastest flicker, and 3 gives
            // 0.9 seconds, the slowest.
            switch (TorchFlame.Next(6))
            {
                case 0:
                    torchAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Animations/torch0"), 0.3f, true);
                    break;
                case 1:
                    torchAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Animations/torch0"), 0.05f, true);
                    break;
                case 2:
                    torchAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Animations/torch0"), 0.7f, true);
                    break;
                case 3:
                    torchAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Animations/torch0"), 0.9f, true);
                    break;
                case 4:
                    torchAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Animations/torch0"), 0.1f, true);
                    break;
                case 5:
                    torchAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Animations/torch0"), 0.2f, true);
                    break;
            }

            // The choice is made once, because the constructor calls LoadContent a single time.
            AnimationPlayer.PlayAnimation(torchAnimation);
        }


        public void Update(GameTime gameTime)
        {

            
            
             
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {


      
            // The flame is drawn unflipped at the fixed Position with the frame time picked at
            // load.
            AnimationPlayer.Draw(gameTime, spriteBatch, Position,
                SpriteEffects.None);

     

        }
    }



}
