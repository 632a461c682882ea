/*
 * Places a randomly chosen barrel, chest or box at a fixed level position. While CHEST_SHOWING is
 * true, Draw shows that container. Once CHEST_SHOWING is false, Update makes a dragon sprite
 * bounce and Draw plays the matching explosion and a crate-break sound. Complete becomes true when
 * the animation player reports 8. LoadContent runs from the constructor, so the level's content
 * manager must be usable before a Dragon is made. OnCollected plays a gong at the level's volume
 * setting and fills the player's health.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
#endregion

namespace EscapeHellPrison2
{
    /// <summary>
    /// A treasure chest that contains a collectible tool. Works pretty much like the Gem.
    /// </summary>
    class Dragon : GameScreen
    {

        #region Constants


        /// <summary>
        /// Used as the health value OnCollected gives the player.
        /// </summary>
        public const int PointValue = 100;
        #endregion

        #region Field Variables

        Texture2D dragon;
        Texture2D TextureObject;
        Vector2 origin;
        Vector2 basePosition;
        /// <summary>
        /// Vertical offset in pixels; it keeps its last value while the container is showing.
        /// </summary>
        float bounce;
        Animation explodeAnimation;
        AnimationPlayer AnimationPlayer;
        Level level;

        #region Properties

        bool bShowChest;

        public Level Level
        {
            get { return level; }
        }

        public bool CHEST_SHOWING
        {
            get { return bShowChest; }
            set { bShowChest = value; }
        }

        /// <summary>
        /// Gets the current world-space position of the gem.
        /// </summary>
        public Vector2 Position
        {
            get { return basePosition; }
        }

        bool bComplete;

        public bool Complete
        {
            get { return bComplete; }
        }

        /// <summary>
        /// Gets a circle which bounds this gem in world space
        /// </summary>
        public Circle BoundingCircle
        {
            // Fixed radius of 41.5 centred on the base position; it does not follow the bounce
            // offset.
            get { return new Circle(Position, 41.5f); }
        }


        /// <summary>
        /// Tints every sprite this class draws, both the container and the dragon.
        /// </summary>
        public readonly Color Color = Color.Yellow;

        #endregion





        #endregion

        /// <summary>
        /// No code in this class changes it, so the flip computed in Draw stays SpriteEffects.None.
        /// </summary>
        FaceDirection direction = FaceDirection.Left;
        Vector2 explode_barrel_pos = Vector2.Zero;

        Vector2 objectOrigin = Vector2.Zero;

        Random containerRandom = new Random(); //Affects 3 different types of objects.


        public Dragon(Level level, Vector2 position)
        {
            this.level = level;
            basePosition = position;

            LoadContent();
        }


        public int ChooseContainer()
        {
            // Next(3) returns 0, 1 or 2, so each case in LoadContent's switch can be reached.
            return containerRandom.Next(3);
        }


        public override void LoadContent()
        {
            dragon = Level.Content.Load<Texture2D>("Sprites/Objects/dragon");
            TextureObject = Level.Content.Load<Texture2D>("Sprites\\Objects\\wooden_barrel");



            // Each case replaces the barrel texture loaded above with its own container and pairs
            // it with the explosion of the same kind. Every explosion shows each frame for 0.2 s
            // and does not loop.
            switch (ChooseContainer())
            {
                case 0:
                    TextureObject = Level.Content.Load<Texture2D>("Sprites\\Objects\\wooden_barrel");
                    explodeAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites\\Animations\\exploding_barrel"), 0.2f, false);
                    AnimationPlayer.PlayAnimation(explodeAnimation);
                    break;

                case 1:
                    TextureObject = Level.Content.Load<Texture2D>("Sprites\\Objects\\chest");
                    explodeAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites\\Animations\\exploding_chest"), 0.2f, false);
                    AnimationPlayer.PlayAnimation(explodeAnimation);
                    break;

                case 2:
                    TextureObject = Level.Content.Load<Texture2D>("Sprites\\Objects\\Box");
                    explodeAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Animations/exploding_box"), 0.2f, false);
                    AnimationPlayer.PlayAnimation(explodeAnimation);
                    break;
            }



            // Both origins come from the centre of the container texture, so the dragon is also
            // drawn about that point.
            origin = new Vector2(TextureObject.Width / 2.0f, TextureObject.Height / 2.0f);
            objectOrigin = new Vector2(TextureObject.Width / 2.0f, TextureObject.Height / 2.0f);
            // A new Dragon always starts with its container visible.
            bShowChest = true;
        }



        /// <summary>
        /// Called when this treasure chest is collected by the player.
        /// </summary>
        /// <param name="collectedBy">The player who collected this treasure chest.</param>
        public void OnCollected(Player collectedBy)
        {
            // Play the tool collect sound when this treasure chest is collected

            switch (level.SoundLevel)
            {
                // SoundLevel 0, 1 and 2 play the gong at volume 1.0, 0.5 and 0.2; any other value
                // plays no sound.
                case 0://High
                    AudioManager.PlaySound("gong", false, 1.0f);
                    break;

                case 1://Med
                    AudioManager.PlaySound("gong", false, .5f);
                    break;

                case 2://Low
                    AudioManager.PlaySound("gong", false, .2f);
                    break;
            } 

            // Set the health to max (While downloading the Tool)
            level.Player.CurrentHealth = PointValue;
        }

        public void Update(GameTime gameTime)
        {
            // Bounce control constants
            if (!bShowChest)
            {
                const float BounceHeight = 0.8f;
                const float BounceRate = 3.0f;
                const float BounceSync = -0.75f;

                // Bounce along a sine curve over time.
                // Include the X coordinate so that neighboring gems bounce in a nice wave pattern.
                double t =
                    gameTime.TotalGameTime.TotalSeconds * BounceRate +
                    Position.X * BounceSync;
                // The amplitude is 0.8 of the dragon texture height: a 64-pixel-tall dragon
                // bounces 51.2 pixels up and down. A phase rate of 3 rad/s gives a period of about
                // 2.09 s. Two dragons 4 pixels apart are out of phase by 3 radians.
                bounce = (float)Math.Sin(t) * BounceHeight * dragon.Height;
            }

        }


        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {

            if (bShowChest)
            {
                spriteBatch.Draw(TextureObject, Position, null, Color, 0.0f,
                    objectOrigin, 1.0f, SpriteEffects.None, 0.0f);
                // The player's HaveDragon flag is reset on every draw while the container is
                // showing.
                level.Player.HaveDragon = false;
            }
            else
            {
                spriteBatch.Draw(dragon, Position + new Vector2(0, bounce), null, Color, 0.0f,
                    origin, 1.0f, SpriteEffects.None, 0.0f);
                SpriteEffects flip = direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;


                AnimationPlayer.DrawObjects(gameTime, spriteBatch, Position, flip, Color);
                // Called on every draw while the dragon is visible, until the check below stops
                // the sound.
                AudioManager.PlaySound("cratebreak");

                // Only a return value of 8 sets Complete; Complete is never cleared again.
                if (AnimationPlayer.IsPlaying(explodeAnimation) == 8) //If barrel exploding animation is complete
                {
                    bComplete = true;
                    AudioManager.StopSound("cratebreak");

                }

            }

        }
    }
}
