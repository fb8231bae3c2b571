/*
 * Replaces whatever screens are showing with a new set, covering the gap with a screen that can
 * show a wait message. Load asks every current screen to exit and pushes a LoadingScreen that
 * holds the target screens. Each Draw checks whether the loading screen has finished fading in and
 * is the only screen left, and sets a flag. The next Update reads that flag, removes the loading
 * screen, adds each non-null target screen with the same controlling player, and resets elapsed
 * game time. The swap therefore always happens in an Update that follows a Draw.
 */
using System;

#region 使用する名前空間
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Audio;
#endregion

namespace selnero {
    /// <summary>
    /// 多少時間のかかる読み込み中画面
    /// </summary>
    class LoadingScreen : GameScreen {
        #region 宣言
        /// <summary>
        /// 読み込みに時間がかかる場合はtrue（待機メッセージを表示する）
        /// </summary>
        bool loadingIsSlow;

        /// <summary>
        /// 前にのっかっているスクリーンが消えていればtrue
        /// </summary>
        bool otherScreensAreGone;
        
        /// <summary>
        /// スクリーン
        /// </summary>
        GameScreen[] screensToLoad;
        #endregion

        #region メソッド
        private LoadingScreen(ScreenManager screenManager, bool loadingIsSlow, GameScreen[] screensToLoad) {
            // 読み込み中のフェードインにかかる秒数
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            // TransitionPosition starts at 1, so with a 0.2 s fade-in and frames of about 16.7 ms
            // each Update lowers it by about 0.083, reaching Active after about 12 frames.
            this.TransitionOnTime = TimeSpan.FromSeconds(0.2);
        }

        public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                                PlayerIndex? controllingPlayer,
                                params GameScreen[] screensToLoad) {
            // Screens with a zero TransitionOffTime are removed at once; the others only set
            // IsExiting and leave after their own fade-off finishes, so the loading screen may
            // wait several frames.
            foreach(GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            //---あらかじめ孤立した読み込み用スクリーンを作る(画面は見えていない)---
            LoadingScreen loadingScreen = new LoadingScreen(
                    screenManager, loadingIsSlow, screensToLoad );

            //---スクリーンマネージャの一番上にはって表示する---
            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }

        /// <summary>
        /// ゲームオブジェクトのスクリーンをスクリーンマネージャに登録し
        /// スクリーンの状態＆更新時間をアップデート
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
            bool coveredByOtherScreen) {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // This flag is only ever set in Draw, so the target screens are added on the Update
            // after a Draw that found this screen alone and active.
            if(this.otherScreensAreGone) {
                // 読み込み用スクリーンを登録から削除する
                Mgr.RemoveScreen(this);
                foreach(GameScreen screen in this.screensToLoad) {
                    //---ゲームデータが有れば追加する---
                    if(screen != null) {
                        // Null entries are skipped, and the new screens keep the controlling player.
                        Mgr.AddScreen(screen, ControllingPlayer);
                    }
                }
                // Loading the new screens' content can take a long time, and resetting the elapsed
                // time stops that gap from being treated as one huge frame by the next Update.
                Mgr.Game.ResetElapsedTime();
            }
        }

        /// <summary>
        /// ローディングスクリーンが表示される直前もしくは最後に呼ばれる
        /// スクリーンマネージャの画面のリストが一つであればotherScreensAreGoneをtrueにする
        /// 画面がアクティブ状態であり、後ろに誰もいなければ
        /// </summary>
        public override void Draw(GameTime gameTime) {
            // A count of 1 means only this loading screen is left, and requiring Active means its
            // fade-in has finished.
            if(ScreenState == ScreenState.Active && Mgr.GetScreens().Length == 1) {
                otherScreensAreGone = true;
            }

            if(loadingIsSlow) {
                SpriteBatch spriteBatch = Mgr.spriteBatch;
                SpriteFont font = Mgr.iFont["MSG"];
                string message = CsLanguage.getLanguage("お待ち下さい");
                Viewport viewport = Mgr.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
                Vector2 textSize = font.MeasureString(message);
                // The message is centred in the viewport: for an 800x480 viewport and a 200x40
                // message, the position is (300, 220).
                Vector2 textPosition = (viewportSize - textSize) / 2;

				// TransitionAlpha is 1 - TransitionPosition, so the message fades in together with
				// the screen.
				Color color = Color.White * TransitionAlpha;

				//---メッセージを表示する---
				spriteBatch.Begin();
				spriteBatch.DrawString(font, message, textPosition, color);

				spriteBatch.End();
            }
        }
        #endregion
    }
}
