namespace selnero
{
  using System;
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Content;
  using Microsoft.Xna.Framework.GamerServices;
  using Microsoft.Xna.Framework.Graphics;

  /// <summary>
  /// Helper class represents a menu entry. Currently all menu entries are
  /// the same size and have the same behavior, but you could easily
  /// subclass this to create menu entries with different sizes and behaviors
  /// (for instance checkbox entries that toggle between on and off, or a
  /// star rating entry.
  /// </summary>
  class MenuButton
	{
		
		// An event handler which the screen can attach to in order to be
		// notified when the user selects this menu entry.
		public event EventHandler<PlayerIndexEventArgs> Selected;
		
		// An event handler which the screen can attach to in order to be
		// notified when the user moved to this menu entry.
		public event EventHandler<PlayerIndexEventArgs> Moved;
		
		// Method for raising the Selected event
		protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
		{
			if (Selected != null)
				Selected(this, new PlayerIndexEventArgs(playerIndex));
		}
		
		// Method for raising the Moved event
		protected internal virtual void OnMovedEntry(PlayerIndex playerIndex)
		{
			if (Moved != null)
				Moved(this, new PlayerIndexEventArgs(playerIndex));
		}
		
		public float[] ArrowLR = new float[2]{0, 0};
		public Rectangle[] ArrowRctLR = new Rectangle[2]{ Rectangle.Empty, Rectangle.Empty };

		// Constructs a new menu entry with the specified text
		public MenuButton(string text)
		{
			// With a single-item MenuList the arrows stay hidden and SetIndex can only return this
			// text.
			this.m_Text = text;
			MenuList = new string[] { text };
		}		
		// Constructs a new menu entry with the specified text
		public MenuButton(string text, string[] sMenu)
		{
			this.Text = text;
			MenuList = sMenu;
			ArrowLR[0] = 0;
			ArrowLR[1] = 0;
		}
		
		public string[] MenuList{ get; set; }
		public int GetIndex(string text){
			int iResult = -1;
			// Returns the first exact match, or -1 if the text is not in MenuList.
			for(int i = 0; i < MenuList.Length; i++){
				if(MenuList[i] == text){
					iResult = i;
					break;
				}
			}
			return iResult;
		}
		public bool SetIndex(int index){
			bool bResult = true;
			// Out-of-range values are clamped to the nearest end and Text is still updated; the
			// false result only signals the clamp. For example, -3 selects MenuList[0] and returns
			// false. An empty MenuList makes the upper clamp -1, and indexing it throws.
			if(index < 0){
				index = 0;
				bResult = false;
			}
			if(index > (MenuList.Length - 1)){
				index = MenuList.Length -1;
				bResult = false;
			}
			Text = MenuList[index];
			return bResult;
		}
		
		// Stores the text displayed by this entry
		string m_Text;
		
		// Gets or sets the text of this menu entry.
		public string Text
		{
		    get { return m_Text; }
			set { m_Text = value; }
		}

		// Gets or sets the position at which to draw this menu entry.
		Vector2 position;
		
		public Vector2 Position
		{
		    get { return position; }
			set { position = value; }
		}
		
		Rectangle rect;
		
		public Rectangle Rect
		{
		    get { return rect; }
			set { rect = value; }
		}
		
		public Rectangle RctBlock
		{
		    get;set;
		}

		// 時間の処理に使うフィールド
		float selectionFade;

		// 更新
		public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
		{
			// When the menu selection changes, entries gradually fade between
			// their small and large sizes.
			float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

			// selectionFade goes from 0 to 1 in a quarter second (speed x4) and is clamped to [0,
			// 1].
			if (isSelected)
				selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
			else
				selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
		}

