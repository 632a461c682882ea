/*
 * A GameScreen subclass whose constructor, LoadContent and Update perform no work and hold no
 * state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    public class Throwing : GameScreen
    {


        public Throwing()
        {
            
        }


        #region Updating


        #region Initialization


        #endregion


        public override void LoadContent()
        {
        }

        public void Update(GameTime gameTime)
        {
    

        }


        #endregion
    }
}
