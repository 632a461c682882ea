/*
 * Shows two full-screen images, one drawn over the other, for five seconds and then hands over to
 * PressStartScreen. The one-second transitions on either side are advanced by base.Update, and
 * Draw tints both layers by TransitionAlpha so their brightness follows the transition.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

using Microsoft.Xna.Framework.Storage;

namespace EscapeHellPrison2
{
    public class GameSplashScreen : GameScreen
    {
        private const float timeOnScreen = 5.0f;
        private Texture2D FirstLayerTexture;
        private Texture2D SecondLayerTexture;

        /// <summary>
        /// Seconds since the first Update; the five-second limit includes the one-second fade-in.
        /// </summary>
        private float timer = 0.0F;


        public GameSplashScreen()
        {
            this.TransitionOnTime = TimeSpan.FromSeconds(1.0);
            this.TransitionOffTime = TimeSpan.FromSeconds(1.0);
        }

        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;

            FirstLayerTexture = content.Load<Texture2D>("Images//GameSplash");
            SecondLayerTexture = content.Load<Texture2D>("Images//SplashText");

            this.IsPopup = false;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            timer += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Hands over once; the timer keeps running through the fade-out.
            if (timer >= timeOnScreen && !IsExiting)
            {
                // The next screen is added before ExitScreen is called on this one.
                ScreenManager.AddScreen(new PressStartScreen(),null);

                this.ExitScreen();
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            Color color = new Color(255, 255, 255, TransitionAlpha);

            // Stretch the images over the whole screen.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            Rectangle fullscreen = new Rectangle(0,
                                                 0,
                                                 viewport.Width,
                                                 viewport.Height);

            spriteBatch.Begin();

            // Both layers stretch to the viewport; the second is drawn over the first, so the
            // first shows only through the second's transparent areas.
            spriteBatch.Draw(FirstLayerTexture, fullscreen,
                new Color(TransitionAlpha,TransitionAlpha, TransitionAlpha));

            spriteBatch.Draw(SecondLayerTexture, fullscreen,
                new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha));

            spriteBatch.End();
        }
    }
    
}