		// 表示
		public virtual void Draw(MenuScreen screen, bool isSelected, GameTime gameTime)
		{
			// Draw the selected entry in yellow, otherwise white.
			Color color = isSelected ? Color.Yellow : Color.White;
			
			// Pulsate value used to blink the selected menu entry.
			double time = gameTime.TotalGameTime.TotalSeconds;
			
			// Sin ranges over [-1, 1], so pulsate swings between 0 and 2.12, about once a second
			// (6 rad/s). The blink below scales it by 0.2, which gives a background alpha of up to
			// about 0.42.
			float pulsate = ((float)Math.Sin(time * 6) + 1) * 1.06f;
			
			// Modify the alpha to fade text out during transitions.
			color *= screen.TransitionAlpha;
			
			// Draw text, centered on the middle of each line.
			ScreenManager mgr = screen.Mgr;
			SpriteBatch spriteBatch = mgr.spriteBatch;
			SpriteFont spFont = mgr.iFont["MSG"];
			
			Vector2 origin = new Vector2(0, spFont.LineSpacing / 2);
			
			const int W = 400;
			const int H = 48;
			// RctBlock is always 400x48, centred on rect regardless of rect's own size.
			RctBlock = new Rectangle(this.rect.Left + this.rect.Width / 2 - (W / 2),
			                         this.rect.Top + this.rect.Height / 2 - (H / 2),
			                         W, H);
			spriteBatch.Draw(mgr.iTex["kiwaku"], RctBlock, new Rectangle(0, 0, 512, 64), Color.White);

			// 左右メニュー矢印
			for(int i = 0; i < 2; i++){
				float alpha = isSelected ? 1f : 0.2f;
				// 左右の矢印を代入する。
				if(MenuList.Length > 1)
					if(ArrowLR[i] < 0.5f) ArrowLR[i] = 0.5f;
			
				if(ArrowLR[i] > 0){
					// The left arrow sits at the box's horizontal centre, not its left edge. The
					// right arrow sits 32 px wide with a 5 px gap inside the right edge. Both are
					// centred vertically, offset by 17.
					int iX = i ==0 ?  RctBlock.Left + RctBlock.Width / 2 : RctBlock.X + RctBlock.Width - 32 - 5;
					ArrowRctLR[i] = new Rectangle(iX, RctBlock.Y + (RctBlock.Height / 2 - 17), 32, 32);
					// はじでタップ入力不可視
					if(i == 0 && this.Text == MenuList[0]){
						alpha = 0;
					}
					if(i == 1 && this.Text == MenuList[MenuList.Length - 1]){
						alpha = 0;
					}
					mgr.spriteBatch.Draw(screen.Mgr.iTex["yajirusi"], ArrowRctLR[i],
					                        new Rectangle(1 + 33 * i, 1, 32, 32), Color.BurlyWood * ArrowLR[i] * alpha);
				}
			}

			// 選択項目の背景をブリンクさせる
			if (isSelected)
				spriteBatch.Draw(mgr.iTex["blank"], RctBlock, Color.White * pulsate * 0.2f);

			if (m_Text != null)
			{
				const int margin = 20;
				// A text such as "A_B" is drawn as two localized halves in the left and right
				// quarters of the box. Any parts after the second are ignored.
				string[] parts = m_Text.Split('_');
				if (parts.Length >= 2)
				{
					// 二分割表示
					Vector2 sizeL = spFont.MeasureString(CsLanguage.getLanguage(parts[0]));
					Vector2 sizeR = spFont.MeasureString(CsLanguage.getLanguage(parts[1]));
					// For a 400 px box with a 20 px margin, the left half centres at Left + 110
					// and the right at Left + 298.
					float xL = RctBlock.Left + margin + (RctBlock.Width - margin * 2) / 4 - sizeL.X / 2f;
					float xR = RctBlock.Left + RctBlock.Width / 4 * 3 - sizeR.X / 2f - 2f;
					// The two-part label is positioned from rect.Top + 63, not from Position.
					// Position is used only for the single label.
					spriteBatch.DrawString(spFont, CsLanguage.getLanguage(parts[0]), new Vector2(xL, this.rect.Top + 63 - sizeL.Y),
					                       color, 0, origin, 1f, SpriteEffects.None, 0);
					spriteBatch.DrawString(spFont, CsLanguage.getLanguage(parts[1]), new Vector2(xR, this.rect.Top + 63 - sizeR.Y),
					                       color, 0, origin, 1f, SpriteEffects.None, 0);
					return;
				}
				spriteBatch.DrawString(spFont, CsLanguage.getLanguage(m_Text), position, color, 0,
				                       origin, 1f, SpriteEffects.None, 0);
			}
		}
		
		public virtual int GetHeight(MenuScreen screen)
		{
			return screen.Mgr.iFont["MSG"].LineSpacing;
		}

		// Queries how wide the entry is, used for centering on the screen.
		public virtual int GetWidth(MenuScreen screen)
		{
			// Width comes from the localized string, so it can differ from the width of the raw
			// key.
			if(Text == null) return 0;
			
			return (int)screen.Mgr.iFont["MSG"].MeasureString(CsLanguage.getLanguage(Text)).X;
		}
	}
}
