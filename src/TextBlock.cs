using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace EscapeHellPrison2
{
    /// <summary>
    /// Holds credit text split into lines at each ';' and scrolls those lines upward, wrapping each
    /// one back to the bottom after it passes the top.
    /// </summary>
    internal class TextBlock
    {
        Rectangle mDisplayArea;
        SpriteFont mFont;
        List<TextLine> mTextLines;

        GamePadState CurrentGamePadState;

        public TextBlock(Rectangle theArea, SpriteFont theFont, string theText)
        {
            mDisplayArea = theArea;
            mFont = theFont;
            CalculateTextDisplay(theText);
        }

        /// <summary>
        /// Only text followed by a ';' becomes a line. Anything after the last ';' is dropped, so
        /// the source text must end with ';'.
        /// </summary>
        void CalculateTextDisplay(string theText)
        {
            // Store values into variables
            mTextLines = new List<TextLine>();
            string lRow = string.Empty;
            string lCurWord = string.Empty;
            // The first line starts at the bottom edge of the display area and later lines stack
            // below it, so the text scrolls up into view.
            int lCurHeight = mDisplayArea.Y + mDisplayArea.Height;

            // For each character we have
            foreach (char lChar in theText.ToCharArray())
            {
                // Check to see if we have a special character
                if (lChar == ';')
                {
                    // If so add this line to our line list and update out vertical height
                    lRow += lCurWord;
                    lCurWord = string.Empty;
                    mTextLines.Add(new TextLine(new Vector2(mDisplayArea.X, lCurHeight), lRow));
                    
                    // Rows are 3 pixels further apart than the font's spacing. For example, a
                    // LineSpacing of 20 puts rows 23 pixels apart.
                    lCurHeight += (mFont.LineSpacing + 3);
                    lRow = string.Empty;
                }
                else
                {
                    // Keep adding to our string
                    lCurWord += lChar;
                }
            }
        }

        /// <summary>
        /// Scrolling moves a fixed step per call and is not scaled by elapsed time, so its speed
        /// follows the frame rate.
        /// </summary>
        public void Update(GameTime theGameTime)
        {
            // Get input
            CurrentGamePadState = GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));

            // If we are pressing A let the user skip
            if (CurrentGamePadState.IsButtonDown(Buttons.A))
            {

            }
            else
            {
                // Scroll the text
                foreach (TextLine lLine in mTextLines)
                {
                    // If we are not at the top
                    if (lLine.Position.Y > 0)
                    {
                        lLine.Position.Y -= 1.4f;
                    }
                    else
                    {// Set the the line at the bottom
                        // A line at or above Y 0 jumps back to Y 800, so the credits loop forever.
                        lLine.Position.Y = 800;
                    }
                }
            }
        }

        /// <summary>
        /// Lines above the area's top edge are skipped. Nothing limits drawing at the bottom edge.
        /// </summary>
        public void Draw(SpriteBatch theBatch)
        {
            // For each string draw it
            foreach (TextLine lLine in mTextLines)
            {
                // If were below what we want to clip then dont draw it
                if (lLine.Position.Y > mDisplayArea.Y)
                    theBatch.DrawString(mFont, lLine.Text, lLine.Position, Color.White);
            }
        }
    }
}
