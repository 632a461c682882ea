using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace EscapeHellPrison2
{
    /// <summary>
    /// Stores a texture, the size of a single frame image, how long to display
    /// each frame of the animation, and whether to loop the animation or not
    /// </summary>
    class Animation
    {
        private Texture2D texture;
        public Texture2D Texture
        {
            get { return texture; }
        }

        private float frameTime;
        public float FrameTime
        {
            get { return frameTime; }
        }


        private bool isLooping;
        public bool IsLooping
        {
            get { return isLooping; }
        }


        /// <summary>
        /// Frames sit side by side in one strip. For example, a 512 by 64 texture gives 8 frames of
        /// 64 by 64.
        /// </summary>
        public int FrameCount
        {
            get { return Texture.Width / FrameWidth; }
        }


        /// <summary>
        /// Width is taken from the height, so a strip of non-square frames gives a wrong count and
        /// wrong frame bounds.
        /// </summary>
        public int FrameWidth
        {
            // Assume square frames.
            get { return Texture.Height; }
        }


        /// <summary>
        /// The strip has a single row, so one frame is as tall as the whole texture.
        /// </summary>
        public int FrameHeight
        {
            get { return Texture.Height; }
        }


        public Animation(Texture2D texture, float frameTime, bool isLooping)
        {
            this.texture = texture;
            this.frameTime = frameTime;
            this.isLooping = isLooping;
        }
    }
}
