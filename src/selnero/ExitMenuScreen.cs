namespace selnero
{
  using System;
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Content;
  using Microsoft.Xna.Framework.GamerServices;
  using Microsoft.Xna.Framework.Graphics;

  /// <summary>
  /// The pause menu comes up over the top of the game,
  /// giving the player options to resume or quit.
  /// </summary>
  class ExitMenuScreen : MenuScreen
  {
    /// <summary>
    /// An event handler which the screen can attach to in order to be
    /// notified when the user selects this menu entry.
    /// </summary>
    public event EventHandler<PlayerIndexEventArgs> Selected;

    public ExitMenuScreen(string strTitle) : base("終了")
    {
      menuTitle = strTitle;

      // 選択肢をカテゴリーで切り分けて準備する
      string[] mList = { "はい", "いいえ" };
      // The title text selects the choice set; any other title keeps the default yes/no pair.
      // Choice order differs per title, so a handler that goes by entry position must follow it.
      switch (strTitle)
      {
        case "データを初期化しますか?":
          mList = new string[] { "データ初期化", "取り消し" };
          break;
        case "ゲームを終了しますか?":
          mList = new string[] { "ゲームを終了", "取り消し" };
          break;
        case "メニューに戻りますか?":
          mList = new string[] { "取り消し", "メニューへ戻る" };
          break;
        case "一時中断":
          mList = new string[] { "OK" };
          break;
      }
      MenuButton mnu;
      foreach(string s in mList){
        mnu = new MenuButton(s);
        mnu.Text = s;
        // Each choice raises this screen's single Selected event with the chosen button as sender,
        // so listeners tell choices apart by the sender's Text.
        mnu.Selected += new EventHandler<PlayerIndexEventArgs>(mnu_Selected);
        MenuEntries.Add(mnu);
      }
    }

    public override void HandleInput(InputState input)
    {
      PlayerIndex playerIndex;
      // Cancel closes the screen without raising Selected; base input handling still runs this
      // frame.
      if (input.IsMenuCancel(null, out playerIndex))
      {
        Mgr.iPlay("pib");
        ExitScreen();
      }
      base.HandleInput(input);
    }

    void mnu_Selected(object sender, PlayerIndexEventArgs e){
        if (Selected != null)
            Selected(sender, e);
      // The screen closes after any choice, even when no listener is attached.
      ExitScreen();
    }
    /// <summary>
    /// 最終更新
    /// </summary>
    public override void UnloadContent()
    {
        Mgr.isPause = false;
    }
    /// <summary>
    /// 描画
    /// </summary>
    /// <param name="gameTime"></param>
    public override void Draw(GameTime gameTime)
    {
      Mgr.FadeBackBufferToBlack(0.95f);
      // The pause flag is set on every draw and cleared only in UnloadContent, so it stays on
      // while this screen is shown.
      Mgr.isPause = true;

      Mgr.spriteBatch.Begin();

      Mgr.iDrawButtonNavi(Mgr.spriteBatch, new Vector2(Mgr.iCenter, Mgr.iAreaGame.Bottom - 70),
                          new string[]{"A_決定", "+_選択", "B_戻る"}, new float[]{1, 1, 1}, 1, ScreenManager.iNaviViewStyle.Yoko);

      Mgr.spriteBatch.End();

      base.Draw(gameTime);
    }
  }
}
