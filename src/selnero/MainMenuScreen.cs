/*
 * Sets up the game and its menus: GameStateManagementGame requests a 1280×720 back buffer, picks
 * the language from the UI culture, registers the screen manager and gamer services components,
 * and pushes a logo screen whose unloading calls Mgr.iResetMenu("オープニング"). MainMenuScreen builds
 * six entries from a comma-separated list and, after a sound, routes each selection to a new
 * screen pushed onto Mgr, while back input calls iResetMenu("オープニング"). MenuGameInit is the
 * game-over menu, which can restart play, return to the menu, or close the game through a yes/no
 * confirmation followed by a closing logo screen. Program runs the game and disposes it when Run
 * returns.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace selnero
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        #region Initialization

        /// <summary>
        /// The string argument is not used and the base title is always "Options"; zero transition
        /// times make the screen appear and leave at once.
        /// </summary>
        public MainMenuScreen(String s) : base("Options")
        {//アニメーションなし
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
        }

        /// <summary>
        /// Load graphics content for the menu.
        /// </summary>
        public override void LoadContent()
        {
            // Create our menu entries.
            menuTitle = "メニュー";

            //メニュー生成
            String mnuData = "はじめる,水族館,魚の記録,ランキング,オプション,遊び方";
            // Six entries are created in list order, each raising mnu_Selected; the entry text is
            // also the key that handler switches on.
            foreach (string strText  in mnuData.Split(','))
            {
                MenuButton menuEntry = new MenuButton(strText);
                menuEntry.Selected += mnu_Selected;
                MenuEntries.Add(menuEntry);
            }
        
            // Empties Mgr.lstAct each time this menu's content loads.
            Mgr.lstAct.Clear();

        }

        #endregion

        #region Handle Input


        /// <summary>
        /// メニューの仕事
        /// </summary>
        void mnu_Selected(object sender,
                                            PlayerIndexEventArgs e)
        {
            MenuButton mnu = (MenuButton)sender;
            // Only the part before the first '_' is matched, so an entry text such as "はじめる_x"
            // would still choose the first case; text with no '_' is matched whole.
            String[] aMenu = mnu.Text.Split('_');

            // The sound plays before the switch, so it plays for every selection, including text
            // that no case matches.
            Mgr.iPlay("pia");
            switch (aMenu[0])
            {
                case ("はじめる"):
                    Mgr.blnCloseFlg = false;
                    // Sets the mode to i10GameInit before the gameplay screen is pushed, the same
                    // value MenuGameInit sets for a restart.
                    Mgr.iNowMode = iMode.i10GameInit;
                    Mgr.AddScreen(new GameplayScreen(), null);
                    return;
                case ("水族館"):
                    Mgr.blnCloseFlg = false;
                    Mgr.AddScreen(new GsAquarium(), null);
                    return;
                case ("魚の記録"):
                    Mgr.blnCloseFlg = false;
                    Mgr.AddScreen(new GsFishPrint(), null);
                    return;
                case ("ランキング"):
                    Mgr.blnCloseFlg = false;
                    Mgr.AddScreen(new GsRanking("データ"), null);
                    return;
                case ("オプション"):
                    Mgr.blnCloseFlg = false;
                    // Options and help are pushed with the selecting player's index; the four
                    // cases above pass null.
                    Mgr.AddScreen(new OptionsMenuScreen(), e.PlayerIndex);
                    return ;
                case ("遊び方"):
                    Mgr.blnCloseFlg = false;
                    Mgr.AddScreen(new MenuScreenPlayHelp(), e.PlayerIndex);
                    return;
                case ("終了"):
                case ("ゲームライブラリに戻る"):
                    Mgr.blnCloseFlg = false;
                    Mgr.GameClosing(e.PlayerIndex);
                    return;
            }
        }


        /// <summary>
        /// ゲームシステム的な
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // While Mgr.iRequest is anything but eRequest.iNone, all input is dropped, including
            // the base menu navigation.
            if ( Mgr.iRequest  != eRequest.iNone)
            {
                return;
            }

            PlayerIndex playerIndex;
            if (input.IsMenuBack(null, out playerIndex))
            {
                // Back plays its own sound and calls iResetMenu("オープニング"); returning here keeps
                // base.HandleInput from also handling the same press.
                Mgr.iPlay("pib");
                Mgr.iResetMenu("オープニング");
                return;
            }

            // それ以外はMenu_Screen処理へ
            base.HandleInput(input);

        }
        #endregion

        #region Draw

        /// <summary>
        /// Draws the ゲーム始める画面 with its button guide.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            Mgr.spriteBatch.Begin();
            
            //トライアルモード時メッセージ
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                // The trial-mode notice is centered in a 40-pixel band starting at y = 575 and
                // spanning the safe area's width.
                Mgr.DrawScBoxText("トライアルモード(保存できません)",
                            new Rectangle(Mgr.iAreaSafe.Left, 575, Mgr.iAreaSafe.Width, 40), Color.White,
                            ScreenManager.iAlignStyle.Center, 2.0f);
            }
            Mgr.iDrawButtonNavi(Mgr.spriteBatch,
                            new Vector2(Mgr.iCenter, Mgr.iAreaGame.Bottom - 70),
                            new String[] { "A_決定", "+_選択", "b_戻る" }, new float[] { 1.0f, 1.0f, 1.0f }, 1.0f,
                            ScreenManager.iNaviViewStyle.Yoko);
            // The batch is ended before base.Draw, so the menu's own drawing is not nested inside
            // this Begin/End pair.
            Mgr.spriteBatch.End();


            base.Draw(gameTime);
        }

        #endregion

    }



    /// <summary>
    /// Helper class represents a menu entry selection event. Custom menu
    /// screens can of course choose to provide their own derived
    /// PlayerIndexEventArgs subclass if they need to pass along extra
    /// information specific to their menu.
    /// </summary>
    class PlayerIndexEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the index of the player whose input raised a menu selection; it is set only here
        /// and read through PlayerIndex.
        /// </summary>
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }
        PlayerIndex playerIndex;
    }

    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class GameStateManagementGame : Microsoft.Xna.Framework.Game
    {
        // グラフィック
        GraphicsDeviceManager m_graphics;

        // マネージャー類
        ScreenManager m_Mgr;
        Microsoft.Xna.Framework.GamerServices.GamerServicesComponent m_gsComp;

        Vector2 m_debugPos = new Vector2(100, 100);

        /// <summary>
        /// インスタンス作成
        /// </summary>
        public GameStateManagementGame()
        {
            // コンテンツのフォルダの設定
            Content.RootDirectory = "Content";

            // グラフィック
            m_graphics = new GraphicsDeviceManager(this);
            // Requests a 1280×720 back buffer; the logo screen centers its image on the viewport's
            // actual size.
            m_graphics.PreferredBackBufferWidth = 1280;
            m_graphics.PreferredBackBufferHeight = 720;

            //環境を調べる
            if (System.Globalization.CultureInfo.CurrentUICulture.Name == "ja-JP")
            {
                // Only the exact culture name "ja-JP" selects 0; every other culture, including
                // other Japanese culture names, selects 1.
                CsLanguage.iLanguage = 0;
            }
            else
            {
                CsLanguage.iLanguage = 1;
            }
 
            // マネージャーの生成
            m_Mgr = new ScreenManager(this);
            m_gsComp = new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this);

            // マネージャーをコンポーネントに追加
            Components.Add(m_Mgr);
            Components.Add(m_gsComp);

            // 最初のスクリーン追加
            m_Mgr.AddScreen(new ScrLogo(0.5f,.2f,.2f,"open"), null);
        }

        /// <summary>
        /// Update()
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // 基底クラスのUpdateを呼び出す
            base.Update(gameTime);
        }

        /// <summary>
        /// Draw()
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // 毎フレームのClear
            m_graphics.GraphicsDevice.Clear(Color.Black);

            // 基底クラスのDrawを呼び出す
            base.Draw(gameTime);
        }
    }
    #region Entry point

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            // The using block disposes the game once Run returns.
            using (GameStateManagementGame game = new GameStateManagementGame())
            {
                game.Run();
            }
        }
    }
    #endregion

    /// <summary>
    /// The InGame.
    /// </summary>
    class MenuGameInit : MenuScreen
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuGameInit(String s) : base("")
        {
            // Create our menu entries.
            menuTitle = "ゲームオーバー";
            // Three entries; mnu_Selected matches their full text, with no '_' splitting as in the
            // main menu.
            String[] aMenu = new String[]{"もう一度遊ぶ","メニューに戻る","ゲームを終了する"} ;
            foreach (string strText in aMenu )
            {
                MenuButton menuEntry = new MenuButton(strText);
                menuEntry.Selected += mnu_Selected;
                MenuEntries.Add(menuEntry);
            }

        
            
        }

        /// <summary>
        /// Event handler for when the mnuNoExit game menu entry is selected.
        /// </summary>
        void mnu_Selected(object sender, PlayerIndexEventArgs e)
        {
            MenuButton mnu = (MenuButton)sender;
            switch (mnu.Text)
            {
                case ("もう一度遊ぶ"):
                    // Sets the game-init mode, then closes this menu through OnCancel instead of
                    // pushing a new screen.
                    Mgr.iNowMode = iMode.i10GameInit ;
                    OnCancel(sender, e);
                    return;
                case ("メニューに戻る"):
                    // Calls iResetMenu("メニュー") before this screen leaves.
                    Mgr.iResetMenu("メニュー");
                    ExitScreen();
                    return;
                case ("ゲームを終了する"):
                    // Asks yes or no first; "はい" closes the game in MnuExit_Selected.
                    ExitMenuScreen confirm = new ExitMenuScreen(mnu.Text);
                    confirm.Selected += MnuExit_Selected;
                    Mgr.AddScreen(confirm, e.PlayerIndex);
                    return;
                default:
                    return ;
            }
        }


        /// <summary>
        /// 終了
        /// </summary>
        void MnuExit_Selected(object sender, PlayerIndexEventArgs e)
        {
            MenuButton mnu = (MenuButton)sender;
            switch (mnu.Text)
            {
                case ("はい"):
                    
                    // "はい" pushes a closing logo (1.0 s in, 0.5 s wait, 1.2 s out) whose
                    // UnloadContent calls Game.Exit, then leaves this menu; "いいえ" and any other
                    // text change nothing.
                    Mgr.AddScreen(new ScrLogo(1.0f, 0.5f,1.2f,"close"), null);
                    ExitScreen();

                    return;
                case ("いいえ"):
                    return;
                default:
                    return;
            }
        }

 
       
        /// <summary>
        /// Responds to user input
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // Cancel is swallowed here and never reaches base.HandleInput, so the game-over menu
            // cannot be dismissed that way.
            if (input.IsMenuCancel(null, out playerIndex))
            {
                return;
            }

            // そのたMenuScreenへ
            base.HandleInput(input);
        }


        /// <summary>
        /// Event handler for when the player selects Exit game and confirms the action
        /// </summary>
        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            Mgr.AddScreen(new ScrLogo(1.0f,0.5f ,1.2f,"close"), null);
            ExitScreen();
        }
    }

}
