/*
 * Runs an aquarium view. Each frame it draws a base ocean texture, a field of rising bubbles, one
 * of four overlay layers and then the fish, ordered by pAdd.X, whose Mgr.gData.Aqua entry is set
 * and whose pScoreKeep is positive. Bubbles live in lstBubble: Update refills it with 100 when it
 * is empty, the shoulder buttons add more, and DrawBubble both moves and culls them. The right
 * stick and the K key cycle the overlay. Enough counted presses outside trial mode switch on
 * drawing of every fish.
 */
namespace selnero
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    class GsAquarium : GameScreen
    {
        /// <summary>
        /// Set once iDrawSet draws any fish and not cleared in this class, so the centred prompt in
        /// Draw disappears from the first frame that shows a fish.
        /// </summary>
        bool iHit = false;
        bool all = false;
        /// <summary>
        /// Counts left-shoulder presses (10 bubbles), right-shoulder presses (20 bubbles) and
        /// right-stick overlay switches. The bonus can unlock on the HandleInput call after it
        /// passes 1000.
        /// </summary>
        int flgCnt = 0;

        /// <summary>
        /// Overlay number, kept in 1..4. Draw formats it with two digits, so 3 selects the
        /// "ocean03" texture.
        /// </summary>
        int ptn = 1;
        public GsAquarium()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
        }


        public override void LoadContent()
        { //水槽画面のスタート

            Mgr.ResetCloud();
            Mgr.FishMarineReset();

            ptn = Mgr.iRnd.Next(1, 5);
            if (ptn > 4)
            {
                ptn = 4;
            }
            if (ptn < 2)
            {
                ptn = 1;
            }

            base.LoadContent();
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // New bubbles come only once every bubble has been removed. Then, when
            // Mgr.rndBunnoIchi(500) returns true, a sound plays and BubbleReset fills the list
            // with 100.
            if (lstBubble.Count == 0)
            {
                if (Mgr.rndBunnoIchi(500))
                {
                    Mgr.iPlay("bubbles");
                    BubbleReset();
                }
            }
            base.Update(gameTime, otherScreenHasFocus, false);
        }
        
        List<bubble> lstBubble = new List<bubble>();

        class bubble
        {
            public Vector2 Pos = Vector2.Zero;
            public float acceleration = 1f;
            public float sc = 1f;
            public float alpha = 1f;
            public float cangle = 1f;
            public float sangle = 1f;
            public float rad;
            public Vector2 spd = Vector2.Zero;
            public int cnt = 3;
            public bool lost = false;
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = Mgr.spriteBatch;
            // Layers go back to front: ocean00, bubbles, the chosen overlay, fish, prompt. The
            // overlay therefore covers the bubbles, and both ocean textures are cut from a 1024 by
            // 1024 source stretched over Mgr.iAreaFull.
            spriteBatch.Begin();

            // background
            spriteBatch.Draw(Mgr.iTex["ocean00"], Mgr.iAreaFull, new Rectangle(0, 0, 1024, 1024), Color.White);

            DrawBubble(spriteBatch);

            spriteBatch.Draw(Mgr.iTex["ocean" + ptn.ToString("00")], Mgr.iAreaFull, new Rectangle(0, 0, 1024, 1024), Color.White);

            // marine
            IOrderedEnumerable<CsFish> iDrawTbl = from t in Mgr.dicFish.Values
                                                  orderby ((int)(t.pAdd.X * 100f))
                                                  select t;
            // pAdd.X is scaled by 100 and truncated, so smaller values draw first and sit
            // underneath. For example, 0.123 and 0.129 both give 12 and keep their order from
            // Mgr.dicFish.Values, because LINQ orderby is stable.
            iDrawSet(spriteBatch, iDrawTbl);

            // view
            if (!iHit)
            {
                Mgr.iDrawButtonNavi(spriteBatch,
                    new Vector2(Mgr.iCenter, Mgr.iMiddle - 24),
                    new string[] { "_優勝しましょう!!" }, 
                    new float[] { 1f, 1f }, 1f, ScreenManager.iNaviViewStyle.Tate);
            }
            spriteBatch.End();
        }

        /// <summary>
        /// Each bubble starts at the bottom edge of Mgr.iAreaFull with zero speed and an x between
        /// 0 and the width minus 64. It gets a random fade, sway and scale, plus one to three
        /// respawns, since Next(1, 4) excludes 4.
        /// </summary>
        void AddBubble()
        {
            bubble b = new bubble();

            b.alpha = Mgr.RandomBetween(0.1f, 0.4f);
            b.cangle = Mgr.RandomBetween(0.1f, 0.9f) * (float)Math.PI * 2f;
            b.sangle = Mgr.RandomBetween(0.1f, 0.9f);
            b.rad = Mgr.RandomBetween(1f, 5f);
            b.Pos = new Vector2(
                Mgr.RandomBetween(0f, Mgr.iAreaFull.Width - 64f),
                Mgr.iAreaFull.Bottom);
            b.acceleration = Mgr.RandomBetween(0.1f, 0.5f);
            b.spd = new Vector2(0f, 0f);
            b.sc = Mgr.RandomBetween(0.05f, 0.5f);
            b.cnt = Mgr.iRnd.Next(1, 4);

            lstBubble.Add(b);
        }
        void BubbleReset()
        {
            lstBubble.Clear();
            for (int i = 0; i < 100; i++)
                AddBubble();

        }
        void DrawBubble(SpriteBatch spriteBatch)
        {
            float zeroY = 0;
            float xPow = zeroY / 32f;
            float width = 128f;

            for (int i = 0; i < lstBubble.Count; i++)
            {
                bubble b = lstBubble[i];
                // Vertical speed grows by acceleration on each Draw call. With 0.2, after 10 calls
                // the speed is 2 and the bubble has risen 0.2 × (1 + … + 10) = 11 pixels. The x
                // position sways by sin(cangle) × rad as cangle advances sangle radians per call.
                b.spd.Y += b.acceleration;
                b.cangle += b.sangle;
                b.Pos.X += (float)Math.Sin(b.cangle) * b.rad + xPow;
                b.Pos.Y -= b.spd.Y;
                
                // The off-screen test treats the sprite as 128 pixels tall at scale 1, so at sc
                // 0.5 the bubble respawns once Y is below -64. With cnt 1 it rises twice: the
                // second exit takes cnt to -1, which flags it lost, and it is drawn once more at
                // the bottom before removal.
                if (b.Pos.Y + width * b.sc < 0)
                {
                    b.Pos.X = Mgr.RandomBetween(0f, Mgr.iAreaFull.Width - 64f);
                    b.Pos.Y = Mgr.iAreaFull.Bottom;
                    b.acceleration = Mgr.RandomBetween(0.1f, 0.5f);
                    b.spd.Y = 0f;
                    b.sc = Mgr.RandomBetween(0.05f, 0.4f);
                    b.cnt--;
                    if (b.cnt < 0)
                    {
                        b.cnt = 0;
                        b.lost = true;
                    }
                }
                spriteBatch.Draw(Mgr.iTex["bubble"], b.Pos, null, Color.White * b.alpha,
                    0f, Vector2.Zero, b.sc, SpriteEffects.None, 0f);
            }
            // Runs backwards so RemoveAt does not shift entries the loop has yet to visit.
            for (int i = lstBubble.Count - 1; i >= 0; i--)
            {
                if (lstBubble[i].lost)
                {
                    lstBubble.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// A fish is drawn when its Aqua flag is set or all is true, and only if pScoreKeep is
        /// above zero. It is drawn through Mgr.FishMarineWrite with cx 1280, cy 720 and scale 1. An
        /// exception ends the loop silently, so fish after the failing one are skipped that frame.
        /// </summary>
        void iDrawSet(SpriteBatch spriteBatch, IOrderedEnumerable<CsFish> iDrawTbl)
        {
            try
            {
                foreach (CsFish fish in iDrawTbl)
                {
                    if (Mgr.gData.Aqua[fish.pId] || all)
                    {
                        if (fish.pScoreKeep > 0)
                        {
                            {
                                int cx = 1280, cy = 720;
                                Mgr.FishMarineWrite(spriteBatch, cx, cy, 1f, fish, 0);
                                iHit = true;
                            }
                        }
                    }
                }
            }
            catch
            {//例外発生
            }
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;
            if (input.IsMenuCancel(null, out playerIndex))
            {
                Mgr.iPlay("pib");
                ExitScreen();
            }

            // bonus
            if ((flgCnt > 1000) && !all)
            {
                // This check runs before the current call's presses are counted. It fires at most
                // once, since all stays true afterwards, and in trial mode it is rechecked each
                // call without effect.
                if (!Guide.IsTrialMode) // 試用者以外
                {
                    Mgr.iPlay("bonus");
                    all = true;
                }
            }

            if (input.onPress(Buttons.LeftShoulder))
            {
                Mgr.iPlay("bubbles");
                for (int i = 0; i < 10; i++)
                    AddBubble();
                Mgr.iVibrationSet(-1, 40f, 0.6f, 0.4f);
                flgCnt++;
            }

            if (input.onPress(Buttons.RightShoulder))
            {
                Mgr.iPlay("bubbles");
                Mgr.iVibrationSet(-1, 20f, 0.4f, 0.6f);
                for (int i = 0; i < 20; i++)
                    AddBubble();
                flgCnt++;
            }

            // Steps the overlay with wrap-around, 4 to 1 and 1 to 4. Left is checked only when
            // right was not pressed.
            if (input.onPress(Buttons.RightThumbstickRight))
            {
                Mgr.iPlay("slide");
                ptn += 1;
                if (ptn > 4)
                {
                    ptn = 1;
                }
                flgCnt++;
            }
            else
                if (input.onPress(Buttons.RightThumbstickLeft))
                {
                    Mgr.iPlay("slide");
                    ptn -= 1;
                    if (ptn < 1)
                    {
                        ptn = 4;
                    }
                    flgCnt++;
                }
            // Also steps the overlay forward, but without sound and without adding to flgCnt.
            if (input.onPress(Keys.K))
            {
                ptn += 1;
                if (ptn > 4)
                {
                    ptn = 1;
                }
            }
        }

    }
}
