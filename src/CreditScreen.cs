/*
 * Shows the scrolling credits over a menu that holds one Back entry. LoadContent builds a
 * TextBlock from the credits string in a 500 by 400 area near the centre of the back buffer.
 * Update moves the text each frame and Draw draws it in its own sprite batch before the base menu
 * draws.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace EscapeHellPrison2
{
    class CreditScreen : MenuScreen
    {
        ContentManager content;
        SpriteFont spriteFont;

        /// <summary>
        /// Holds the credit lines; it is created in LoadContent, so Update and Draw need
        /// LoadContent to have run first.
        /// </summary>
        TextBlock mText;

        public CreditScreen()
            : base("Credit")
        {
            // Setup our menu entries
            CurrentFontPosition = FontPosition.Left;
            MenuEntry backMenuEntry = new MenuEntry("Back", "credit");

            // ѕодключаем событи¤ к onCancel:
            backMenuEntry.Selected += OnCancel;

            // «апихиваем их -- больше он редактироватьс¤ не будет
            MenuEntries.Add(backMenuEntry);
        }

        public override void LoadContent()
        {
            // The content manager is only created on the first load and is reused after that.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // Initialize starting position
            Vector2 lStartingPosition = new Vector2();
            // Places a 500 by 400 box on the screen centre. For example, a 1280 by 720 back buffer
            // gives a top-left corner of (390, 160).
            lStartingPosition.X = ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2 - 250;
            lStartingPosition.Y = ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2 - 200;

            // Start the text in the middle
            spriteFont = content.Load<SpriteFont>(@"Fonts\CreditMenuFont");

            // TextBlock ends a line at each ';', so every ';' here starts a new credit line and "
            // ;" pairs give blank lines. Characters after the final ';' would never be shown.
            mText = new TextBlock(new Rectangle((int)lStartingPosition.X, (int)lStartingPosition.Y, 500, 400), 
                spriteFont, " ;Design By: Jordan Vale; ;Sprites By: Jordan Vale; ;Programmed By: Jordan Vale ; ;Special thanks to Sam Reed my teacher ; ;Special Thanks to Alex Moor my wife ; ;Special thanks to Microsoft XNA tutorials and examples ; ;Game built on Platform created by Microsoft ;");
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            // The screen's own content manager goes with it, so each visit loads afresh.
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                           bool coveredByOtherScreen)
        {
            // Scrolls the lines upward each frame unless gamepad button A is held down.
            mText.Update(gameTime);
            
           // Passes false for coveredByOtherScreen, so the base screen updates as if it were never
           // covered.
           base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend);
            // Draw the string
            mText.Draw(spriteBatch);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
