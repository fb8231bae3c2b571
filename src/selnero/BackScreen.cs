/*
 * Draws the backdrop by calling Mgr.DrawSkySea inside this screen's own SpriteBatch Begin/End
 * pair. On load it resets the clouds through Mgr and starts the "oceanloop" sound with
 * Mgr.iPlayLoop. Input goes straight to the base handling.
 */
namespace selnero
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using System;

    class BackScreen : GameScreen
    {
        public BackScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
        }
        public override void LoadContent()
        {
            ScreenName = "背景";
            Mgr.ResetCloud();

            Mgr.iPlayLoop("oceanloop");

            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passing false in place of coveredByOtherScreen keeps from the base update the fact
            // that another screen lies on top.
            base.Update(gameTime, otherScreenHasFocus, false);
        }
        public float iSeaX;
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = Mgr.spriteBatch;
            spriteBatch.Begin();

            Mgr.DrawSkySea(spriteBatch);

            spriteBatch.End();
        }
        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);
        }

    }
}
