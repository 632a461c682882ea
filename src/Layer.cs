#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
#endregion

namespace EscapeHellPrison2
{
    /// <summary>
    /// One parallax background layer made of three equal-width segments that repeat horizontally.
    /// </summary>
    public class Layer
    {
        public Texture2D[] Textures { get; private set; }
        public float ScrollRate { get; private set; }

        public Layer(ContentManager content, string basePath, float scrollRate)
        {
            // Assumes each layer only has 3 segments.
            Textures = new Texture2D[3];
            for (int i = 0; i < 3; ++i)
                // This should be "content.Load<Texture2D>(basePath + "_" + i)",
                // but we're loading the same path thrice to demonstrate how
                // cool this effect is. Some ratios of these would be
                // better than others. The author recommends that you experiment
                // with different values!
                Textures[i] = content.Load<Texture2D>(basePath);

            ScrollRate = scrollRate;
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 cameraPosition)
        {
            // Assume each segment is the same width.
            int segmentWidth = Textures[0].Width;
            int segmentHeight = Textures[0].Height;

            // Calculate which segments to draw and how much to offset them.
            float x = cameraPosition.X * ScrollRate;
            float y = cameraPosition.Y * ScrollRate;
            // Floor keeps the segment index correct for negative camera positions, where a plain
            // cast would round toward zero.
            int leftSegment = (int)Math.Floor(x / segmentWidth);
            int rightSegment = leftSegment + 1;
            int topSegment = (int)Math.Floor(y / segmentHeight);
            int botSegment = topSegment + 1;
            // The offset is the negated fraction into the current segment. For example, x 250 with
            // width 100 gives left segment 2 and an offset of -50.
            x = (x / segmentWidth - leftSegment) * -segmentWidth;
            y = (y / segmentHeight - topSegment) * -segmentHeight;

            // Only the left segment and the one after it are drawn, one row high. The modulo
            // repeats the three textures along the strip; adding the length once keeps the index
            // of a segment left of the origin from going negative.
            spriteBatch.Draw(Textures[(leftSegment % Textures.Length + Textures.Length) % Textures.Length],
                             new Vector2(x, y), Color.White);
            spriteBatch.Draw(Textures[(rightSegment % Textures.Length + Textures.Length) % Textures.Length],
                             new Vector2(x + segmentWidth, y), Color.White);
        }
    }
}
