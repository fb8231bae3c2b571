/*
 * Shows up to ten rows of a ranking table over a tinted background, with a title, an occasionally
 * swimming fish sprite and button prompts. The sType literal picks the source and behaviour: "ゲーム"
 * and "エンディング" read Mgr.wkRank, any other value reads Mgr.gData.Ranking, and "データ" changes the
 * last column. Update moves the first visible rank, sViewRank, one step per call from the pending
 * iPlus that HandleInput sets. For "エンディング" it also launches fireworks and fades in a star
 * overlay. In Endoroll mode the table scrolls itself toward rank 1.
 */
namespace selnero
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using System;
    using System.Linq;

    internal class GsRanking : GameScreen
    {
        /// <summary>
        /// Fade factor from 0 to 1 for the "エンディング" overlay. It grows by 0.1 only when fireworks
        /// launch, so ten launches bring it to full, and up or down input resets it to 0.
        /// </summary>
        float iTims = 0f;
        public ModeT iViewMode;
        /// <summary>
        /// When true, the background is tinted pink, fireworks and the fade are skipped, and the
        /// cancel prompt uses the "B_戻る" label.
        /// </summary>
        public bool iOvers = false;
        /// <summary>
        /// Fish sprite frame: 0 is the resting frame, and a started run steps through 1, 2 and 3
        /// before returning to 0.
        /// </summary>
        private int anim = 0;
        /// <summary>
        /// Game time in milliseconds after which Endoroll mode may take its next automatic scroll
        /// step.
        /// </summary>
        private double dblNextDrawScore = 0.0;
        private bool blnDrawScore = false;
        private bool blnAutoScroll = true;
        /// <summary>
        /// Pending scroll steps. A positive value moves sViewRank down the table and a negative one
        /// moves it up, one rank per Update until iPlus reaches 0.
        /// </summary>
        int iPlus = 0;

        public enum ModeT
        {
            Game,
            Endoroll
        }
        private string sType = "ゲーム";
        /// <summary>
        /// sMaxCnt caps the rows drawn. sViewRank is the first rank drawn, held between 1 and 90 by
        /// Update.
        /// </summary>
        private int sMaxCnt = 10;
        private int sViewRank = 1;
        public GsRanking(string _sType)
        {
            Initialize(_sType, ModeT.Game);
        }
        /// <summary>
        /// overs sets iOvers; the one-argument constructor keeps iOvers false and uses ModeT.Game.
        /// </summary>
        public GsRanking(string _sType, ModeT iMode, bool overs)
        {
            iOvers = overs;
            Initialize(_sType, iMode);
        }
        void Initialize(string _sType, ModeT iMode)
        {
            sType = _sType;
            iViewMode = iMode;
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
        }

        public override void LoadContent()
        {
            Mgr.ResetCloud();
            base.LoadContent();
            // Starting "エンディング" at rank 20 gives Endoroll mode ranks to scroll through. At one
            // step per 100 ms it reaches rank 1 after 19 steps, about 1.9 seconds.
            if (sType == "ゲーム")
            {
                sViewRank = 1;
            }
            else
                if (sType == "エンディング")
                {
                    sViewRank = 20;
                }
        }

        /// <summary>
        /// Indexed by RankNum, which starts at 1, so the first entry goes unused. Rank 1 is Gold, 2
        /// and 3 Goldenrod, 4 and 5 Chocolate, 6 to 8 Orange, and rank 9 onward stays white.
        /// </summary>
        Color[] rnkColor = { 
                        Color.Gold, 
                        Color.Gold, 
                        Color.Goldenrod, 
                        Color.Goldenrod,
                        Color.Chocolate,
                        Color.Chocolate,
                        Color.Orange, 
                        Color.Orange, 
                        Color.Orange, 
                        };
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            {
                // One pending step is consumed per call, so a down press (iPlus 10) scrolls ten
                // ranks over ten updates. The clamp to 90 means ranks 90 to 99 are the furthest
                // that can be shown.
                if (iPlus > 0)
                {
                    sViewRank += 1;
                    iPlus -= 1;
                }
                else
                    if (iPlus < 0)
                    {
                        sViewRank -= 1;
                        iPlus += 1;
                    }
                if (sViewRank < 1) sViewRank = 1;
                if (sViewRank > 90) sViewRank = 90;
            }

            // Mgr.blnCloseFlg lives on Mgr rather than on this screen. This screen exits on any
            // update where the flag is set, and cancel on the "エンディング" type sets it.
            if (Mgr.blnCloseFlg)
            {
                ExitScreen();
            }
            else
            {
                // Fireworks need Mgr.rndBunnoIchi(200) to return true and Mgr.RankLevels to be
                // above zero. Only the "エンディング" type without iOvers launches them.
                if (Mgr.rndBunnoIchi(200) && Mgr.RankLevels > 0)
                {
                    if (sType == "エンディング")
                    {
                        if (iOvers == false)
                        {
                            iTims += 0.1f;
                            if (iTims > 1f) iTims = 1f;

                            // Writes the clamped value back to Mgr, so any level above 6 uses the
                            // case 6 pattern from then on.
                            if (Mgr.RankLevels > 6) Mgr.RankLevels = 6;//おまけ
                            // Every case launches ten fireworks whose fourth argument starts at 0
                            // and climbs by 100 to 199 each time (Next excludes 200), ending
                            // between 900 and 1791. The cases differ in the second argument, and
                            // case 6 adds a second firework per step.
                            switch (Mgr.RankLevels)
                            {
                                case 6:// おまけステージ
                                    {
                                        int iHeight = 0;
                                        for (int i = 0; i < 10; i++)
                                        {
                                            Mgr.SetFireworks(1, 99, Mgr.RandomBetween(1f, 2f), iHeight, 0f);
                                            Mgr.SetFireworks(5, 99, Mgr.RandomBetween(1f, 2f), Mgr.iRnd.Next(50, 300), Mgr.RandomBetween(350f, 400f));
                                            iHeight += Mgr.iRnd.Next(100, 200);
                                        }
                                        break;
                                    }
                                case 5:
                                    {
                                        int iHeight = 0;
                                        for (int i = 0; i < 10; i++)
                                        {
                                            Mgr.SetFireworks(1, 99, Mgr.RandomBetween(1f, 2f), iHeight, 0f);
                                            iHeight += Mgr.iRnd.Next(100, 200);
                                        }
                                        break;
                                    }
                                case 4:
                                    {
                                        int iHeight = 0;
                                        for (int i = 0; i < 10; i++)
                                        {
                                            Mgr.SetFireworks(1, 8, Mgr.RandomBetween(1f, 2f), iHeight, 0f);
                                            iHeight += Mgr.iRnd.Next(100, 200);
                                        }
                                        break;
                                    }
                                case 3:
                                    {
                                        int iHeight = 0;
                                        for (int i = 0; i < 10; i++)
                                        {
                                            Mgr.SetFireworks(1, 7, Mgr.RandomBetween(1f, 2f), iHeight, 0f);
                                            iHeight += Mgr.iRnd.Next(100, 200);
                                        }
                                        break;
                                    }
                                case 2:
                                    {
                                        int iHeight = 0;
                                        for (int i = 0; i < 10; i++)
                                        {
                                            Mgr.SetFireworks(1, 5, Mgr.RandomBetween(1f, 2f), iHeight, 0f);
                                            iHeight += Mgr.iRnd.Next(100, 200);
                                        }
                                        break;
                                    }
                                case 1:
                                    {
                                        int iHeight = 0;
                                        for (int i = 0; i < 10; i++)
                                        {
                                            Mgr.SetFireworks(1, 3, Mgr.RandomBetween(1f, 2f), iHeight, 0f);
                                            iHeight += Mgr.iRnd.Next(100, 200);
                                        }
                                        break;
                                    }
                            }

                        }
                    }

                }
            }
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = Mgr.spriteBatch;
            spriteBatch.Begin();
            // bg
            if (iOvers)
            {
                spriteBatch.Draw(Mgr.iTex["marine"], Mgr.iAreaFull, Color.Pink * 0.6f);
            }
            else
            {
                spriteBatch.Draw(Mgr.iTex["marine"], Mgr.iAreaFull, Color.White * 0.8f);
            }

            int width = Mgr.iTex["title"].Width;
            int height = Mgr.iTex["title"].Height;
            // The fish advances one frame only on calls where BlinkTimer100 is 0. A new run starts
            // when Mgr.rndBunnoIchi(1000) returns true while the fish rests at frame 0, and the
            // frame picks the texture "fish0" to "fish3".
            if (BlinkTimer100 == 0 && anim > 0)
            {
                anim += 1;
                if (anim > 3)
                {
                    anim = 0;
                }
            }
            if (Mgr.rndBunnoIchi(1000) && anim == 0)
            {
                // start
                anim = 1;
            }
            Mgr.spriteBatch.Draw(Mgr.iTex["fish" + anim.ToString("0")], new Rectangle((int)Mgr.iCenter + 100, 20, 124, 144), Color.White);
    
            // title
            if ((int)(gameTime.TotalGameTime.TotalMilliseconds / 500 % 2) == 0)
            {
                // The title is drawn at 70 % size, centred on Mgr.iCenter at y 40. An 800 pixel
                // wide texture becomes 560 wide, starting 280 left of centre.
                Mgr.spriteBatch.Draw(Mgr.iTex["title"],
                     new Rectangle((int)Mgr.iCenter - ((int)(width * 0.7f) / 2), 40,
                         (int)(width * 0.7f), (int)(height * 0.7f)),
                         new Rectangle(0, 0, width, height),
                         Color.White);
            }
            else
            {
                Mgr.spriteBatch.Draw(Mgr.iTex["title"],
                     new Rectangle((int)Mgr.iCenter - ((int)(width * 0.7f) / 2), 40,
                         (int)(width * 0.7f), (int)(height * 0.7f)),
                         new Rectangle(0, 0, width, height),
                         Color.White);
            }

            // view
            iDrawSet(gameTime, spriteBatch);
            // For "エンディング", a darkening layer and the star field are drawn over the table, both
            // scaled by iTims, so they stay invisible until fireworks have raised it.
            if (sType == "エンディング")
            {
                Mgr.spriteBatch.Draw(Mgr.iTex["grad"], Mgr.iAreaFull, Color.DarkGray * iTims);
                foreach (iStars s in Mgr.iStar)
                {
                    // A star is marked to blink when Mgr.rndBunnoIchi(50) returns true. s.iBlink
                    // then updates it before it is drawn at 60 % of its alpha.
                    if (Mgr.rndBunnoIchi(50))
                    {
                        s.iBlinkNow = true;
                    }
                    s.iBlink();
                    Mgr.spriteBatch.Draw(Mgr.iTex["stars"], s.iPos, s.iSrc, s.iColor * s.iAlpha * 0.6f * iTims);
                }
            }
            spriteBatch.End();
        }

        private void iDrawSet(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Both sources sort by score, then weight, then count, all descending. With two
            // entries scoring 500 and weighing 30 and 40, the weight 40 entry comes first.
            if (sType == "ゲーム" || sType == "エンディング")
            {
                IOrderedEnumerable<fRank> iDrawTbl = from t in Mgr.wkRank.Ranking
                                                     orderby t.fScore descending, t.fWeight descending, t.fCount descending
                                                     select t;
                iDrawSet(spriteBatch, iDrawTbl, gameTime);
            }
            else
            {
                IOrderedEnumerable<fRank> iDrawTbl = from t in Mgr.gData.Ranking
                                                     orderby t.fScore descending, t.fWeight descending, t.fCount descending
                                                     select t;
                iDrawSet(spriteBatch, iDrawTbl, gameTime);
            }
        }

        private void iDrawSet(SpriteBatch sb, IOrderedEnumerable<fRank> iDrawTbl, GameTime gameTime)
        {
            // The 633 pixel row strip is centred, so cx is Mgr.iCenter minus 316 under integer
            // division. The header sits at y 220, and rows start 36 below it, 35 apart.
            int cx = (int)Mgr.iCenter - 633 / 2, cy = 200 + 20;

            sb.Draw(Mgr.iTex["ranking"], new Vector2(cx, cy), new Rectangle(0, 37, 633, 34), Color.White);
            // The "データ" type labels the last column DATE and fills it with fDate; other types
            // label it FISH.
            if (sType == "データ")
            {
                DrawRankLine(cx, cy, new string[] { "RANK", "NAME", "SCORE", "WEIGHT", "QTY", "DATE" }, Color.White, true);
            }
            else
            {
                DrawRankLine(cx, cy, new string[] { "RANK", "NAME", "SCORE", "WEIGHT", "QTY", "FISH" }, Color.White, true);
            }
            
            // Endoroll scrolls up one rank every 100 ms. Once game time passes dblNextDrawScore,
            // sViewRank drops by one while blnAutoScroll is set, and the next step is scheduled
            // 100 ms later. The first call steps at once because the deadline starts at 0.
            if (iViewMode == ModeT.Endoroll)
            {
                if (gameTime.TotalGameTime.TotalMilliseconds > dblNextDrawScore)
                {
                    if (this.blnAutoScroll)
                    {
                        sViewRank -= 1;
                        if (sViewRank < 1) sViewRank = 1;
                    }
                    this.blnDrawScore = true;
                }
                if (this.blnDrawScore)
                {
                    this.dblNextDrawScore = gameTime.TotalGameTime.TotalMilliseconds + 100;
                    this.blnDrawScore = false;
                }
            }

            cy += 36;
            int iRank = 1;
            int iViewLines = 0;
            foreach (fRank rank in iDrawTbl)
            {
                // RankNum is written into every entry passed over, including those before
                // sViewRank that are not drawn, so the fRank objects held by Mgr carry their
                // sorted position.
                rank.RankNum = iRank;
                if (iRank >= this.sViewRank)
                {
                    Color clr = Color.White;
                    if (rank.RankNum < rnkColor.Length)
                    {
                        clr = rnkColor[rank.RankNum];
                    }
                    // line
                    sb.Draw(Mgr.iTex["ranking"], new Vector2(cx, cy), new Rectangle(0, 37, 633, 34), clr);
                    string strFish;
                    if (sType == "データ")
                    {
                        strFish = "";
                    }
                    else if (rank.fFishLog == null)
                    {
                        strFish = "";
                    }
                    else
                    {
                        // The fish column reads fFishLog at Mgr.mStageNow. It stays empty for the
                        // "データ" type or when the log is null.
                        strFish = rank.fFishLog[Mgr.mStageNow];
                    }
                    if (sType == "データ")
                    {
                        DrawRankLine(cx, cy,
                            new string[] { rank.RankNum.ToString("0"), rank.fName, rank.fScore.ToString("0"), 
                                rank.fWeight.ToString("0"), rank.fCount.ToString("0"), rank.fDate }, rank.fColor, false);
                    }
                    else
                    {
                        DrawRankLine(cx, cy,
                            new string[] { rank.RankNum.ToString("0"), rank.fName, rank.fScore.ToString("0"), 
                                rank.fWeight.ToString("0"), rank.fCount.ToString("0"), strFish }, rank.fColor, false);
                    }

                    cy += 35;
                    iViewLines += 1;
                }
                iRank += 1;
                // Stops after sMaxCnt drawn rows. Ranks before sViewRank still advance iRank but
                // do not count as drawn.
                if (iViewLines > (sMaxCnt - 1))
                {
                    break;
                }
            }

            if (sType == "データ")
            {
                // Both counters at their start values means the table was empty. A non-empty table
                // scrolled past its end draws no rows but still shows the scroll prompt.
                if (iViewLines == 0 && iRank == 1)
                {
                    Mgr.iDrawButtonNavi(sb,
                        new Vector2(Mgr.iCenter, 400),
                        new string[] { "_データがありません" }, new float[] { 0.5f, 1f }, 1f, ScreenManager.iNaviViewStyle.Yoko);
                    Mgr.iDrawButtonNavi(sb,
                        new Vector2(Mgr.iCenter, Mgr.iAreaGame.Bottom - 80),
                        new string[] { "B_戻る" }, new float[] { BlinkTimerAlpha, 1f }, 1f, ScreenManager.iNaviViewStyle.Yoko);

                }
                else
                {
                    Mgr.iDrawButtonNavi(sb,
                        new Vector2(Mgr.iCenter, Mgr.iAreaGame.Bottom - 80),
                        new string[] { "B_戻る", "+_スクロール" }, new float[] { BlinkTimerAlpha, 1f }, 1f, ScreenManager.iNaviViewStyle.Yoko);
                }
            }
            else
            {
                // Outside "データ", iOvers decides which cancel label the prompt shows; both variants
                // offer scrolling.
                if (iOvers)
                {
                    Mgr.iDrawButtonNavi(sb,
                        new Vector2(Mgr.iCenter, Mgr.iAreaGame.Bottom - 80),
                        new string[] { "B_戻る", "+_スクロール" }, new float[] { BlinkTimerAlpha, 1f }, 1f, ScreenManager.iNaviViewStyle.Yoko);
                }
                else
                {
                    Mgr.iDrawButtonNavi(sb,
                        new Vector2(Mgr.iCenter, Mgr.iAreaGame.Bottom - 80),
                        new string[] { "B_終了", "+_スクロール" }, new float[] { BlinkTimerAlpha, 1f }, 1f, ScreenManager.iNaviViewStyle.Yoko);
                }
            }

        }

        /// <summary>
        /// strColumns holds six columns. A score of "-1" draws only the rank column. bCenter centres
        /// the header labels.
        /// </summary>
        private void DrawRankLine(int x, int y, string[] strColumns, Color clr, bool bCenter)
        {
            // The rank column is right-aligned at scale 2 in data rows and centred in the header.
            // Text elsewhere uses scale 1.5.
            ScreenManager.iAlignStyle style = ScreenManager.iAlignStyle.Right;
            if (bCenter)
                style = ScreenManager.iAlignStyle.Center;

            Mgr.DrawScBoxText(strColumns[0], new Rectangle(x + 1 + 8, y, 37, 36), Color.White, style, 2f);
            // Scores are formatted with ToString("0"), so an entry with score -1 produces "-1"
            // here and shows only its rank.
            if (strColumns[2] != "-1")
            {
                style = ScreenManager.iAlignStyle.Left;
                if (bCenter)
                    style = ScreenManager.iAlignStyle.Center;

                Mgr.DrawScBoxText(strColumns[1], new Rectangle(x + 58, y, 126, 36), clr, style, 1.5f);

                style = ScreenManager.iAlignStyle.Right;
                if (bCenter)
                    style = ScreenManager.iAlignStyle.Center;
                // Columns sit at fixed offsets from x: name 58, score 204, weight 334, count 448,
                // last column 506. The last column ends at x + 632, inside the 633 pixel strip,
                // and count and last column are centred even in data rows.
                Mgr.DrawScBoxText(strColumns[2], new Rectangle(x + 188 + 16, y, 94, 36), Color.White, style, 1.5f);
                Mgr.DrawScBoxText(strColumns[3], new Rectangle(x + 318 + 16, y, 94, 36), Color.White, style, 1.5f);
                Mgr.DrawScBoxText(strColumns[4], new Rectangle(x + 448, y, 53, 36), Color.White, ScreenManager.iAlignStyle.Center, 1.5f);
                Mgr.DrawScBoxText(strColumns[5], new Rectangle(x + 506, y, 126, 36), Color.White, ScreenManager.iAlignStyle.Center, 1.5f);
            }
        }

        ///===============================================
        // 	入力
        ///===============================================
        public override void HandleInput(InputState input)
        {
            if (input.IsUp(null))
            {
                Mgr.iPlay("pia");
                // Up and down replace iPlus rather than add to it, so a press mid-scroll restarts
                // a ten-step run. They also clear iTims and switch to ModeT.Game, which stops the
                // automatic Endoroll scroll.
                iPlus = -10;
                iTims = 0;
                this.iViewMode = ModeT.Game;
            }
            if (input.IsDown(null))
            {
                Mgr.iPlay("pia");
                iPlus = 10;
                iTims = 0;
                this.iViewMode = ModeT.Game;
            }

            PlayerIndex playerIndex;
            if (input.IsMenuCancel(null, out playerIndex))
            {
                Mgr.iPlay("pib");
                // On cancel, "ゲーム" sets Mgr.iNowMode to iMode.i31StageInit2 and "エンディング" raises
                // Mgr.blnCloseFlg before the screen exits; other types only exit.
                if (sType == "ゲーム")
                {
                    Mgr.iNowMode = iMode.i31StageInit2;
                }
                else
                    if (sType == "エンディング")
                    {
                        Mgr.blnCloseFlg = true;
                    }
                ExitScreen();
            }
        }
    }
}
