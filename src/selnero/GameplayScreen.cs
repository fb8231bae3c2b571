/*
 * Runs a multi-angler fishing match as a screen. Update steps a mode machine kept in Mgr.iNowMode
 * through joining, stage setup, bait choice, scattering, casting, fishing, reeling in and
 * tallying. The Up_ methods drive each human slot's own pStateMain steps, and Up_PlayerCheck moves
 * the match on when every angler is done. HandleInput raises per-slot press flags, which Update
 * turns into one-shot actions and clears, besides a few direct effects. One shared countdown, set
 * by iNextTimeSet and read by iNextCheck and iNextGetNokori, times each phase; computer anglers in
 * Mgr.TPlayers fish in RankingUpDate, and Draw renders the shared player state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using selnero;

namespace selnero
{
    internal class GameplayScreen : GameScreen
    {
        /// <summary>
        /// Rebuilt on each Update as 4 plus the number of slots, human or not, whose pStateMain is
        /// i670_SaoUp. It feeds the formula that shortens the fishing countdown.
        /// </summary>
        public int NokoriPlayerCount = 4;
        /// <summary>
        /// Amount subtracted from the current countdown's deadline in iNextCheck and
        /// iNextGetNokori. iNextTimeSet sets it to zero, and during i60Fishing it grows on every
        /// Update, so the phase ends sooner once anglers have reeled up.
        /// </summary>
        public float NokoriSpeed = 1f;
#pragma warning disable 414
        /// <summary>
        /// Ramps between 0 and 1 in steps of 1/32 per Update, rising while another screen covers
        /// this one; Draw uses it to fade the back buffer toward black.
        /// </summary>
        private float pauseAlpha;
#pragma warning restore 414
        private Vector2 playerPosition = new Vector2(100f, 100f);
        private Random random = new Random();
        private int[] iScoreStar;
        /// <summary>
        /// Downward pixel offset for the line, float, hook and catch, indexed by pSaoPattern.
        /// SetSaonoSinari sets patterns 0 to 2 during the lift, which gives offsets of 0, 24 and
        /// 46.
        /// </summary>
        private float[] fSaoOffsetY = new float[]
        {
            0f,
            24f,
            46f,
            75f,
            95f,
            150f
        };
        /// <summary>
        /// Horizontal offset from a score box's left edge to the column where the resting float and
        /// the hook are drawn. Draw_Ito_Line reaches the same x with 82 + 32.
        /// </summary>
        private int itox = 114;
        /// <summary>
        /// Colors for the bands that GetLevels returns in View_PBox_UP, with red for the lowest
        /// band. The threshold arrays used there give indexes 0 to 5.
        /// </summary>
        private Microsoft.Xna.Framework.Color[] ColorLevel = new[]
        {
            Microsoft.Xna.Framework.Color.Red,
            Microsoft.Xna.Framework.Color.Pink,
            Microsoft.Xna.Framework.Color.Green,
            Microsoft.Xna.Framework.Color.Cyan,
            Microsoft.Xna.Framework.Color.Yellow,
            Microsoft.Xna.Framework.Color.Silver,
            Microsoft.Xna.Framework.Color.Gold
        };
        /// <summary>
        /// Set by i30StageInit when no human is left, when no slot has bait, or when the last stage
        /// has been reached. i31StageInit2 reads it to end the match instead of starting another
        /// stage.
        /// </summary>
        private bool iGameEndFlag;
        /// <summary>
        /// True when the match ends before its last stage. It chooses the "over" sound in
        /// i80GameEnd and is passed to the ending GsRanking screen.
        /// </summary>
        private bool iGameOverAll;
        private GameTime LastGameTime;
        public int iNums;
        /// <summary>
        /// Opacity of the STAGE caption. It climbs by 0.05 per Update in i31StageView and decays by
        /// a factor of 0.97 per Update in i41MainEsaSelect.
        /// </summary>
        public float iAlphaStageView;
        /// <summary>
        /// Count, rebuilt on each Update, of live human slots in i670_SaoUp. Up_PlayerCheck leaves
        /// i60Fishing once this count reaches Mgr.iPlayerMax.
        /// </summary>
        public int i70AllSaoUp = 0;
        /// <summary>
        /// Count, rebuilt on each Update, of live human slots with iNxtReady set. It gates the
        /// i71NextReady and i72NextPush steps in Up_PlayerCheck.
        /// </summary>
        public int i71AllReady = 0;
        /// <summary>
        /// Length of the current countdown, in the units of Mgr.TTM_Total. Zero means no countdown
        /// is armed, and i20PlayerSelect relies on this to know when to start the join timer.
        /// </summary>
        private double iOldTimePlus = 0;
        /// <summary>
        /// Value of Mgr.TTM_Total when the current countdown was armed.
        /// </summary>
        private double iOldTime = 0;
        /// <summary>
        /// Label of the current countdown, drawn in the state panel of the stage board.
        /// </summary>
        private string iWaitMode = "";
        public GameplayScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
            iScoreStar = new int[30];
            for (int i = 0; i < iScoreStar.Length; i++)
            {
                this.iScoreStar[i] = -1;
            }
        }
        public override void LoadContent()
        {
            // Resets the game's elapsed time so that time spent loading is not counted as game
            // time. The fish and marine state is then reset for the new match.
            Mgr.Game.ResetElapsedTime();
            Mgr.FishMarineReset();
            // ExitScreen is called on every open screen named "背景"; this screen clears the target
            // and paints the sky and sea itself in Draw.
            foreach (var screen in Mgr.GetScreens())
            {
                if (screen.ScreenName == "背景")
                {
                    screen.ExitScreen();  // 背景画面を終了させる
                }
            }
        }
        public override void Update(GameTime gameTime,
                                         bool otherScreenHasFocus,
                                         bool coveredByOtherScreen)
        {
            // blnCloseFlg is raised by HandleInput (a cancel during player select) or by
            // Up_PlayersAll in i90Ending. Handling it first stops the music, resets the menu and
            // exits the screen before any game logic runs in this frame. Draw also skips while the
            // flag is set.
            if (Mgr.blnCloseFlg)
            {
                Mgr.blnCloseFlg = false;
                Mgr.iMusic("");
                Mgr.iResetMenu("メニュー");
                this.ExitScreen();
                return;
            }
            LastGameTime = gameTime;

            // Gradually fade in or out depending on whether we are covered by the pause screen.
            if (coveredByOtherScreen)
            {
                // From 0, it takes 32 covered Updates to reach 1, and as many uncovered ones to
                // fall back to 0.
                pauseAlpha = Math.Min(pauseAlpha + 1f / 32, 1);
            }
            else
            {
                pauseAlpha = Math.Max(pauseAlpha - 1f / 32, 0);
            }
            // While Mgr.isPause is set, nothing below runs. No mode changes, no countdown is read,
            // and no press flags are consumed or cleared.
            if (Mgr.isPause)
            {
                return;
            }

            {
                // Copies each signed-in gamer's gamertag into the slot that matches its
                // PlayerIndex, on every Update.
                foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
                {
                    Mgr.XPlayers[(int)gamer.PlayerIndex].pName = gamer.Gamertag;
                }
                // These counters are rebuilt from scratch on every Update, over live human slots
                // (not game over, type Human). Up_PlayerCheck compares them with Mgr.iPlayerMax to
                // decide when everyone has finished a phase.
                Mgr.iPlayerMax = 0;
                i71AllReady = 0;
                i70AllSaoUp = 0;
                int a = 0;
                Mgr.iAddNow = 0;
                for (int i = 0; i < Mgr.XPlayers.Length; i++)
                {
                    if (!this.Mgr.XPlayers[i].isGameOver)
                    {
                        if (this.Mgr.XPlayers[i].pTypes == ePlayerType.Human)
                        {
                            Mgr.iPlayerMax++;
                            if (this.Mgr.XPlayers[i].pStateMain == eStateMain.i670_SaoUp)
                            {
                                i70AllSaoUp++;
                            }
                            if (this.Mgr.XPlayers[i].iNxtReady)
                            {
                                this.i71AllReady++;
                            }
                            // Summed over the humans: i72NextPush waits for it to reach 0 before
                            // the next stage.
                            Mgr.iAddNow += this.Mgr.XPlayers[i].pBaitsAdd + this.Mgr.XPlayers[i].pScoresAdd + this.Mgr.XPlayers[i].pWeightAdd;
                        }
                    }
                }
                // Starts at 4 and gains one for every slot, human or not, in i670_SaoUp. The
                // speed-up formula below uses it.
                NokoriPlayerCount = 4;
                for (int i = 0; i < this.Mgr.XPlayers.Length; i++)
                {
                    // pAction is the one-shot A press read by the Up_ methods. It is true only on
                    // the Update after HandleInput set iPush, because iPush is cleared a few lines
                    // further on.
                    this.Mgr.XPlayers[i].pAction = false;
                    if (this.Mgr.XPlayers[i].iPush)
                    {
                        this.Mgr.XPlayers[i].pAction = true;
                    }
                    if (this.Mgr.XPlayers[i].iPushX)
                    {
                        // Each X press flips the biku panel between open and shut; View_PBox_Biku
                        // then animates toward the new state.
                        this.Mgr.XPlayers[i].iOpenBiku = !this.Mgr.XPlayers[i].iOpenBiku;
                    }
                    // All press flags are cleared here, after they have been read, so each press
                    // is acted on by one Update.
                    this.Mgr.XPlayers[i].iPush = false;
                    this.Mgr.XPlayers[i].iPushB = false;
                    this.Mgr.XPlayers[i].iPushStart = false;
                    this.Mgr.XPlayers[i].iPushBack = false;
                    this.Mgr.XPlayers[i].iPushX = false;
                    if (this.Mgr.XPlayers[i].pStateMain == eStateMain.i670_SaoUp)
                    {
                        this.NokoriPlayerCount++;
                    }
                }
                {
                    float plus = 0;
                    if (Mgr.iPlayerMax > 0)
                    {
                        // With NokoriPlayerCount = 4 + k, the term (4 - NokoriPlayerCount) /
                        // iPlayerMax is integer division of -k and truncates toward zero. With 2
                        // humans and k = 1 it is 0, so plus is 1; with k = 2 it is -1, so plus is
                        // 2. During i60Fishing, NokoriSpeed grows by plus times Mgr.TTM_One() on
                        // each Update. The iPlayerMax > 0 test keeps the divisor nonzero.
                        plus = (float)1 - ((4 - this.NokoriPlayerCount) / Mgr.iPlayerMax);
                        if (this.Mgr.iNowMode == iMode.i60Fishing)
                        {
                            NokoriSpeed += (plus * this.Mgr.TTM_One());
                        }
                    }
                    // Performs one step of the match's mode machine per Update. The exits from
                    // i52MainPower, i60Fishing, i71NextReady and i72NextPush are taken by
                    // Up_PlayerCheck below, not here.
                    switch (this.Mgr.iNowMode)
                    {
                        // InitAllPlayer resets every slot's score. SetPlayerPosition is given the
                        // full slot count, so every slot gets a box during player select.
                        case iMode.i10GameInit:
                            InitAllPlayer();
                            SetPlayerPosition(Mgr.XPlayers.Length);
                            Mgr.iNowMode = iMode.i20PlayerSelect;
                            Mgr.mStageNow = 0;
                            break;
                        case iMode.i20PlayerSelect:
                            // NokoriSpeed is held at 0 so the join countdown is not shortened.
                            NokoriSpeed = 0;
                            Mgr.ModeColor = Microsoft.Xna.Framework.Color.White;
                            bool isPlayers = false;
                            for (a = 0; a < Mgr.XPlayers.Length; a++)
                            {
                                Mgr.XPlayers[a].pPosUki = Mgr.XPlayers[a].pPosUkiPt[0];
                                Mgr.XPlayers[a].pPosSca = Mgr.XPlayers[a].pPosScaPt[0];
                                // Each slot's gauge pPower rises by 0.05 per Update while A is
                                // held and decays by a factor of 0.95 otherwise, clamped to 0..1.
                                // Above 0.5 the slot counts as joining. From 0, holding A for 11
                                // Updates gives 0.55; after release it falls to 0.5225 and then to
                                // about 0.496, so a joiner must keep holding.
                                if (Mgr.XPlayers[a].iPushADown)
                                {
                                    Mgr.XPlayers[a].pPower = Mgr.XPlayers[a].pPower + 0.05f;
                                }
                                else
                                {
                                    Mgr.XPlayers[a].pPower = Mgr.XPlayers[a].pPower * 0.95f;
                                }
                                if (Mgr.XPlayers[a].pPower > 1)
                                {
                                    Mgr.XPlayers[a].pPower = 1f;
                                }
                                if (Mgr.XPlayers[a].pPower < 0)
                                {
                                    Mgr.XPlayers[a].pPower = 0;
                                }
                                // Every slot's bait stock is set to 18 on each Update while
                                // players are being chosen.
                                this.Mgr.XPlayers[a].pBaits = 18;
                                if (Mgr.XPlayers[a].pPower > 0.5f)
                                {
                                    Mgr.XPlayers[a].sDescD = new string[]
                                    {
                                    "_参加中"
                                    };
                                    isPlayers = true;
                                }
                                else
                                {
                                    Mgr.XPlayers[a].sDescD = new string[]
                                    {
                                    "A_参加する"
                                    };
                                }
                            }
                            // The 2000 join countdown is armed on the first Update on which anyone
                            // is above 0.5, and it is not re-armed while anyone stays joined. If
                            // everyone lets go, iNextTimeSet(0, "") sets iOldTimePlus to zero, so
                            // the next joiner gets a fresh 2000. The iOldTimePlus > 0 test keeps
                            // that zero-length timer from ending the selection.
                            if (!isPlayers)
                            {
                                iNextTimeSet(0, "");
                            }
                            else
                            {
                                if (iOldTimePlus == 0)
                                {
                                    iNextTimeSet(2000, "参加者募集中");
                                }
                            }
                            if (iOldTimePlus > 0 && iNextCheck())
                            {
                                // When the countdown expires, pPower fixes each slot's type for
                                // the match: above 0.5 it becomes Human, otherwise Noplayer, which
                                // isOver then treats as out.
                                for (a = 0; a < Mgr.XPlayers.Length; a++)
                                {
                                    Mgr.XPlayers[a].sDescD = new string[]
                                    {
                                    "_"
                                    };
                                    if (Mgr.XPlayers[a].pPower > 0.5f)
                                    {
                                        this.Mgr.XPlayers[a].pTypes = ePlayerType.Human;
                                    }
                                    else
                                    {
                                        this.Mgr.XPlayers[a].pTypes = ePlayerType.Noplayer;
                                    }
                                }
                                this.Mgr.iNowMode = iMode.i29PlayerKakutei;
                            }
                            break;
                        case iMode.i29PlayerKakutei:
                            // jCount counts the slots that are not over, and SetPlayerPosition
                            // spreads only those slots' boxes evenly across the screen.
                            int jCount = GetPlayerCount();
                            SetPlayerPosition(jCount);
                            // Scores are reset for every slot. Joined slots have their float and
                            // scale put back to the resting points, and every slot gets a
                            // background through iBgRnd.
                            for (int i = 0; i < Mgr.XPlayers.Length; i++)
                            {
                                if (!isOver(i))
                                {
                                    Mgr.XPlayers[i].iInitPlayerScore();
                                    Mgr.XPlayers[i].pPosUki = Mgr.XPlayers[i].pPosUkiPt[0];
                                    Mgr.XPlayers[i].pPosSca = Mgr.XPlayers[i].pPosScaPt[0];
                                    Mgr.XPlayers[i].pTypes = ePlayerType.Human;
                                }
                                else
                                {
                                    Mgr.XPlayers[i].iInitPlayerScore();
                                    Mgr.XPlayers[i].pTypes = ePlayerType.Noplayer;
                                }
                                Mgr.XPlayers[i].iBgRnd(Mgr.iRnd);
                            }
                            for (int i = 0; i < Mgr.TPlayers.Count; i++)
                            {
                                Mgr.TPlayers[i].iInitPlayerScore();
                            }
                            Mgr.cm.iAddPlayer(ref Mgr.TPlayers, jCount);
                            // Stage 0 marks the setup pass: i30StageInit sends stage 0 straight to
                            // i31StageInit2, which moves the match to stage 1.
                            Mgr.mStageNow = 0;
                            Mgr.iNowMode = iMode.i30StageInitFirst;
                            break;
                        case iMode.i30StageInitFirst:
                            // i30StageInitFirst only arms an 800 countdown, and i30StageInitPre
                            // waits it out before stage setup runs. Between stages, Up_PlayerCheck
                            // re-enters at i30StageInitPre with a 1000 countdown.
                            Mgr.iNowMode = iMode.i30StageInitPre;
                            iNextTimeSet(800, "");
                            break;
                        case iMode.i30StageInitPre:
                            if (iNextCheck())
                            {
                                Mgr.iNowMode = iMode.i30StageInit;
                            }
                            break;
                        case iMode.i30StageInit:
                            // Runs once per stage, before the stage number advances. It decides
                            // whether the match ends, returns leftover hook bait, resets each
                            // slot's per-stage display, pre-selects bait, and marks slots without
                            // bait as out.
                            iGameEndFlag = false; iGameOverAll = false;
                            NokoriSpeed = 0;
                            // 全員ゲームオーバなら終了
                            if (Mgr.iPlayerMax == 0)
                            {
                                iGameEndFlag = true;
                            }
                            // 指定のステージに達したら終了
                            if (Mgr.mStageNow >= Mgr.mMaxStage) // 指定のステージに達すると終了
                            {
                                iGameEndFlag = true;
                            }
                            HamonClear();
                            {
                                int nums = 0;
                                for (int b = 0; b < Mgr.XPlayers.Length; b++)
                                {
                                    // 針に残ったエサを戻す
                                    if (Mgr.XPlayers[b].pHaris > 0)
                                    {
                                        // Bait still on the hook goes back to stock, so pHaris is
                                        // 0 before the new choice is made.
                                        Mgr.XPlayers[b].pBaits = Mgr.XPlayers[b].pBaits + Mgr.XPlayers[b].pHaris;
                                        Mgr.XPlayers[b].pHaris = 0;
                                    }
                                    Mgr.XPlayers[b].pGyotaCnt = 0;
                                    Mgr.XPlayers[b].CurFishAlpha = 0;
                                    Mgr.XPlayers[b].CurFishFadeOut = false;
                                    Mgr.XPlayers[b].VisibleUpBox = false;
                                    Mgr.XPlayers[b].sDescD = new string[]
                                    {
                                    "_"
                                    };
                                    Mgr.XPlayers[b].iNxtReady = false;
                                    Mgr.XPlayers[b].CurFish = null;
                                    Mgr.XPlayers[b].pSaoPattern = 0;

                                    // The new choice defaults to last stage's choice, at least 1
                                    // and capped by the stock. With a kept choice of 3 and 2 bait
                                    // left, the choice is 2. With 0 left, pEsaSelect is 0 and the
                                    // slot is out.
                                    if (Mgr.XPlayers[b].pEsaSelectKeep <= 0)
                                    {
                                        Mgr.XPlayers[b].pEsaSelectKeep = 1;
                                    }
                                    if (Mgr.XPlayers[b].pBaits >= Mgr.XPlayers[b].pEsaSelectKeep)
                                    {
                                        Mgr.XPlayers[b].pEsaSelect = Mgr.XPlayers[b].pEsaSelectKeep;
                                    }
                                    else
                                    {
                                        Mgr.XPlayers[b].pEsaSelect = Mgr.XPlayers[b].pBaits;
                                    }
                                    Mgr.XPlayers[b].pHaris = Mgr.XPlayers[b].pEsaSelect;
                                    // A slot is entered into the saved ranking in Mgr.gData on the
                                    // setup pass where it first runs out. Later passes find
                                    // isGameOver already set and skip the entry. A slot that still
                                    // has bait is set back to not over.
                                    if (Mgr.XPlayers[b].pEsaSelect == 0)
                                    {
                                        if (!Mgr.XPlayers[b].isGameOver)
                                        {
                                            Mgr.gData.iRankAdd(Mgr.XPlayers[b], Mgr.XPlayers[b].pSaoColor, b);
                                        }
                                        Mgr.XPlayers[b].isGameOver = true;
                                    }
                                    else
                                    {
                                        Mgr.XPlayers[b].isGameOver = false;
                                    }
                                    // nums counts the slots still in after this pass; if none are
                                    // left, the match ends.
                                    if (!isOver(b))
                                    {
                                        nums += 1;
                                    }
                                }
                                if (nums == 0)
                                {
                                    iGameEndFlag = true;
                                }
                            }
                            // From stage 1 on, RankingUpDate lets the computer anglers fish their
                            // turn and rebuilds the working ranking before the ranking screen or
                            // the final results use it.
                            if (Mgr.mStageNow >= 1)
                            {
                                Mgr.iNowMode = iMode.i31StageInitRankView;
                                RankingUpDate();
                                // Before the last stage, play continues through a pushed GsRanking
                                // screen unless iGameEndFlag was raised; in that case the match
                                // ends as a game over with iGameOverAll set.
                                if (Mgr.mStageNow < Mgr.mMaxStage)
                                {
                                    if (!iGameEndFlag)
                                    {
                                        Mgr.AddScreen(new GsRanking("ゲーム"), null);
                                    }
                                    else
                                    {
                                        iGameOverAll = true;
                                        Mgr.iNowMode = iMode.i80GameEnd;
                                    }
                                }
                                else
                                {
                                    Mgr.iMusic("");
                                    Mgr.iMusic("over");
                                    // Final results: every human slot not ranked yet (bait run out)
                                    // and every computer angler go into the saved ranking. Computer
                                    // anglers use player number -1.
                                    for (int d = 0; d < Mgr.XPlayers.Length; d++)
                                    {
                                        if (!isOver(d)) Mgr.gData.iRankAdd(Mgr.XPlayers[d], Mgr.XPlayers[d].pSaoColor, d);
                                    }
                                    foreach (var mPlayer in Mgr.TPlayers)
                                    {
                                        Mgr.gData.iRankAdd(mPlayer, Microsoft.Xna.Framework.Color.AliceBlue, -1);
                                    }
                                    // RankLevels sums points from the humans' final ranks: 3 for
                                    // first, 2 for second and 1 each for third to fifth. For
                                    // example, human ranks 1 and 4 give 4.
                                    Mgr.RankLevels = 0;
                                    for (a = 0; a < Mgr.XPlayers.Length; a++)
                                    {
                                        if (isPlayer(a))
                                        {
                                            // Rank from the working ranking built in RankingUpDate.
                                            // Ranks 1 to 5 add catches to the aquarium list with
                                            // their own second argument and add to RankLevels;
                                            // other ranks add nothing.
                                            switch (Mgr.wkRank.iGetRank(a))
                                            {
                                                case 1:
                                                    Mgr.iAddAquaListKey(Mgr.XPlayers[a].pGetFish, -1);
                                                    Mgr.RankLevels += 3;
                                                    break;
                                                case 2:
                                                    Mgr.iAddAquaListKey(Mgr.XPlayers[a].pGetFish, 4);
                                                    Mgr.RankLevels += 2;
                                                    break;
                                                case 3:
                                                    Mgr.iAddAquaListKey(Mgr.XPlayers[a].pGetFish, 3);
                                                    Mgr.RankLevels += 1;
                                                    break;
                                                case 4:
                                                    Mgr.iAddAquaListKey(Mgr.XPlayers[a].pGetFish, 2);
                                                    Mgr.RankLevels += 1;
                                                    break;
                                                case 5:
                                                    Mgr.iAddAquaListKey(Mgr.XPlayers[a].pGetFish, 1);
                                                    Mgr.RankLevels += 1;
                                                    break;
                                            }
                                        }
                                    }
                                    Mgr.iNowMode = iMode.i80GameEnd;
                                }
                            }
                            else
                            {
                                // Stage 0 skips the ranking and goes straight on to start stage 1.
                                Mgr.iNowMode = iMode.i31StageInit2;
                            }
                            break;
                        case iMode.i31StageInit2:
                            // Advances to the next stage unless the setup pass flagged an end. It
                            // arms a 2000 countdown for the STAGE caption shown in i31StageView.
                            if (iGameEndFlag)
                            {
                                Mgr.iNowMode = iMode.i80GameEnd;
                            }
                            else
                            {
                                iNextTimeSet(2000, "");
                                Mgr.mStageNow += 1;
                                Mgr.iNowMode = iMode.i31StageView;
                                // Stage 10 plays "finalbell"; Draw likewise adds FINAL STAGE under
                                // the caption for stage 10.
                                if (Mgr.mStageNow == 10)
                                {
                                    Mgr.iPlay("finalbell");
                                }
                                for (a = 0; a < Mgr.XPlayers.Length; a++)
                                {
                                    if (!isOver(a))
                                    {
                                        // Each live slot may get MakiAdd(-1) on a rndBunnoIchi(50)
                                        // roll. Once the working ranking has given it a nonzero
                                        // PlayerRanking, the slot also gets a "_RANK" prompt.
                                        if (Mgr.rndBunnoIchi(50))
                                        {
                                            Mgr.XPlayers[a].MakiAdd(-1);
                                        }
                                        if (Mgr.XPlayers[a].PlayerRanking != 0)
                                        {
                                            Mgr.XPlayers[a].sDescD = new string[]
                                            {
                                            "_RANK" + Mgr.XPlayers[a].PlayerRanking.ToString()
                                            };
                                        }
                                    }
                                }
                                // On a rndKakuPer(90f) roll, an i04Kamome actor crosses from x 0
                                // to the full area width over 4000, and every slot, live or not,
                                // gets MakiAdd(2).
                                if (Mgr.rndKakuPer(90f))
                                {
                                    Mgr.lstAct.Add(new ScreenManager.vAction(ScreenManager.vAction.eActType.i04Kamome, new Vector2(0f, 140f), new Vector2(Mgr.iAreaFull.Width, -80f), 4000f, Mgr.TTM_Total(), -1, Microsoft.Xna.Framework.Color.White));
                                    for (a = 0; a < Mgr.XPlayers.Length; a++)
                                    {
                                        Mgr.XPlayers[a].MakiAdd(2);
                                    }
                                    Mgr.iPlay("kamome");
                                }
                                // For each live slot, a rndKakuPer(40f) roll sends an i02Crab from
                                // a random side to stop under that slot's score box, with a
                                // duration of 5000 plus up to 25000, and gives the slot
                                // MakiAdd(2). The two crossing-crab rolls below sit inside the
                                // same loop, so they are tried once per slot whether or not the
                                // slot is live.
                                for (a = 0; a < Mgr.XPlayers.Length; a++)
                                {
                                    if (!isOver(a))
                                    {
                                        if (Mgr.rndKakuPer(40f))
                                        {
                                            if (Mgr.rndBunnoIchi(2))
                                            {
                                                Mgr.lstAct.Add(new ScreenManager.vAction(ScreenManager.vAction.eActType.i02Crab, new Vector2(0f, 500f), new Vector2(Mgr.XPlayers[a].pRectScBox.Center.X, 500f), 5000f + Mgr.RandomBetween(0f, 25000f), Mgr.TTM_Total(), a, Microsoft.Xna.Framework.Color.White));
                                            }
                                            else
                                            {
                                                Mgr.lstAct.Add(new ScreenManager.vAction(ScreenManager.vAction.eActType.i02Crab, new Vector2(Mgr.iAreaFull.Width, 500f), new Vector2(Mgr.XPlayers[a].pRectScBox.Center.X, 500f), 5000f + Mgr.RandomBetween(0f, 25000f), Mgr.TTM_Total(), a, Microsoft.Xna.Framework.Color.White));
                                            }
                                            Mgr.XPlayers[a].MakiAdd(2);
                                        }
                                    }

                                    if (Mgr.rndKakuPer(30f))
                                    {
                                        Mgr.lstAct.Add(new ScreenManager.vAction(ScreenManager.vAction.eActType.i02Crab, new Vector2(0f, 500f), new Vector2(Mgr.iAreaFull.Width, 500f), 5000f + Mgr.RandomBetween(0f, 25000f), Mgr.TTM_Total(), -1, Microsoft.Xna.Framework.Color.White));
                                    }
                                    if (Mgr.rndKakuPer(30f))
                                    {
                                        Mgr.lstAct.Add(new ScreenManager.vAction(ScreenManager.vAction.eActType.i02Crab, new Vector2(Mgr.iAreaFull.Width, 500f), new Vector2(-60, 500f), 5000f + Mgr.RandomBetween(0f, 25000f), Mgr.TTM_Total(), -1, Microsoft.Xna.Framework.Color.White));
                                    }
                                }

                            }
                            break;
                        case iMode.i31StageView:
                            // The caption reaches full opacity after 20 Updates.
                            iAlphaStageView += 0.05f;
                            if (iAlphaStageView > 1)
                            {
                                iAlphaStageView = 1;
                            }
                            if (iNextCheck())
                            {
                                // When the caption countdown ends, each live slot's biku is
                                // closed. Each entry of its Makie array may drop by one on a
                                // rndBunnoIchi(3) roll, but never below 0.
                                for (int b = 0; b < Mgr.XPlayers.Length; b++)
                                {
                                    if (!isOver(b))
                                    {
                                        Mgr.XPlayers[b].iOpenBiku = false;
                                        for (int c = 0; c < Mgr.XPlayers[b].Makie.Length; c++)
                                        {
                                            if (Mgr.rndBunnoIchi(3))
                                            {
                                                Mgr.XPlayers[b].Makie[c] -= 1;
                                            }
                                            if (Mgr.XPlayers[b].Makie[c] < 0)
                                            {
                                                Mgr.XPlayers[b].Makie[c] = 0;
                                            }
                                        }
                                    }
                                }
                                for (int b = 0; b < Mgr.XPlayers.Length; b++)
                                {
                                    Mgr.XPlayers[b].sDescD = new string[]
                                    {
                                    "A_エサを選んで"
                                    };
                                }
                                // Bait-choice time shrinks with the stage: 4000 minus 250 per
                                // stage, with a floor of 2500. Stage 1 gives 3750, and stage 6 and
                                // later give 2500.
                                int sec = 4000 - Mgr.mStageNow * 250;
                                if (sec < 2500)
                                {
                                    sec = 2500;
                                }
                                iNextTimeSet(sec, "エサを選んで");
                                Mgr.iNowMode = iMode.i41MainEsaSelect;
                            }
                            break;
                        case iMode.i80GameEnd:
                            // Runs for a single Update. It clears prompts, plays "over" for an
                            // early end or "fan" for a full match, pushes the ending GsRanking
                            // screen and a "保存" selector, then parks the match in i90Ending.
                            for (a = 0; a < Mgr.XPlayers.Length; a++)
                            {
                                Mgr.XPlayers[a].sDescD = new string[]
                                {
                                "_"
                                };
                            }
                            if (iGameOverAll)
                            {
                                Mgr.iPlay("over");
                            }
                            else
                            {
                                Mgr.iPlay("fan");
                            }
                            Mgr.AddScreen(new GsRanking("エンディング", GsRanking.ModeT.Endoroll, iGameOverAll), null);
                            Mgr.iBeginShowselector("保存");
                            Mgr.iNowMode = iMode.i90Ending;
                            break;
                        case iMode.i41MainEsaSelect:
                            // The caption keeps fading by 0.97 per Update while players pick bait
                            // in Up_i41_EsaSelect.
                            iAlphaStageView *= 0.97f;
                            Mgr.ModeColor = Microsoft.Xna.Framework.Color.LightGreen;
                            if (iNextCheck())
                            {
                                for (int b = 0; b < Mgr.XPlayers.Length; b++)
                                {
                                    if (!isOver(b))
                                    {
                                        // The chosen amount leaves stock only here, when time runs
                                        // out. It was already copied to pHaris as the choice
                                        // changed, and it is kept in pEsaSelectKeep as next
                                        // stage's default.
                                        Mgr.XPlayers[b].pBaits -= Mgr.XPlayers[b].pEsaSelect;
                                        Mgr.XPlayers[b].pEsaSelectKeep = Mgr.XPlayers[b].pEsaSelect;
                                        Mgr.XPlayers[b].pEsaSelect = 0;
                                        Mgr.XPlayers[b].iOpenBiku = false;
                                    }
                                }
                                // Scatter time is 2000 minus 100 per stage, with a floor of 1000.
                                // Stage 1 gives 1900, and stage 10 and later give 1000.
                                int makieSec = 2000 - Mgr.mStageNow * 100;
                                if (makieSec < 1000)
                                {
                                    makieSec = 1000;
                                }
                                iNextTimeSet(makieSec, "まきエサタイム");
                                for (int b = 0; b < Mgr.XPlayers.Length; b++)
                                {
                                    Mgr.XPlayers[b].sDescD = new string[]
                                    {
                                    "A_まきエサタイム"
                                    };
                                }
                                Mgr.iNowMode = iMode.i42MainEsaMakie;
                            }
                            break;
                        case iMode.i42MainEsaMakie:
                            Mgr.ModeColor = Microsoft.Xna.Framework.Color.LightSalmon;
                            // iNoHunKoudou stays true when no live slot holds more than 4 bait.
                            // Then nobody can pay the 5 that a scatter costs, so the phase ends
                            // without waiting for its countdown.
                            bool iNoHunKoudou = true;
                            for (int b = 0; b < Mgr.XPlayers.Length; b++)
                            {
                                if (!isOver(b))
                                {
                                    if (Mgr.XPlayers[b].pBaits > 4)
                                    {
                                        iNoHunKoudou = false;
                                        break;
                                    }
                                }
                            }
                            if (iNextCheck() || iNoHunKoudou)
                            {
                                // Each live slot is made ready to cast: the bite pattern and
                                // hooked fish are cleared, the gauge starts at 0 and will rise by
                                // 0.03 per Update, and the slot's sub-state becomes i620_PowInit.
                                for (int b = 0; b < Mgr.XPlayers.Length; b++)
                                {
                                    if (!isOver(b))
                                    {
                                        Mgr.XPlayers[b].CurHiki = null;
                                        Mgr.XPlayers[b].CurFish = null;
                                        Mgr.XPlayers[b].iHikiUkiY = 0;
                                        Mgr.XPlayers[b].iHikiNxtTime = 0;
                                        Mgr.XPlayers[b].pPower = 0f;
                                        Mgr.XPlayers[b].pPowerAdd = 0.03f;
                                        Mgr.XPlayers[b].sDescD = new string[]
                                        {
                                        "A_投げよう!"
                                        };
                                        Mgr.XPlayers[b].pStateMain = eStateMain.i620_PowInit;
                                    }
                                }
                                // Cast time is 5000 minus 250 per stage: 4750 at stage 1 and 2500
                                // at stage 10. Up_PlayerCheck leaves i52MainPower once every live
                                // slot reaches i640_FishingNow.
                                iNextTimeSet(5000 - Mgr.mStageNow * 250, "投げよう!");
                                Mgr.iNowMode = iMode.i52MainPower;
                            }
                            break;
                        case iMode.i60Fishing:
                            Mgr.ModeColor = Microsoft.Xna.Framework.Color.Blue;
                            // This fires when the fishing countdown runs out. The countdown starts
                            // at 60000 and may be shortened through NokoriSpeed.
                            if (iNextCheck())
                            {
                                for (int b = 0; b < Mgr.XPlayers.Length; b++)
                                {
                                    if (!isOver(b))
                                    {
                                        if (this.Mgr.XPlayers[b].pStateMain == eStateMain.i640_FishingNow)
                                        {
                                            this.Mgr.XPlayers[b].pHaris += 1;// この人は一歩遅れでエサがかえってくる
                                            // i645_Awase then takes one bait off the hook, which
                                            // cancels the +1 above, and rules on the catch as it
                                            // would for a manual strike.
                                            this.Mgr.XPlayers[b].pStateMain = eStateMain.i645_Awase;
                                        }
                                    }
                                }
                            }
                            break;
                        case iMode.i70AllSaoUp:
                            // Entered from Up_PlayerCheck once every human has reeled up. It shows
                            // each live slot's catch panel and clears readiness before the tally.
                            iNums = 0;
                            for (int d = 0; d < Mgr.XPlayers.Length; d++)
                            {
                                if (!this.isOver(d))
                                {
                                    Mgr.XPlayers[d].iNxtReady = false;
                                    Mgr.XPlayers[d].pStateSub = eStateSub.None;
                                    Mgr.XPlayers[d].VisibleUpBox = true;
                                }
                            }
                            this.Mgr.iNowMode = iMode.i71FishInBiku;
                            // A zero-length countdown that only changes the board label and resets
                            // NokoriSpeed.
                            iNextTimeSet(0, "待機中");
                            break;
                        case iMode.i71FishInBiku:
                            // Every slot, live or not, whose pStateSub is still None moves to
                            // Ready.
                            for (int d = 0; d < Mgr.XPlayers.Length; d++)
                            {
                                if (Mgr.XPlayers[d].pStateSub == eStateSub.None)
                                {
                                    Mgr.XPlayers[d].pStateSub = eStateSub.Ready;
                                }
                            }
                            Mgr.iMusic("");
                            Mgr.iPlay("stageend");
                            // A 1000 pause follows the "stageend" sound before i71NextReady, where
                            // Up_i71NextReady books each catch.
                            iNextTimeSet(1000, "待機中");
                            this.Mgr.iNowMode = iMode.i71Wait1000;
                            break;
                        case iMode.i71Wait1000:
                            if (iNextCheck())
                            {
                                this.Mgr.iNowMode = iMode.i71NextReady;
                            }
                            break;
                        case iMode.i90Ending:
                            break;
                    }
                    // After the mode step, every Update forces ScreenState to Active, updates the
                    // wind, lets Up_PlayerCheck advance group-wide modes, and runs each human's
                    // per-frame step. i70AllSaoUp and i71AllReady were counted before the Up_
                    // steps, so a slot that finishes in this Update is seen by Up_PlayerCheck on
                    // the next one.
                    base.ScreenState = ScreenState.Active;
                    this.Mgr.UpdateWind();
                    this.Up_PlayerCheck();
                    this.Up_PlayersAll();
                    base.Update(gameTime, otherScreenHasFocus, false);
                }
            }
        }
        /// <summary>
        /// Resets every slot's score as the screen unloads.
        /// </summary>
        public override void UnloadContent()
        {
            for (int i = 0; i < Mgr.XPlayers.Length; i++)
            {
                Mgr.XPlayers[i].iInitPlayerScore();
            }
            base.UnloadContent();
        }
        /// <summary>
        /// Plays one stage for each computer angler in Mgr.TPlayers without any animation, then
        /// rebuilds Mgr.wkRank from all anglers and copies each human's rank into PlayerRanking. It
        /// is called from i30StageInit before the stage number advances, so mStageNow is the stage
        /// just played.
        /// </summary>
        private void RankingUpDate()
        {
            for (int i = 0; i < this.Mgr.TPlayers.Count; i++)
            {
                CsGameChoicePlayers player = this.Mgr.TPlayers[i];
                // A computer angler with no bait is out and skips its turn.
                if (player.pBaits <= 0)
                {
                    player.pBaits = 0;
                    player.isGameOver = true;
                }
                else
                {
                    // A random position in the com_Esa digit string sets this turn's hook bait,
                    // capped at the stock. If com_Esa were "123", the result would be 1, 2 or 3,
                    // and a pick of 3 with 2 in stock would use 2. The clamp keeps j inside the
                    // string.
                    int j = this.Mgr.iRnd.Next(0, player.com_Esa.Length);
                    if (j >= player.com_Esa.Length - 1)
                    {
                        j = player.com_Esa.Length - 1;
                    }
                    player.pHaris = int.Parse(player.com_Esa.Substring(j, 1));
                    if (player.pHaris > player.pBaits)
                    {
                        player.pHaris = player.pBaits;
                    }
                    player.pBaits = player.pBaits - player.pHaris;
                    // In each of three rounds, a roll against com_Maki may call MakiAdd(5) while
                    // more than 5 bait remain. Above 85, a second roll in each round can add
                    // again.
                    for (int k = 0; k < 3; k++)
                    {
                        if (this.Mgr.rndKakuPer(player.com_Maki) && player.pBaits > 5)
                        {
                            player.MakiAdd(5);
                        }
                        if (player.com_Maki > 85 && player.pBaits > 5 && this.Mgr.rndKakuPer(player.com_Maki))
                        {
                            player.MakiAdd(5);
                        }
                    }
                    if (this.Mgr.rndBunnoIchi(4))
                    {
                        player.MakiAdd(1);
                    }
                    // Cast power is a com_Nera digit divided by 9: digit 9 gives 1.0 and digit 3
                    // gives about 0.33.
                    int l = this.Mgr.iRnd.Next(0, player.com_Nera.Length);
                    if (l >= player.com_Nera.Length - 1)
                    {
                        l = player.com_Nera.Length - 1;
                    }
                    l = int.Parse(player.com_Nera.Substring(l, 1));
                    player.pPower = (float)l / 9f;
                    string key = "";
                    int iMax = 0;
                    string bestKey = "000";
                    // Each of the com_Luck draws tries iGetRndFish(8), and the loop keeps the
                    // highest-scoring fish that passes GetHitsFish for the stage just played.
                    // Passing noko 0.1 makes GetHitsFish apply its bait and scatter checks.
                    for (int m = 0; m < player.com_Luck; m++)
                    {
                        key = iGetRndFish(8);
                        if (key != "000" && GetHitsFish(player, this.Mgr.mStageNow - 1, key, 0.1f) && this.Mgr.dicFish[key].pScoreKeep > iMax)
                        {
                            iMax = this.Mgr.dicFish[key].pScoreKeep;
                            bestKey = key;
                        }
                    }
                    // The chosen fish can still be lost. A failed com_Awase roll, a second failed
                    // one once pScores exceeds 400, or a passing rndKakuPer(60f) roll once pScores
                    // exceeds 500 each reset bestKey to "000".
                    if (!this.Mgr.rndKakuPer(player.com_Awase))
                    {
                        bestKey = "000";
                    }
                    if (player.pScores > 400 && !this.Mgr.rndKakuPer(player.com_Awase))
                    {
                        bestKey = "000";
                    }
                    if (player.pScores > 500 && this.Mgr.rndKakuPer(60f))
                    {
                        bestKey = "000";
                    }
                    // A computer catch is booked at once: it is logged for this stage, its score
                    // and weight are added in full rather than tallied by Up_ScoreAddCheck, and
                    // bait bonuses are checked and paid straight into stock.
                    if (bestKey != "000")
                    {
                        this.SetPlayerCurFish(ref player, bestKey);
                        player.pGetFish.Add(player.CurFish);
                        player.pFishLog[this.Mgr.mStageNow] = player.CurFish.pNam[CsLanguage.iLanguage];

                        player.CurFish.usName = player.pName;
                        player.pScores += player.CurFish.pScoreKeep;
                        player.pWeight += player.CurFish.pWeightKeep;
                        this.iEbiBonusCheck(ref player);
                        if (player.pBaitsAdd > 0)
                        {
                            player.pBaits += player.pBaitsAdd;
                            player.pBaitsAdd = 0;
                        }
                    }
                    // Part of the hook bait comes back, as a value from iRnd.Next(0, pHaris).
                    player.pBaits += this.Mgr.iRnd.Next(0, player.pHaris);
                }
            }
            // The working ranking is rebuilt from scratch for each stage. Computer anglers enter
            // with player number -1 and White, and humans enter with their slot index and rod
            // color, so only entries with PlayerNum >= 0 map back to XPlayers.
            Mgr.wkRank = new GameSaveData();
            for (int i = 0; i < this.Mgr.TPlayers.Count; i++)
            {
                Mgr.wkRank.iRankAdd(this.Mgr.TPlayers[i], Microsoft.Xna.Framework.Color.White, -1);
            }
            for (int i = 0; i < this.Mgr.XPlayers.Length; i++)
            {
                if (this.isPlayer(i))
                {
                    Mgr.wkRank.iRankAdd(this.Mgr.XPlayers[i], this.Mgr.XPlayers[i].pSaoColor, i);
                }
            }
            foreach (var rank in Mgr.wkRank.Ranking)
            {
                if (rank.PlayerNum >= 0)
                {
                    Mgr.XPlayers[rank.PlayerNum].PlayerRanking = rank.RankNum;
                }
            }
        }
        /// <summary>
        /// Tries up to chance + 1 random keys (9 for chance 8), formatted with three digits so that
        /// 7 becomes "007", and returns the first key found in Mgr.dicFish. "000" doubles as the
        /// no-fish result, which callers test for.
        /// </summary>
        private string iGetRndFish(int chance)
        {
            for (int b = 0; b <= chance; b++)
            {
                string key = Mgr.iRnd.Next(0, 200).ToString("000");
                if (Mgr.dicFish.ContainsKey(key))
                {
                    return key;
                }
            }
            return ("000");
        }
        /// <summary>
        /// Counts the slots that have joined and are not out of bait.
        /// </summary>
        private int GetPlayerCount()
        {
            int jCount = 0;
            for (int i = 0; i < Mgr.XPlayers.Length; i++)
            {
                if (!isOver(i))
                {
                    jCount += 1;
                }
            }
            return jCount;
        }
        private void InitAllPlayer()
        {
            for (int i = 0; i < Mgr.XPlayers.Length; i++)
            {
                Mgr.XPlayers[i].iInitPlayerScore();
            }
        }
        /// <summary>
        /// Handles input for the screen. It sets per-slot press flags that Update reads and clears,
        /// and it also applies a few direct effects: the concrete pattern, shoulder-button scenery,
        /// and pause or close.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            // The triggers cycle the concrete strip through 1 to 4, LT down and RT up with
            // wrap-around, but only during stages 1 and 5. Draw_00PlayerSet reads ConcPtn to pick
            // the "concreteNN" texture.
            if (input.onPress(Buttons.LeftTrigger))
            {
                if (Mgr.mStageNow == 1 || Mgr.mStageNow == 5)
                {
                    Mgr.iPlay("slide");
                    Mgr.gDataVol.ConcPtn = Mgr.gDataVol.ConcPtn - 1;
                    if (Mgr.gDataVol.ConcPtn < 1)
                    {
                        Mgr.gDataVol.ConcPtn = 4;
                    }
                }
            }

            else if (input.onPress(Buttons.RightTrigger))
            {
                if (Mgr.mStageNow == 1 || Mgr.mStageNow == 5)
                {
                    Mgr.iPlay("slide");
                    Mgr.gDataVol.ConcPtn = Mgr.gDataVol.ConcPtn + 1;
                    if (Mgr.gDataVol.ConcPtn > 4)
                    {
                        Mgr.gDataVol.ConcPtn = 1;
                    }
                }
            }

            PlayerIndex playerIndex;

            // A left shoulder press on any pad gives each live slot a short rumble with random
            // strength and may give it MakiAdd(1).
            if (input.onPress(Buttons.LeftShoulder, null, out playerIndex))
            {
                for (int a = 0; a < Mgr.XPlayers.Length; a++)
                {
                    if (!isOver(a))
                    {
                        // 振動させる
                        Mgr.iVibrationSet(a, Mgr.iRnd.Next(30, 80), Mgr.RandomBetween(0.4f, 0.5f), Mgr.RandomBetween(0.4f, 0.5f));
                        if (Mgr.rndBunnoIchi(50))
                        {
                            Mgr.XPlayers[a].MakiAdd(1);
                        }
                    }
                }
            }
            // A right shoulder press spawns one scenery actor while fewer than 100 exist. When
            // rndBunnoIchi(1000) fails, the actor is a colored i07CrabK; otherwise it is an
            // i05YadoR or i06YadoL actor, chosen by a rndKakuPer(50) roll.
            if (input.onPress(Buttons.RightShoulder, null, out playerIndex))
            {
                if (Mgr.lstAct.Count < 100)
                {
                    if (!Mgr.rndBunnoIchi(1000))
                    {
                        // The color rolls run in order, and each success overwrites the one
                        // before, so a passing Gold roll wins over all others and Salmon remains
                        // when every roll fails.
                        Microsoft.Xna.Framework.Color crabColor = Microsoft.Xna.Framework.Color.Salmon;
                        if (Mgr.rndKakuPer(10))
                        {
                            crabColor = Microsoft.Xna.Framework.Color.Pink;
                        }
                        if (Mgr.rndKakuPer(5))
                        {
                            crabColor = Microsoft.Xna.Framework.Color.Green;
                        }
                        if (Mgr.rndKakuPer(5))
                        {
                            crabColor = Microsoft.Xna.Framework.Color.RoyalBlue;
                        }
                        if (Mgr.rndKakuPer(5))
                        {
                            crabColor = Microsoft.Xna.Framework.Color.Silver;
                        }
                        if (Mgr.rndKakuPer(2))
                        {
                            crabColor = Microsoft.Xna.Framework.Color.Gold;
                        }

                        if (Mgr.rndKakuPer(50))
                        {
                            Mgr.lstAct.Add(new ScreenManager.vAction(ScreenManager.vAction.eActType.i07CrabK, new Vector2(0f, 500f), new Vector2(Mgr.iAreaFull.Width, 500f), 2000f + Mgr.RandomBetween(0f, 15000f), Mgr.TTM_Total(), -1, crabColor));
                        }
                        else
                        {
                            Mgr.lstAct.Add(new ScreenManager.vAction(ScreenManager.vAction.eActType.i07CrabK, new Vector2(Mgr.iAreaFull.Width, 500f), new Vector2(-64, 500f), 2000f + Mgr.RandomBetween(0f, 15000f), Mgr.TTM_Total(), -1, crabColor));
                        }
                    }
                    else if (Mgr.rndKakuPer(50))
                    {
                        Mgr.lstAct.Add(new ScreenManager.vAction(ScreenManager.vAction.eActType.i05YadoR, new Vector2(0f, 500f), new Vector2(Mgr.iAreaFull.Width, 500f), 5000f + Mgr.RandomBetween(0f, 25000f), Mgr.TTM_Total(), -1, Microsoft.Xna.Framework.Color.White));
                    }
                    else
                    {
                        Mgr.lstAct.Add(new ScreenManager.vAction(ScreenManager.vAction.eActType.i06YadoL, new Vector2(Mgr.iAreaFull.Width, 500f), new Vector2(-64, 500f), 5000f + Mgr.RandomBetween(0f, 25000f), Mgr.TTM_Total(), -1, Microsoft.Xna.Framework.Color.White));
                    }
                    for (int a = 0; a < Mgr.XPlayers.Length; a++)
                    {
                        if (!isOver(a))
                        {
                            // 撒き餌の追加
                            if (Mgr.rndBunnoIchi(50))
                            {
                                Mgr.XPlayers[a].MakiAdd(1);
                            }
                        }
                    }
                }

            }
            // Enter and Escape set slot 0's Start and Back flags.
            if (input.onPress(Keys.Enter))
            {
                Mgr.XPlayers[0].iPushStart = true;
            }
            if (input.onPress(Keys.Escape))
            {
                Mgr.XPlayers[0].iPushBack = true;
            }
            // A pause press during player select closes the match through blnCloseFlg; at any
            // other time it opens the pause menu through MenuBacking. Menu cancel is checked only
            // when pause was not pressed, and it acts only during player select.
            if (input.IsPauseGame(null, out playerIndex))
            {
                if (Mgr.iNowMode == iMode.i20PlayerSelect)
                {
                    Mgr.iPlay("pib");
                    Mgr.isBtnMenuCancel = true;
                    Mgr.blnCloseFlg = true;
                }
                else
                {
                    Mgr.iPlay("pib");
                    Mgr.MenuBacking(playerIndex);
                }
            }
            else if (input.IsMenuCancel(null, out playerIndex))
            {
                if (Mgr.iNowMode == iMode.i20PlayerSelect)
                {
                    Mgr.iPlay("pib");
                    Mgr.isBtnMenuCancel = true;
                    Mgr.blnCloseFlg = true;
                }
            }
            // Key A also counts as held for the gauge; single presses come from the pad buttons and
            // the player's keys (A, X and B).
            // Only the first matching button in the else chain is taken each frame.
            for (int i = 0; i < Mgr.XPlayers.Length; i++)
            {
                // iPushADown is recomputed on every call, so it is true only while A is held. It
                // drives the held-button effects: the join gauge, faster throws and faster
                // reeling.
                Mgr.XPlayers[i].iPushADown = false;
                if (input.IsDown(Buttons.A, new PlayerIndex?(Mgr.XPlayers[i].pIndex), out playerIndex) || input.IsDown(Mgr.XPlayers[i].pKeyA))
                {
                    Mgr.XPlayers[i].iPushADown = true;
                }
                if (input.onPress(Buttons.A, new PlayerIndex?(Mgr.XPlayers[i].pIndex), out playerIndex))
                {
                    Mgr.XPlayers[i].iPush = true;
                }
                else if (input.onPress(Buttons.Start, new PlayerIndex?(Mgr.XPlayers[i].pIndex), out playerIndex))
                {
                    Mgr.XPlayers[i].iPushStart = true;
                }
                else if (input.onPress(Buttons.Back, new PlayerIndex?(Mgr.XPlayers[i].pIndex), out playerIndex))
                {
                    Mgr.XPlayers[i].iPushBack = true;
                }
                else if (input.onPress(Buttons.X, new PlayerIndex?(Mgr.XPlayers[i].pIndex), out playerIndex))
                {
                    Mgr.XPlayers[i].iPushX = true;
                }
                else if (input.onPress(Buttons.Y, new PlayerIndex?(Mgr.XPlayers[i].pIndex), out playerIndex))
                {
                    // Y rerolls the slot's background through iBgRnd.
                    Mgr.XPlayers[i].iBgRnd(Mgr.iRnd);
                }
                else if (input.onPress(Mgr.XPlayers[i].pKeyA) || input.onPress(Mgr.XPlayers[i].pKeyX) || input.onPress(Mgr.XPlayers[i].pKeyB))
                {
                    // When any of the slot's keys is pressed, all three key flags are set from
                    // their own presses, so pressing A and X together registers both.
                    Mgr.XPlayers[i].iPush = input.onPress(Mgr.XPlayers[i].pKeyA);
                    Mgr.XPlayers[i].iPushX = input.onPress(Mgr.XPlayers[i].pKeyX);
                    Mgr.XPlayers[i].iPushB = input.onPress(Mgr.XPlayers[i].pKeyB);
                }
            }
        }
        /// <summary>
        /// Arms the single shared countdown. It records the current Mgr.TTM_Total as the start and
        /// sec as the length, sets NokoriSpeed to zero and sets the label, replacing any countdown
        /// already running. For example, iNextTimeSet(2000, "") at time 10000 makes iNextCheck true
        /// once time passes 12000.
        /// </summary>
        public void iNextTimeSet(double sec, string strWaitMode)
        {
            iOldTime = Mgr.TTM_Total();
            iOldTimePlus = sec;
            NokoriSpeed = 0;
            iWaitMode = strWaitMode;
        }
        /// <summary>
        /// Returns true once time passes start + length - NokoriSpeed. With NokoriSpeed at 500 in
        /// the example above, that is 11500. The result does not latch, so callers change mode on
        /// the first true.
        /// </summary>
        public bool iNextCheck()
        {
            return Mgr.TTM_Total() > iOldTime + iOldTimePlus - NokoriSpeed;
        }
        /// <summary>
        /// Returns the fraction of the countdown left: 1 at the start, 0 at the deadline, clamped
        /// to 0..1, with NokoriSpeed shortening both the deadline and the span. For example, start
        /// 1000, length 60000, NokoriSpeed 0 and current time 31000 give (61000 - 31000) / 60000 =
        /// 0.5. It feeds the timer bar and, during fishing, the bite test and the bite delay.
        /// </summary>
        public float iNextGetNokori()
        {
            double iDeadline = (iOldTime + iOldTimePlus - NokoriSpeed);
            double iKeika = Mgr.TTM_Total();
            double NokoriRatio = (iDeadline - iKeika) / (iOldTimePlus - NokoriSpeed);
            if (NokoriRatio < 0)
            {
                NokoriRatio = 0;
            }
            if (NokoriRatio > 1)
            {
                NokoriRatio = 1;
            }
            return (float)NokoriRatio;
        }
        /// <summary>
        /// Splits 1152 px, starting at x 64, into iCt equal columns and centers a 240-wide box in
        /// each. Only slots that are not over are placed, unless iCt equals the slot count, in
        /// which case every slot is placed. With 3 players, the columns are 384 wide and the boxes
        /// start at x 136, 520 and 904. pRectDcBox sits at y 85; pRectScBox sits 206 px above the
        /// area's bottom.
        /// </summary>
        private void SetPlayerPosition(int iCt)
        {
            int iWidth = 240;
            int iY = Mgr.iAreaFull.Bottom - 170 - 36;
            int width = 1152 / iCt;
            int iPosX = 64 + width / 2 - iWidth / 2;
            for (int i = 0; i < Mgr.XPlayers.Length; i++)
            {
                if (!isOver(i) || iCt == Mgr.XPlayers.Length)
                {
                    Mgr.XPlayers[i].pRectDcBox = new Rectangle(iPosX, 85, iWidth, 170);
                    Mgr.XPlayers[i].pRectScBox = new Rectangle(iPosX, iY, iWidth, 170);
                    iPosX += width;
                }
            }
        }
        /// <summary>
        /// True for slots that are out of bait or have not joined; most per-slot logic skips these
        /// slots.
        /// </summary>
        public bool isOver(int i)
        {
            return this.Mgr.XPlayers[i].isGameOver || this.Mgr.XPlayers[i].pTypes == ePlayerType.Noplayer;
        }
        /// <summary>
        /// Checks only the type, so a human who is out of bait still counts here. That slot's score
        /// box keeps drawing, dimmed, and it takes part in the working and final rankings.
        /// </summary>
        public bool isPlayer(int i)
        {
            return this.Mgr.XPlayers[i].pTypes == ePlayerType.Human;
        }
        /// <summary>
        /// Draws everything in one SpriteBatch pass: sky and sea, the stage board with its timer
        /// bar, scatter ripples, every slot's tackle and boxes, then the overlays for the current
        /// mode. It skips all drawing while blnCloseFlg is set, matching Update's early exit.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (Mgr.blnCloseFlg)
            {
                return;
            }
            Mgr.GraphicsDevice.Clear(ClearOptions.Target, Microsoft.Xna.Framework.Color.Black, 0, 0);
            SpriteBatch spriteBatch = Mgr.spriteBatch;
            spriteBatch.Begin();
            Mgr.DrawSkySea(spriteBatch);
            Draw_StageBoard(spriteBatch);
            Draw_Hamons();
            Draw_00PlayerSet();
            float iY;
            iY = Mgr.iAreaFull.Top + 120;
            switch (Mgr.iNowMode)
            {
                case iMode.i20PlayerSelect:
                    Mgr.iDrawButtonNavi(this.Mgr.spriteBatch, new Vector2(Mgr.iCenter, iY), new string[]
                    {
                    "A_参加者は同時に押しつづけて下さい",
                    "B_メニューに戻ります"
                    }, new float[]
                    {
                    1f,
                    1f
                    }, 1f, ScreenManager.iNaviViewStyle.Tate);
                    break;
                case iMode.i31StageView:
                    // The caption uses iAlphaStageView, so it fades in during i31StageView.
                    Mgr.iDrawFont3041(new Vector2(Mgr.iCenter, iY + 90), "STAGE " + Mgr.mStageNow.ToString("0"), ScreenManager.iAlignStyle.Center, 1f, -2, Microsoft.Xna.Framework.Color.White, this.iAlphaStageView);
                    if (Mgr.mStageNow == 10)
                    {
                        Mgr.iDrawFont3041(new Vector2(Mgr.iCenter, iY + 90 + (40)), "FINAL STAGE", ScreenManager.iAlignStyle.Center, 1f, -2, Microsoft.Xna.Framework.Color.White, this.iAlphaStageView);
                    }
                    break;
            }
            spriteBatch.End();
            // The pause fade moves from 1 - TransitionAlpha toward 1 as pauseAlpha rises, but only
            // halfway because of the / 2. With TransitionAlpha 1 and pauseAlpha 1, the fade amount
            // is Lerp(0, 1, 0.5) = 0.5.
            if (this.pauseAlpha > 0f)
            {
                Mgr.FadeBackBufferToBlack(MathHelper.Lerp(1f - base.TransitionAlpha, 1f, this.pauseAlpha / 2f));
            }
        }
        /// <summary>
        /// Animates and draws the scatter ripples in Mgr.lstHamonMaki. Time advances once per draw
        /// call, so ripple speed follows the frame rate: an iTimeAdd of 0.05 ends a ripple after 20
        /// draws.
        /// </summary>
        private void Draw_Hamons()
        {
            if (Mgr.lstHamonMaki.Count > 0)
            {
                for (int i = 0; i < Mgr.lstHamonMaki.Count; i++)
                {
                    eHamon hamon = Mgr.lstHamonMaki[i];
                    hamon.iTimeNow += hamon.iTimeAdd;
                    Vector2 nvSca = hamon.iScale;
                    float nAlpha = 1;

                    // Scale grows linearly with time toward iScale, reached at 1.57, while alpha
                    // is 1 - sin(time). Ripples are removed once time reaches 1, so the last frame
                    // drawn is near 64% of full scale with alpha about 0.16.
                    if (hamon.iTimeNow <= 1.57f)
                    {
                        nvSca = Vector2.Lerp(Vector2.Zero, hamon.iScale, hamon.iTimeNow / 1.57f);
                    }
                    if (hamon.iTimeNow > 1.57f)
                    {
                        hamon.iTimeNow = 1.57f;
                    }
                    // ゴール付近でうすくなるスピードをはやめる
                    nAlpha = 1f - (float)(Math.Sin(hamon.iTimeNow));
                    // Width is 200 px per unit of scale and height is a quarter of the width,
                    // matching the 512x128 source. The rectangle is centered 28 px right of iPos
                    // and lifted by 10 plus half its height, so a scale of 2 gives 400x100.
                    float baseSca = 200 * nvSca.X;
                    int vx = (int)(1f * baseSca);
                    int vy = (int)(1f * baseSca / 4f);

                    int iFx = (int)(hamon.iPos.X - vx / 2 + 28);
                    int iFy = (int)(hamon.iPos.Y - (10 + vy / 2));
                    Rectangle desR = new Rectangle(iFx, iFy, vx, vy);
                    Mgr.spriteBatch.Draw(Mgr.iTex["hamon"], desR, new Rectangle(0, 0, 512, 128), Microsoft.Xna.Framework.Color.White * (nAlpha), 0f, new Vector2(0, 0), SpriteEffects.None, 0f);
                    Mgr.lstHamonMaki[i] = hamon;
                }
                // Removal runs backwards so that RemoveAt does not shift entries still to be
                // checked.
                for (int i = Mgr.lstHamonMaki.Count - 1; i >= 0; i--)
                {
                    if (Mgr.lstHamonMaki[i].iTimeNow >= 1)
                    {
                        Mgr.lstHamonMaki.RemoveAt(i);
                    }
                }
            }
        }
        /// <summary>
        /// Counts live slots whose sub-state is SubMode, and returns 0 unless the current mode is
        /// MainMode.
        /// </summary>
        public int iGetCount(iMode MainMode, eStateMain SubMode)
        {
            int r = 0;
            for (int b = 0; b < this.Mgr.XPlayers.Length; b++)
            {
                if (!this.isOver(b))
                {
                    if (this.Mgr.iNowMode == MainMode && Mgr.XPlayers[b].pStateMain == SubMode)
                    {
                        r++;
                    }
                }
            }
            return r;
        }
        /// <summary>
        /// Draws in layers: the live slots' line, float, hook and catch go under the concrete
        /// strip, then the scenery actors, then each human's rod, catch panel, biku, score box and
        /// messages on top.
        /// </summary>
        private void Draw_00PlayerSet()
        {
            for (int b = 0; b < Mgr.XPlayers.Length; b++)
            {
                if (!isOver(b))
                {
                    // 各プレイヤー用上下オフセット
                    int nOy = 0;
                    // While the float is in the water (pNowFishing Ready), no offset applies.
                    // Otherwise the offset for pSaoPattern moves the tackle down with the rod's
                    // bend; pattern 2, for example, moves it 46 px.
                    if (Mgr.XPlayers[b].pNowFishing != eStateSub.Ready)
                    {
                        nOy = (int)(fSaoOffsetY[Mgr.XPlayers[b].pSaoPattern]);
                    }

                    // 糸の描画
                    Draw_Ito_Line(b, nOy);

                    // 浮きの描画
                    Draw_UkiSet(b, nOy);
                    // 針の描画
                    Draw_Hari(b, nOy);
                    // 釣った魚の表示
                    Draw_Fish(b, nOy);
                }
            }
            // ConcPtn 0 is mapped to 1, so the texture key names a pattern that the triggers can
            // reach.
            if (Mgr.gDataVol.ConcPtn == 0)
            {
                Mgr.gDataVol.ConcPtn = 1;
            }
            Mgr.spriteBatch.Draw(Mgr.iTex["concrete" + Mgr.gDataVol.ConcPtn.ToString("00")], new Rectangle(0, 465, 1280, 260), new Rectangle(0, 0, 1280, 260), Microsoft.Xna.Framework.Color.White);
            // アクションの描画
            Mgr.Draw_Actions(Mgr.spriteBatch);


            for (int i = 0; i < Mgr.XPlayers.Length; i++)
            {
                if (isPlayer(i))
                {
                    // 竿の表示
                    View_Sao(i);

                    // 上の情報表示Box
                    View_PBox_UP(i);

                    // ビクの表示
                    View_PBox_Biku(i);
                    // スコアBoxの表示
                    View_PBox_Score(i);

                    // メッセージ描画
                    Draw_Pop(i);

                    // With iViewFishName set, the first name entry of the hooked fish is printed
                    // under the score box.
                    if (Mgr.iViewFishName)
                    {
                        if (Mgr.XPlayers[i].CurFish != null)
                        {
                            Vector2 nv = new Vector2(Mgr.XPlayers[i].pRectScBox.Left, Mgr.XPlayers[i].pRectScBox.Y);
                            Mgr.spriteBatch.DrawString(Mgr.iFont["MSG"], Mgr.XPlayers[i].CurFish.pNam[0], nv + new Vector2(3, 170), Microsoft.Xna.Framework.Color.White);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Runs the per-frame step of each human slot that is not over, or of every human slot
        /// during player select. pNowFishing is reset to None first and the mode's Up_ method sets
        /// it again; the drawing code uses it to tell whether the float is in the water.
        /// </summary>
        private void Up_PlayersAll()
        {
            // 毎フレーム行う処理
            for (int i = 0; i < Mgr.XPlayers.Length; i++)
            {
                if (isPlayer(i))
                {
                    if (!this.isOver(i) || Mgr.iNowMode == iMode.i20PlayerSelect)
                    {
                        // 水中浮き位置
                        Up_UkiPos(i);
                        Mgr.XPlayers[i].pNowFishing = eStateSub.None;

                        switch (Mgr.iNowMode)
                        {
                            case iMode.i41MainEsaSelect:
                                Up_i41_EsaSelect(i);
                                break;

                            case iMode.i42MainEsaMakie:
                                Up_i41_Makiesa(i);
                                break;
                            case iMode.i52MainPower:
                                Up_i52PowerSet(i);
                                break;
                            case iMode.i60Fishing:
                                Up_i60Fishing(i);
                                break;
                            case iMode.i71NextReady:
                                Up_i71NextReady(i);
                                break;

                            case iMode.i72NextPush:
                                Up_i72NextPush(i);
                                break;
                            case iMode.i90Ending:
                                // In i90Ending, a menu cancel closes the match. isBtnMenuCancel is
                                // cleared after each slot's step, so only the first slot processed
                                // in that Update acts on it.
                                if (Mgr.isBtnMenuCancel)
                                {
                                    Mgr.blnCloseFlg = true;
                                    Mgr.iNowMode = iMode.i99Wait;
                                }
                                break;
                        }
                        Mgr.isBtnMenuCancel = false;
                        // After a slot confirms in i72NextPush, its catch's pFade decays by 0.97
                        // per Update and snaps to 0 below 0.1.
                        if (Mgr.XPlayers[i].iNxtReady)
                        {
                            if (Mgr.XPlayers[i].CurFish != null)
                            {
                                Mgr.XPlayers[i].CurFish.pFade *= 0.97f;
                                if (Mgr.XPlayers[i].CurFish.pFade < 0.1f)
                                {
                                    Mgr.XPlayers[i].CurFish.pFade = 0;
                                }
                            }
                        }
                        // Pending score, weight and bait for these slots are tallied on every
                        // frame, whatever the mode.
                        Up_ScoreAddCheck(i);
                    }
                }
            }

        }
        /// <summary>
        /// Advances the modes that wait on everyone. Casting ends when every live slot is in the
        /// water, fishing ends when every human has reeled up, and the tally steps wait for every
        /// human to be ready. iLive counts live slots of any type, while i70AllSaoUp and
        /// i71AllReady count live humans at the start of Update.
        /// </summary>
        private void Up_PlayerCheck()
        {
            int iLive = 0;
            for (int i = 0; i < Mgr.XPlayers.Length; i++)
            {
                if (!isOver(i))
                {
                    iLive++;
                }
            }
            switch (Mgr.iNowMode)
            {
                case iMode.i52MainPower:
                    Mgr.ModeColor = Microsoft.Xna.Framework.Color.LightPink;
                    // For example, with two live slots both in i640_FishingNow, 2 == 2, so fishing
                    // starts with a 60000 countdown and the stage's music.
                    if (iGetCount(iMode.i52MainPower, eStateMain.i640_FishingNow) == iLive)
                    {
                        iNextTimeSet(60000, "釣りタイム");
                        Mgr.iMusic(Mgr.mStage[Mgr.mStageNow].StageBgm);
                        Mgr.iNowMode = iMode.i60Fishing;
                    }
                    break;
                case iMode.i60Fishing:
                    // Needs at least one human. Every slot is then put back to i610_Wait for the
                    // tally.
                    if (Mgr.iPlayerMax > 0 && Mgr.iPlayerMax <= this.i70AllSaoUp)
                    {
                        Mgr.iNowMode = iMode.i70AllSaoUp;
                        for (int i = 0; i < Mgr.XPlayers.Length; i++)
                        {
                            Mgr.XPlayers[i].pStateMain = eStateMain.i610_Wait;

                        }
                    }
                    break;

                case iMode.i71NextReady:
                    // With no humans left, the tally steps pass at once; otherwise every human
                    // must be ready. iNxtReady is cleared so that, in i72NextPush, it records a
                    // fresh A press.
                    if ((Mgr.iPlayerMax > 0 && Mgr.iPlayerMax <= this.i71AllReady) || Mgr.iPlayerMax == 0)
                    {
                        Mgr.iNowMode = iMode.i72NextPush;
                        for (int i = 0; i < Mgr.XPlayers.Length; i++)
                        {
                            Mgr.XPlayers[i].iNxtReady = false;
                        }
                    }
                    break;

                case iMode.i72NextPush:
                    if ((Mgr.iPlayerMax > 0 && Mgr.iPlayerMax <= this.i71AllReady) || Mgr.iPlayerMax == 0)
                    {
                        // After every human has pressed, the match still waits for iAddNow to be
                        // 0, then returns to i30StageInitPre with a 1000 countdown.
                        if (Mgr.iAddNow == 0)
                        {
                            for (int i = 0; i < Mgr.XPlayers.Length; i++)
                            {
                                Mgr.XPlayers[i].iNxtReady = false;
                            }
                            iNextTimeSet(1000, "");
                            Mgr.iNowMode = iMode.i30StageInitPre;
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Rebuilds the float's path points on every frame from the slot's score box. Point 0,
        /// where the float rests and is lifted to, is 450 px above the box center.
        /// </summary>
        private void Up_UkiPos(int i)
        {
            // 移動用
            Mgr.XPlayers[i].pPosUkiPt = new Vector2[]
            {
            new Vector2(105f, -200f),
            new Vector2(105f, 80f)
            };
            Mgr.XPlayers[i].pPosScaPt = new Vector2[]
            {
            new Vector2(1f, 1f),
            new Vector2(1f, 1f)
            };
            Mgr.XPlayers[i].pPosUkiPt[0] = new Vector2(Mgr.XPlayers[i].pRectScBox.Center.X, Mgr.XPlayers[i].pRectScBox.Center.Y - 450);

        }
        /// <summary>
        /// Runs the fishing sub-machine for one slot: waiting for a bite (i640), striking (i645), a
        /// short pause after a miss (i641), reeling toward the box (i650) and lifting out (i660),
        /// ending in i670_SaoUp.
        /// </summary>
        private void Up_i60Fishing(int i)
        {
            if (!Mgr.XPlayers[i].isGameOver)
            {
                switch (Mgr.XPlayers[i].pStateMain)
                {
                    case eStateMain.i640_FishingNow:
                        Mgr.XPlayers[i].pNowFishing = eStateSub.Ready;
                        Mgr.XPlayers[i].sDescD = new string[]
                        {
                        "A_あわせる"
                        };

                        if (Mgr.XPlayers[i].pAction)
                        {
                            Mgr.XPlayers[i].pStateMain = eStateMain.i645_Awase;
                        }
                        else
                        {
                            if (Mgr.XPlayers[i].CurFish == null)
                            {
                                // While no fish is on, each frame draws one candidate id. After
                                // stage 8, a slot with Makie[1] above 20 may be steered to 150,
                                // and a fish that got away earlier (iRepeat) may come back.
                                // Meanwhile the float frame drifts back toward 1.
                                int iFishNo = Mgr.iRnd.Next(0, 180);
                                if (Mgr.XPlayers[i].Makie[1] > 20 && Mgr.mStageNow > 8 && Mgr.rndKakuPer(40f))
                                {
                                    iFishNo = 150;
                                }
                                Mgr.XPlayers[i].iHikiUkiY -= 1;
                                if (Mgr.XPlayers[i].iHikiUkiY < 1)
                                {
                                    Mgr.XPlayers[i].iHikiUkiY = 1;
                                }
                                if (Mgr.XPlayers[i].iRepeat > 0)
                                {
                                    if (Mgr.rndBunnoIchi(3))
                                    {
                                        iFishNo = Mgr.XPlayers[i].iRepeat;
                                    }
                                }
                                Mgr.XPlayers[i].iRepeat = 0;
                                if (Mgr.DebugFish != 0)
                                {
                                    iFishNo = Mgr.DebugFish;
                                }

                                // Ids become three-digit keys, so 7 becomes "007". An id with no
                                // entry in dicFish gives no bite on that frame.
                                string strKey = iFishNo.ToString("000");
                                if (Mgr.dicFish.ContainsKey(strKey))
                                {
                                    // Less time left makes bites likelier in the hit test, with a
                                    // 0.05 floor so the odds never reach certainty.
                                    float iNoko = iNextGetNokori();
                                    if (iNoko < 0.05f)
                                    {
                                        iNoko = 0.05f;
                                    }
                                    bool isHitFish = GetHitsFish(Mgr.XPlayers[i], Mgr.mStageNow, strKey, iNoko);
                                    if (isHitFish)
                                    {
                                        SetPlayerCurFish(ref Mgr.XPlayers[i], strKey);
                                        if (Mgr.XPlayers[i].CurFish != null)
                                        {
                                            // A fish whose pScore exceeds 89 announces itself with
                                            // a strong rumble.
                                            if (Mgr.XPlayers[i].CurFish.pScore > 89)
                                            {
                                                Mgr.iVibrationSet(i, 300f, 0.9f, 0.9f);
                                                if (Mgr.rndBunnoIchi(10))
                                                {
                                                    Mgr.iPlay("fans");
                                                }
                                            }
                                        }
                                        Mgr.XPlayers[i].CurHiki = Mgr.dicHiki[strKey];
                                        Mgr.XPlayers[i].iHikiNow = 0;
                                        // iHikiWait is added to every step of the bite pattern, so
                                        // bites play out more slowly at early stages, as time runs
                                        // out, and for high PlayerRanking numbers. For example,
                                        // stage 4 with iNoko 0.5 gives (14 - 4) * 5 + 0.5 * 5 =
                                        // 52.5.
                                        Mgr.XPlayers[i].iHikiWait = (14 - Mgr.mStageNow) * 5;
                                        Mgr.XPlayers[i].iHikiWait += (1 - (double)iNoko) * 5;
                                        try
                                        {
                                            if (Mgr.XPlayers[i].PlayerRanking > 5)
                                            {
                                                Mgr.XPlayers[i].iHikiWait += (Mgr.XPlayers[i].PlayerRanking / 10);
                                            }
                                            if (Mgr.mStageNow < 3 || Mgr.XPlayers[i].PlayerRanking > 30)
                                            {
                                                Mgr.XPlayers[i].iHikiWait += 5f;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // The first step of the pattern fires after its own
                                        // iNxtTime plus iHikiWait.
                                        Mgr.XPlayers[i].iHikiNxtTime = Mgr.TTM_Total() + Mgr.XPlayers[i].CurHiki.lstHiki [0].iNxtTime + Mgr.XPlayers[i].iHikiWait;
                                    }
                                }

                            }
                            if (Mgr.XPlayers[i].CurHiki != null)
                            {
                                // Each step that falls due moves iHikiNow on. Past the last step,
                                // the fish has gone: its id is kept in iRepeat, the bite is
                                // cleared, and on a rndBunnoIchi(5) roll one hook bait is lost and
                                // MakiAdd receives iRnd.Next(1, 3).
                                if (Mgr.TTM_Total() > Mgr.XPlayers[i].iHikiNxtTime)
                                {
                                    Mgr.XPlayers[i].iHikiNow += 1;
                                    if (Mgr.XPlayers[i].iHikiNow >= Mgr.XPlayers[i].CurHiki.lstHiki.Count)
                                    {
                                        Mgr.XPlayers[i].iRepeat = Mgr.XPlayers[i].CurFish.pId;
                                        Mgr.XPlayers[i].CurHiki = null;
                                        Mgr.XPlayers[i].CurFish = null;
                                        Mgr.XPlayers[i].iHikiUkiY = 0;
                                        Mgr.XPlayers[i].iHikiNxtTime = 0;
                                        if (Mgr.rndBunnoIchi(5))
                                        {
                                            Mgr.XPlayers[i].pHaris -= 1;
                                            if (Mgr.XPlayers[i].pHaris < 0)
                                            {
                                                Mgr.XPlayers[i].pHaris = 0;
                                            }
                                            Mgr.XPlayers[i].MakiAdd(Mgr.iRnd.Next(1, 3));
                                        }
                                    }
                                    else
                                    {
                                        Mgr.XPlayers[i].iHikiNxtTime = Mgr.TTM_Total() + Mgr.XPlayers[i].CurHiki.lstHiki [Mgr.XPlayers[i].iHikiNow].iNxtTime + Mgr.XPlayers[i].iHikiWait;
                                        int iOld = Mgr.XPlayers[i].iHikiUkiY;
                                        // The step's iUkiY becomes the float frame, and i645_Awase
                                        // judges the strike on this value.
                                        Mgr.XPlayers[i].iHikiUkiY = Mgr.XPlayers[i].CurHiki.lstHiki [Mgr.XPlayers[i].iHikiNow].iUkiY;
                                        // はまんを出すか確認
                                        if (Mgr.XPlayers[i].iHikiUkiY < iOld)
                                        {
                                            // A drop of 2 or more frames adds a ripple whose speed
                                            // grows with the drop. A drop from 9 to 5 gives 4 *
                                            // 0.002 = 0.008 per draw, lasting about 125 draws.
                                            float f = iOld - Mgr.XPlayers[i].iHikiUkiY;
                                            if (f >= 2f)
                                            {
                                                iHamonAdd(i, 1, f * 0.002f);
                                            }
                                        }
                                        // Crossing from 13 or below to 14 or above adds a slow
                                        // ripple with speed 0.002.
                                        if (iOld < 14 && Mgr.XPlayers[i].iHikiUkiY > 13)
                                        {
                                            iHamonAdd(i, 1, 0.002f);
                                        }
                                        if (Mgr.XPlayers[i].iHikiUkiY > iOld)
                                        {
                                            // A rise of 2 to 5 frames makes a rumble that is
                                            // stronger for bigger rises. With vDiff = diff / 4, a
                                            // rise of 3 passes 150, 0.45 and 0.075 to
                                            // iVibrationSet; a rise of 2 rumbles only on a
                                            // rndBunnoIchi(3) roll.
                                            int diff = Mgr.XPlayers[i].iHikiUkiY - iOld;
                                            float vDiff = (float)diff / 4;
                                            if (diff > 1)
                                            {
                                                switch (diff)
                                                {
                                                    case 2:
                                                        if (Mgr.rndBunnoIchi(3))
                                                        {
                                                            Mgr.iVibrationSet(i, 60f, 0.4f, 0f);
                                                        }
                                                        break;
                                                    case 3:
                                                        Mgr.iVibrationSet(i, 200f * vDiff, vDiff * 0.6f, vDiff * 0.1f);
                                                        break;
                                                    case 4:
                                                        Mgr.iVibrationSet(i, 200f * vDiff, vDiff * 0.8f, vDiff * 0.2f);
                                                        break;
                                                    case 5:
                                                        Mgr.iVibrationSet(i, 200f * vDiff, vDiff * 1, vDiff * 0.4f);
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }

                        break;

                    case eStateMain.i645_Awase:
                        // A strike spends one hook bait whether or not anything bites.
                        Mgr.XPlayers[i].pHaris -= 1;
                        if (Mgr.XPlayers[i].pHaris < 0)
                        {
                            Mgr.XPlayers[i].pHaris = 0;
                        }
                        Mgr.iPlay("bikubiku_" + Mgr.XPlayers[i].pNum);
                        Mgr.XPlayers[i].pNowFishing = eStateSub.Wait;
                        iHamonAdd(i, 1.5f, 0.02f);
                        Mgr.XPlayers[i].CurHiki = null;
                        bool isHit = false;
                        if (Mgr.XPlayers[i].CurFish != null)
                        {
                            // The rumble grows with the fish's score: pScoreKeep 50 gives v = 0.2
                            // + 0.5 * 0.6 = 0.5 and a length of 250.
                            float v = 0.2f + (float)Mgr.XPlayers[i].CurFish.pScoreKeep / 100 * 0.6f;
                            Mgr.iVibrationSet(i, (int)(500f * (v)), (v), 0f);
                            Mgr.iVibrationSet(i, 50f, 0f, 0f);
                        }
                        if (Mgr.XPlayers[i].CurFish != null)
                        {
                            // Frames 13 to 16 always hook. Frames 12, 11 and 10 get
                            // rndKakuPer(80f), (60f) and (30f) rolls. The later rolls combine with
                            // |=, so they can only add a hit, while iAutoGet forces one.
                            if (Mgr.XPlayers[i].iHikiUkiY >= 13 && Mgr.XPlayers[i].iHikiUkiY <= 16)
                            {
                                isHit = true;
                            }
                            // 追加条件
                            if (Mgr.XPlayers[i].iHikiUkiY == 12)
                            {
                                isHit |= Mgr.rndKakuPer(80f);
                            }
                            if (Mgr.XPlayers[i].iHikiUkiY == 11)
                            {
                                isHit |= Mgr.rndKakuPer(60f);
                            }
                            if (Mgr.XPlayers[i].iHikiUkiY == 10)
                            {
                                isHit |= Mgr.rndKakuPer(30f);
                            }

                            if (Mgr.mStageNow < 3)
                            {
                                // 序盤のステージはちょっと当たり判定を広くしておく
                                if (Mgr.XPlayers[i].iHikiUkiY > 8)
                                {
                                    isHit |= Mgr.rndKakuPer(40f);
                                }
                            }
                            // From stage 3 on, slots with higher PlayerRanking numbers get extra
                            // rolls at lower frames, and after stage 8 ranks above 10 get one
                            // more.
                            if (Mgr.mStageNow > 2)
                            {
                                if (Mgr.XPlayers[i].PlayerRanking > 10 && Mgr.XPlayers[i].iHikiUkiY > 8)
                                {
                                    isHit |= Mgr.rndKakuPer(20f);
                                }
                                if (Mgr.XPlayers[i].PlayerRanking > 20 && Mgr.XPlayers[i].iHikiUkiY > 7)
                                {
                                    isHit |= Mgr.rndKakuPer(30f);
                                }
                                if (Mgr.XPlayers[i].PlayerRanking > 50 && Mgr.XPlayers[i].iHikiUkiY > 6)
                                {
                                    isHit |= Mgr.rndKakuPer(30f);
                                }
                                if (Mgr.XPlayers[i].PlayerRanking > 80)
                                {
                                    isHit |= Mgr.rndKakuPer(20f);
                                }
                                if (Mgr.XPlayers[i].PlayerRanking > 90)
                                {
                                    isHit |= Mgr.rndKakuPer(50f);
                                }
                                if (Mgr.mStageNow > 8 && Mgr.XPlayers[i].PlayerRanking > 10 && Mgr.XPlayers[i].iHikiUkiY > 7)
                                {
                                    isHit |= Mgr.rndKakuPer(60f);
                                }
                            }

                            if (Mgr.XPlayers[i].iAutoGet)
                            {
                                isHit = true;
                            }
                        }

                        // A miss pauses for 200 in i641_Miss and counts toward iAwaseCnt, which
                        // i631_Pocha reset to 0, so the second miss of a cast makes it 2 and the
                        // slot reels in empty. A hit sets iAwaseCnt to 2 directly, so reeling
                        // starts at once.
                        if (!isHit)
                        {
                            Mgr.XPlayers[i].CurFish = null;
                            Mgr.XPlayers[i].pOldTime = Mgr.TTM_Total() + 200;
                            Mgr.XPlayers[i].pStateMain = eStateMain.i641_Miss;
                            Mgr.XPlayers[i].iAwaseCnt++;
                        }
                        else
                        {
                            Mgr.XPlayers[i].iAwaseCnt = 2;
                        }
                        Mgr.XPlayers[i].iHikiUkiY = 7;
                        Mgr.XPlayers[i].iHikiNxtTime = 0;
                        if (Mgr.XPlayers[i].iAwaseCnt > 1)
                        {
                            // Reeling moves the float from where it is to just right of the box
                            // center and brings the scale toward 1, while a looping reel sound
                            // plays.
                            Mgr.XPlayers[i].pScale1 = Mgr.XPlayers[i].pPosSca;
                            Mgr.XPlayers[i].pScale2 = new Vector2(1f, 1f);
                            Mgr.XPlayers[i].pPoint1 = Mgr.XPlayers[i].pPosUki;
                            Mgr.XPlayers[i].pPoint2 = new Vector2(Mgr.XPlayers[i].pRectScBox.Center.X + 4, Mgr.XPlayers[i].pRectScBox.Center.Y);
                            Mgr.XPlayers[i].pThrowCnt = 0f;
                            Mgr.XPlayers[i].pStateMain = eStateMain.i650_Maku;
                            Mgr.iPlayLoop("reelloop_" + Mgr.XPlayers[i].pNum);
                        }
                        break;

                    case eStateMain.i641_Miss:
                        Mgr.XPlayers[i].pNowFishing = eStateSub.Wait;
                        if (Mgr.TTM_Total() > Mgr.XPlayers[i].pOldTime)
                        {
                            Mgr.XPlayers[i].pStateMain = eStateMain.i640_FishingNow;
                        }
                        break;
                    case eStateMain.i650_Maku:
                        Mgr.XPlayers[i].sDescD = new string[]
                        {
                        "_"
                        };
                        // When BlinkTimer100 is 0, a rumble pulses; it is stronger with a fish on
                        // and a passing rndBunnoIchi(30) roll.
                        if (BlinkTimer100 == 0)
                        {
                            if (Mgr.XPlayers[i].CurFish != null && Mgr.rndBunnoIchi(30))
                            {
                                Mgr.iVibrationSet(i, 150, 0.5f, 0.4f);
                                Mgr.iVibrationSet(i, 20, 0, 0);
                            }
                            else
                            {
                                Mgr.iVibrationSet(i, 120, 0.3f, 0.1f);
                                Mgr.iVibrationSet(i, 20, 0, 0);
                            }
                        }

                        Mgr.XPlayers[i].pNowFishing = eStateSub.Wait;
                        // Reeling takes about 100 Updates, or about 34 with A held (0.03 per
                        // Update).
                        Mgr.XPlayers[i].pThrowCnt += .01f;
                        if (Mgr.XPlayers[i].iPushADown)
                        {
                            Mgr.XPlayers[i].pThrowCnt += .02f;
                        }
                        // pHosakiPtn cycles through 0..4 and picks the 49 px rod-tip frame that
                        // View_Sao draws.
                        Mgr.XPlayers[i].pHosakiPtn++;
                        if (Mgr.XPlayers[i].pHosakiPtn > 4)
                        {
                            Mgr.XPlayers[i].pHosakiPtn = 0;
                        }
                        // At the box, the lift-out starts from the current point and scale toward
                        // the resting point pPosUkiPt[0] and scale pPosScaPt[0].
                        if (Mgr.XPlayers[i].pThrowCnt > 1f)
                        {
                            Mgr.XPlayers[i].pThrowCnt = 1;

                            Mgr.XPlayers[i].pStateMain = eStateMain.i660_Up;
                            Mgr.XPlayers[i].pOldTime = Mgr.TTM_Total() + 500;
                            Mgr.XPlayers[i].pScale1 = Mgr.XPlayers[i].pPosSca;
                            Mgr.XPlayers[i].pScale2 = Mgr.XPlayers[i].pPosScaPt[0];
                            Mgr.XPlayers[i].pPoint1 = Mgr.XPlayers[i].pPosUki;
                            Mgr.XPlayers[i].pPoint2 = Mgr.XPlayers[i].pPosUkiPt[0];
                            Mgr.XPlayers[i].pThrowCnt = 0f;
                        }
                        Mgr.XPlayers[i].pPosUki = Vector2.Lerp(Mgr.XPlayers[i].pPoint1, Mgr.XPlayers[i].pPoint2, Mgr.XPlayers[i].pThrowCnt);
                        Mgr.XPlayers[i].pPosSca = Vector2.Lerp(Mgr.XPlayers[i].pScale1, Mgr.XPlayers[i].pScale2, Mgr.XPlayers[i].pThrowCnt);
                        break;
                    case eStateMain.i660_Up:
                        Mgr.XPlayers[i].pNowFishing = eStateSub.None;
                        // Lift speed per Update falls with the catch: 0.06 with no fish, 0.05 with
                        // a fish, then less at each Param["グラム"] threshold of 50, 100, 500, 1000,
                        // 4000 and 8000. A value of 2000 gives 0.06 - 0.01 - 0.01 - 0.01 - 0.005 -
                        // 0.005 = 0.02, or 50 Updates. The smallest speed these steps reach is
                        // 0.01.
                        float sp = 0.06f;
                        Mgr.XPlayers[i].pSaoPattern = 0;
                        if (Mgr.XPlayers[i].CurFish != null)
                        {
                            sp -= 0.01f;
                            if (Mgr.XPlayers[i].CurFish.Param["グラム"].f > 50)
                            {
                                sp -= 0.01f;
                            }
                            if (Mgr.XPlayers[i].CurFish.Param["グラム"].f > 100)
                            {
                                sp -= 0.01f;
                            }
                            if (Mgr.XPlayers[i].CurFish.Param["グラム"].f > 500)
                            {
                                sp -= 0.005f;
                            }
                            if (Mgr.XPlayers[i].CurFish.Param["グラム"].f > 1000)
                            {
                                sp -= 0.005f;
                            }
                            if (Mgr.XPlayers[i].CurFish.Param["グラム"].f > 4000)
                            {
                                sp -= 0.005f;
                            }
                            if (Mgr.XPlayers[i].CurFish.Param["グラム"].f > 8000)
                            {
                                sp -= 0.005f;
                            }
                            if (sp < 0.002f)
                            {
                                sp = 0.002f;
                            }
                            // SetSaonoSinari reads pThrowCnt before this frame's step to pick the
                            // rod bend.
                            SetSaonoSinari(i);
                        }
                        Mgr.XPlayers[i].pThrowCnt += sp;

                        // Reaching the top ends the slot's stage; Up_PlayerCheck waits until every
                        // human gets here.
                        if (Mgr.XPlayers[i].pThrowCnt >= 1f)
                        {
                            Mgr.XPlayers[i].sDescD = new string[]
                            {
                            "_おまちください"
                            };
                            Mgr.XPlayers[i].pThrowCnt = 1;
                            Mgr.XPlayers[i].pStateMain = eStateMain.i670_SaoUp;
                            Mgr.iStop("reelloop_" + Mgr.XPlayers[i].pNum);
                        }
                        Mgr.XPlayers[i].pPosUki = Vector2.Lerp(Mgr.XPlayers[i].pPoint1, Mgr.XPlayers[i].pPoint2, Mgr.XPlayers[i].pThrowCnt);
                        Mgr.XPlayers[i].pPosSca = Vector2.Lerp(Mgr.XPlayers[i].pScale1, Mgr.XPlayers[i].pScale2, Mgr.XPlayers[i].pThrowCnt);
                        break;
                    case eStateMain.i670_SaoUp:
                        Mgr.XPlayers[i].pNowFishing = eStateSub.None;
                        break;
                }
            }
        }
        /// <summary>
        /// Every 50 time units, moves pending amounts into the totals in chunks sized by what
        /// remains, and counts the catch display down by the same amount. pScoresAdd 125 moves 100,
        /// then 10 and 10, then 1 five times. pWeightAdd 1200 moves 500 and 500, then 100 and 100.
        /// </summary>
        private void Up_ScoreAddCheck(int i)
        {
            if (Mgr.TTM_Total() > Mgr.XPlayers[i].pAddWait)
            {
                if (Mgr.XPlayers[i].pScoresAdd > 0)
                {
                    int iPtx = 1;
                    if (Mgr.XPlayers[i].pScoresAdd > 10)
                    {
                        iPtx = 10;
                    }
                    if (Mgr.XPlayers[i].pScoresAdd > 100)
                    {
                        iPtx = 100;
                    }

                    Mgr.XPlayers[i].pScores += iPtx;
                    Mgr.XPlayers[i].pScoresAdd -= iPtx;
                    if (Mgr.XPlayers[i].CurFish != null)
                    {
                        Mgr.XPlayers[i].CurFish.pScore -= iPtx;
                    }
                }
                if (Mgr.XPlayers[i].pWeightAdd > 0)
                {
                    int iPtx = 1;
                    if (Mgr.XPlayers[i].pWeightAdd > 10)
                    {
                        iPtx = 10;
                    }
                    if (Mgr.XPlayers[i].pWeightAdd > 100)
                    {
                        iPtx = 100;
                    }
                    if (Mgr.XPlayers[i].pWeightAdd > 500)
                    {
                        iPtx = 500;
                    }
                    Mgr.XPlayers[i].pWeight += iPtx;
                    Mgr.XPlayers[i].pWeightAdd -= iPtx;
                    if (Mgr.XPlayers[i].CurFish != null)
                    {
                        Mgr.XPlayers[i].CurFish.pWeight -= iPtx;

                    }
                }

                // Bait bonuses are checked against the running totals on each tick, and bonus bait
                // arrives one unit per tick.
                iEbiBonusCheck(ref Mgr.XPlayers[i]);
                if (Mgr.XPlayers[i].pBaitsAdd > 0)
                {
                    int addpt = 1;
                    Mgr.XPlayers[i].pBaits += addpt; //ebi 
                    Mgr.XPlayers[i].pBaitsAdd -= addpt; //ebi
                }
                Mgr.XPlayers[i].pAddWait = Mgr.TTM_Total() + 50;

            }
        }
        // 通常浮きの描画と釣るとき用の描画
        private void Draw_UkiSet(int i, int plsY)
        {
            if (isOver(i))
            {
                return;
            }
            // With pNowFishing None, the float is drawn at its resting column. Otherwise ripples
            // and the float are drawn at the float's moving position.
            if (Mgr.XPlayers[i].pNowFishing == eStateSub.None)
            {
                Draw_Uki_Normal(i, plsY);
            }
            else
            {
                Draw_Hamon(i);
                Draw_Uki_NowFish(i, plsY);

            }
        }
        /// <summary>
        /// An A press confirms the slot for the next stage and starts hiding its catch panel, biku
        /// and fish.
        /// </summary>
        private void Up_i72NextPush(int i)
        {
            if (Mgr.XPlayers[i].pAction)
            {
                SE_Pi(i);
                Mgr.XPlayers[i].iNxtReady = true;
                Mgr.XPlayers[i].VisibleUpBox = false;
                Mgr.XPlayers[i].iOpenBiku = false;
                Mgr.XPlayers[i].CurFishFadeOut = true;
                Mgr.XPlayers[i].sDescD = new string[]
                {
                "_準備中です"
                };

            }
        }
        /// <summary>
        /// Books the slot's catch once per tally, guarded by iNxtReady, which i70AllSaoUp cleared.
        /// The fish is stamped with the angler's name and the local date, added to pGetFish and the
        /// gyotaku store, and its score and weight are queued for Up_ScoreAddCheck.
        /// </summary>
        private void Up_i71NextReady(int i)
        {
            if (!Mgr.XPlayers[i].iNxtReady)
            {

                Mgr.XPlayers[i].iNxtReady = true;
                Mgr.XPlayers[i].iPush = false;
                Mgr.XPlayers[i].sDescD = new string[]
                {
                "_"
                };
                Mgr.XPlayers[i].iOpenBiku = true;
                if (Mgr.XPlayers[i].CurFish != null)
                {
                    Mgr.XPlayers[i].CurFish.usName = Mgr.XPlayers[i].pName;
                    DateTime dt = DateTime.Now;
                    Mgr.XPlayers[i].CurFish.usDate = dt.ToShortDateString() + " " + dt.ToShortTimeString();

                    Mgr.XPlayers[i].pGetFish.Add(Mgr.XPlayers[i].CurFish);
                    Mgr.XPlayers[i].pGyotaCnt = Mgr.gData.GyotakuAdd(Mgr.XPlayers[i].CurFish);
                    Mgr.XPlayers[i].pScoresAdd = Mgr.XPlayers[i].CurFish.pScoreKeep;
                    Mgr.XPlayers[i].pWeightAdd = Mgr.XPlayers[i].CurFish.pWeightKeep;
                    Mgr.XPlayers[i].pFishLog[Mgr.mStageNow] = Mgr.XPlayers[i].CurFish.pNam[CsLanguage.iLanguage];

                }
            }
            Mgr.XPlayers[i].sDescD = new string[]
            {
            "A_押して下さい"
            };
        }
        /// <summary>
        /// Runs the casting sub-machine: i620 arms the gauge, i621 runs it until an A press or the
        /// end of the cast countdown, i630 flies the float, and i631 lands it in i640_FishingNow.
        /// </summary>
        private void Up_i52PowerSet(int i)
        {
            switch (Mgr.XPlayers[i].pStateMain)
            {
                case eStateMain.i620_PowInit:
                    Mgr.XPlayers[i].pStateMain = eStateMain.i621_Pow;
                    break;
                case eStateMain.i621_Pow:
                    // The gauge value sets the cast: the landing point is 330 * pPower above y
                    // 520, and the end scale is 1.5 - 0.7 * pPower, starting from scale 4 at the
                    // box center. pPower 0.5 lands at y 355 with scale 1.15. A cast forced by the
                    // countdown uses whatever the gauge shows at that moment.
                    if (Mgr.XPlayers[i].pAction || iNextCheck())
                    {
                        float fDistance = 330f * Mgr.XPlayers[i].pPower;
                        float fScale = 1.5f - Mgr.XPlayers[i].pPower * 0.7f;
                        Mgr.XPlayers[i].pThrowCnt = 0f;
                        Mgr.XPlayers[i].pScale1 = new Vector2(4f, 4f);
                        Mgr.XPlayers[i].pScale2 = new Vector2(fScale, fScale);
                        Mgr.XPlayers[i].pPoint1 = new Vector2(Mgr.XPlayers[i].pRectScBox.Center.X, Mgr.XPlayers[i].pRectScBox.Center.Y);
                        Mgr.XPlayers[i].pPoint2 = new Vector2(Mgr.XPlayers[i].pRectScBox.Center.X + 4, 520f - fDistance);
                        Mgr.XPlayers[i].pStateMain = eStateMain.i630_Throw;
                        Mgr.iStop("power_" + Mgr.XPlayers[i].pNum);
                        Mgr.iPlay("swing_" + Mgr.XPlayers[i].pNum);
                        Mgr.iPlay("throw_" + Mgr.XPlayers[i].pNum);
                        Mgr.XPlayers[i].pStateMain = eStateMain.i630_Throw;
                    }
                    else
                    {
                        // The gauge climbs by 0.03 per Update and wraps past 1 by subtracting 1,
                        // playing a sound at each wrap; a full sweep from 0 takes about 34
                        // Updates.
                        Mgr.XPlayers[i].pPower += Mgr.XPlayers[i].pPowerAdd;
                        if (Mgr.XPlayers[i].pPower > 1f)
                        {
                            Mgr.XPlayers[i].pPower -= 1f;
                            Mgr.iPlay("power_" + Mgr.XPlayers[i].pNum);
                        }
                    }
                    break;
                case eStateMain.i630_Throw:
                    Up_i630_Throw(i);
                    break;
                case eStateMain.i631_Pocha:
                    Up_i631_Pocha(i);
                    break;
                case eStateMain.i640_FishingNow:
                    Mgr.XPlayers[i].pNowFishing = eStateSub.Wait;
                    break;
            }

        }
        /// <summary>
        /// A scatter costs 5 bait and needs more than 4 in stock and a 200 cooldown since the last
        /// one. It raises every Makie entry by 5 plus iRnd.Next(0, 4), and sends ten growing
        /// ripples down the slot's column at y 130, 175, up to 535.
        /// </summary>
        private void Up_i41_Makiesa(int i)
        {
            if (Mgr.XPlayers[i].pAction)
            {
                SE_Pi(i);
                if (Mgr.XPlayers[i].pBaits > 4 && Mgr.TTM_Total() > Mgr.XPlayers[i].pOldTime)
                {
                    Mgr.XPlayers[i].pBaits -= 5;
                    Mgr.XPlayers[i].pOldTime = Mgr.TTM_Total() + 200;
                    for (int c = 0; c < Mgr.XPlayers[i].Makie.Length; c++)
                    {
                        Mgr.XPlayers[i].Makie[c] += 5 + Mgr.iRnd.Next(0, 4);
                    }
                    // 撒き餌の波紋
                    for (int d = 0; d <= 9; d++)
                    {
                        Mgr.iHamonAddMaki(0.5f + d * 0.2f, 0.05f, new Vector2(Mgr.XPlayers[i].pRectDcBox.Center.X, 130 + 45 * d));
                    }
                    Mgr.iPlay("bocha_" + Mgr.XPlayers[i].pNum);
                }
            }
        }
        /// <summary>
        /// Each A press steps the choice 1, 2 and so on, wrapping to 1 past 5 or past the stock,
        /// and copies it to pHaris for the hook drawing. With 3 in stock, the choice goes 1, 2, 3,
        /// 1.
        /// </summary>
        private void Up_i41_EsaSelect(int i)
        {
            if (Mgr.XPlayers[i].pEsaSelect <= 0)
            {
                Mgr.XPlayers[i].pEsaSelect = 1;
            }
            if (Mgr.XPlayers[i].pAction)
            {
                SE_Pi(i);
                Mgr.XPlayers[i].pEsaSelect++;
                if (Mgr.XPlayers[i].pEsaSelect > Mgr.XPlayers[i].pBaits || Mgr.XPlayers[i].pEsaSelect > 5)
                {
                    Mgr.XPlayers[i].pEsaSelect = 1;
                }
                Mgr.XPlayers[i].pHaris = Mgr.XPlayers[i].pEsaSelect;
            }
        }
        /// <summary>
        /// Slot 0 plays "pi_1", slot 1 plays "pi_2", and so on.
        /// </summary>
        private void SE_Pi(int i)
        {
            Mgr.iPlay("pi_" + (i + 1).ToString("0"));
        }
        /// <summary>
        /// Runs on the Update after the float lands. It swaps the flight sound for the splash,
        /// resets the strike count for this cast, and enters i640_FishingNow with a ripple.
        /// </summary>
        private void Up_i631_Pocha(int i)
        {
            Mgr.XPlayers[i].pNowFishing = eStateSub.Wait;
            Mgr.iStop("throw_" + Mgr.XPlayers[i].pNum);
            Mgr.iPlay("pocha_" + Mgr.XPlayers[i].pNum);
            Mgr.XPlayers[i].iAwaseCnt = 0;
            Mgr.XPlayers[i].pStateMain = eStateMain.i640_FishingNow;
            iHamonAdd(i, 1.5f, 0.02f);
        }
        /// <summary>
        /// The flight takes about 50 Updates at 0.02 per Update, or about 15 with A held (0.07).
        /// Position and scale move from the box toward the landing point, with the scale shrinking
        /// from 4.
        /// </summary>
        private void Up_i630_Throw(int i)
        {
            Mgr.XPlayers[i].pNowFishing = eStateSub.Wait;
            Mgr.XPlayers[i].pThrowCnt += 0.02f;
            Mgr.XPlayers[i].sDescD = new string[]
            {
            "_"
            };
            if (Mgr.XPlayers[i].iPushADown)
            {
                Mgr.XPlayers[i].pThrowCnt += 0.05f;
            }
            Mgr.XPlayers[i].pPosUki = Vector2.Lerp(Mgr.XPlayers[i].pPoint1, Mgr.XPlayers[i].pPoint2, Mgr.XPlayers[i].pThrowCnt);
            Mgr.XPlayers[i].pPosSca = Vector2.Lerp(Mgr.XPlayers[i].pScale1, Mgr.XPlayers[i].pScale2, Mgr.XPlayers[i].pThrowCnt);
            if (Mgr.XPlayers[i].pThrowCnt > 1f)
            {
                Mgr.XPlayers[i].pThrowCnt = 1f;
                Mgr.XPlayers[i].pStateMain = eStateMain.i631_Pocha;
                Mgr.XPlayers[i].pOldTime = Mgr.TTM_Total() + 500;
            }
        }
        /// <summary>
        /// Draws a 1 px line at 40% opacity from x = box left + 114 and y = box top - 415 down to
        /// 100 px below the float, only while the float is not in the water.
        /// </summary>
        private void Draw_Ito_Line(int i, int plsY)
        {
            if (Mgr.XPlayers[i].pNowFishing == eStateSub.None)
            {
                Vector2 v = new Vector2(Mgr.XPlayers[i].pRectScBox.Left, Mgr.XPlayers[i].pRectScBox.Y);
                int sx = (int)v.X + 82 + 32;
                int sy = (int)v.Y + -415;
                Rectangle ItoRect = new Rectangle(sx, sy + plsY, 1, (int)Mgr.XPlayers[i].pPosUki.Y + 100 - sy);
                Mgr.spriteBatch.Draw(Mgr.iTex["ito"], ItoRect, Microsoft.Xna.Framework.Color.White * 0.4f);
            }
        }
        /// <summary>
        /// The float's 56x110 size is scaled by pPosSca.X and centered on the itox column. The
        /// source row is picked by the stage's Denki value, and column 0 is the resting frame.
        /// </summary>
        private void Draw_Uki_Normal(int i, int plsY)
        {
            int uX = (int)(Mgr.XPlayers[i].pPosSca.X * 56);
            int uY = (int)(Mgr.XPlayers[i].pPosSca.X * 110);
            Rectangle ukiRect = new Rectangle(Mgr.XPlayers[i].pRectScBox.Left + itox - uX / 2, (int)Mgr.XPlayers[i].pPosUki.Y + plsY, uX, uY);
            Mgr.spriteBatch.Draw(Mgr.iTex["ukis"], ukiRect, new Rectangle(0, Mgr.mStage[Mgr.mStageNow].Denki * 120, 56, 120), Microsoft.Xna.Framework.Color.White);
        }
        /// <summary>
        /// In the water, the float is drawn at pPosUki, raised by 47 px per unit of scale. Its
        /// column is the bite frame iHikiUkiY, at least 1; during the throw, frame 0 is used and
        /// flipped vertically.
        /// </summary>
        private void Draw_Uki_NowFish(int i, int plsY)
        {
            int uX = (int)(Mgr.XPlayers[i].pPosSca.X * 56);
            int uY = (int)(Mgr.XPlayers[i].pPosSca.X * 110);
            int addY = (int)(Mgr.XPlayers[i].pPosSca.X * 47);

            Rectangle ukiRect = new Rectangle((int)Mgr.XPlayers[i].pPosUki.X, (int)Mgr.XPlayers[i].pPosUki.Y - addY + plsY, uX, uY);
            int iUkiFrame = Mgr.XPlayers[i].iHikiUkiY;
            if (iUkiFrame < 1)
            {
                iUkiFrame = 1;
            }
            if (Mgr.XPlayers[i].pStateMain == eStateMain.i630_Throw)
            {
                iUkiFrame = 0;
                Mgr.spriteBatch.Draw(Mgr.iTex["ukis"], ukiRect, new Rectangle(56 * iUkiFrame, Mgr.mStage[Mgr.mStageNow].Denki * 120, 56, 120), Microsoft.Xna.Framework.Color.White, 0f, new Vector2(0f, 0f), SpriteEffects.FlipVertically, 0f);
            }
            else
            {
                Mgr.spriteBatch.Draw(Mgr.iTex["ukis"], ukiRect, new Rectangle(56 * iUkiFrame, Mgr.mStage[Mgr.mStageNow].Denki * 120, 56, 120), Microsoft.Xna.Framework.Color.White);
            }
        }
        /// <summary>
        /// Uses the same ripple animation as Draw_Hamons, but anchors each ripple at the float and
        /// applies the float's scale twice, once in baseSca and again in vx. A fully grown ripple
        /// of volume 1.5 with pPosSca.X 1.15 gives baseSca 345 and a width of about 396.
        /// </summary>
        private void Draw_Hamon(int i)
        {
            if (Mgr.XPlayers[i].lstHamon.Count > 0)
            {
                for (int c = 0; c < Mgr.XPlayers[i].lstHamon.Count; c++)
                {
                    eHamon hamon = Mgr.XPlayers[i].lstHamon[c];
                    hamon.iTimeNow += hamon.iTimeAdd;
                    Vector2 nvSca = hamon.iScale;

                    if (hamon.iTimeNow <= 1.57f)
                    {
                        nvSca = Vector2.Lerp(Vector2.Zero, hamon.iScale, hamon.iTimeNow / 1.57f);
                    }
                    if (hamon.iTimeNow > 1.57f)
                    {
                        hamon.iTimeNow = 1.57f;
                    }
                    // ゴール付近でうすくなるスピードをはやめる
                    float nAlpha = 1f - (float)(Math.Sin(hamon.iTimeNow));
                    float baseSca = 200 * nvSca.X * Mgr.XPlayers[i].pPosSca.X;
                    int vx = (int)(Mgr.XPlayers[i].pPosSca.X * baseSca);
                    int vy = (int)(Mgr.XPlayers[i].pPosSca.X * baseSca / 4f);
                    int iFx = (int)(Mgr.XPlayers[i].pPosUki.X - vx / 2 + (int)(28 * Mgr.XPlayers[i].pPosSca.X));
                    int iFy = (int)(Mgr.XPlayers[i].pPosUki.Y - (int)(Mgr.XPlayers[i].pPosSca.X * 5 + vy / 2));
                    Rectangle desR = new Rectangle(iFx, iFy, vx, vy);
                    Mgr.spriteBatch.Draw(Mgr.iTex["hamon"], desR, new Rectangle(0, 0, 512, 128), Microsoft.Xna.Framework.Color.White * (nAlpha), 0f, new Vector2(0, 0), SpriteEffects.None, 0f);
                    Mgr.XPlayers[i].lstHamon[c] = hamon;
                }
                for (int c = Mgr.XPlayers[i].lstHamon.Count - 1; c >= 0; c--)
                {
                    if (Mgr.XPlayers[i].lstHamon[c].iTimeNow >= 1)
                    {
                        Mgr.XPlayers[i].lstHamon.RemoveAt(c);
                    }
                }
            }
        }
        private void Draw_Pop(int i)
        {
            if (isOver(i))
            {
                return;
            }
            if (Mgr.iNowMode == iMode.i41MainEsaSelect)
            {
                Mgr.iDrawMsg(i, "餌を選択", 1f);
            }
            if (Mgr.iNowMode == iMode.i42MainEsaMakie)
            {
                Mgr.iDrawMsg(i, "撒餌タイム", 1f);
            }
            if (Mgr.iNowMode == iMode.i52MainPower)
            {
                if (Mgr.XPlayers[i].pStateMain == eStateMain.i621_Pow)
                {
                    Mgr.iDrawMsg(i, "投げよう", 1f);
                }
            }

        }
        /// <summary>
        /// The caught fish hangs 130 px below the float once it is out of the water. Alpha resets
        /// to 1 on each draw until CurFishFadeOut is set, then fades by 0.98 per draw; the texture
        /// is looked up by pKey in Mgr.iTexFish.
        /// </summary>
        private void Draw_Fish(int i, int plsY)
        {
            if (Mgr.XPlayers[i].pNowFishing == eStateSub.None && Mgr.XPlayers[i].CurFish != null)
            {
                if (Mgr.XPlayers[i].CurFishFadeOut)
                {
                    Mgr.XPlayers[i].CurFishAlpha *= 0.98f;
                }
                else
                {
                    Mgr.XPlayers[i].CurFishAlpha = 1f;
                }
                float fAlpha = Mgr.XPlayers[i].CurFishAlpha;
                string strKey = Mgr.XPlayers[i].CurFish.pKey;
                Rectangle rct = new Rectangle((int)Mgr.XPlayers[i].pPosUki.X - (Mgr.iTexFish[strKey].Width / 2), (int)Mgr.XPlayers[i].pPosUki.Y + plsY + 130, Mgr.iTexFish[strKey].Width, Mgr.iTexFish[strKey].Height);
                Mgr.spriteBatch.Draw(Mgr.iTexFish[Mgr.XPlayers[i].CurFish.pKey], rct, Microsoft.Xna.Framework.Color.White * fAlpha);
            }
        }
        /// <summary>
        /// The hook frame shows the bait on the hook: frame pHaris at a 53 px stride. During
        /// i30StageInitPre it shows frame 0, because that bait goes back to stock in the setup that
        /// follows.
        /// </summary>
        private void Draw_Hari(int i, int plsY)
        {
            if (Mgr.XPlayers[i].pNowFishing == eStateSub.None)
            {
                Rectangle r = new Rectangle(Mgr.XPlayers[i].pRectScBox.Left + itox - 26 + 2, (int)Mgr.XPlayers[i].pPosUki.Y + plsY + 100, 52, 90);
                if (Mgr.iNowMode == iMode.i30StageInitPre)
                {
                    Mgr.spriteBatch.Draw(Mgr.iTex["hari"], r, new Rectangle(0, 0, 52, 90), Microsoft.Xna.Framework.Color.White);
                }
                else
                {
                    Mgr.spriteBatch.Draw(Mgr.iTex["hari"], r, new Rectangle(Mgr.XPlayers[i].pHaris * 53, 0, 52, 90), Microsoft.Xna.Framework.Color.White);
                }
            }
        }

        public void iEventAction()
        {
        }

        // 条件を満たしたらエビボーナスを加算する
        private void iEbiBonusCheck(ref CsGameChoicePlayers cPlay)
        {
            // Each bonus that carries bait is paid once and then marked with iUsed. Its kind is
            // the first positive minimum in the order weight, score, fish count, so iWeightMin
            // 5000 pays once pWeight reaches 5000 whatever its score minimum is. Paid bait goes to
            // pBaitsAdd and lights the bonus message.
            foreach (stBaitBonus bonus in cPlay.BaitBonus)
            {
                if (bonus.iBait != 0 && !bonus.iUsed)
                {
                    if (bonus.iWeightMin > 0)
                    {
                        if (cPlay.pWeight >= bonus.iWeightMin)
                        {
                            bonus.iUsed = true;
                            cPlay.pBaitsAdd += bonus.iBait;
                            cPlay.pBaitsAddAlpha = 1f;
                        }
                    }
                    else if (bonus.iScoreMin > 0)
                    {
                        if (cPlay.pScores >= bonus.iScoreMin)
                        {
                            bonus.iUsed = true;
                            cPlay.pBaitsAdd += bonus.iBait;
                            cPlay.pBaitsAddAlpha = 1f;
                        }
                    }
                    else if (bonus.iKzMin > 0)
                    {
                        if (cPlay.pGetFish.Count >= bonus.iKzMin)
                        {
                            bonus.iUsed = true;
                            cPlay.pBaitsAdd += bonus.iBait;
                            cPlay.pBaitsAddAlpha = 1f;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Hands out a copy of the fish from the table, so each catch keeps its own per-catch
        /// fields. Weight is scaled by a random 0.7 to 1.0.
        /// </summary>
        private void SetPlayerCurFish(ref CsGameChoicePlayers cPlay, string strKey)
        {
            cPlay.CurFish = Mgr.dicFish[strKey].Clone();
            cPlay.CurFish.iFeet = cPlay.GetFeet();
            cPlay.CurFish.pFade = 1f;
            cPlay.CurFish.pScale = 1f - Mgr.RandomBetween(0f, 0.3f);
            // pScore and pWeight count down while Up_ScoreAddCheck tallies, and the Keep copies
            // hold the catch's values. A Param["グラム"] value of 1000 with pScale 0.8 gives pWeight
            // 800.
            cPlay.CurFish.pScore = cPlay.CurFish.Param["得点"].i;
            cPlay.CurFish.pScoreKeep = cPlay.CurFish.Param["得点"].i;
            cPlay.CurFish.pWeight = (int)(cPlay.CurFish.Param["グラム"].f * cPlay.CurFish.pScale);
            cPlay.CurFish.pWeightKeep = cPlay.CurFish.pWeight;
        }
        /// <summary>
        /// Builds a catch in the same way as SetPlayerCurFish, except that iFeet is 0 and the
        /// weight is not scaled by pScale.
        /// </summary>
        private CsFish GetCurFish(string strKey)
        {
            CsFish fish = Mgr.dicFish[strKey].Clone();
            fish.iFeet = 0;
            fish.pFade = 1f;
            fish.pScale = 1f - Mgr.RandomBetween(0f, 0.3f);
            fish.pScore = fish.Param["得点"].i;
            fish.pScoreKeep = fish.Param["得点"].i;
            fish.pWeight = (int)(fish.Param["グラム"].f);
            fish.pWeightKeep = fish.pWeight;
            return fish;
        }
        /// <summary>
        /// Decides whether fish strKey bites. bunbo is the fish's Param["選択確率"] halved, minus 100
        /// per scatter unit and 50 per stage below 30, times noko; it is divided by 500 at early
        /// stages with little scatter and held at 2 or more. For example, 4000 with scatter 2,
        /// stage 5 and noko 1 gives iMinus 200 + 1250 = 1450 and bunbo 2000 - 1450 = 550. iStage is
        /// used only for the sky check; the other terms use Mgr.mStageNow.
        /// </summary>
        private bool GetHitsFish(CsGameChoicePlayers cPlay, int iStage, string strKey, float noko)
        {
            bool isHit = true;
            int maki = cPlay.GetMaki();
            int iMinus = maki * 100 + (30 - Mgr.mStageNow) * 50;
            int bunbo = (int)((Mgr.dicFish[strKey].Param["選択確率"].f * 0.5f - iMinus) * noko);
            if (maki < 3 && Mgr.mStageNow < 3)
            {
                bunbo /= 500;
            }
            // After the roll, the throw position and the stage sky must both match. The bait check
            // applies only when nokoCheck exceeds 0.5, and the scatter check only when it exceeds
            // 0.4. A noko of 0.1 or below counts as 1, so both checks apply to computer anglers
            // and to humans near the deadline, while humans with 0.1 to 0.4 left skip both.
            float nokoCheck = noko;
            if (nokoCheck <= 0.1f)
            {
                nokoCheck = 1f;
            }
            if (bunbo < 2)
            {
                bunbo = 2;
            }
            if (!Mgr.rndBunnoIchi(bunbo))
            {
                isHit = false;
            }
            else if (!cPlay.GetThrowPos(Mgr.dicFish[strKey].Param["位置"].s))
            {
                isHit = false;
            }
            else if (!Mgr.dicFish[strKey].GetFishDay(Mgr.mStage[iStage].StageSky))
            {
                isHit = false;
            }
            else if (!Mgr.dicFish[strKey].GetFishBait(cPlay.pHaris) && nokoCheck > 0.5f)
            {
                isHit = false;
            }
            else if (!Mgr.dicFish[strKey].GetFishMaki(cPlay.GetMaki(), cPlay.pHaris) && nokoCheck > 0.4f)
            {
                isHit = false;
            }
            else
            {
                isHit = true;
            }
            // A nonzero DebugFish forces a hit.
            if (Mgr.DebugFish != 0)
            {
                isHit = true;
            }
            return isHit;
        }
        /// <summary>
        /// Draws the resting rod from the 120 px strip at bend pSaoPattern; while fishing, it draws
        /// only the animated rod tip.
        /// </summary>
        private void View_Sao(int i)
        {
            if (isOver(i))
            {
                return;
            }
            Vector2 v = new Vector2(Mgr.XPlayers[i].pRectScBox.Left, Mgr.XPlayers[i].pRectScBox.Y);
            if (Mgr.XPlayers[i].pNowFishing == eStateSub.None)
            {
                Mgr.spriteBatch.Draw(Mgr.iTex["sao"], v + new Vector2(0f, -430f), new Rectangle(Mgr.XPlayers[i].pSaoPattern * 120, 0, 120, 500), Microsoft.Xna.Framework.Color.White);
            }
            else
            {
                Mgr.spriteBatch.Draw(Mgr.iTex["hosaki"], v + new Vector2(32f, -94f), new Rectangle(49 * Mgr.XPlayers[i].pHosakiPtn, 0, 49, 94), Microsoft.Xna.Framework.Color.White);
            }
        }
        /// <summary>
        /// Draws the score box on every frame and resets pBoxColor to White. View_PBox_Biku, drawn
        /// earlier in the same pass, picks that color up on the next draw.
        /// </summary>
        private void View_PBox_Score(int i)
        {
            Vector2 v = new Vector2(Mgr.XPlayers[i].pRectScBox.Left, Mgr.XPlayers[i].pRectScBox.Y);
            float nAlpha = 1f;
            Mgr.XPlayers[i].pBoxColor = Microsoft.Xna.Framework.Color.White;
            if (isOver(i))
            {
                nAlpha = 0.7f;
            }
            Mgr.spriteBatch.Draw(Mgr.iTex["scbox"], Mgr.XPlayers[i].pRectScBox, new Rectangle(0, 0, 240, 170), Mgr.XPlayers[i].pBoxColor * nAlpha);
            Mgr.iDrawFont3041(v + new Vector2(64f, 25f), Mgr.XPlayers[i].pName, ScreenManager.iAlignStyle.Center, 0.6f, -2, Mgr.XPlayers[i].pSaoColor, 1f);
            Mgr.iDrawFont3041(v + new Vector2(120f, 56f), Mgr.XPlayers[i].pScores.ToString("0"), ScreenManager.iAlignStyle.Right, 0.68f, 0);
            int iEsa = 0;
            // During i30StageInitPre the bait shown is stock plus hook, because the hook bait is
            // about to return. At other times it is stock minus the current choice, which previews
            // the deduction made when bait choice ends.
            if (Mgr.iNowMode == iMode.i30StageInitPre)
            {
                iEsa = Mgr.XPlayers[i].pBaits + Mgr.XPlayers[i].pHaris;
            }
            else
            {
                iEsa = Mgr.XPlayers[i].pBaits - Mgr.XPlayers[i].pEsaSelect;
            }
            Mgr.iDrawFont3041(v + new Vector2(170f, 56f), iEsa.ToString("0"), ScreenManager.iAlignStyle.Right, 0.68f, 0);
            int iFishCount = Mgr.XPlayers[i].pGetFish.Count;
            Mgr.iDrawFont3041(v + new Vector2(170f, 95f), iFishCount.ToString("0"), ScreenManager.iAlignStyle.Right, 0.68f, -1);
            Mgr.iDrawFont3041(v + new Vector2(120f, 95f), Mgr.XPlayers[i].pWeight.ToString("0"), ScreenManager.iAlignStyle.Right, 0.68f, -1);
            Rectangle src = new Rectangle(0, 0, 55, 120);
            Vector2 pos = v + new Vector2(179f, 4f);
            // The gauge fills from the bottom by pPower * 120 px; 0.5 fills 60 px, taken from
            // source rows 60 to 119.
            if (Mgr.iNowMode == iMode.i20PlayerSelect)
            {
                Mgr.spriteBatch.Draw(Mgr.iTex["pow"], pos, src, Microsoft.Xna.Framework.Color.White * 0.2f);
                if (Mgr.XPlayers[i].pPower > 0f && Mgr.XPlayers[i].pPower <= 1f)
                {
                    Mgr.spriteBatch.Draw(Mgr.iTex["pow"], pos + new Vector2(0f, 120f - Mgr.XPlayers[i].pPower * 120f), new Rectangle(0, 120 - (int)(Mgr.XPlayers[i].pPower * 120f), 55, (int)(Mgr.XPlayers[i].pPower * 120f)), Microsoft.Xna.Framework.Color.White);
                }
            }
            else if (Mgr.XPlayers[i].pStateMain == eStateMain.i610_Wait)
            {
                // In i610_Wait, the side panel shows the scatter icon during scattering, dimmed
                // when 4 or fewer bait remain. Otherwise it shows the bait strip with row
                // pEsaSelect - 1 (24 px each) lit.
                if (Mgr.iNowMode == iMode.i42MainEsaMakie)
                {
                    if (Mgr.XPlayers[i].pBaits > 4)
                    {
                        Mgr.spriteBatch.Draw(Mgr.iTex["maki"], pos, src, Microsoft.Xna.Framework.Color.White);
                    }
                    else
                    {
                        Mgr.spriteBatch.Draw(Mgr.iTex["maki"], pos, src, Microsoft.Xna.Framework.Color.White * 0.3f);
                    }
                }
                else
                {
                    Mgr.spriteBatch.Draw(Mgr.iTex["esaselect"], pos, src, Microsoft.Xna.Framework.Color.White * 0.4f);
                    if (Mgr.XPlayers[i].pEsaSelect > 0 && Mgr.XPlayers[i].pBaits > 0 && Mgr.iNowMode != iMode.i30StageInitPre)
                    {
                        src = new Rectangle(0, 24 * (Mgr.XPlayers[i].pEsaSelect - 1), 55, 24);
                        Mgr.spriteBatch.Draw(Mgr.iTex["esaselect"], pos + new Vector2(0f, 24 * (Mgr.XPlayers[i].pEsaSelect - 1)), src, Microsoft.Xna.Framework.Color.White);
                    }
                }
            }
            else
            {
                Mgr.spriteBatch.Draw(Mgr.iTex["pow"], pos, src, Microsoft.Xna.Framework.Color.White * 0.2f);
                if (Mgr.XPlayers[i].pPower > 0f && Mgr.XPlayers[i].pPower <= 154f)
                {
                    Mgr.spriteBatch.Draw(Mgr.iTex["pow"], pos + new Vector2(0f, 120f - Mgr.XPlayers[i].pPower * 120f), new Rectangle(0, 120 - (int)(Mgr.XPlayers[i].pPower * 120f), 55, (int)(Mgr.XPlayers[i].pPower * 120f)), Microsoft.Xna.Framework.Color.White);
                }
            }
            Vector2 naviPos = new Vector2(Mgr.XPlayers[i].pRectScBox.Center.X, Mgr.XPlayers[i].pRectScBox.Bottom - 42);
            // Slots that are out get a blank prompt and return here. Others show sDescD, which the
            // mode code rewrites, unless its first entry is empty.
            if (isOver(i))
            {
                Mgr.iDrawButtonNavi(Mgr.spriteBatch, naviPos, new string[]
                {
                "_"
                }, new float[]
                {
                1f,
                1f
                }, 0.8f, ScreenManager.iNaviViewStyle.Yoko);
                return;
            }
            if (Mgr.XPlayers[i].sDescD[0] != "")
            {
                Mgr.iDrawButtonNavi(Mgr.spriteBatch, naviPos, Mgr.XPlayers[i].sDescD, new float[]
                {
                1f,
                1f
                }, 0.8f, ScreenManager.iNaviViewStyle.Yoko);
            }
        }
        /// <summary>
        /// iBukuY eases between 0 and 1.57 by 0.05 per draw (about 32 draws) toward the iOpenBiku
        /// state, and the biku rises by sin(iBukuY) * 166 px: about 83 px at 0.52, and 166 px fully
        /// open.
        /// </summary>
        private void View_PBox_Biku(int i)
        {
            Mgr.XPlayers[i].iBukuY += Mgr.XPlayers[i].iOpenBiku ? 0.05f : -0.05f;
            if (Mgr.XPlayers[i].iBukuY > 1.57f)
            {
                Mgr.XPlayers[i].iBukuY = 1.57f;
            }
            if (Mgr.XPlayers[i].iBukuY < 0f)
            {
                Mgr.XPlayers[i].iBukuY = 0f;
            }
            int offY = (int)((float)(-Math.Sin(Mgr.XPlayers[i].iBukuY)) * 166f);
            Rectangle r = new Rectangle(Mgr.XPlayers[i].pRectScBox.X, Mgr.XPlayers[i].pRectScBox.Y + offY, Mgr.XPlayers[i].pRectScBox.Width, Mgr.XPlayers[i].pRectScBox.Height);
            Vector2 v = new Vector2(Mgr.XPlayers[i].pRectScBox.X, Mgr.XPlayers[i].pRectScBox.Y) + new Vector2(0f, offY);
            if (Mgr.XPlayers[i].TexBiku != null)
            {
                Mgr.spriteBatch.Draw(Mgr.XPlayers[i].TexBiku, v, new Rectangle(0, 0, 240, 170), Mgr.XPlayers[i].pBoxColor);
            }
            if (Mgr.XPlayers[i].iOpenBiku && Mgr.XPlayers[i].pGetFish.Count == 0)
            {
                Mgr.iDrawButtonNavi(Mgr.spriteBatch, new Vector2(r.Center.X, r.Center.Y - 64), new string[]
                {
                "_ビクの表示"
                }, new float[]
                {
                1f
                }, 0.7f, ScreenManager.iNaviViewStyle.Yoko);
            }
            Mgr.spriteBatch.Draw(Mgr.iTex["scboxmarine"], v, Microsoft.Xna.Framework.Color.White);
        }
        /// <summary>
        /// The catch panel above the slot fades in by 0.1 per draw while VisibleUpBox is set.
        /// Otherwise it decays by 0.97 per draw and snaps to 0 below 0.1.
        /// </summary>
        private void View_PBox_UP(int i)
        {
            if (Mgr.XPlayers[i].VisibleUpBox)
            {
                Mgr.XPlayers[i].UpBoxAlpha += 0.1f;
            }
            else
            {
                Mgr.XPlayers[i].UpBoxAlpha *= 0.97f;
                if (Mgr.XPlayers[i].UpBoxAlpha < 0.1f)
                {
                    Mgr.XPlayers[i].UpBoxAlpha = 0f;
                }
            }
            if (Mgr.XPlayers[i].UpBoxAlpha > 0f)
            {
                int iY = Mgr.XPlayers[i].pRectDcBox.Top + 20;
                if (Mgr.XPlayers[i].CurFish != null)
                {
                    string s = "";
                    Mgr.spriteBatch.Draw(Mgr.iTex["fdesc"], Mgr.XPlayers[i].pRectDcBox, new Rectangle(0, 0, 240, 140), Microsoft.Xna.Framework.Color.White * Mgr.XPlayers[i].UpBoxAlpha);
                    // Score and weight colors come from bands: a score of 45 is band 2 (Green),
                    // and a weight of 2500 is band 3 (Cyan).
                    int lvScore = GetLevels(new int[] { 0, 15, 30, 60, 80, 999 }, Mgr.XPlayers[i].CurFish.pScoreKeep);
                    s = Mgr.XPlayers[i].CurFish.pScoreKeep.ToString("0");
                    Mgr.DrawScBoxText(s, new Rectangle(Mgr.XPlayers[i].pRectDcBox.Left + 8, iY + 50, Mgr.XPlayers[i].pRectDcBox.Width - 16, 48), ColorLevel[lvScore] * Mgr.XPlayers[i].UpBoxAlpha * 0.5f, ScreenManager.iAlignStyle.Right);
                    int lvWeight = GetLevels(new int[] { 0, 200, 1000, 2000, 5000, 199999 }, Mgr.XPlayers[i].CurFish.pWeightKeep);
                    s = Mgr.XPlayers[i].CurFish.pWeightKeep.ToString("0");
                    Mgr.DrawScBoxText(s, new Rectangle(Mgr.XPlayers[i].pRectDcBox.Left + 8, iY + 100, Mgr.XPlayers[i].pRectDcBox.Width - 16, 48), ColorLevel[lvWeight] * Mgr.XPlayers[i].UpBoxAlpha * 0.5f, ScreenManager.iAlignStyle.Right);
                    // A pGyotaCnt of 1, as returned by GyotakuAdd when the catch was booked, adds
                    // the "new" mark.
                    if (Mgr.XPlayers[i].pGyotaCnt == 1)
                    {
                        Mgr.spriteBatch.Draw(Mgr.iTex["new"], new Vector2(Mgr.XPlayers[i].pRectDcBox.Left + 45, Mgr.XPlayers[i].pRectDcBox.Top + 4), null, Microsoft.Xna.Framework.Color.White * Mgr.XPlayers[i].UpBoxAlpha * 0.9f, 0f, new Vector2(0f, 0f), 0.3f, SpriteEffects.None, 0f);
                    }
                    // While the match waits for the next-stage press, the first matching rule
                    // picks the reaction, with weight over 10000 checked first. For example, score
                    // 55 with weight 2000 gives "いいね".
                    if (Mgr.iNowMode == iMode.i72NextPush && Mgr.XPlayers[i].pStateMain == eStateMain.i610_Wait)
                    {
                        if (Mgr.XPlayers[i].CurFish != null)
                        {
                            float msgAlpha = 0.5f;
                            if (Mgr.XPlayers[i].CurFish.pWeightKeep > 10000)
                            {
                                Mgr.iDrawMsg(i, "大きいね", 0.7f, 150f, -340f, 0.4f, msgAlpha);
                            }
                            else if (Mgr.XPlayers[i].CurFish.pWeightKeep < 100 && Mgr.XPlayers[i].CurFish.pScoreKeep > 10)
                            {
                                Mgr.iDrawMsg(i, "小さいね", 0.7f, 150f, -340f, 0.4f, msgAlpha);
                            }
                            else if (Mgr.XPlayers[i].CurFish.pScoreKeep > 60)
                            {
                                Mgr.iDrawMsg(i, "すごいね", 0.7f, 150f, -340f, 0.4f, msgAlpha);
                            }
                            else if (Mgr.XPlayers[i].CurFish.pScoreKeep > 50)
                            {
                                Mgr.iDrawMsg(i, "いいね", 0.7f, 150f, -340f, 0.4f, msgAlpha);
                            }
                            else if (Mgr.XPlayers[i].CurFish.pScoreKeep > 10)
                            {
                                Mgr.iDrawMsg(i, "やったね", 0.7f, 150f, -340f, 0.4f, msgAlpha);
                            }
                            else if (Mgr.XPlayers[i].CurFish.pScoreKeep > 0)
                            {
                                Mgr.iDrawMsg(i, "本当?", 0.7f, 150f, -340f, 0.4f, msgAlpha);
                            }
                            else if (Mgr.XPlayers[i].CurFish.pScoreKeep == 0)
                            {
                                Mgr.iDrawMsg(i, "こめんね", 0.7f, 150f, -340f, 0.4f, msgAlpha);
                            }
                        }
                        else
                        {
                            Mgr.iDrawMsg(i, "失敗", 0.7f, 170f, -340f, 0.4f, 0.4f);
                        }
                    }
                    s = Mgr.XPlayers[i].CurFish.pNam[CsLanguage.iLanguage];
                    Mgr.DrawScBoxText(s, new Rectangle(Mgr.XPlayers[i].pRectDcBox.Left + 8, iY, Mgr.XPlayers[i].pRectDcBox.Width - 16, 48), Microsoft.Xna.Framework.Color.WhiteSmoke * Mgr.XPlayers[i].UpBoxAlpha, ScreenManager.iAlignStyle.Center);
                    // The bait bonus message fades by 0.98 per draw after iEbiBonusCheck lights
                    // it.
                    if (Mgr.XPlayers[i].pBaitsAddAlpha > 0f)
                    {
                        Mgr.iDrawMsg(i, "エビボーナス", 0.7f, 25f, -150f, 0f, 0.8f);
                        Mgr.XPlayers[i].pBaitsAddAlpha *= 0.98f;
                        if (Mgr.XPlayers[i].pBaitsAddAlpha < 0.1f)
                        {
                            Mgr.XPlayers[i].pBaitsAddAlpha = 0f;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the index of the last threshold at or below iVal, which is the band when the
        /// thresholds ascend. Values below the first threshold give 0.
        /// </summary>
        public int GetLevels(int[] iValues, int iVal)
        {
            int iRt = 0;
            for (int a = 0; a < iValues.Length; a++)
            {
                if (iVal >= iValues[a])
                {
                    iRt = a;
                }
            }
            return iRt;
        }

        // 竿のしなり
        private void SetSaonoSinari(int i)
        {
            // Picks the rod bend during the lift from the tenths digit of pThrowCnt: 6 and 8 give
            // pattern 1 and 7 gives pattern 2, so 0.65 gives 1 and 0.75 gives 2. Other values, or
            // no fish, give 0.
            Mgr.XPlayers[i].pSaoPattern = 0;
            if (Mgr.XPlayers[i].CurFish == null)
            {
                return;
            }
            Mgr.XPlayers[i].pSaoPattern = 0;
            if (Mgr.XPlayers[i].pThrowCnt > 0.5f && Mgr.XPlayers[i].pThrowCnt <= 0.8f)
            {
                int iStep = (int)(Mgr.XPlayers[i].pThrowCnt * 10);
                if (iStep == 6)
                {
                    Mgr.XPlayers[i].pSaoPattern = 1;
                }
                if (iStep == 7)
                {
                    Mgr.XPlayers[i].pSaoPattern = 2;
                }
                if (iStep == 8)
                {
                    Mgr.XPlayers[i].pSaoPattern = 1;
                }
            }
        }

        /// <summary>
        /// Queues a ripple on the slot's float. iVolume is its full scale and iSpeed its time step
        /// per draw, so a speed of 0.02 lasts 50 draws before Draw_Hamon removes it at time 1.
        /// </summary>
        private void iHamonAdd(int i, float iVolume, float iSpeed)
        {
            Mgr.XPlayers[i].lstHamon.Add(new eHamon() { iAlpha = 0, iTimeNow = 0, iScale = new Microsoft.Xna.Framework.Vector2(iVolume, iVolume), iTimeAdd = iSpeed });
        }
        /// <summary>
        /// Clears the float ripples of all slots at stage setup; scatter ripples in
        /// Mgr.lstHamonMaki are kept.
        /// </summary>
        private void HamonClear()
        {
            for (int i = 0; i < Mgr.XPlayers.Length; i++)
            {
                Mgr.XPlayers[i].lstHamon.Clear();
            }
        }
        public class CsAction
        {
            public Rectangle Src;
            public Vector2 vAdd;
            public CsAction(eActionType act, int player, int pow)
            {
                Src = new Rectangle();
                vAdd = new Vector2();

            }
            public void CsPlay(SpriteBatch sb)
            {

            }

        }
        public enum eActionType
        {
            A02Crab,
            A03Tobiuo,
            A04Kamo,
        }
        /// <summary>
        /// Draws the top bar at the safe area's corner: the stage number (hidden at stage 0), the
        /// iWaitMode label of the countdown, and the timer bar.
        /// </summary>
        private void Draw_StageBoard(SpriteBatch sb)
        {
            int iY = 36;
            int iBarX = 800;

            Vector2 v;
            {
                v = new Vector2(Mgr.iAreaSafe.Left, Mgr.iAreaSafe.Top);
                sb.Draw(Mgr.iTex["fstage"], v, new Rectangle(0, 0, 135, 48), Microsoft.Xna.Framework.Color.White);
                if (Mgr.mStageNow > 0)
                {
                    Mgr.iDrawFont3041(v + new Vector2(130, 4), Mgr.mStageNow.ToString("0"), ScreenManager.iAlignStyle.Right, 1f);
                }
                sb.Draw(Mgr.iTex["fstate"], v + new Vector2(150, 0), new Rectangle(0, 0, 195, 48), Microsoft.Xna.Framework.Color.White);

                Rectangle r0 = new Rectangle((int)v.X + 150+8, (int)v.Y + 4, 179, 48);
                Mgr.DrawScBoxText(this.iWaitMode, r0, Microsoft.Xna.Framework.Color.White, ScreenManager.iAlignStyle.Center);


                sb.Draw(Mgr.iTex["ftimer"], v+new Vector2(150+195+16,0), new Rectangle(0, 0, 793, 48), Microsoft.Xna.Framework.Color.White);
            }

            iBarX = (int)v.X + 150 + 195 + 16 + 64 + 2;
            iY = (int)v.Y +4;
            // The bar's width is the remaining fraction of 720 px: iNextGetNokori 0.5 gives
            // itimerX 360 and a width of 360. It is drawn in Mgr.ModeColor, which each mode sets,
            // and is hidden in the listed transition modes. When the countdown is still full,
            // itimerX is 0 and the bar is not drawn.
            int itimerX = 720 - (int)(this.iNextGetNokori() * 720);
            if (Mgr.iNowMode != iMode.i31StageView && Mgr.iNowMode != iMode.i72NextPush && Mgr.iNowMode != iMode.i30StageInitPre && Mgr.iNowMode != iMode.i30StageInitFirst && Mgr.iNowMode != iMode.i31StageInit2 && Mgr.iNowMode != iMode.i71FishInBiku && Mgr.iNowMode != iMode.i71Wait1000)
            {
                if (itimerX > 0)
                {
                    sb.Draw(Mgr.iTex["powerline"], new Rectangle(iBarX, iY, 720 - itimerX, 39), new Rectangle(0, 0, 720 - itimerX, 39), Mgr.ModeColor);
                }
            }

        }

    }
}
