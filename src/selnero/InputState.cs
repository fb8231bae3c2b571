/*
 * Tracks keyboard, gamepad and mouse input for up to four players, keeping both the current and
 * the previous snapshot of each device so callers can detect presses and releases rather than only
 * held state. Update must run once per frame before any query: it moves current states into the
 * last-state arrays, polls new ones, picks the first gamepad with a digital button held as the
 * selected player, and drives one vibration queue per controller. Most queries take an optional
 * player index; when it is null they try players One to Four in order. The menu helpers map
 * several keys and buttons to one action. The most recently constructed instance is reachable
 * through the static Instance property, and a static flag links IsMenuSelect with IsMenuSelectUp.
 */
namespace selnero {
	using System;
	using System.Collections.Generic;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Input;
	using Microsoft.Xna.Framework.Input.Touch;

	public class InputState {
		/// <summary>
		/// Sizes every per-player array; Update casts indices 0 to 3 straight to PlayerIndex, so
		/// the arrays and the four PlayerIndex values must stay in step.
		/// </summary>
		public const int MaxInputs = 4;
		/// <summary>
		/// Null until an instance is built; each new construction replaces it.
		/// </summary>
		private static InputState m_Instance = null;
		/// <summary>
		/// Current and Last arrays are paired by player index; a press is "down in Current, up in
		/// Last", so both must be refreshed together in Update.
		/// </summary>
		readonly public KeyboardState[] CurrentKeyboardStates;
		readonly public GamePadState[] CurrentGamePadStates;
		readonly public KeyboardState[] LastKeyboardStates;
		readonly public GamePadState[] LastGamePadStates;
		public MouseState m_OldMouseState;
		public MouseState m_CurMouseState;
		/// <summary>
		/// Becomes true the first time a pad reports connected and is not cleared anywhere in this
		/// class.
		/// </summary>
		readonly public bool[] GamePadWasConnected;
		public TouchCollection TouchState;
		public readonly List<GestureSample> Gestures = new List<GestureSample>();

		public InputState(Microsoft.Xna.Framework.Game game) {
			this.CurrentKeyboardStates = new KeyboardState[MaxInputs];
			this.CurrentGamePadStates = new GamePadState[MaxInputs];
			this.LastKeyboardStates = new KeyboardState[MaxInputs];
			this.LastGamePadStates = new GamePadState[MaxInputs];
			this.GamePadWasConnected = new bool[MaxInputs];
			// Seeding both mouse states with one real reading means the first Update compares
			// against an actual state, so it reports no spurious click or release edge.
			m_CurMouseState = Mouse.GetState();
			m_OldMouseState = m_CurMouseState;
			m_Instance = this;

			// The field initializer creates only the array, with null slots; this loop must run
			// before Update or AddVibration index into it.
			for (int c = 0; c < Vibrations.Length; c++) {
				Vibrations[c] = new List<ControllerEvent>();
			}

		}

		/// <summary>
		/// One FIFO queue per controller; only the head entry ever drives the motors.
		/// </summary>
		List<ControllerEvent>[] Vibrations = new List<ControllerEvent>[MaxInputs];
		/// <summary>
		/// frame holds a duration that Update adds to total game milliseconds; finalFrame is the
		/// resulting absolute end time; onplay marks that the head has started.
		/// </summary>
		public class ControllerEvent {
			public double finalFrame;
			public double frame;
			public float leftMotor;
			public float rightMotor;
			public bool onplay;
		}


		/// <summary>
		/// Appends to the player's queue, so vibrations play one after another rather than
		/// overlapping; the duration is read as milliseconds in Update.
		/// </summary>
		public void AddVibration(PlayerIndex player, int frames, float leftMotor, float rightMotor) {
			ControllerEvent newEvent = new ControllerEvent();
			newEvent.frame = frames;
			newEvent.leftMotor = leftMotor;
			newEvent.rightMotor = rightMotor;
			newEvent.onplay = false;
			Vibrations[(int)player].Add(newEvent);

		}


		public static InputState Instance {
			get {
				return m_Instance;
			}
		}

		/// <summary>
		/// Static, so it is shared by every instance; set by IsMenuSelect and cleared only by
		/// IsMenuSelectUp.
		/// </summary>
		static bool iOldMenuSelect = false;

		/// <summary>
		/// True only on the Update where the left button went from released to pressed.
		/// </summary>
		public bool OnPressMouseLeftButton() {
			if (m_CurMouseState.LeftButton == ButtonState.Pressed && m_OldMouseState.LeftButton == ButtonState.Released) {
				return true;
			}
			return false;
		}


