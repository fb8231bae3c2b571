/*
 * Shows a two-page how-to-play screen over the game that the select input flips and the cancel
 * input closes. LoadContent fills iHelp with each page's title and lines once, and Draw measures a
 * page's lines the first time it is shown, using the widest to centre the block. HandleInput also
 * raises the start and back flags on Mgr.XPlayers[0] for Enter and Escape.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace selnero
{
    // The help screen comes up over the top of the game,
    // showing how to play and some advice, one page at a time.
    class MenuScreenPlayHelp : GameScreen
    {
        #region Initialization

        int iPageQty = 2;
        int iNowPage = 0;
        public Rectangle[] ArrowRctLR = new Rectangle[] {Rectangle.Empty, Rectangle.Empty };
        public float[] ArrowLR = new float[] {1,1};
        public enum AlignmentT { RIGHT, CENTER, LEFT }
        /// <summary>
        /// One page; vecSize holds each line's measured size and vecMax.X the widest, where 0 means
        /// the page has not been measured yet.
        /// </summary>
        public struct dtHelp
        {
            public string strTitle;
            public string[] strHelp;
            public Vector2[] vecSize;
            public Vector2 vecMax;
        }
        dtHelp[] iHelp = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScreenPlayHelp()
        {
        }

        public override void LoadContent()
        {
            iHelp = new dtHelp[iPageQty];
            for (int i = 0; i < iHelp.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        iHelp[i] = new dtHelp { strTitle = "遊び方"};
                        iHelp[i].strHelp = new string[]{
                            "",
                            "簡単に遊べるワンキーゲームです",
                            "",
                            "STEP1.エサの選択",
                            "→針につけるエサの数を選びます",
                            "STEP2.まきエサタイム",
                            "→5つエサを消費しますが大物が・・・",
                            "STEP3.投げよう!",
                            "→パワーメーターを見計らって距離を決めます",
                            "STEP4.釣ろう!!",
                            "→ウキが沈みきったらあわせてください",
                            "※釣れなかったらチャンスは2回"
                        };
                        break;
                    case 1:
                        iHelp[i] = new dtHelp { strTitle = "アドバイス" };
                        iHelp[i].strHelp = new string[]{
                            "",
                            "1.ウキが完全に沈んた時をねらって下さい",
                            "2.一度あわせると、針からエサが1つなくなるカモ?",
                            "3.魚に逃げられると、針からエサが1つなくなるカモ?",
                            "4.残り時間が少ないほど、魚が寄ってくる?",
                            "5.夜に近づくほど、難しくなる!?",
                            "6.5匹釣る、1kg超える、100点超える毎に?",
                            "7.エサの数と、距離、マキえさ、時間帯で・・・",
                            "8.マキえさは効果は少しずつ減っていく?",
                            "9.釣れない時は、待っていた方がお得?",
                            "その他",
                            "・10ステージ後、上位5位まで入ると、水族館に魚の種類が増えていきます",
                            "・ランキングの記録は、コンピュータの記録も含まれます"
                        };
                        break;
                }
                // One size slot per line, filled later by Draw.
                iHelp[i].vecSize = new Vector2[iHelp[i].strHelp.Length];

            }
        }
        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// スクリーンの入力処理を行う
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // These keys only set flags on the first player; paging and exit here run through
            // IsMenuSelect and IsMenuCancel below.
            if (input.onPress(Keys.Enter))
            {
                Mgr.XPlayers[0].iPushStart = true;
            }
            if (input.onPress(Keys.Escape))
            {
                Mgr.XPlayers[0].iPushBack = true ;
            }

            PlayerIndex playerIndex;
            if (input.IsMenuSelect(null, out playerIndex))
            {
                Mgr.iPlay("pia");
                // Toggles page 0 to 1 and 1 back to 0.
                if (iNowPage < 1)
                {
                    iNowPage++;
                }
                else
                {
                    iNowPage = 0;
                }
            }
            if (input.IsMenuCancel(null, out playerIndex))
            {
                Mgr.iPlay("pib");
                ExitScreen();
            }
            base.HandleInput(input);
        }
        public override void Draw(GameTime gameTime)
        {
            Mgr.FadeBackBufferToBlack(0.9f);

            SpriteBatch iSpr = Mgr.spriteBatch;
            iSpr.Begin();
            #region Header

            float sz = 2;
            #endregion

            Mgr.DrawScBoxText(iHelp[iNowPage].strTitle, new Rectangle(0, 64, Mgr.iAreaFull.Width, 64),Color.White,ScreenManager.iAlignStyle.Center,2f);
            sz = 0.8f;

            // Measures once per page, using the translated text, the MSG font and the 0.8 scale.
            // Writing through iHelp[iNowPage] changes the array element in place, which works
            // because array elements of a struct type are variables, not copies.
            if (iHelp[iNowPage].vecMax.X == 0)
            {
                for (int k = 0; k < iHelp[iNowPage].strHelp.Length; k++)
                {
                    iHelp[iNowPage].vecSize[k] = Mgr.iFont["MSG"].MeasureString(CsLanguage.getLanguage(iHelp[iNowPage].strHelp[k]));
                    iHelp[iNowPage].vecSize[k] = iHelp[iNowPage].vecSize[k] * new Vector2(sz, sz);
                    if (iHelp[iNowPage].vecSize[k].X > iHelp[iNowPage].vecMax.X)
                    {
                        iHelp[iNowPage].vecMax.X = iHelp[iNowPage].vecSize[k].X;
                    }
                }
            }
            // Centres on the widest line: iCenter 640 with vecMax.X 500 starts the block at x 390,
            // y 100.
            Vector2 vpTmp = new Vector2(Mgr.iCenter - iHelp[iNowPage].vecMax.X/2, 100);
            foreach (var item in iHelp[iNowPage].strHelp)
            {
                var strLine = CsLanguage.getLanguage(item);
                iSpr.DrawString(Mgr.iFont["MSG"], strLine, vpTmp, Color.White, 0, new Vector2(0, 0), sz, SpriteEffects.None, 0);
                // Lines step 35 pixels down, with 38 more when a translated line contains "\n\r".
                if (strLine.Contains("\n\r"))
                {
                    vpTmp = vpTmp + new Vector2(0, 38);
                }
                vpTmp = vpTmp + new Vector2(0, 35);
            }
            // The labels name the page that select switches to.
            if (iNowPage == 0)
            {
                Mgr.iDrawButtonNavi(iSpr, new Vector2(Mgr.iCenter, Mgr.iAreaGame.Bottom - 80), new string[] { "A_アドバイス", "B_戻る" }, new float[] { 1, 1 }, 1f, ScreenManager.iNaviViewStyle.Yoko);
            }
            else
            {
                Mgr.iDrawButtonNavi(iSpr, new Vector2(Mgr.iCenter, Mgr.iAreaGame.Bottom - 80), new string[] { "A_遊び方", "B_戻る" }, new float[] { 1, 1 }, 1f, ScreenManager.iNaviViewStyle.Yoko);
            }
            iSpr.End();

        }
        #endregion
    }
}
