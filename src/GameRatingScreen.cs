/*
 * Shows the rating image full screen for five seconds, then starts exiting and adds
 * CompanySplashScreen. The texture comes from a ContentManager this screen creates. The image
 * fades in and out over one-second transitions by scaling its tint with TransitionAlpha.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    public class GameRatingScreen : GameScreen
    {
        /// <summary>
        /// Seconds of display before the handover, counted from the screen's first Update.
        /// </summary>
        const float timeOnScreen = 5.0f;

        float timer = 0.0f;
        ContentManager content;
        Texture2D RatingScreenTexture;

        #region Initialization
        public GameRatingScreen()
            {
                
                TransitionOnTime = TimeSpan.FromSeconds(1.0);
                TransitionOffTime = TimeSpan.FromSeconds(1.0);
            }
            
        public override void LoadContent()
            {
                // A manager is created only on the first load, so repeated calls reuse it.
                if (content == null)
                    content = new ContentManager(ScreenManager.Game.Services, "Content");

                RatingScreenTexture = content.Load<Texture2D>("Images/esrbm");
                IsPopup = false;
                base.LoadContent();
            }
            
        #endregion
        #region Updating
  
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
            {
                timer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                // Hands over once; the timer keeps running through the fade-out.
                if (timer >= timeOnScreen && !IsExiting)
                    {
                    // Exiting starts the one-second fade-out, and the splash screen is added on
                    // top in the same frame.
                    ExitScreen();
                    ScreenManager.AddScreen(new CompanySplashScreen(), null);
                    }
                // Passing false keeps this screen from being treated as covered by the splash it
                // just added, so its own fade-out runs on.
                base.Update(gameTime, otherScreenHasFocus, false);
            }



        #endregion

        #region Drawing

        public override void Draw(GameTime gameTime)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                Color color = new Color(255, 255, 255, TransitionAlpha);

                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Rectangle fullscreen = new Rectangle(0, 0,
                                                     viewport.Width, viewport.Height);

                spriteBatch.Begin();
                // A grey tint scaled by TransitionAlpha darkens the image toward black during the
                // transitions.
                spriteBatch.Draw(RatingScreenTexture, fullscreen,
                                 new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha));
                spriteBatch.End();

            base.Draw(gameTime);
            }
        #endregion
    }
}