		public void Update(GameTime gt, bool iPause) {
			m_OldMouseState = m_CurMouseState;
			m_CurMouseState = Mouse.GetState();
			// Cleared each frame so the selected player is chosen afresh; selectedPlayer and pidx
			// keep their old values when no pad is active.
			setSelectedPlayer = false;
			for (int c = 0; c < MaxInputs; ++c) {
				LastKeyboardStates[c] = CurrentKeyboardStates[c];
				LastGamePadStates[c] = CurrentGamePadStates[c];

				CurrentKeyboardStates[c] = Keyboard.GetState((PlayerIndex)c);
				CurrentGamePadStates[c] = GamePad.GetState((PlayerIndex)c);

				if (CurrentGamePadStates[c].IsConnected) {
					GamePadWasConnected[c] = true;
				}

				// The first active pad in index order wins; if pads Two and Three both have
				// buttons held, selectedPlayer becomes 1.
				if (!setSelectedPlayer && IsActiveGamePad(ref CurrentGamePadStates[c]) ) {
					selectedPlayer = c;
					setSelectedPlayer = true;
					pidx = (PlayerIndex) c;
				}

			}


			for (int c = 0; c < Vibrations.Length; c++) {
				// When paused or empty the motors are zeroed every frame, but queued entries stay;
				// a started head keeps its absolute end time, so if game time advances during the
				// pause it may be removed on the first unpaused frame.
				if (Vibrations[c].Count == 0 || iPause) {
					GamePad.SetVibration((PlayerIndex)c, 0f, 0f);
				} else {
					ControllerEvent headEvent = Vibrations[c][0];
					if (!headEvent.onplay) {
						// Example: duration 500 at 10000 ms gives finalFrame 10500, and the head
						// is removed on the first Update after that. The next entry starts one
						// Update later, so the old motor values persist for that one frame.
						headEvent.finalFrame = gt.TotalGameTime.TotalMilliseconds + headEvent.frame;
						headEvent.onplay = true;
						GamePad.SetVibration((PlayerIndex)c, headEvent.leftMotor, headEvent.rightMotor);
					} else if (gt.TotalGameTime.TotalMilliseconds > headEvent.finalFrame) {
						Vibrations[c].RemoveAt(0);
					}
				}
			}
		}

		/// <summary>
		/// A null player means any of the four players may trigger it.
		/// </summary>
		public bool onPress(Keys key) {
			PlayerIndex playerIndex;
			return onPress(key, null, out playerIndex);
		}

		public bool onPress(Buttons key) {
			PlayerIndex playerIndex;
			return onPress(key, null, out playerIndex);
		}

