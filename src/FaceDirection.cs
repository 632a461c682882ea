#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
#endregion



namespace EscapeHellPrison2
{
    /// <summary>
    /// Facing directions along the X axis.
    /// </summary>
    enum FaceDirection
    {
        /// <summary>
        /// The values are -1 and 1, so a direction's sign tells left from right, as in the
        /// direction &gt; 0 check.
        /// </summary>
        Left = -1,
        Right = 1,
    }


}
