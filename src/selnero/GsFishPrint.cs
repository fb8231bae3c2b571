/*
 * Shows the fish record as a grid of every fish in Mgr.dicFish that has a texture, sorted by
 * pScoreKeep and laid out in columns of ten rows. HandleInput stores one cursor step in iAdd.
 * Update applies that step to iPos and wraps it. During Draw, iDrawSet gives each fish a grid cell
 * and marks the fish whose cell equals iPos, and iDrawFish draws each cell. While DownSelect is
 * on, a large panel over the grid shows the details of the marked fish. Cancel leaves the screen
 * only while that panel is closed.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace selnero
{
    /// <summary>
    /// 魚の記録画面
    /// </summary>
    class GsFishPrint : GameScreen
    {
        public Rectangle iRct = new Rectangle(0, 0, 0, 0);
        /// <summary>
        /// Cursor step for this frame. HandleInput sets it, and Update adds it to iPos and clears
        /// it.
        /// </summary>
        public Vector2 iAdd = new Vector2(0, 0);
        /// <summary>
        /// Cursor cell, with X as the column and Y as the row. Update keeps each axis within 0..9.
        /// </summary>
        public Vector2 iPos = new Vector2(0, 0);
        /// <summary>
        /// Key of the fish under the cursor, set while the grid is drawn.
        /// </summary>
        public string iKey = "";
        /// <summary>
        /// True while the enlarged detail panel is open. The menu-select input toggles it.
        /// </summary>
        public bool DownSelect;

        public GsFishPrint()
        {
            // Zero transition times make the screen appear and disappear at once.
            TransitionOnTime = TimeSpan.FromSeconds(0);
            TransitionOffTime = TimeSpan.FromSeconds(0);
        }

        public override void LoadContent()
        {
            Mgr.ResetCloud();
            base.LoadContent();
        }


        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            iPos += iAdd;
            iAdd = new Vector2(0, 0);
            // Wraps each axis. Stepping left from column 0 gives -1, which becomes 9. Stepping
            // right from 9 gives 10, which becomes 0.
            if (iPos.X < 0) iPos.X = 9;
            if (iPos.X > 9) iPos.X = 0;
            if (iPos.Y < 0) iPos.Y = 9;
            if (iPos.Y > 9) iPos.Y = 0;
            // Passes false for coveredByOtherScreen, whatever value this method received.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = Mgr.spriteBatch; spriteBatch.Begin();
            Mgr.DrawSkySea(spriteBatch);

            // The query is deferred, so it is sorted again each time iDrawSet enumerates it, once
            // per pass. The ascending order puts the lowest pScoreKeep at column 0, row 0.
            var iDrawTbl = from t in Mgr.dicFish.Values
                           orderby t.pScoreKeep
                           select t;
            iDrawSet(spriteBatch, iDrawTbl);
            Mgr.iDrawButtonNavi(Mgr.spriteBatch, new Vector2(Mgr.iCenter, 16), new string[] { "_魚の記録" }, new float[] { 1, 1 }, 1f, ScreenManager.iNaviViewStyle.Tate);
            if (DownSelect)
            {
                Mgr.iDrawButtonNavi(Mgr.spriteBatch, new Vector2(Mgr.iCenter, Mgr.iAreaGame.Bottom - 64), new string[] { "A_閉じる", "+_選択" }, new float[] { 1, 1, 1, 0 }, 1f, ScreenManager.iNaviViewStyle.Yoko);
            }
            else
            {
                Mgr.iDrawButtonNavi(Mgr.spriteBatch, new Vector2(Mgr.iCenter, Mgr.iAreaGame.Bottom - 64), new string[] { "B_戻る", "A_拡大", "+_選択" }, new float[] { 1, 1, 1, 0 }, 1f, ScreenManager.iNaviViewStyle.Yoko);
            }
            
            spriteBatch.End();
        }

        void iDrawSet(SpriteBatch spriteBatch, IOrderedEnumerable<CsFish> iDrawTbl)
        {
            // Column and row counters for the next cell. iDrawFish advances them through ref.
            int x = 0;
            int y = 0;
            int w = 50;
            int h = 50;
            foreach (CsFish fish in iDrawTbl)
            {
                // A fish with an empty key or no texture is skipped and takes no cell. A fish that
                // is drawn takes a cell even when it has no log.
                if (fish.pKey == "") continue;
                if (Mgr.iTexFish.ContainsKey(fish.pKey))
                {
                    fish.rctGyo = new Vector2(x, y);
                    // Cells are handed out one per drawn fish, so at most one fish matches iPos.
                    fish.GyoMove = (fish.rctGyo == this.iPos);
                    iDrawFish(spriteBatch, ref x, ref y, w, h, fish);
                }
            }

            // A second pass after the whole grid makes the panel draw on top of it.
            if (DownSelect)
            {
                foreach (CsFish fish in iDrawTbl)
                {
                    if (fish.pKey == "") continue;
                    if (Mgr.iTexFish.ContainsKey(fish.pKey))
                    {
                        if (fish.GyoMove)
                        {
                            int ww = 500;
                            int hh = 500;
                            // A 500x500 box centred on Mgr.iCenter and Mgr.iMiddle. Inflate(166,
                            // 16) makes the dark backing 832 wide and 532 tall.
                            int wX = (int)Mgr.iCenter - ww / 2;
                            int wY = Mgr.iMiddle - hh / 2;
                            int imgWidth = Mgr.iTexFish[fish.pKey].Width;
                            int imgHeight = Mgr.iTexFish[fish.pKey].Height;
                            Rectangle wR = new Rectangle(wX, wY, ww, hh);
                            Rectangle img = Mgr.ResizeRct(new Rectangle(0, 0, imgWidth, imgHeight), wR);
                            Rectangle rct = wR; rct.Inflate(166, 16);
                            spriteBatch.Draw(Mgr.iTex["blank"], rct, Color.Black * 0.6f);

                            
                            // Moves the picture 150 pixels right, leaving the left side of the
                            // backing for the text column.
                            img.Offset(150, 0);
                            if (fish.fLog != null && fish.fLog.iWei > 0)
                            {
                                // Labels and values alternate in 36-pixel steps from the backing
                                // top. The first label is at +36 and the last value is at +432, so
                                // its 48-pixel box ends at +480, inside the 532-pixel backing.
                                int yy = rct.Top;
                                int yyW = 36;
                                int px = rct.X + 16;
                                spriteBatch.Draw(Mgr.iTexFish[fish.pKey], img, null, Color.White);
                                yy += yyW;
                                Mgr.DrawScBoxText("NAME", new Rectangle(px, yy, rct.Width, 48), Color.White * 0.6f, ScreenManager.iAlignStyle.Left, 0.6f);
                                yy += yyW;
                                Mgr.DrawScBoxText(fish.pNam[CsLanguage.iLanguage], new Rectangle(px, yy, rct.Width, 48), Color.White, ScreenManager.iAlignStyle.Left);
                                yy += yyW;
                                Mgr.DrawScBoxText("SCORE", new Rectangle(px, yy, rct.Width, 48), Color.White * 0.6f, ScreenManager.iAlignStyle.Left, 0.6f);
                                yy += yyW;
                                // The score is read through fLog.Key from dicFish. "00" pads
                                // single digits, so 7 becomes "07".
                                Mgr.DrawScBoxText(Mgr.dicFish[fish.fLog.Key].pScoreKeep.ToString("00") + "pts", new Rectangle(px, yy, rct.Width, 48), Color.White, ScreenManager.iAlignStyle.Left);
                                yy += yyW;
                                Mgr.DrawScBoxText("ANGLER", new Rectangle(px, yy, rct.Width, 48), Color.White * 0.6f, ScreenManager.iAlignStyle.Left, 0.6f);
                                yy += yyW;
                                Mgr.DrawScBoxText(fish.fLog.iNm, new Rectangle(px, yy, rct.Width, 48), Color.White, ScreenManager.iAlignStyle.Left);
                                yy += yyW;
                                Mgr.DrawScBoxText("DATE", new Rectangle(px, yy, rct.Width, 48), Color.White * 0.6f, ScreenManager.iAlignStyle.Left, 0.6f);
                                yy += yyW;
                                Mgr.DrawScBoxText(fish.fLog.iDt, new Rectangle(px, yy, rct.Width, 48), Color.White, ScreenManager.iAlignStyle.Left);
                                yy += yyW;
                                Mgr.DrawScBoxText("WEIGHT", new Rectangle(px, yy, rct.Width, 48), Color.White * 0.6f, ScreenManager.iAlignStyle.Left, 0.6f);
                                yy += yyW;
                                Mgr.DrawScBoxText(fish.fLog.iWei.ToString("0") + "g", new Rectangle(px, yy, rct.Width, 48), Color.White, ScreenManager.iAlignStyle.Left);
                                yy += yyW;
                                Mgr.DrawScBoxText("CAUGHT", new Rectangle(px, yy, rct.Width, 48), Color.White*0.6f, ScreenManager.iAlignStyle.Left,0.6f);
                                yy += yyW;
                                Mgr.DrawScBoxText(fish.fLog.iCnt.ToString("0") + "qty", new Rectangle(px, yy, rct.Width, 48), Color.White, ScreenManager.iAlignStyle.Left);

                            }
                            else
                            {
                                // A fish with no positive recorded weight is shown only as a
                                // darkened picture, with no text.
                                spriteBatch.Draw(Mgr.iTexFish[fish.pKey], img, null, Color.Black * 0.6f);
                            }
                            // Stops after the marked fish, so at most one panel is drawn.
                            break;
                        }
                    }
                }
            }  
        }
       


        /// <summary>
        /// Draws one grid cell at column x, row y, then moves to the next row. After row 9 it moves
        /// to row 0 of the next column.
        /// </summary>
        void iDrawFish(SpriteBatch spriteBatch, ref int x, ref int y, int w, int h, CsFish fish)
        {
            int imgWidth = Mgr.iTexFish[fish.pKey].Width;
            int imgHeight = Mgr.iTexFish[fish.pKey].Height;
            int offsetX = 50;
            int offsetY = 70;
            // The cell origin is at 50 + x*115 horizontally and 70 + y*54 vertically. For example,
            // x=2, y=3 gives a 50x50 cell at (280, 232).
            Rectangle wR = new Rectangle(offsetX + x * (w + 65), offsetY + y * (h + 4), w, h);
            Rectangle img = Mgr.ResizeRct(new Rectangle(0, 0, imgWidth, imgHeight), wR);
            // Widening by 32 on each side and then shifting right by 32 makes the highlight run
            // from the cell's left edge to 64 pixels past its right edge, over the text area.
            Rectangle rct = wR; rct.Inflate(32, 0);rct.Offset(32,0);
            if (fish.GyoMove) 
            {
                spriteBatch.Draw(Mgr.iTex["blank"], rct, Color.Black * 0.6f);
                // iKey changes only when a highlighted fish is drawn. If no fish sits at the
                // cursor, it keeps its previous value.
                iKey = fish.pKey;
            }

           
            // A fish without a log draws nothing here but still takes its cell.
            if (fish.fLog != null)
            {
                if (fish.fLog.iWei > 0)
                {
                    int yy = 18;
                    // ayy is 15, so the second and third text lines sit 15 and 30 pixels below the
                    // cell top.
                    int ayy = yy-3;
                    Mgr.DrawScBoxText(fish.pNam[CsLanguage.iLanguage], new Rectangle(wR.Right - 16, wR.Top, 81, yy), Color.White, ScreenManager.iAlignStyle.Right);
                    Mgr.DrawScBoxText(fish.fLog.iWei.ToString("0") + "g" + "/" + Mgr.dicFish[fish.fLog.Key].pScoreKeep.ToString("00") + "p", new Rectangle(wR.Right, wR.Top + ayy, 65, yy), Color.White, ScreenManager.iAlignStyle.Right);
                    Mgr.DrawScBoxText(fish.fLog.iCnt.ToString("0") + "qty", new Rectangle(wR.Right, wR.Top + ayy * 2, 65, yy), Color.White, ScreenManager.iAlignStyle.Right);
                    
                    DateTime dt;
                    // The "new" badge appears only when the count is exactly 1 and the stored date
                    // parses to less than 25 hours before now. TryParse reads the date using the
                    // current culture.
                    if (fish.fLog.iDt != "" && fish.fLog.iCnt==1)
                    {
                        try
                        {
                            if (DateTime.TryParse(fish.fLog.iDt, out dt))
                            {
                                if ((DateTime.Now - dt).TotalHours < 25)
                                {
                                    Mgr.spriteBatch.Draw(Mgr.iTex["new"], new Vector2(wR.Left, wR.Top+8), null, Color.White * 0.7f, -0.3f, new Vector2(0, 0), 0.3f, SpriteEffects.None, 0f);
                                }
                            }
                        }
                        catch { }
                        
                    }
                    
                    spriteBatch.Draw(Mgr.iTexFish[fish.pKey], img, null, Color.White);
                }
                else
                {
                    // A fish with a log but no positive weight is drawn as a half-dark silhouette.
                    spriteBatch.Draw(Mgr.iTexFish[fish.pKey], img, Color.Black * 0.5f);
                }
            }
            // The row advances whether or not anything was drawn, so cells stay aligned.
            y++;
            if (y >= 10)
            {
                x++;
                y = 0;
            }
        }

        public override void HandleInput(InputState input)
        {
            // Later checks overwrite earlier ones. If several directions are pressed at once, down
            // wins over up, up over right, and right over left.
            iAdd = Vector2.Zero;
            if (input.IsLeft(null)) iAdd = new Vector2(-1, 0);
            if (input.IsRight(null)) iAdd = new Vector2(1, 0);
            if (input.IsUp(null)) iAdd = new Vector2(0, -1);
            if (input.IsDown(null)) iAdd = new Vector2(0, 1);
            if (iAdd != Vector2.Zero)
            {
                Mgr.iPlay("pi");
            }
            PlayerIndex playerIndex;
            if (input.IsMenuSelect(null, out playerIndex))
            {
                // The same select input both opens and closes the panel.
                DownSelect = !DownSelect;
                Mgr.iPlay("pia");
            }
            
            // Cancel is handled only while the panel is closed.
            if (!DownSelect)
            {
                if (input.IsMenuCancel(null, out playerIndex))
                {
                    Mgr.iPlay("pib");
                    ExitScreen();
                }
            }
        }
    }
}