		/// <summary>
		/// Only the listed digital buttons count; triggers and stick deflection never make a pad
		/// active.
		/// </summary>
		private static bool IsActiveGamePad(ref GamePadState gamePadState) {
			if (gamePadState.IsConnected) {
				if (gamePadState.Buttons.A == ButtonState.Pressed ||
					gamePadState.Buttons.B == ButtonState.Pressed ||
					gamePadState.Buttons.X == ButtonState.Pressed ||
					gamePadState.Buttons.Y == ButtonState.Pressed ||
					gamePadState.Buttons.Start == ButtonState.Pressed ||
					gamePadState.Buttons.Back == ButtonState.Pressed ||
					gamePadState.Buttons.LeftShoulder == ButtonState.Pressed ||
					gamePadState.Buttons.RightShoulder == ButtonState.Pressed ||
					gamePadState.Buttons.LeftStick == ButtonState.Pressed ||
					gamePadState.Buttons.RightStick == ButtonState.Pressed ||
					gamePadState.DPad.Up == ButtonState.Pressed ||
					gamePadState.DPad.Left == ButtonState.Pressed ||
					gamePadState.DPad.Right == ButtonState.Pressed ||
					gamePadState.DPad.Down == ButtonState.Pressed) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// With a null player the OR chain stops at the first match, so playerIndex names the
		/// matching player, or Four when none matched.
		/// </summary>
		public bool onPress(Keys key, PlayerIndex? controllingPlayer,
							out PlayerIndex playerIndex) {
			if (controllingPlayer.HasValue) {
				playerIndex = controllingPlayer.Value;
				int c = (int)playerIndex;
				return CurrentKeyboardStates[c].IsKeyDown(key) && LastKeyboardStates[c].IsKeyUp(key);
			} else {
				// no controlling player set, check all controllers
				return onPress(key, PlayerIndex.One, out playerIndex) ||
					onPress(key, PlayerIndex.Two, out playerIndex) ||
					onPress(key, PlayerIndex.Three, out playerIndex) ||
					onPress(key, PlayerIndex.Four, out playerIndex);
			}
		}

		private Vector2 pOne = Vector2.Zero;
		private Vector2 pTwo = Vector2.Zero;
		private Vector2 pThree = Vector2.Zero;
		private Vector2 pFour = Vector2.Zero;



		/// <summary>
		/// Reports a button edge for one player, or the first of four players when none is given;
		/// thumbstick directions get extra filtering below.
		/// </summary>
		public bool onPress(Buttons button, PlayerIndex? controllingPlayer,
							out PlayerIndex playerIndex) {
			if (controllingPlayer.HasValue) {
				playerIndex = controllingPlayer.Value;
				int c = (int)playerIndex;
				bool Presses = CurrentGamePadStates[c].IsButtonDown(button) && (LastGamePadStates[c].IsButtonUp(button));

				if (Presses) {

					// A horizontal stick press also needs X to dominate Y, X above 0.03 now, and X
					// exactly zero last frame. Example: current left stick (0.5, 0.2) with
					// previous X 0 passes; previous X 0.01 rejects it, so repeating needs the
					// stick back at exactly zero.
					if (button == Buttons.LeftThumbstickLeft || button == Buttons.LeftThumbstickRight) {
						if (Math.Abs(CurrentGamePadStates[c].ThumbSticks.Left.Y) > Math.Abs(CurrentGamePadStates[c].ThumbSticks.Left.X)) {
							Presses = false;
						} else {
							if (Math.Abs(CurrentGamePadStates[c].ThumbSticks.Left.X) > 0.03f && Math.Abs(LastGamePadStates[c].ThumbSticks.Left.X) == 0) {
							} else {
								Presses = false;
							}
						}
					}

					if (button == Buttons.RightThumbstickRight || button == Buttons.RightThumbstickLeft) {
						if (Math.Abs(CurrentGamePadStates[c].ThumbSticks.Right.Y) > Math.Abs(CurrentGamePadStates[c].ThumbSticks.Right.X)) {
							Presses = false;
						} else {
							if (Math.Abs(CurrentGamePadStates[c].ThumbSticks.Right.X) > 0.03f && Math.Abs(LastGamePadStates[c].ThumbSticks.Right.X) == 0) {
							} else {
								Presses = false;
							}
						}
					}
					// Vertical stick presses mirror the horizontal rule with Y dominant; when |X|
					// equals |Y| the dominance check passes for both axes.
					if (button == Buttons.LeftThumbstickUp || button == Buttons.LeftThumbstickDown) {
						if (Math.Abs(CurrentGamePadStates[c].ThumbSticks.Left.Y) < Math.Abs(CurrentGamePadStates[c].ThumbSticks.Left.X)) {
							Presses = false;
						} else {
							if (Math.Abs(CurrentGamePadStates[c].ThumbSticks.Left.Y) > 0.03f && Math.Abs(LastGamePadStates[c].ThumbSticks.Left.Y) == 0) {
							} else {
								Presses = false;
							}
						}
					}

					if (button == Buttons.RightThumbstickUp || button == Buttons.RightThumbstickDown) {
						if (Math.Abs(CurrentGamePadStates[c].ThumbSticks.Right.Y) < Math.Abs(CurrentGamePadStates[c].ThumbSticks.Right.X)) {
							Presses = false;
						} else {
							if (Math.Abs(CurrentGamePadStates[c].ThumbSticks.Right.Y) > 0.03f && Math.Abs(LastGamePadStates[c].ThumbSticks.Right.Y) == 0) {
							} else {
								Presses = false;
							}
						}
					}
				}
				return Presses;
			} else {
				// no controlling player set, check all controllers
				return onPress(button, PlayerIndex.One, out playerIndex) ||
					onPress(button, PlayerIndex.Two, out playerIndex) ||
					onPress(button, PlayerIndex.Three, out playerIndex) ||
					onPress(button, PlayerIndex.Four, out playerIndex);
			}
		}


		/// <summary>
		/// Sums, over all pads and both sticks, the Y value a stick held last frame when it reads
		/// exactly zero now. Example: left Y was 0.8 and is now 0, adding 0.8. The result is
		/// nonzero only on the frame of release.
		/// </summary>
		public float GetThumbPowerFree() {
			float power = 0;
			for (int c = 0; c < MaxInputs; c++) {

				if (CurrentGamePadStates[c].ThumbSticks.Right.Y == 0)
					if (LastGamePadStates[c].ThumbSticks.Right.Y != 0)
						power += LastGamePadStates[c].ThumbSticks.Right.Y;

				if (CurrentGamePadStates[c].ThumbSticks.Left.Y == 0)
					if (LastGamePadStates[c].ThumbSticks.Left.Y != 0)
						power += LastGamePadStates[c].ThumbSticks.Left.Y;

			}
			return power;
		}

		/// <summary>
		/// True only on the Update where the middle button went from pressed to released.
		/// </summary>
		public bool OnReleaseMouseMiddleButton() {
			if (m_CurMouseState.MiddleButton == ButtonState.Released && m_OldMouseState.MiddleButton == ButtonState.Pressed) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks player One's keyboard only.
		/// </summary>
		public bool OnPressShift(Keys keys, bool Shift) {
			PlayerIndex playerIndex = PlayerIndex.One;
			return OnPressShift(keys, Shift, PlayerIndex.One, out playerIndex);
		}
		public bool OnPressShift(Keys keys, bool Shift, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex) {

			// Shift must match exactly: with Shift false the key counts only when neither shift
			// key is held. The out value from this line is overwritten by onPress on the next.
			bool pShift = IsDown(Keys.RightShift, controllingPlayer, out playerIndex) || IsDown(Keys.LeftShift, controllingPlayer, out playerIndex);
			if (onPress(keys, controllingPlayer, out playerIndex) && pShift == Shift)
				return true;
			return false;
		}

		/// <summary>
		/// With a null player this is true if the button is up on any one pad, not on all of them.
		/// </summary>
		public bool IsUp(Buttons button, PlayerIndex? controllingPlayer,
							out PlayerIndex playerIndex) {
			if (controllingPlayer.HasValue) {
				playerIndex = controllingPlayer.Value;
				int c = (int)playerIndex;
				return CurrentGamePadStates[c].IsButtonUp(button);
			} else {
				// no controlling player set, check all controllers
				return IsUp(button, PlayerIndex.One, out playerIndex) ||
					IsUp(button, PlayerIndex.Two, out playerIndex) ||
					IsUp(button, PlayerIndex.Three, out playerIndex) ||
					IsUp(button, PlayerIndex.Four, out playerIndex);
			}
		}


		/// <summary>
		/// As with buttons, a null player yields true when the key is up for any player.
		/// </summary>
		public bool IsUp(Keys key, PlayerIndex? controllingPlayer,
							out PlayerIndex playerIndex) {
			if (controllingPlayer.HasValue) {
				playerIndex = controllingPlayer.Value;
				int c = (int)playerIndex;
				return CurrentKeyboardStates[c].IsKeyUp(key);
			} else {
				// no controlling player set, check all controllers
				return IsUp(key, PlayerIndex.One, out playerIndex) ||
					IsUp(key, PlayerIndex.Two, out playerIndex) ||
					IsUp(key, PlayerIndex.Three, out playerIndex) ||
					IsUp(key, PlayerIndex.Four, out playerIndex);
			}

		}


		public bool IsDown(Keys key, PlayerIndex? controllingPlayer,
							out PlayerIndex playerIndex) {
			if (controllingPlayer.HasValue) {
				playerIndex = controllingPlayer.Value;
				int c = (int)playerIndex;
				return CurrentKeyboardStates[c].IsKeyDown(key);
			} else {
				// no controlling player set, check all controllers
				return IsDown(key, PlayerIndex.One, out playerIndex) ||
					IsDown(key, PlayerIndex.Two, out playerIndex) ||
					IsDown(key, PlayerIndex.Three, out playerIndex) ||
					IsDown(key, PlayerIndex.Four, out playerIndex);
			}

		}


		public bool IsDown(Buttons button, PlayerIndex? controllingPlayer,
							out PlayerIndex playerIndex) {
			if (controllingPlayer.HasValue) {
				playerIndex = controllingPlayer.Value;
				int c = (int)playerIndex;
				return CurrentGamePadStates[c].IsButtonDown(button);
			} else {
				// no controlling player set, check all controllers
				return IsDown(button, PlayerIndex.One, out playerIndex) ||
					IsDown(button, PlayerIndex.Two, out playerIndex) ||
					IsDown(button, PlayerIndex.Three, out playerIndex) ||
					IsDown(button, PlayerIndex.Four, out playerIndex);
			}
		}

		/// <summary>
		/// Unlike the Keys overload below, this one reads only player One's pad.
		/// </summary>
		public bool IsDown(Buttons button) {
			PlayerIndex playerIndex;
			return IsDown(button, PlayerIndex.One, out playerIndex);
		}

		public bool IsDown(Keys key) {
			PlayerIndex playerIndex;

			return IsDown(key, null, out playerIndex);

		}

		/// <summary>
		/// The gamepad is tested first; when it fails, playerIndex is whatever the keyboard check
		/// last set.
		/// </summary>
		public bool onKeyButtons(Buttons button, Keys key, PlayerIndex? controllingPlayer,
			 out PlayerIndex playerIndex) {
			if (onPress(button, controllingPlayer, out playerIndex))
				return true;
			if (onPress(key, controllingPlayer, out playerIndex))
				return true;
			return false;
		}


		public Vector2 MousePosition {
			get {
				return new Vector2(m_CurMouseState.X, m_CurMouseState.Y);
			}
		}



		public bool IsDownMouseRightButton() {
			return m_CurMouseState.RightButton == ButtonState.Pressed;
		}

		public bool IsDownMouseMiddleButton() {
			return m_CurMouseState.MiddleButton == ButtonState.Pressed;
		}

		/// <summary>
		/// Old minus current, so a wheel change that raises ScrollWheelValue returns a negative
		/// number: old 240 and current 360 give -120.
		/// </summary>
		public int WheelValue() {
			return (m_OldMouseState.ScrollWheelValue - m_CurMouseState.ScrollWheelValue);
		}

		public bool OnReleaseMouseLeftButton() {
			if (m_CurMouseState.LeftButton == ButtonState.Released && m_OldMouseState.LeftButton == ButtonState.Pressed) {
				return true;
			}
			return false;
		}



		public bool IsMenuSelect(PlayerIndex? controllingPlayer,
							 out PlayerIndex playerIndex) {
			// Remembers a press in a static shared by all instances until IsMenuSelectUp reports
			// its release.
			bool select =
				onPress(Keys.Space, controllingPlayer, out playerIndex) ||
				onPress(Keys.Enter, controllingPlayer, out playerIndex) ||
				onPress(Buttons.A, controllingPlayer, out playerIndex) ||
				onPress(Buttons.Start, controllingPlayer, out playerIndex);
			// The OR keeps the flag set across frames until IsMenuSelectUp clears it, so a later
			// frame without a new press does not lose it.
			iOldMenuSelect |= select;

			return select;
		}

		public bool IsMenuSelectUp(PlayerIndex? controllingPlayer,
							 out PlayerIndex playerIndex) {

			// bAllUp is true when none of the select inputs is held; bReleased is then true once,
			// on the release of a select press that IsMenuSelect saw.
			bool bAllUp = !IsDown(Keys.Space, controllingPlayer, out playerIndex) &&
			!IsDown(Keys.Enter, controllingPlayer, out playerIndex) &&
			!IsDown(Buttons.A, controllingPlayer, out playerIndex) &&
			!IsDown(Buttons.Start, controllingPlayer, out playerIndex);

			bool bReleased = false;
			// Fires once per remembered press, on the first call that finds every select input
			// released; calls before any select press always return false.
			if (iOldMenuSelect == true && bAllUp == true) {
				bReleased = true;
				iOldMenuSelect = false;
			}

			return bReleased;
		}

		/// <summary>
		/// Cancel also accepts B, which IsMenuBack does not.
		/// </summary>
		public bool IsMenuCancel(PlayerIndex? controllingPlayer,
							 out PlayerIndex playerIndex) {
			return onPress(Keys.Escape, controllingPlayer, out playerIndex) ||
						onPress(Buttons.B, controllingPlayer, out playerIndex) ||
						onPress(Buttons.Back, controllingPlayer, out playerIndex);
		}

		public bool IsMenuBack(PlayerIndex? controllingPlayer,
							 out PlayerIndex playerIndex) {
			return onPress(Keys.Escape, controllingPlayer, out playerIndex) ||
						onPress(Buttons.Back, controllingPlayer, out playerIndex);
		}

		/// <summary>
		/// Only the left stick counts for menu moves, unlike IsUp and IsDown, which accept both
		/// sticks.
		/// </summary>
		public bool IsMenuUp(PlayerIndex? controllingPlayer) {
			PlayerIndex playerIndex;
			return onPress(Keys.Up, controllingPlayer, out playerIndex) ||
						onPress(Buttons.DPadUp, controllingPlayer, out playerIndex) ||
						onPress(Buttons.LeftThumbstickUp, controllingPlayer, out playerIndex);
		}

		public bool IsMenuDown(PlayerIndex? controllingPlayer) {
			PlayerIndex playerIndex;
			return onPress(Keys.Down, controllingPlayer, out playerIndex) ||
						onPress(Buttons.DPadDown, controllingPlayer, out playerIndex) ||
						onPress(Buttons.LeftThumbstickDown, controllingPlayer, out playerIndex);
		}

		/// <summary>
		/// Held state, true on every frame the input is down, unlike the single-frame IsUp; stick
		/// directions here skip the 0.03 and return-to-zero filter of onPress.
		/// </summary>
		public bool IsArrowUp(PlayerIndex? controllingPlayer) {
			PlayerIndex playerIndex;
			return IsDown(Keys.Up, controllingPlayer, out playerIndex) ||
						IsDown(Buttons.DPadUp, controllingPlayer, out playerIndex) ||
						IsDown(Buttons.LeftThumbstickUp, controllingPlayer, out playerIndex) ||
						IsDown(Buttons.RightThumbstickUp, controllingPlayer, out playerIndex);
		}

		public bool IsArrowDown(PlayerIndex? controllingPlayer) {
			PlayerIndex playerIndex;
			return IsDown(Keys.Down, controllingPlayer, out playerIndex) ||
						IsDown(Buttons.DPadDown, controllingPlayer, out playerIndex) ||
						IsDown(Buttons.LeftThumbstickDown, controllingPlayer, out playerIndex) ||
						IsDown(Buttons.RightThumbstickDown, controllingPlayer, out playerIndex);
		}
		/// <summary>
		/// Edge checks that accept the D-pad and both sticks.
		/// </summary>
		public bool IsLeft(PlayerIndex? controllingPlayer) {
			PlayerIndex playerIndex;
			return onPress(Keys.Left, controllingPlayer, out playerIndex) ||
						onPress(Buttons.DPadLeft, controllingPlayer, out playerIndex) ||
						onPress(Buttons.RightThumbstickLeft, controllingPlayer, out playerIndex) ||
						onPress(Buttons.LeftThumbstickLeft, controllingPlayer, out playerIndex);
		}

		public bool IsRight(PlayerIndex? controllingPlayer) {
			PlayerIndex playerIndex;
			return onPress(Keys.Right, controllingPlayer, out playerIndex) ||
						onPress(Buttons.DPadRight, controllingPlayer, out playerIndex) ||
						onPress(Buttons.RightThumbstickRight, controllingPlayer, out playerIndex) ||
						onPress(Buttons.LeftThumbstickRight, controllingPlayer, out playerIndex);
		}

		public bool IsUp(PlayerIndex? controllingPlayer) {
			PlayerIndex playerIndex;
			return onPress(Keys.Up, controllingPlayer, out playerIndex) ||
						onPress(Buttons.DPadUp, controllingPlayer, out playerIndex) ||
						onPress(Buttons.LeftThumbstickUp, controllingPlayer, out playerIndex) ||
						onPress(Buttons.RightThumbstickUp, controllingPlayer, out playerIndex);
		}

		public bool IsDown(PlayerIndex? controllingPlayer) {
			PlayerIndex playerIndex;
			return onPress(Keys.Down, controllingPlayer, out playerIndex) ||
						onPress(Buttons.DPadDown, controllingPlayer, out playerIndex) ||
						onPress(Buttons.LeftThumbstickDown, controllingPlayer, out playerIndex) ||
						onPress(Buttons.RightThumbstickDown, controllingPlayer, out playerIndex);
		}

		/// <summary>
		/// Shares Escape and Back with IsMenuCancel, so one press can satisfy both in the same
		/// frame.
		/// </summary>
		public bool IsPauseGame(PlayerIndex? controllingPlayer,
							out PlayerIndex playerIndex) {
			return onPress(Keys.Escape, controllingPlayer, out playerIndex) ||
						onPress(Buttons.Start, controllingPlayer, out playerIndex) ||
						onPress(Buttons.Back, controllingPlayer, out playerIndex);
		}

		/// <summary>
		/// Stays -1 until some pad first becomes active in Update; pidx is assigned at the same
		/// moment.
		/// </summary>
		public int selectedPlayer = -1;
		public bool setSelectedPlayer = false;
		public PlayerIndex lastPlayer;

		public PlayerIndex pidx;
		public bool mouseuse = false;
		public int mousetime = 0;

	}
}
