/*
 * Base for menus built from a list of MenuButton entries and one shared selected index.
 * HandleInput moves the selection by mouse hover or up/down with wraparound, and confirms or
 * cancels it. Left/right or clicks on the arrows step through an entry's choices, and these
 * actions are routed through OnSelectEntry, OnMovedEntry and OnCancel, which subclasses can
 * override. Update tells each button whether it is selected. Draw recomputes the layout every
 * frame, then draws a paper panel sized to the entry count, the entries and the centred title, all
 * faded by the transition.
 */
using System;
using System.Collections.Generic;

#region 使用する名前空間
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
#endregion

namespace selnero {
    /// <summary>
    /// メニュー画面標準。メニュー画面はもとはこのクラスから継承させる
    /// SavesScreen,SelectTeamScreen は継承させてない
    /// </summary>
    abstract class MenuScreen : GameScreen {
        #region 宣言
        /// <summary>
        /// Top of the menu panel, recomputed on every Draw from the entry count.
        /// </summary>
        public int OffSetY { get; set; }

        public string menuTitle = "FITS";

        /// <summary>
        /// メニュー要素のリストを取得する
        /// </summary>
        protected IList<MenuButton> MenuEntries {
            get { return this.menuEntries; }
        }
        /// <summary>
        /// Subclasses fill this list, for example in LoadContent; the layout, input handling and
        /// drawing all index into it with selectedEntry.
        /// </summary>
        List<MenuButton> menuEntries = new List<MenuButton>();

        /// <summary>
        /// 選択した要素の番号 MenuEntriesのインデックスに従う 
        /// </summary>
        int selectedEntry = 0;
        #endregion

        #region メソッド
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="menuTitle"></param>
        public MenuScreen(string menuTitle) {
            this.menuTitle = menuTitle;
        }

