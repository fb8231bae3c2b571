/*
 * Options menu whose entries each hold a list of choices encoded as "label_value" strings.
 * LoadContent builds those entries with the current setting preselected. Changing a choice runs
 * mnu_Moved, which parses the value, writes it into Mgr.gDataVol and applies it at once.
 * Confirming an entry runs OptionsMenuScreen_Selected, which either asks to reset the data or
 * saves and closes. Cancel always saves the settings and closes the menu.
 */
using System;

#region 使用する名前空間
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace selnero {
    /// <summary>
    /// 設定変更メニュー
    /// </summary>
    class OptionsMenuScreen : MenuScreen {
        public OptionsMenuScreen() : base("Options") {
        }

        /// <summary>
        /// オプション項目
        /// </summary>
        public override void LoadContent() {
            // This replaces the title passed to the constructor; MenuScreen.Draw passes it through
            // getLanguage.
            menuTitle = "オプション";
            string[] vs = null;
            string[] ti = "言語,音楽,効果音,振動,データ初期化".Split(',');
            // In trial mode the data-reset entry is left out.
            if(Guide.IsTrialMode) ti = "言語,音楽,効果音,振動".Split(',');
            string msg = "";
            for(int i = 0; i < ti.Length;i++) {
                string s = ti[i];
                switch(s) {
                    case "言語":
                        vs = new string[] { "日本語","ENGLISH" };
                        // iLanguage is used as an index: 0 is 日本語 and 1 is ENGLISH, the same
                        // values mnu_Moved writes.
                        msg = vs[Mgr.gDataVol.iLanguage];
                        break;
                    case "戻る":		//未使用
                        vs = null;
                        msg = Mgr.iSaveUse ? "保存をして戻る" : "戻る";
                        break;
                    case "データ初期化":
                        vs = null;
                        msg = "データ初期化";
                        break;
                    case "音楽":
                        vs = new string[] { "なし","小さい","普通","大きい" };
                        msg = Mgr.gDataVol.iGetVolumeMusic(Mgr.gDataVol.VolumeMusic);
                        break;
                    case "効果音":
                        vs = new string[] { "なし","小さい","普通","大きい" };
                        msg = Mgr.gDataVol.iGetVolumeSE(Mgr.gDataVol.VolumeSE);
                        break;
                    case "振動":
                        vs = new string[] { "なし","弱い","普通","強い" };
                        msg = Mgr.gDataVol.iGetVibration(Mgr.gDataVol.Vibration);
                        break;
                    default:
                        vs = null;
                        break;
                }
                if(vs != null) {
                    string strNow = "";
                    for(int j = 0;j < vs.Length;j++) {
                        // Each choice is prefixed with its label: for 音楽 with a current value of
                        // 普通, vs becomes 音楽_なし … 音楽_大きい and strNow is 音楽_普通.
                        vs[j] = ti[i] + "_"+ vs[j];
                        if(vs[j] == ti[i] + "_" + msg) strNow = vs[j];
                    }
                    // If the stored setting matches no choice, the first choice is shown.
                    if(strNow == "") strNow = vs[0];
                    MenuButton entry = new MenuButton(strNow,vs);
                    entry.Selected += OptionsMenuScreen_Selected;
                    entry.Moved += new EventHandler<PlayerIndexEventArgs>(mnu_Moved);
                    this.MenuEntries.Add(entry);
                } else {
                    // The reset entry carries plain text with no underscore, so mnu_Moved ignores
                    // it and Selected reads vs[0] as its whole text.
                    MenuButton entry = new MenuButton(msg);
                    entry.Selected += OptionsMenuScreen_Selected;
                    entry.Moved += new EventHandler<PlayerIndexEventArgs>(mnu_Moved);
                    this.MenuEntries.Add(entry);
                }
            }
        }

        /// <summary>
        /// データ初期化、保存をして戻る、戻る
        /// </summary>
        private void OptionsMenuScreen_Selected(object sender,PlayerIndexEventArgs e) {
            MenuButton entry = (MenuButton)sender;
            // vs[0] is the label part of "label_value", which tells the handler which entry was
            // used.
            string[] vs = entry.Text.Split('_');
            Mgr.iPlay("pia");
            if(vs[0] == "データ初期化") {
                // The reset is only performed after the confirmation screen reports its choice to
                // MnuExit_Selected.
                ExitMenuScreen confirmExitMessageBox = new ExitMenuScreen("データを初期化しますか?");
                confirmExitMessageBox.Selected += MnuExit_Selected;
                Mgr.AddScreen(confirmExitMessageBox,e.PlayerIndex);
            } else {
                // When iSaveUse is set, confirming any entry other than the reset starts the save
                // selector and closes the menu; otherwise only an entry labelled 戻る closes it.
                if(Mgr.iSaveUse) {
                    Mgr.iBeginShowselector("保存");
                    ExitScreen();
                } else {
                    if(vs[0] == "戻る") ExitScreen();
                }
            }
        }

        /// <summary>
        /// データ初期化する
        /// </summary>
        private void MnuExit_Selected(object sender,PlayerIndexEventArgs e) {
            MenuButton entry = (MenuButton)sender;
			// Only the データ初期化 answer starts the delete selector; either answer closes this options
			// screen, because ExitScreen is called on this screen.
			switch(entry.Text) {
                case "データ初期化":
                    Mgr.iPlay("pia");
                    Mgr.iBeginShowselector("削除");
                    break;
                default:
                    Mgr.iPlay("pib");
                    break;
            }
            ExitScreen();
        }

        private void mnu_Moved(object sender,PlayerIndexEventArgs e) {
            Mgr.iPlay("slide");
            float v = 0f;
            MenuButton entry = (MenuButton)sender;
            string[] vs = entry.Text.Split('_');
            if(vs.Length < 2) return;
			// Values map as なし 0, 小さい or 弱い 0.35, 普通 0.5, and 大きい or 強い 0.9; the language cases
			// leave v at 0, but their label is 言語, so no volume is written.
			switch(vs[1]) {
                case "日本語":
                    Mgr.gDataVol.iLanguage = 0;
                    CsLanguage.iLanguage = Mgr.gDataVol.iLanguage;
                    break;
                case "ENGLISH":
                    Mgr.gDataVol.iLanguage = 1;
                    CsLanguage.iLanguage = Mgr.gDataVol.iLanguage;
                    break;
				case "なし":
					v = 0f; break;
				case "小さい":
				case "弱い":
					v = 0.35f; break;
				case "普通":
					v = 0.5f;  break;
				case "大きい":
				case "強い":
					v = 0.9f;  break;
			}
			// The new value takes effect at once as a preview: a test vibration, the music volume,
			// or the sound-effect sample at the new level.
			if(vs[0] == "振動") {
				Mgr.gDataVol.Vibration = v;
                Mgr.iVibrationSet(-1,200,0.8f,0.8f);
			} else if(vs[0] == "音楽") {
				Mgr.gDataVol.VolumeMusic = v;
				Mgr.iMusicVolume("fbgm1",v);
			} else if(vs[0] == "効果音") {
                Mgr.iMusic("");
				Mgr.gDataVol.VolumeSE = v;
				Mgr.iSeVolume("pia",v);
			}
        }

        public override void HandleInput(InputState input) {
            PlayerIndex playerIndex;
            // Cancel saves the settings and exits before the base input runs; the base then sees
            // the same cancel, but its OnCancel does nothing.
            if(input.IsMenuCancel(null, out playerIndex)) {//戻るボタンを押しているか
                Mgr.iBeginShowselector("設定のみ保存");
                Mgr.iMusic("");
                Mgr.iPlay("pib");
                ExitScreen();
            }
            base.HandleInput(input);
        }

        public override void Draw(GameTime gameTime) {
            // The background is darkened and the button hints drawn first, so base.Draw puts the
            // panel and entries on top.
            Mgr.FadeBackBufferToBlack(0.9f);		//背景を暗くする
            base.Mgr.spriteBatch.Begin();
			Mgr.iDrawButtonNavi(Mgr.spriteBatch,new Vector2(Mgr.iCenter,Mgr.iAreaGame.Bottom-70),
				new string[] {"A_決定","+_選択","B_戻る"},new float[]{1f,1f,1f},1f,ScreenManager.iNaviViewStyle.Yoko);
            base.Mgr.spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
