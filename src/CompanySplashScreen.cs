/*
 * Shows a full-screen splash image for five seconds while the "Drum" sound plays, then hands over
 * to GameSplashScreen. A timer counts up from real elapsed seconds in Update. When it reaches the
 * limit, the next screen is added, the sound is stopped and this screen starts exiting, all in
 * that order. The image fades in and out over one-second transitions by scaling its tint with
 * TransitionAlpha.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    class CompanySplashScreen : GameScreen
    {
        /// <summary>
        /// Seconds the splash stays up before the handover, not counting the fade-in.
        /// </summary>
        const float timeOnScreen = 5.0f;
        
        float timer = 0.0f;
        Texture2D texture;

        #region Initialization
        public CompanySplashScreen()
            {
                            
                TransitionOnTime = TimeSpan.FromSeconds(1.0);
                TransitionOffTime = TimeSpan.FromSeconds(1.0);
            }

        public override void LoadContent()
            {
                // The game's shared ContentManager is used here, so this texture is not released
                // when the screen goes away.
                ContentManager content = ScreenManager.Game.Content;
                texture = content.Load<Texture2D>("Images//company");
                IsPopup = false;
            }

            #endregion
        #region Updating

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                        bool coveredByOtherScreen)
        {
                // ElapsedGameTime is added each frame, so at 60 frames per second the timer
                // reaches 5.0 after about 300 updates.
                timer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                // The !IsExiting check stops a second GameSplashScreen from being added while this
                // one fades out, because the timer stays above the limit.
                if (timer >= timeOnScreen && !IsExiting)
                {
                    ScreenManager.AddScreen(new GameSplashScreen(), null);
                    AudioManager.StopSound("Drum");
                    ExitScreen();
                }
            // Only before the handover, so the stop above holds.
            if (!IsExiting)
                AudioManager.PlaySound("Drum");
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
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
            // The tint runs from black to white as TransitionAlpha rises, so the image fades
            // against black instead of becoming transparent.
            spriteBatch.Draw(texture, fullscreen,
                             new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha));
            spriteBatch.End();
        
        }
        #endregion
    }
}
