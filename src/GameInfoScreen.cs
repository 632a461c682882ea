/*
 * A pop-up information menu that darkens the screens beneath it and shows a controller layout,
 * instruction text or story text. Selecting Controller, Instructions or Story only sets
 * currentscreenstate, and Update and Draw then branch on that state every frame. Resume goes
 * through OnCancel, which clears the level's IsInfoScreen flag before the base class closes the
 * screen. LoadContent creates the screen's own content manager, the textures and the two text
 * blocks. It must run before Update or Draw, since both use what it loads.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;


namespace EscapeHellPrison2
{
    class GameInfoScreen : MenuScreen
    {
        #region Members...
        
        /// <summary>
        /// Owned by this screen: created on the first LoadContent and emptied in UnloadContent.
        /// </summary>
        ContentManager content;
        SpriteFont spriteFont;
        Texture2D ControllerTexture_0;
        Texture2D ControllerTexture_1;
        Texture2D ControllerPadTexture;

        Level level;

        /// <summary>
        /// Both text blocks are built in LoadContent with the same rectangle; only the one for the
        /// current state is updated and drawn.
        /// </summary>
        TextBlock mStory,mInstruction;

        Vector2 position;

        /// <summary>
        /// This field, hudLocation and center are recomputed at the start of every Draw from the
        /// current viewport.
        /// </summary>
        Rectangle titleSafeArea; 

        Vector2 hudLocation;
        Vector2 center;

        #endregion

        #region Properties...

        /// <summary>
        /// Current state level.
        /// </summary>
        public enum ScreenInfoState
        {
            Controller, // 0
            keyboard,  // 1
            Resume, // 2
            Instructions, // 3
            Story, // 4
        }

        public ScreenInfoState CurrentScreenState
        {
            get { return currentscreenstate; }
            set { currentscreenstate = value; }
        }
        /// <summary>
        /// This public field backs CurrentScreenState. Its Controller default makes the screen open
        /// on the controller picture.
        /// </summary>
        public ScreenInfoState currentscreenstate = ScreenInfoState.Controller;


        #endregion

        #region Initialization...

        public GameInfoScreen(Level curlevel)
            : base("Information Screen")
        {
            level = curlevel;

            // Menu entries are laid out left-aligned.
            CurrentFontPosition = FontPosition.Left;

            MenuEntry ResumeMenuEntry = new MenuEntry("Resume", "info");
            MenuEntry ControllerMenuEntry = new MenuEntry("Controller","info");
            
            MenuEntry StoryMenuEntry = new MenuEntry("Story", "info");
            MenuEntry InstructionsMenuEntry = new MenuEntry("Instructions", "info");

            ControllerMenuEntry.Selected += ControllerMenuEntrySelected;
            InstructionsMenuEntry.Selected += InstructionMenuEntrySelected;
            ResumeMenuEntry.Selected += ResumeMenuEntrySelected;
            StoryMenuEntry.Selected += StoryMenuEntrySelected;

            // Entries are added as Controller, Instructions, Story, Resume, not in the order they
            // were created above.
            MenuEntries.Add(ControllerMenuEntry);
            MenuEntries.Add(InstructionsMenuEntry);
            MenuEntries.Add(StoryMenuEntry);
            MenuEntries.Add(ResumeMenuEntry);
        }


        void StoryMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            currentscreenstate = ScreenInfoState.Story;
        }

        void ControllerMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
           currentscreenstate = ScreenInfoState.Controller;
        }

        void InstructionMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            currentscreenstate = ScreenInfoState.Instructions;
        }

        /// <summary>
        /// Closes the screen as logical gamer one's cancel, which clears the level's info flag.
        /// </summary>
        void ResumeMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Always cancels as logical gamer one, whatever player index the event carries.
            OnCancel(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));
        }

        /// <summary>
        /// Clears the level's info flag before the screen closes, so the player shows again.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            level.IsInfoScreen = false;
            // The flag is cleared before the base close, so the level sees it reset even while the
            // screen transitions off.
            base.OnCancel(playerIndex);
        }

        public override void LoadContent()
        {
            // Create our content manager to load content.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // This font is replaced at the load of CreditMenuFont below, so both text blocks use
            // CreditMenuFont.
            spriteFont = content.Load<SpriteFont>("Fonts\\GameInfoFont");

            ControllerTexture_0 = content.Load<Texture2D>("Images\\controller_0");
            ControllerTexture_1 = content.Load<Texture2D>("Images\\controller_1");
            ControllerPadTexture = content.Load<Texture2D>("Images\\xboxControllerDPad");

            spriteFont = content.Load<SpriteFont>("Fonts\\CreditMenuFont");

            Vector2 textPosition = new Vector2();
            // For a 1280×720 back buffer this gives X = 640 - 350 = 290 and Y = 360. Each text
            // block then occupies a 500×400 rectangle from there.
            textPosition.X = ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2 - 350; 
            textPosition.Y = ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2;

            mInstruction = new TextBlock(new Rectangle((int)textPosition.X, (int)textPosition.Y, 500, 400), spriteFont, " Go through the different levels of hell prison; to escape.  The bull skull will drain your energy; and kill you, so don't touch it.  The human skull; is a power up for killing enemies. The power up ; does not last long, so don't waste any time.; The armour gives you more resistance to hits.; Look for a dragon that can be hidden anywhere ; and in anything.  To find any magical item hidden, ; you must break objects to find it, however some are; hidden traps that can also kill you; Once you have the dragon and offer it to the Buddha,; you move on to the next level.;");

            mStory = new TextBlock(new Rectangle((int)textPosition.X, (int)textPosition.Y, 500, 400), spriteFont, "A powerful demon named Zout sent Mara Venn, a Ninja ;warrior, to Hell Prison, in Hell.  You, as Mara, ;decide to escape and have your revenge.  First though, ;you have to get past the guards. When you were banished;to Hell Prison,  Buddha made sure to hide magical dragons;to help you escape.  These dragons could be hidden;in anything. You will need to find the dragon;in each level in order to pass through the doors; into the higher levels. Good luck to you!;");
            
            // Base loading runs after this screen's own assets and text blocks are ready.
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            // The screen's own content manager goes with it, so each visit loads afresh.
            content.Unload();
        }

        #endregion

        #region Update and Draw...

        /// <summary>
        /// Updates the information screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Only the two text states need per-frame work. The Controller, keyboard and Resume
            // states are static here.
            switch (currentscreenstate)
            {
                case ScreenInfoState.Controller:
                    break;
                case ScreenInfoState.keyboard:
                    break;
                case ScreenInfoState.Instructions:
                    mInstruction.Update(gameTime);
                    break;
                case ScreenInfoState.Story:
                    mStory.Update(gameTime);
                    break;
                case ScreenInfoState.Resume:
                    break;
            }

            // False is passed as coveredByOtherScreen, so the base update always treats this
            // screen as uncovered.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        /// <summary>
        /// Draws the information screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2.0f / 3);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // Read each frame so layout follows the current viewport's title-safe area.
            titleSafeArea = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea;
            hudLocation = new Vector2(titleSafeArea.X, titleSafeArea.Y);
            center = new Vector2(titleSafeArea.X + titleSafeArea.Width / 2.0f,titleSafeArea.Y + titleSafeArea.Height / 2.0f);

            // Centres the controller picture using integer division. For example, 1280 wide with
            // an 800 px texture gives X = 640 - 400 = 240.
            position.X = ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2 - ControllerTexture_0.Width / 2;
            position.Y = ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2 - ControllerTexture_0.Height / 2;

            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend);

            switch (currentscreenstate)
            {
                case ScreenInfoState.Controller:
                    // Both controller images share one position and are drawn in order, so _0 is
                    // layered over _1.
                    spriteBatch.Draw(ControllerTexture_1, position, Color.White);
                    spriteBatch.Draw(ControllerTexture_0, position, Color.White);
                    break;
                case ScreenInfoState.Instructions:
                    mInstruction.Draw(spriteBatch);
                    // Here the pad's left edge sits at the centre line; the Story branch subtracts
                    // half its width to centre it.
                    spriteBatch.Draw(ControllerPadTexture, new Vector2(center.X, hudLocation.Y), Color.White);
                    break;
                case ScreenInfoState.Story:
                    mStory.Draw(spriteBatch);
                    spriteBatch.Draw(ControllerPadTexture, new Vector2(center.X - ControllerPadTexture.Width / 2, hudLocation.Y), Color.White);
                    break;
            }

            spriteBatch.End();

            // Base drawing runs after this batch has ended, outside it.
            base.Draw(gameTime);
        }


        #endregion
    }
}
