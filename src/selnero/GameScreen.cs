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
    /// スクリーンの状態
    /// </summary>
    public abstract class GameScreen {
        #region 宣言
        /// <summary>
        /// ポップアップフラグ
        /// </summary>
        /// <value>true:ポップアップ</value>
        public bool IsPopup { get; protected set; }

        /// <summary>
        /// フェードインにかかる時間
        /// </summary>
        public TimeSpan TransitionOnTime {
            get { return this.transitionOnTime; }
            protected set { this.transitionOnTime = value; }
        }
        TimeSpan transitionOnTime = TimeSpan.Zero;

		public string ScreenName { get; set; }

        /// <summary>
        /// フェードアウトにかかる時間
        /// </summary>
        public TimeSpan TransitionOffTime {
            get { return this.transitionOffTime; }
            protected set { this.transitionOffTime = value; }
        }
        TimeSpan transitionOffTime = TimeSpan.Zero;

        public float BlinkTimer { get; set; }
        public float BlinkTimerAlpha { get; set; }
        public float BlinkTimer100 { get; set; }

        /// <summary>
        /// フェードイン、フェードアウトの進行状態 1.0-0.0
        /// </summary>
        public float TransitionPosition {
            get { return this.transitionPosition; }
            protected set { this.transitionPosition = value; }
        }
        /// <summary>
        /// Starts at 1, fully transitioned off. Fading in moves it toward 0 and fading out moves it
        /// toward 1; TransitionAlpha is 1 minus this value.
        /// </summary>
        float transitionPosition = 1;

        /// <summary>
        /// フェードイン、フェードアウトの透過率
        /// 0.0 - 1.0
        /// </summary>
        public float Alpha {
            get { return alpha; }
            protected set {
                alpha = value;
                // Out-of-range values are clamped, so Alpha always stays within 0 to 1.
                if(alpha > 1f) alpha = 1f;
                if(alpha < 0f) alpha = 0f;
            }
        }
        float alpha = 1f;

        /// <summary>
        /// フェードインの進行状態（？）
        /// 0.0-1.0
        /// </summary>
        public float TransitionAlpha {
            get { return 1f - TransitionPosition; }
        }

        /// <summary>
        /// スクリーンの状態
        /// </summary>
        public ScreenState ScreenState {
            get { return this.screenState; }
            protected set { this.screenState = value; }
        }
        ScreenState screenState = ScreenState.Hidden;

        /// <summary>
        /// 現在消去への遷移中ならtrue、アクティブならfalse
        /// </summary>
        public bool IsExiting {
            get { return this.isExiting; }
            protected internal set { this.isExiting = value; }
        }
        bool isExiting = false;

        /// <summary>
        /// 他のスクリーンがフォーカスを持っていればtrue
        /// </summary>
        bool otherScreenHasFocus;

        /// <summary>
        /// 現在アクティブならtrue消えていればfalse
        /// </summary>
        public bool IsActive { 
            // A screen counts as active while it is still fading in, but not while fading out or
            // hidden. Losing focus to another screen also clears it.
            get { return !otherScreenHasFocus &&
                    ((this.screenState == ScreenState.Active) || (this.screenState == ScreenState.TransitionOn));
            }
        }

        /// <summary>
        /// このスクリーンを表示しているスクリーンマネージャ
        /// </summary>
        public ScreenManager Mgr {
            get { return this.screenManager; }
            internal set { this.screenManager = value; }
        }
        ScreenManager screenManager;

        /// <summary>
        /// 入力がブロックされるの原因になるユーザーのインデックス。なければnull
        /// </summary>
        public PlayerIndex? ControllingPlayer {
            get { return this.controllingPlayer; }
            internal set { this.controllingPlayer = value; }
        }
        PlayerIndex? controllingPlayer;

        /// <summary>
        /// 現在押しているジェスチャー (タッチパネル検出中のみ)
        /// </summary>
        public GestureType EnabledGestures {
            get { return this.enabledGestures; }
            protected set {
                enabledGestures = value;

                // If we are the active screen, then update the touch panel
                // to match our new gesture needs.
                if(ScreenState == ScreenState.Active) {
                    // Gestures reach the touch panel only while this screen is Active. Otherwise
                    // the value is just stored here.
                    TouchPanel.EnabledGestures = value;
                }
            }
        }
        GestureType enabledGestures = GestureType.None;
        #endregion

        #region メソッド
        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected GameScreen() {
            // Repeats the field initializer defaults: hidden, fully transitioned off, opaque, not
            // exiting.
            IsPopup = false;
            TransitionOnTime = TimeSpan.Zero;
            TransitionOffTime = TimeSpan.Zero;
            TransitionPosition = 1;
            Alpha = 1;
            ScreenState = ScreenState.Hidden;
            IsExiting = false;
        }

        /// <summary>
        /// 指定されたスクリーンの読み込み
        /// </summary>
        public virtual void LoadContent() {
        }

        /// <summary>
        /// 指定されたスクリーンの登録解除
        /// </summary>
        public virtual void UnloadContent() { }

        /// <summary>
        /// スクリーン情報をアップデート
        /// ひとつ上のスクリーンの状態と更新時間の管理など
        /// </summary>
        /// <param name="gameTime">ゲーム時間</param>
        /// <param name="otherScreenHasFocus">他のスクリーンにフォーカスがあるかどうか</param>
        /// <param name="coveredByOtherScreen">スクリーンが隠れているかどうか</param>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) {
            this.otherScreenHasFocus = otherScreenHasFocus;

            // Steps 0.04 per update and wraps after passing 3.14, which keeps the sine
            // non-negative. One pulse lasts about 79 updates.
            this.BlinkTimer += 0.04f;
            if(this.BlinkTimer > 3.14f) this.BlinkTimer = 0f;
			this.BlinkTimerAlpha = (float)Math.Sin(this.BlinkTimer);
            // Values below 0.3 are raised to 0.3 and values above 0.5 jump to 1. The blink
            // therefore sits in 0.3 to 0.5 or snaps to full.
            if(this.BlinkTimerAlpha < 0.3f) this.BlinkTimerAlpha = 0.3f;
            if(this.BlinkTimerAlpha > 0.5f) this.BlinkTimerAlpha = 1f;

            // A ramp from 0 toward 1 in 0.05 steps, reset once it passes 1, which takes about 20
            // updates.
            this.BlinkTimer100 += 0.05f;
            if(this.BlinkTimer100 > 1f) this.BlinkTimer100 = 0f;

            if(isExiting) {
                // If the screen is going away to die, it should transition off.
                screenState = ScreenState.TransitionOff;

                // An exiting screen fades toward 1 and removes itself from Mgr once it gets there.
                // A covered screen fades the same way but stays in the list as Hidden.
                if(!UpdateTransition(gameTime, transitionOffTime, 1)) {
                    // When the transition finishes, remove the screen.
                    Mgr.RemoveScreen(this);
                }
            } else if(coveredByOtherScreen) {
                // If the screen is covered by another, it should transition off.
                if(UpdateTransition(gameTime, transitionOffTime, 1)) {
                    // Still busy transitioning.
                    screenState = ScreenState.TransitionOff;
                } else {
                    // Transition finished
                    screenState = ScreenState.Hidden;
                }
            } else {
                // Otherwise the screen should transition on and become active.
                if(UpdateTransition(gameTime, transitionOnTime, -1)) {
                    // Still busy transitioning.
                    screenState = ScreenState.TransitionOn;
                } else {
                    // Transition finished
                    screenState = ScreenState.Active;
                }
            }
        }

        /// <summary>
        /// スクリーンの表示状態を更新するメソッド
        /// </summary>
        /// <param name="gameTime">ゲーム時間</param>
        /// <param name="time">移行にかかる時間</param>
        /// <param name="direction">移行方向</param>
        /// <returns>移行中かどうか</returns>
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction) {
            // How much should we move by?
            float transitionDelta;

            // A zero duration finishes the whole transition in one update. Otherwise, for example,
            // a 16.7 ms frame over a 250 ms transition gives a delta of about 0.067, so about 15
            // updates.
            if(time == TimeSpan.Zero)
                transitionDelta = 1;
            else
                transitionDelta =
                    (float)(gameTime.ElapsedGameTime.TotalMilliseconds /
                             time.TotalMilliseconds);

            // Update the transition position.
            transitionPosition += transitionDelta * direction;

            // Did we reach the end of the transition?
            if(((direction < 0) && (transitionPosition <= 0)) ||
                ((direction > 0) && (transitionPosition >= 1))) {
                // The last step can overshoot past 0 or 1, so the position is pulled back into
                // range.
                transitionPosition = MathHelper.Clamp(transitionPosition, 0, 1);
                return false;
            }

            // Otherwise we are still busy transitioning.
            return true;
        }

        /// <summary>
        /// スクリーンに入力を与える(ブロックされているときは何もしない)
        /// </summary>
        /// <param name="input">入力状態</param>
        public virtual void HandleInput(InputState input) {
            return;
        }

        /// <summary>
        /// スクリーンを描画する
        /// </summary>
        /// <param name="gameTime">ゲーム更新時間</param>
        public virtual void Draw(GameTime gameTime) { }

        /// <summary>
        /// スクリーンを閉じる
        /// </summary>
        public void ExitScreen() {
            // With no fade-out time the screen is removed at once. Otherwise Update fades it out
            // first and removes it when done. Either way Mgr must already be set.
            if(TransitionOffTime == TimeSpan.Zero) {
                // If the screen has a zero transition time, remove it immediately.
                Mgr.RemoveScreen(this);
            } else {
                isExiting = true;
            }
        }
        #endregion
    }
}
