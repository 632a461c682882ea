/*
 * Draws one background image stretched to fill the whole viewport every frame. The image comes
 * from a ContentManager the screen creates and owns, so unloading the screen releases the texture
 * with it. Update keeps the screen from counting as covered, so other screens can be drawn on top
 * of it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


using Microsoft.Xna.Framework.Content;

namespace EscapeHellPrison2
{
    class BackgroundScreen : GameScreen
    {
 
        ContentManager content;
        Texture2D backgroundTexture;

        public BackgroundScreen()
        {
        }

        public override void LoadContent()
        {
            // The null check lets LoadContent run again without creating a second manager.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            backgroundTexture = content.Load<Texture2D>("Images\\background");

        }

        public override void UnloadContent()
        {
            // Unloading this private manager frees only what this screen loaded.
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Passing false for coveredByOtherScreen keeps the background in its normal state
            // while menus sit on top of it.
            base.Update(gameTime, otherScreenHasFocus, false);
        }


        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            spriteBatch.Begin();


            spriteBatch.Draw(backgroundTexture, fullscreen, Color.White);

            spriteBatch.End();
        }
    }
}
