/*
 * Draws the title screen. Each frame it draws a ground strip, a fish sprite that now and then
 * plays a short frame cycle, the title image, randomly spawned crab actions from Mgr.lstAct, and a
 * button menu whose size depends on trial mode. In HandleInput, select sets up a load request and
 * resets the menu. In trial mode X starts a purchase, and cancel closes the game. Y toggles the
 * version text. LoadContent starts the music and clears the shared action list.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace selnero
{
    /// <summary>
    /// 初期画面
    /// </summary>
    class OpeningScreen : GameScreen
    {
        /// <summary>
        /// Frame index used to pick the fish texture, where 0 means idle and 1 to 3 are the cycle
        /// frames.
        /// </summary>
        int anim = 0;
        bool iViewVersion;

        public OpeningScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        #region Update and Draw


        /// <summary>
        /// Updates the background screen. Unlike most screens, this should not
        /// transition off even if it has been covered by another screen: it is
        /// supposed to be covered, after all! This overload forces the
        /// coveredByOtherScreen parameter to false in order to stop the base
        /// Update method wanting to transition off.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, false);
        }


        /// <summary>
        /// Draws the background screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Nothing is drawn once the screen is exiting.
            if (IsExiting) return;
            SpriteBatch spriteBatch = Mgr.spriteBatch; spriteBatch.Begin();
            int w = Mgr.iTex["title"].Width;
            int h = Mgr.iTex["title"].Height;
            Mgr.spriteBatch.Draw(Mgr.iTex["concrete01"], new Rectangle(0, 600, 1280, 260), new Rectangle(0, 0, 1280, 260), Color.White);
            
            // Once a cycle has started, the frame advances each time BlinkTimer100 is 0, running
            // 1→2→3 and then back to 0.
            if (BlinkTimer100 == 0 && anim > 0)
            {
                anim++;
                if (anim > 3) anim = 0;
            }
            // A new cycle can start only from frame 0, so a running cycle is never restarted.
            if (Mgr.rndBunnoIchi(1000) && anim == 0) anim = 1;
            // The texture key is built from the frame; for example, anim 2 selects "fish2".
            Mgr.spriteBatch.Draw(Mgr.iTex["fish" + anim.ToString("0")], new Rectangle((int)Mgr.iCenter + 100, 90, 124, 144), Color.White);
            
            Mgr.spriteBatch.Draw(Mgr.iTex["title"], new Rectangle((int)Mgr.iCenter - w/2, 120, w, h), new Rectangle(0, 0, w, h), Color.White);
            
 
            // Crabs are spawned inside Draw, so the spawn rate follows the number of draw calls.
            // Each crab's height is between 650 and 700.
            if (Mgr.rndBunnoIchi(150))
            {
                float yy = 650 + Mgr.RandomBetween(0, 50);
                if (Mgr.rndBunnoIchi(2))
                {
                    // The crab starts at the left edge and heads for an x between 500 and 1000 at
                    // the same height. The fourth argument ranges from 5000 to 30000.
                    Mgr.lstAct.Add(new ScreenManager.vAction(ScreenManager.vAction.eActType.i02Crab, new Vector2(0, yy), new Vector2(Mgr.RandomBetween(500, 1000), yy), 5000 + Mgr.RandomBetween(0, 25000), Mgr.TTM_Total(), -1, Color.White));
                }
                else
                {
                    // The same as the left-edge case, except the crab starts at the right edge,
                    // iAreaFull.Width.
                    Mgr.lstAct.Add(new ScreenManager.vAction(ScreenManager.vAction.eActType.i02Crab, new Vector2(Mgr.iAreaFull.Width, yy), new Vector2(Mgr.RandomBetween(500, 1000), yy), 5000 + Mgr.RandomBetween(0, 25000), Mgr.TTM_Total(), -1, Color.White));
                }
            }
            Mgr.Draw_Actions(Mgr.spriteBatch);

            string[] navi;
            // In trial mode a third entry is added, and the menu is placed 246 rather than 164
            // pixels above the bottom to fit it.
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                navi = new string[] { "A_はじめる", "B_終了", "X_購入" };
                Mgr.iDrawButtonNavi(spriteBatch, new Vector2(Mgr.iCenter, Mgr.iAreaGame.Bottom - 246), navi, new float[] { 1, 1, 1 }, 1f, ScreenManager.iNaviViewStyle.Tate);
            }
            else
            {
                navi = new string[] { "A_はじめる", "B_終了" };
                Mgr.iDrawButtonNavi(spriteBatch, new Vector2(Mgr.iCenter, Mgr.iAreaGame.Bottom - 164), navi, new float[] { 1, 1 }, 1f, ScreenManager.iNaviViewStyle.Tate);            
            }
            if (iViewVersion)
            {
                Mgr.iDrawFont3041(new Vector2(Mgr.iAreaFull.Right - 64, 30), "Ver.1.10 2011/9/23", ScreenManager.iAlignStyle.Right, 1f);
            }
            
            spriteBatch.End();
        }



        #endregion

        public override void LoadContent()
        {
            Mgr.iMusic("bgm");
            // Clears actions left by earlier screens, so crabs spawned here start from an empty
            // list.
            Mgr.lstAct.Clear();
            base.LoadContent();
        }

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {

            PlayerIndex ppi;
            if (input.IsMenuSelect(null, out ppi))
            {
                Mgr.iPlay("pia");
                Mgr.iSaveUse = true;
                // Schedules the load 1000 units after the current TTM_Total value.
                Mgr.iLoadMaeNext = Mgr.TTM_Total() + 1000;
                Mgr.iRequest = eRequest.iLoadMae;
                Mgr.iMusic("");
                Mgr.iResetMenu("メニュー");
                // Returning here skips both the Y toggle and base.HandleInput for this frame.
                return;
            }
            else if (input.onPress(Buttons.X, null, out ppi) && Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                Mgr.iBuyGame(ppi);
            }
            else if (input.IsMenuCancel(null, out ppi))
            {
                //一時中止
                Mgr.iPlay("pib");
                Mgr.GameClosing(ppi);
            }

            // Y is checked outside the chain, so it works alongside X or cancel in the same frame.
            if (input.onPress(Buttons.Y))
            {
                iViewVersion = !iViewVersion;
            }
            base.HandleInput(input);
        }


    }
}
