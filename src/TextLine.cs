/*
 * A plain holder pairing a string with the position where it is placed.
 */
using Microsoft.Xna.Framework;

namespace EscapeHellPrison2
{
    class TextLine
    {
        public Vector2 Position;
        public string Text;

        public TextLine(Vector2 thePosition, string theText)
        {
            Position = thePosition;
            Text = theText;
        }
    }
}
