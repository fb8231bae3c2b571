/*
 * Shows a centered logo on a black screen for a set time, fades it out, and when the screen
 * unloads either calls Mgr.iResetMenu("オープニング") or exits the game, chosen by the tag passed in.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace selnero
{
    /// <summary>
    /// This screen displays the logo.
    /// </summary>
    class ScrLogo : GameScreen
    {
        float iTimer = 0.0f;//煽り文を表示してる時間
        string iScr = "";
        float iTimerMax = 1.0f;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ScrLogo(float iInTime, float iWait, float iOutTime, string strScr)
        {
            //イン,中　アウトの時間をセットします
            TransitionOnTime = TimeSpan.FromSeconds(iInTime);
            TransitionOffTime = TimeSpan.FromSeconds(iOutTime);
            // The hold time in milliseconds counts the fade-in plus the wait, and the fade-out
            // starts after ExitScreen; for the "open" logo it is (0.2 + 0.5) × 1000 = 700 ms.
            iTimerMax = (iWait + iInTime) * 1000f;
            iScr = strScr;
        }

        /// <summary>
        /// Unloads content for the current screen.
        /// </summary>
        public override void UnloadContent()
        {
            // Tags other than "open" and "close" do nothing on unload.
            switch (iScr)
            {
                case ("open"):
                    Mgr.iResetMenu("オープニング");
                    break;
                case ("close"):
                    Mgr.Game.Exit();
                    break;
            }
 
        }


        /// <summary>
        /// Updates the state of this screen.
        /// </summary>
        public override void Update(GameTime gameTime,
                                    bool otherScreenHasFocus,
                                    bool coveredByOtherScreen)
        {

            iTimer += gameTime.ElapsedGameTime.Milliseconds;

            if (iTimer > iTimerMax)
            {
                ExitScreen();
            }
            // False is passed for coveredByOtherScreen whatever the caller reports, so the logo's
            // timing runs as if nothing covers it.
            base.Update(gameTime, otherScreenHasFocus, false);
        }


        /// <summary>
        /// Draws the logo, fading it with the transition position.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // 描く前に
            SpriteBatch spriteBatch = Mgr.spriteBatch;
            Viewport viewPort = Mgr.GraphicsDevice.Viewport;
            Rectangle fullViewRect = new Rectangle(0, 0, viewPort.Width, viewPort.Height);

            // 背景を真っ黒にする
            spriteBatch.Begin();
            spriteBatch.Draw(Mgr.blankTexture,
                new Rectangle(0, 0, viewPort.Width, viewPort.Height),
                Color.Black);

            // Opacity is 1 − p²: a transition position of 0 gives full opacity, 0.5 gives 0.75 and
            // 1 gives 0.
            float transitionOffset = 1- (float)Math.Pow(TransitionPosition, 2);

            // A 512×512 box centered on the viewport; on 1280×720 its top-left corner is (384,
            // 104).
            Rectangle pos = new Rectangle(
                    fullViewRect.Width / 2 -256,
                    fullViewRect.Height / 2 -256,
                    512,
                    512);

            spriteBatch.Draw(Mgr.iTex["luckymark"], pos, Color.White * transitionOffset);
            spriteBatch.End();
        }

    }
}