        /// <summary>
        /// 入力を制御する
        /// </summary>
        /// <param name="input">入力状態</param>
        public override void HandleInput(InputState input) {
            PlayerIndex playerIndex;
            // Set when the mouse pointer lies over an entry, so a click only counts while
            // hovering.
            bool yoso = false;
            if(this.Mgr.Game.IsMouseVisible) {
                //---ボタンの上にある時にマウスが乗っているかを調べる---
                for(int i = 0; i < this.menuEntries.Count; i++) {
					// The mouse point is tested as a 1x1 rectangle; the first entry hit becomes
					// the selection, so hovering alone changes the highlighted entry.
					if(this.menuEntries[i].RctBlock.Intersects(new Rectangle((int)input.MousePosition.X,(int)input.MousePosition.Y,1,1))){
                        this.selectedEntry = i;
                        yoso = true;
                        break;
                    }
                }
                //---マウスが乗っている時に左クリックしたかを調べる---
                if(yoso && input.OnPressMouseLeftButton()) {
                    //---ARのボタンを選んでいなければ決定とみなす---
                    int iEntry = this.selectedEntry;
					// A click on the left arrow steps the choice back by one and returns at once,
					// so the same click is not also taken as a confirm.
					if(this.menuEntries[iEntry].ArrowRctLR[0].Intersects(new Rectangle((int)input.MousePosition.X, (int)input.MousePosition.Y, 1, 1))) {
                        int j = this.menuEntries[iEntry].GetIndex(this.menuEntries[this.selectedEntry].Text);
                        this.menuEntries[iEntry].SetIndex(j - 1);
                        OnMovedEntry(iEntry, PlayerIndex.One);
						return;
					}
					if(this.menuEntries[iEntry].ArrowRctLR[1].Intersects(new Rectangle((int)input.MousePosition.X, (int)input.MousePosition.Y, 1, 1))) {
                        int j = this.menuEntries[iEntry].GetIndex(this.menuEntries[this.selectedEntry].Text);
                        this.menuEntries[iEntry].SetIndex(j + 1);
                        OnMovedEntry(iEntry, PlayerIndex.One);
                        return;
					}
                    // A click on the entry but outside both arrows confirms it.
                    OnSelectEntry(this.selectedEntry, PlayerIndex.One);
                    return;
                }
            }

            if(input.IsUp(null)) {//---渡されたコントローラから、上入力が行われているか---
                Mgr.iPlay("pi");
                // メニュー要素を上に移動する
                selectedEntry--;
                // Moving up from the first entry wraps to the last, and moving down from the last
                // wraps to 0.
                if(selectedEntry < 0) selectedEntry = menuEntries.Count - 1;
            }
            if(input.IsDown(null)) {//下が行われているか
                Mgr.iPlay("pi");
                // メニューでの選択を一つ下に降ろす
                selectedEntry++;
                if(selectedEntry >= menuEntries.Count) selectedEntry = 0;
            }
            // Confirm takes precedence over cancel when both are reported in the same frame.
            if(input.IsMenuSelect(null, out playerIndex)) {//決定ボタンを押しているか
                OnSelectEntry(selectedEntry, playerIndex);
            } else if(input.IsMenuCancel(null, out playerIndex)) {//戻るボタンを押しているか
                OnCancel(playerIndex);
            }
            // Guard before indexing, because everything below reads menuEntries[selectedEntry].
            if(this.menuEntries.Count <= 0) return;
            if(this.menuEntries[selectedEntry].MenuList.Length > 1) {//---左右で選択肢を切り替える---
                // Both arrow values drop by 0.02 on each input pass and are set back to 1 when a
                // move succeeds, so from 1 they reach 0 after 50 passes.
                this.menuEntries[selectedEntry].ArrowLR[0] -= 0.02f;
                this.menuEntries[selectedEntry].ArrowLR[1] -= 0.02f;
                int idx = this.menuEntries[selectedEntry].GetIndex(this.menuEntries[selectedEntry].Text);
                // A negative index means the current text was not found among the entry's choices,
                // and left/right then does nothing.
                if(idx >= 0) {
                    if(input.IsRight(null)) {
                        // OnMovedEntry only fires when SetIndex reports success, unlike the
                        // mouse-arrow path, which calls it regardless.
                        if(this.menuEntries[selectedEntry].SetIndex(idx + 1)) {
                            this.menuEntries[selectedEntry].ArrowLR[1] = 1f;
                            OnMovedEntry(selectedEntry, PlayerIndex.One);
                        }
                    } else if(input.IsLeft(null)) {
                        if(this.menuEntries[selectedEntry].SetIndex(idx - 1)) {
                            this.menuEntries[selectedEntry].ArrowLR[0] = 1f;
                            OnMovedEntry(selectedEntry, PlayerIndex.One);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 指定されたメニュー要素をクリックした時に呼ばれる
        /// OKをクリックしたなど
        /// </summary>
        /// <param name="entryIndex">クリックした要素のインデックス</param>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex) {
            //---クリックによる選択された要素が存在しない時---
            if(menuEntries.Count == 0) return;
            // Only an empty list is guarded, so callers must pass an index that is in range.
            menuEntries[entryIndex].OnSelectEntry(playerIndex);
        }

        /// <summary>
        /// 指定されたメニュー要素のコンテンツを更新した時に呼ばれる
        /// ＯＫを左にスライドさせるとＸＸＸＸをＹＹＹＹにするかどうかの選択肢が
        /// 現れた場合
        /// </summary>
        /// <param name="entryIndex">選択要素</param>
        /// <param name="playerIndex">押したコントローラの番号</param>
        protected virtual void OnMovedEntry(int entryIndex, PlayerIndex playerIndex) {
            //---独自の要素がある場合---
            if(menuEntries.Count == 0) return;
            menuEntries[entryIndex].OnMovedEntry(playerIndex);
        }

        /// <summary>
        /// キャンセルボタンをクリックすると呼ばれる
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex) {
            return;
        }

        /// <summary>
        /// キャンセルボタンを押した時に呼ばれるイベントハンドラ
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e) {
            // Adapter with an event-handler signature, so a button's event can be wired straight
            // to the overridable OnCancel.
            OnCancel(e.PlayerIndex);
        }

        /// <summary>
        /// メニューの各要素のサイズをもとに描画領域の位置を更新する
        /// </summary>
        protected virtual void UpdateMenuEntryLocations() {
            //---スクリーンマネージャの画面のサイズを元に描画領域を決める---
            float transitionOffset = 0;
            // Each entry takes 48 px. With 4 entries and iMiddle 360, h is 192 and OffSetY is 360
            // - 96 - 128 = 136, which puts the entries at Y 256, 304, 352 and 400.
            int h = this.menuEntries.Count * 48;
            this.OffSetY = this.Mgr.iMiddle - h / 2 - 128;
            Vector2 position = new Vector2(0, this.OffSetY + 120);
            for(int i = 0;i < this.menuEntries.Count;i++) {
                MenuButton menuEntry = this.menuEntries[i];
                // Each entry is centred horizontally on its own width; transitionOffset stays 0
                // here, so neither shift below moves it.
                position.X = Mgr.GraphicsDevice.Viewport.Width / 2 - menuEntry.GetWidth(this) / 2;
                if(this.ScreenState == ScreenState.TransitionOn) {
                    position.X -= (transitionOffset * 256);
                } else {
                    position.X += (transitionOffset * 512);
                }
                menuEntry.Position = position;
                // The bounds are centred vertically on position.Y, the line the entry is placed
                // on.
                menuEntry.Rect = new Rectangle((int)position.X, (int)position.Y - menuEntry.GetHeight(this) / 2, menuEntry.GetWidth(this), menuEntry.GetHeight(this));
                position.Y += 48;//---次の要素が縦方向に48ずれた位置に来るようにオフセットをかける---
            }
        }

        /// <summary>
        /// スクリーンを更新して、選択されていない要素を非選択状態にする
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
            bool coveredByOtherScreen) {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // ポインタが重なったところだけinFocusをtrueにしている
            for(int i = 0; i < menuEntries.Count; i++) {
                // No entry is drawn as selected while another screen has focus or this one is
                // fading out.
                bool isSelected = IsActive && (i == selectedEntry);
                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }

        /// <summary>
        /// メニューの背景に見えているタイトルを表示する
        /// </summary>
        /// <param name="gameTime">経過時間</param>
        public override void Draw(GameTime gameTime) {
            // フェードの透過率
            float transitionOffset = 1f - (float)Math.Pow(TransitionPosition, 2);
            // The layout is rebuilt on every frame, so the positions follow the current entry
            // sizes and the manager's iMiddle.
            UpdateMenuEntryLocations();

            // A null title is replaced so getLanguage and MeasureString receive a string.
            if(menuTitle == null) menuTitle = "";
            GraphicsDevice graphics = Mgr.GraphicsDevice;
            SpriteBatch spriteBatch = Mgr.spriteBatch;
            SpriteFont font = Mgr.iFont["MSG"];
            spriteBatch.Begin();

            int h = this.menuEntries.Count * 48;
			// The panel is 600 px wide and 160 + 48 px per entry tall, stretched from a 385x512
			// source. The fade factor is 1 - TransitionPosition²: a position of 0.5 gives 0.75.
			spriteBatch.Draw(this.Mgr.iTex["paper01"],new Rectangle(graphics.Viewport.Width/2-300,this.OffSetY,600,160+h),new Rectangle(0,0,385,512),Color.White * transitionOffset);
            //---それぞれの要素に沿って---
            for(int i = 0; i < menuEntries.Count; i++) {
                MenuButton menuEntry = menuEntries[i];
                //---アクティブ状態（選択状態に） かつ選ばれた要素であれば---
                bool isSelected = IsActive && (i == selectedEntry);
                menuEntry.Draw(this, isSelected, gameTime);
            }

            //---描画の位置とサイズ---
            Vector2 pt;
            Vector2 textSize;
            //---タイトルを中央に配置---
            pt = new Vector2(graphics.Viewport.Width / 2, this.OffSetY + 56);
            string title = CsLanguage.getLanguage(menuTitle);
            textSize = font.MeasureString(title);//---文字列のサイズ---
            textSize = textSize / 2;
            Color titleColor =new Color(77, 64, 40) * transitionOffset;
            //---アニメーション（角度とか透過率とか）をかけて描画---
	        spriteBatch.DrawString(font, title, pt, titleColor, 0.0f, textSize, 1.0f, SpriteEffects.None, 0.0f);

			spriteBatch.End();
        }
        #endregion
    }
}
