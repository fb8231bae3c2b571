/*
 * Runs the game's screen stack and acts as the shared service object that the screens reach
 * through `screen.Mgr`. Update walks the screens from top to bottom, so only the topmost active
 * screen gets input. Draw paints them from bottom to top and then adds a dimming overlay.
 * LoadContent fills string-keyed dictionaries of textures, fonts, sounds, songs and effects, and
 * the drawing helpers here look them up by those short keys. Save data moves through a request
 * state machine: iBeginShowselector sets iRequest, and iFileLoops advances it on every Update and
 * calls the storage callbacks, which move XML to and from gData and gDataVol. The time helpers
 * read FinalGameTime, which only Update sets, so they need at least one Update to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using Particles2DPipelineSample;

namespace selnero
{
  public class ScreenManager : DrawableGameComponent
  {
    /// <summary>
    /// Glyph order for the bitmap font drawn by iDrawFont3041. A character's index in this string
    /// selects its cell on a sheet of 31 cells per row, each 30x41 px. For example, '0' is at index
    /// 1, which is column 1, row 0, so its source rectangle starts at x 30.
    /// </summary>
    public const string mj3041 = " 0123456789.,=:;&#()<>@*+|+-/!#ABCDEFGHIJKLMNOPQRSTUVWXYZ     abcdefghijklmnopqrstuvwxyz     ";

    public bool OneTime { get; set; }

    public int iPlayerMax { get; set; }

    public InputState input;
    public SpriteBatch spriteBatch;
    public Texture2D blankTexture;
    /// <summary>
    /// Set to i10GameInit at the end of LoadContent and to i90Ending when the player chooses to
    /// return to the menu from the pause or back dialog.
    /// </summary>
    public iMode iNowMode;

    public bool blnCloseFlg = false;

    public List<iStars> iStar;
    public MyCloud[] iCloudPos;
    public int DebugFish = 0;
    /// <summary>
    /// Built in the constructor with mMaxStage + 3 = 13 entries. Entry 0 keeps the CsStage
    /// defaults, and entries 1 to 12 are set in pairs. DrawSkySea reads the entry at mStageNow.
    /// </summary>
    public CsStage[] mStage;
    public int mMaxStage = 10;
    /// <summary>
    /// Index into mStage. It must stay between 0 and mStage.Length - 1, or DrawSkySea will fail.
    /// </summary>
    public int mStageNow = 0;

    /// <summary>
    /// Play data. CallbackLoadGameData and CallbackDeleteData replace the whole object rather than
    /// editing it, so anything holding an element of the old instance has to be relinked;
    /// iSetCsFishRefresh does this for the fish logs.
    /// </summary>
    public GameSaveData gData = new GameSaveData();
    public GameSaveData wkRank = new GameSaveData();
    /// <summary>
    /// Settings data. It carries the music and effect volumes, the vibration strength and the
    /// language, and it is written to its own file so that it can be saved alone.
    /// </summary>
    public GameSaveDataVolume gDataVol = new GameSaveDataVolume();
    public List<eHamon> lstHamonMaki = new List<eHamon>();

    bool isInitialized;
    /// <summary>
    /// Ordered from bottom to top: the last element is the topmost screen, which is updated first
    /// and drawn last.
    /// </summary>
    private List<GameScreen> screens = new List<GameScreen>();
    /// <summary>
    /// Scratch copy rebuilt on every Update, so screens can add or remove screens while they are
    /// being updated without disturbing the loop.
    /// </summary>
    List<GameScreen> screensToUpdate = new List<GameScreen>();
    /// <summary>
    /// Null while a message box is still open. Otherwise it holds the index of the chosen button,
    /// and 0 is the first button in the list that was passed in.
    /// </summary>
    public int? messageBoxResult = null;
    public int RankLevels = 0;
    public bool iViewFishName = false;
    public ParticleSystem[] PsFireWorks;
    public ParticleSystem PSFireSmoke;
    public ParticleSystem PSFireBall;
    public bool isBtnMenuCancel = false;

    /// <summary>
    /// One generator seeded from the tick count and shared by every random helper in this class, so
    /// all random choices come from a single sequence.
    /// </summary>
    public Random iRnd = new Random(Environment.TickCount);
    /// <summary>
    /// Rotating counters that run 1 to 5. Each pattern group of firework bursts cycles through its
    /// five sound instances, so back-to-back bursts do not cut each other off.
    /// </summary>
    int curNumf = 0, curNumb = 0, curNumw = 0;
    /// <summary>
    /// Same 1-to-5 rotation for the launch sound, used by SetFireworks.
    /// </summary>
    public int pyu = 0;

    /// <summary>
    /// Each of these asset dictionaries is keyed by the short name that LoadContent derives from
    /// the asset name, for example "kumo" for "parts_kumo". An unknown key throws, except in the
    /// sound and music helpers, which check ContainsKey first.
    /// </summary>
    public Dictionary<string, Snd> iSound = new Dictionary<string, Snd>();
    public Dictionary<string, Texture2D> iTex = new Dictionary<string, Texture2D>();
    public Dictionary<string, Texture2D> iTexFish = new Dictionary<string, Texture2D>();
    public Dictionary<string, Song> iSong = new Dictionary<string, Song>();
    public Dictionary<string, Effect> iEffect = new Dictionary<string, Effect>();
    public Dictionary<string, SpriteFont> iFont = new Dictionary<string, SpriteFont>();
    public Dictionary<string, CsFish> dicFish = new Dictionary<string, CsFish>();
    public Dictionary<string, CsHiki> dicHiki = new Dictionary<string, CsHiki>();
    public Color ModeColor = Color.White;

    public Rectangle iAreaFull { get { return new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height); } }
    /// <summary>
    /// The viewport inset by 64 px left and right and 36 px top and bottom.
    /// </summary>
    public Rectangle iAreaSafe { get { return new Rectangle(64, 36, GraphicsDevice.Viewport.Width - 128, GraphicsDevice.Viewport.Height - 72); } }
    public Rectangle iAreaGame { get { return new Rectangle(330, 33, 679, 654); } }
    /// <summary>
    /// Integer division happens before the value becomes float, so an odd width loses its half
    /// pixel.
    /// </summary>
    public float iCenter { get { return GraphicsDevice.Viewport.Width / 2; } }
    public int iMiddle { get { return GraphicsDevice.Viewport.Height / 2; } }
    /// <summary>
    /// Container name and the two XML file names that the load, save and delete callbacks open
    /// inside that container.
    /// </summary>
    public string iSaveFilePath = "FITS_Data";
    public string iSaveFileName = "FITS_GameData.xml";
    public string iSaveFileNameVol = "FITS_GameDataV.xml";

    /// <summary>
    /// The button order matters: the first button gives messageBoxResult 0, which iFileLoops treats
    /// as "try again", and any other result ends the request.
    /// </summary>
    public string[] btnSvDvSel_J = new string[]
    {
      "保存機器を選択する",
      "タイトルに戻る" 
    };
    public string[] btnSvDvSel_E = new string[] 
    {
      "Select the device",
      "Back to Title" 
    };
    public string msgDevReSelect = "ゲームを続けるには機器を選択してください。";

    public List<vAction> lstAct = new List<vAction>();

    /// <summary>
    /// Walks the list backwards so that RemoveAt does not shift the actions still to be visited.
    /// iDraw returns true once an action has finished. A finished i02CrabBye owned by a player
    /// (iPlayer &gt;= 0) first sends a column of ripples up that player's lane through
    /// HamonAutoMaki. A crab starts as i02Crab and only turns into i02CrabBye inside iDraw, so the
    /// ripples come at the end of its second leg.
    /// </summary>
    public void Draw_Actions(SpriteBatch spriteBatch)
    {
      if (lstAct.Count > 0)
      {
        for (int i = lstAct.Count-1; i >= 0; i--)
        {
          if (lstAct[i].iDraw(iTex, spriteBatch, TTM_Total()))
          {
            if (lstAct[i].iPlayer >= 0 && lstAct[i].iAType == vAction.eActType.i02CrabBye)
            { 
              HamonAutoMaki(lstAct[i].iPlayer, 0.02f);
            }
            
            lstAct.RemoveAt(i);
          }
        }
      }

    }

    /// <summary>
    /// One slot per controller index, 0 to 3, filled in the constructor with keyboard defaults and
    /// a rod colour.
    /// </summary>
    public CsGameChoicePlayers[] XPlayers = new CsGameChoicePlayers[4];
    public List<CsGameChoicePlayers> TPlayers = new List<CsGameChoicePlayers>();

    /// <summary>
    /// Supplies the player list and the fish tables during Initialize.
    /// </summary>
    public CsMap cm = new CsMap();

    Vector2 oldMouse = Vector2.Zero;

    int oldMouseCnt = 0;
    
    /// <summary>
    /// Scales Src to fit inside Dst while keeping its aspect ratio, then centres it. The smaller of
    /// the two ratios wins. For example, Src 200x100 into Dst 400x400 gives ratios 2 and 4, so sc
    /// is 2 and the size is 400x200, placed at (0, 100).
    /// </summary>
    public Rectangle ResizeRct(Rectangle Src, Rectangle Dst)
    {
      float iWSrc = Src.Width;
      float iHSrc = Src.Height;

      float iWDst = Dst.Width;
      float iHDst = Dst.Height;

      float h;
      float w;
      float sc;
      if (iWDst / iWSrc > iHDst / iHSrc)
      {
        sc = iHDst / iHSrc;
        w = iWSrc * sc;
        h = iHSrc * sc;
      }
      else
      {
        sc = iWDst / iWSrc;
        w = iWSrc * sc;
        h = iHSrc * sc;
      }
      return new Rectangle((int)(Dst.Left + iWDst / 2 - w / 2), (int)(Dst.Top + iHDst / 2 - h / 2), (int)w, (int)h);
    }
    /// <summary>
    /// Set by Update; it stays null until the first Update, and TTM_Total and TTM_One read it.
    /// </summary>
    GameTime FinalGameTime = null;
    /// <summary>
    /// Milliseconds spent paused, added up in Update and subtracted in TTM_Total so that game time
    /// stands still during a pause. iTimeClear resets it.
    /// </summary>
    public double isPauseTimes = 0;
    public bool isPause = false;
    public GameStateManagementGame gm;

    #region //スクリーンセーバー
    /// <summary>
    /// The 1280x600 water texture that DrawRefractGlacier creates on first use and redraws, and
    /// that DrawSkySea lays over the sea.
    /// </summary>
    public RenderTarget2D texBack = null;
    public Vector4 NowBlockSize = Vector4.Zero;
    #endregion

    #region //ファイル情報

    public double fileErrorsTimer = 0;
    /// <summary>
    /// Kept between requests. While it is set and connected, later loads, saves and deletes skip
    /// the selector and run the callback directly. iDeleteComplete clears it.
    /// </summary>
    public StorageDevice m_StorageDv; // Device Select
    public IAsyncResult IAsyncRslt; // Operation on this device
    
    public bool iOpened = false;  //保存デバイスを選択したか？
    public bool iLoaded = false; //ファイルは見つかったか？
    public int DeviceCancelFlag = 0;
    /// <summary>
    /// Read by CallbackSaveGameData, which skips the play-data file while this is true and clears
    /// it after a save that reaches the settings file.
    /// </summary>
    public bool SaveVolOnly = false; //保存する

    /// <summary>
    /// Current step of the storage state machine; iNone means idle. iBeginShowselector only accepts
    /// a new request at iNone, and Draw covers the screen with a wait message at any other value.
    /// </summary>
    public eRequest iRequest;
    public eFlag iOpeningFlag;
    public double iLoadMaeNext;
    public string[] status = new string[] { "load?", "save?", "select?" };
    /// <summary>
    /// Gates saving and deleting in iBeginShowselector; a finished load sets it to true. Loading is
    /// never gated by it.
    /// </summary>
    public bool iSaveUse = true;

    /// <summary>
    /// Runs when a message box closes. A null result, meaning the box was closed without a choice,
    /// is turned into 0, so the state machine treats it like the first button.
    /// </summary>
    public void CallbackShowMessageBox(IAsyncResult ar)
    {
      messageBoxResult = Guide.EndShowMessageBox(ar);
      if (messageBoxResult == null)
        messageBoxResult = 0; // Close
    }

    public bool iDeleteGameDataFlag = false;
    #endregion

    #region //データ保存
    /// <summary>
    /// Reached two ways: from the selector, with its result, or from iFileLoops with null when a
    /// connected device is already known. It opens the container and waits for it on this thread.
    /// It reads each of the two XML files; a file that is missing or fails to parse is replaced by
    /// a freshly written default, so the next load finds a valid file. Any exception ends in
    /// iLoadCancel, which makes iFileLoops ask the player to choose a device again.
    /// </summary>
    public void CallbackLoadGameData(IAsyncResult result)
    {
      try
      {
        if (result != null)
          m_StorageDv = StorageDevice.EndShowSelector(result);

        // A null device here means the selector was closed without a choice, so the load is marked
        // as cancelled both here and in CsLanguage.iLoadTest.
        if (m_StorageDv == null)
        {
          CsLanguage.iLoadTest = CsLanguage.iLoadStatus.iCancel;
          iRequest = eRequest.iLoadCancel;
          return;
        }

        if (m_StorageDv != null)
        {
          if (m_StorageDv.IsConnected)
          {
            IAsyncResult openRslt = m_StorageDv.BeginOpenContainer(iSaveFilePath, null, null);
            // Blocks until the container is open, so the code below can use it synchronously.
            openRslt.AsyncWaitHandle.WaitOne();

            using StorageContainer container = m_StorageDv.EndOpenContainer(openRslt);
            openRslt.AsyncWaitHandle.Close();
            
            Boolean blnWrite = false;


            #region //プレイデータ
            GameSaveData readData = null;
            // Only a successful Deserialize sets blnWrite. A parse error is caught and treated
            // like a missing file.
            if(container.FileExists(iSaveFileName))
            {
              XmlSerializer serializer = new XmlSerializer(typeof(GameSaveData));
              Stream stream = container.OpenFile(iSaveFileName, FileMode.Open);
              try
              {
                readData = (GameSaveData)serializer.Deserialize(stream);
                blnWrite = true;
              }
              catch
              {
                blnWrite = false;
              }

              stream.Close();
              stream.Dispose();
            }

            if (blnWrite && readData != null)
            {
              // A good read replaces the in-memory play data.
              gData = readData;
            }
            else
            {
              // Writes the default object straight back, so the container holds a readable file
              // from now on.
              gData = new GameSaveData();
              using Stream stream = container.CreateFile(iSaveFileName);
              XmlSerializer serializer = new XmlSerializer(typeof(GameSaveData));
              serializer.Serialize(stream, gData);
            }
            #endregion

            #region //設定データ
            GameSaveDataVolume readDataVol = null;

            // blnWrite still holds the play-data outcome at this point; if this file is missing,
            // the readDataVol != null check below sends control to the default branch.
            if (container.FileExists(iSaveFileNameVol))
            {
              XmlSerializer serializer = new XmlSerializer(typeof(GameSaveDataVolume));
              Stream stream = container.OpenFile(iSaveFileNameVol, FileMode.Open);
              try
              {
                readDataVol = (GameSaveDataVolume)serializer.Deserialize(stream);
                blnWrite = true;
              }
              catch
              {
                blnWrite = false;
              }

              stream.Close();
              stream.Dispose();
            }

            if (blnWrite && readDataVol != null)
            {
              gDataVol = readDataVol;
            }
            else
            {
              gDataVol = new GameSaveDataVolume();
              using Stream stream = container.CreateFile(iSaveFileNameVol);
              XmlSerializer serializer = new XmlSerializer(typeof(GameSaveDataVolume));
              serializer.Serialize(stream, gDataVol);
            }

            #endregion

            // Only this path reports success. iFileLoops then relinks the fish logs and enables
            // saving.
            iRequest = eRequest.iLoadComplete;
          }
          else
          {
            iRequest = eRequest.iLoadCancel;
          }
        }
        // Applies the loaded language setting, or the default object's setting when the file had
        // to be recreated.
        CsLanguage.iLanguage = gDataVol.iLanguage;
      }
      catch
      {
        iRequest = eRequest.iLoadCancel;
      }
    }
    /// <summary>
    /// Also reached from the selector or directly from iFileLoops. CreateFile overwrites the
    /// existing file. The play-data file is written only when SaveVolOnly is false; the settings
    /// file is written on every save that reaches the container.
    /// </summary>
    public void CallbackSaveGameData(IAsyncResult result)
    {
      try
      {
        if (result != null)
          m_StorageDv = StorageDevice.EndShowSelector(result);

        // A null device means the player closed the selector, and iFileLoops then offers to choose
        // again.
        if (m_StorageDv == null)
        {
          iRequest = eRequest.iSaveCancel;
          return;
        }

        if (m_StorageDv != null)
        {
          if (m_StorageDv.IsConnected)
          {
            IAsyncResult openRslt = m_StorageDv.BeginOpenContainer(iSaveFilePath, null, null);
            openRslt.AsyncWaitHandle.WaitOne();

            using StorageContainer container = m_StorageDv.EndOpenContainer(openRslt);
            openRslt.AsyncWaitHandle.Close();
            String strFile;
            if (!SaveVolOnly)
            {
              XmlSerializer serializer = new XmlSerializer(typeof(GameSaveData));
              strFile = iSaveFileName;
              using Stream stream = container.CreateFile(strFile);
              serializer.Serialize(stream, gData);
            }


            XmlSerializer serializerVol = new XmlSerializer(typeof(GameSaveDataVolume));
            strFile = iSaveFileNameVol;
            using Stream streamVol = container.CreateFile(strFile);
            serializerVol.Serialize(streamVol, gDataVol);
            // Resets the flag so that the next save writes both files again.
            SaveVolOnly = false;
          }
        }
      }
      catch
      {
        // A failed save is reported as a cancelled one, offering to select the device again.
        iRequest = eRequest.iSaveCancel;
        return;
      }
      iRequest = eRequest.iSaveComplete;
    }

    /// <summary>
    /// Clears saved progress by overwriting both files with new default objects. It also replaces
    /// gData and gDataVol in memory, so the running game matches the files.
    /// </summary>
    public void CallbackDeleteData(IAsyncResult result)
    {
      try
      {
        if (result != null)
          m_StorageDv = StorageDevice.EndShowSelector(result);

        // With no device chosen, the delete is reported as cancelled, and iFileLoops shows a
        // notice before going idle.
        if (m_StorageDv != null)
        {
          if (m_StorageDv.IsConnected)
          {
            IAsyncResult openRslt = m_StorageDv.BeginOpenContainer(iSaveFilePath, null, null);
            openRslt.AsyncWaitHandle.WaitOne();

            using StorageContainer container = m_StorageDv.EndOpenContainer(openRslt);
            openRslt.AsyncWaitHandle.Close();

            XmlSerializer serializer = new XmlSerializer(typeof(GameSaveData));
            
            gData = new GameSaveData();
            using Stream stream = container.CreateFile(iSaveFileName);
            serializer.Serialize(stream, gData);


            XmlSerializer serializerVol = new XmlSerializer(typeof(GameSaveDataVolume));
            
            gDataVol = new GameSaveDataVolume();
            using Stream streamVol = container.CreateFile(iSaveFileNameVol);
            serializerVol.Serialize(streamVol, gDataVol);
          }
        }
        else
        {
          iRequest = eRequest.iDeleteCancel;
          return;
        }
      }
      catch
      {
      }
      iRequest = eRequest.iDeleteComplete;
    }
    #endregion



    /// <summary>
    /// Called once per Update. It does nothing while the system guide is on screen, so no step
    /// starts behind an open dialog. Each request moves to its Begin state before its callback
    /// runs. Because the callback writes the final state, setting the Begin state afterwards would
    /// overwrite that result. A cancelled load or save shows a retry box, and the player's answer
    /// either repeats the request or goes to iDeleteComplete. iDeleteComplete also serves as the
    /// general reset: it drops the device and restarts at the opening screen.
    /// </summary>
    public void iFileLoops()
    {
      if (Guide.IsVisible)
        return;

      switch (iRequest)
      {
        // A delayed load: it waits until unpaused game time passes iLoadMaeNext before the load
        // starts.
        case eRequest.iLoadMae:
          if (TTM_Total() > iLoadMaeNext)
          {
            iRequest = eRequest.iLoad;
          }
          break;
        case eRequest.iLoad:
          // With a connected device already chosen, the callback runs immediately in this frame,
          // and its result is visible on the next call.
          if (m_StorageDv != null && m_StorageDv.IsConnected)
          {
            iRequest = eRequest.iLoadBegin;
            CallbackLoadGameData(null);
          }
          else
          {
            if (Guide.IsVisible)
              return;
            iRequest = eRequest.iLoadBegin;
            // Opens the device selector; CallbackLoadGameData runs when the player picks a device
            // or closes the selector.
            StorageDevice.BeginShowSelector(CallbackLoadGameData, null);
          }
          break;
        case eRequest.iSave:
          if (m_StorageDv != null && m_StorageDv.IsConnected)
          {
            iRequest = eRequest.iSaveBegin;
            CallbackSaveGameData(null);
          }
          else
          {
            iRequest = eRequest.iSaveBegin;
            StorageDevice.BeginShowSelector(CallbackSaveGameData, null);
          }
          break;
        case eRequest.iDelete:
          if (m_StorageDv != null && m_StorageDv.IsConnected)
          {
            iRequest = eRequest.iDeleteBegin;
            CallbackDeleteData(null);
          }
          else
          {
            iRequest = eRequest.iDeleteBegin;
            StorageDevice.BeginShowSelector(CallbackDeleteData, null);
          }
          break;
        case eRequest.iLoadCancel:
          if (Guide.IsVisible)
            return;
          iRequest = eRequest.iLoadCancelMsg;
          // The retry box sets messageBoxResult through CallbackShowMessageBox, and the next state
          // waits for that value.
          ShowSelector("Load");
          break;
        case eRequest.iLoadCancelMsg:
          // Still waiting for the box to close.
          if (messageBoxResult == null)
            return;
          if (messageBoxResult == 0)
          {
            iRequest = eRequest.iLoad;
          }
          else
          {
            // Any answer other than the first button abandons the load and resets to the opening
            // screen.
            iRequest = eRequest.iDeleteComplete;
          }
          break;
        case eRequest.iSaveCancel:
          if (Guide.IsVisible)
            return;
          iRequest = eRequest.iSaveCancelMsg;
          ShowSelector("Save");
          break;
        case eRequest.iSaveCancelMsg:
          if (messageBoxResult == null)
            return;
          if (messageBoxResult == 0)
          {
            iRequest = eRequest.iSave;
          }
          else
          {
            iRequest = eRequest.iDeleteComplete;
          }
          break;
        case eRequest.iDeleteCancel:
          if (CsLanguage.iLanguage == 0)
          {
            // An information box with no callback; the state goes straight to idle without waiting
            // for it to close.
            Guide.BeginShowMessageBox("操作をキャンセルしました。",
                                                        "データの削除は行いませんでした。"
                                                        + System.Environment.NewLine + "メニュー画面に戻ります。",
                                            new List<string> { "OK" },
                                            0,
                                            MessageBoxIcon.None,
                                            null,
                                            null);

          }
          else
          {
            Guide.BeginShowMessageBox("The operation was canceled",
                                                        "Did not delete the data."
                                                        + System.Environment.NewLine + " Back to Menu",
                                            new List<string> { "OK" },
                                            0,
                                            MessageBoxIcon.None,
                                            null,
                                            null);

          }

          iRequest = eRequest.iNone;
          break;
        // Drops the device, so the next storage request shows the selector again. It relinks the
        // fish logs to the current gData and rebuilds the screen stack from the opening screen.
        case eRequest.iDeleteComplete:
          m_StorageDv = null;
          iOpeningFlag = eFlag.None;
          iRequest = eRequest.iNone;
          iSetCsFishRefresh();

          iResetMenu("オープニング");
          break;
        case eRequest.iLoadComplete:
          iRequest = eRequest.iNone;
          // Relinks each fish's log to the freshly loaded gData.Gyotaku.
          iSetCsFishRefresh();
          iSaveUse = true;
          break;
        case eRequest.iSaveComplete:
          iOpeningFlag = eFlag.None;
          iRequest = eRequest.iNone;
          iSetCsFishRefresh();
          break;
        // Waiting for a storage callback to write the next state.
        case eRequest.iLoadBegin:
        case eRequest.iSaveBegin:
        case eRequest.iDeleteBegin:
          break;
        default:
          break;
      }

    }

    /// <summary>
    /// Shows the "device was not selected" box in the current language. "Load" and "Save" get the
    /// same text and buttons; any other status gets empty text and no buttons. Callers ignore the
    /// returned handle and poll messageBoxResult.
    /// </summary>
    private IAsyncResult ShowSelector(string status)
    {
      // Forgets the last answer, so the state machine waits for this box's.
      messageBoxResult = null;
      string strJp = "";
      string strEn = "";
      string[] btnJp = new string[] { };
      string[] btnEn = new string[] { };
      switch (status)
      {
        case "Load":
        case "Save":
          strJp = "ゲームを続けるには機器を選択してください。";
          strEn = "Select the device.";
          btnJp = btnSvDvSel_J;
          btnEn = btnSvDvSel_E;
          break;
        default:
          break;
      }

      IAsyncResult iReturn;
      if (CsLanguage.iLanguage == 0)
      {
        iReturn = Guide.BeginShowMessageBox("保存機器が選ばれませんでした。",
                                                     strJp,
                                                    btnJp,
                                                    0,
                                                    MessageBoxIcon.None,
                                                    new AsyncCallback(CallbackShowMessageBox),
                                                    null);
      }
      else
      {
        iReturn = Guide.BeginShowMessageBox("The device was not selected",
                                                     strEn,
                                                     btnEn,
                                                     0,
                                                     MessageBoxIcon.None,
                                                     new AsyncCallback(CallbackShowMessageBox),
                                                     null);
      }


      return iReturn;

    }

    /// <summary>
    /// Starts a storage request by setting iRequest, and iFileLoops then carries it out. It returns
    /// false while another request is in progress, in trial mode, or when saving or deleting is
    /// disabled through iSaveUse. Loading is always allowed. An option that matches none of the
    /// cases still returns true and leaves iRequest unchanged.
    /// </summary>
    public bool iBeginShowselector(string iOpt)
    {        
      bool bRslt = false;

      if (iRequest != eRequest.iNone)
        return false;

      if (Guide.IsTrialMode)
        return false;

      try
      {
        switch (iOpt)
        {
          case "削除":
            if (!iSaveUse)
              return false;
            iRequest = eRequest.iDelete;
            break;
          case "保存":
            // Clears any pending settings-only flag before the iSaveUse check, so a full save
            // request resets it even when the request is refused.
            SaveVolOnly = false;
            if (!iSaveUse)
              return false;
            iRequest = eRequest.iSave;
            break;
          case "設定のみ保存":
            if (!iSaveUse)
              return false;
            SaveVolOnly = true;
            iRequest = eRequest.iSave;
            break;
          case "読込":
            iRequest = eRequest.iLoad;
            break;
        }
        bRslt = true;
      }
      catch
      {
      }

      return bRslt;
    }
    #region //ランダムを呼び出す
    //---------------------------------------

    public bool rndBunnoIchi(int KakuritsuBun)
    {
      if(KakuritsuBun <= 0)
      {
        return false;
      }

      return iRnd.Next(0,KakuritsuBun) == 0;
    }

    //---------------------------------------
    public float RandomBetween(float min, float max)
    {
      // Uniform value from min up to but not including max. When min equals max it returns min,
      // which SetFireworks relies on.
      return min + (float)iRnd.NextDouble() * (max - min);
    }
    
    //---------------------------------------
    public bool rndKakuPer(float Per)
    { 
      if(Per <=0)
      {
        return false;
      }

      float pers = (float)iRnd.NextDouble() * 100;
      return pers <= Per;
    }
    
    #endregion

    #region//時間を返す
    public double TTM_Total()
    {
      // Milliseconds of unpaused game time, used as the clock for actions, delayed loads and
      // animation frames. It needs FinalGameTime, so it only works after the first Update.
      return FinalGameTime.TotalGameTime.TotalMilliseconds - isPauseTimes;
    }
    /// <summary>
    /// Frame time in milliseconds, or 0 while paused so that movement scaled by it stops.
    /// Milliseconds is the whole-millisecond part of ElapsedGameTime.
    /// </summary>
    public float TTM_One()
    {
      if (isPause)
        return 0;
      return FinalGameTime.ElapsedGameTime.Milliseconds;
    }
    
    public void iTimeClear()
    {
      isPauseTimes = 0;
    }
    #endregion

    /// <summary>
    /// Marks fish as collected in gData.Aqua by their pId, skipping ids outside the array. With cnt
    /// = -1 it marks every listed fish. With cnt &gt;= 1 it marks fish that are not yet marked
    /// until cnt new ones are done. For example, ids [3, 5, 7] with cnt 2 and Aqua[3] already true
    /// marks 5 and 7. Any cnt of 0 or below -1 changes nothing.
    /// </summary>
    public void iAddAquaListKey(List<CsFish> lst,int cnt)
    {
      for (int i = 0; i < lst.Count; i++)
      {
        int iKey = lst[i].pId;
        if (iKey < 0) continue;
        if (iKey >= gData.Aqua.Length) continue;

        if(cnt == -1)
        {
          gData.Aqua[iKey] = true;
        }
        else if (cnt >= 1)
        {
          if(!gData.Aqua[iKey])
          {
            gData.Aqua[iKey] = true;
            cnt--;
            if (cnt == 0)
              return;
          }
        }
      }

    }

    /// <summary>
    /// Replaces every cloud with a new one. The source is one of four cells in the top row of the
    /// cloud sheet or, with a 1-in-3 chance, one of two cells in the second row; each cell is
    /// 124x62 at a 128 px pitch. Positions fall in x -512 to 1279 and y -80 to 39.
    /// </summary>
    public void ResetCloud()
    {
      Random r = iRnd;
      for (int i = 0; i < iCloudPos.Length; i++)
      {
        iCloudPos[i] = new MyCloud();
        { 
          iCloudPos[i].iNum = 0;
          iCloudPos[i].iSrc = new Rectangle(r.Next(0, 4) * 128 + 2, 0 + 1, 124, 62);
          if (r.Next(0, 3) == 2)
          {
            iCloudPos[i].iSrc = new Rectangle(r.Next(0, 2) * 128 + 2, 64 + 1, 124, 62);
          } 

          int iW = r.Next(0, 8);
          float iSpd = r.Next(-10, 10) / 100f;
          int x = r.Next(-512, 1280);
          int y = r.Next(-80, 40);

          iCloudPos[i].iPos = new Vector2(x, y);

        }
      }
    }



    /// <summary>
    /// Sets up the four player slots with per-slot keyboard keys and rod colours. For example, slot
    /// 0 gets Z, A and Q for its A, X and B actions, and every slot shares Up and Down. The eleven
    /// firework systems, the smoke and the launch ball are added to the Game's components, so the
    /// Game updates and draws them itself. DrawOrder 200 puts the bursts after the smoke and the
    /// ball at 100.
    /// </summary>
    public ScreenManager(GameStateManagementGame game) : base(game)
    {
      Keys[] KeysAct = new Keys[] { Keys.Z, Keys.X, Keys.C, Keys.V };
      Keys[] KeysX = new Keys[] { Keys.A, Keys.S, Keys.D, Keys.F };
      Keys[] KeysB = new Keys[] { Keys.Q, Keys.W, Keys.E, Keys.R };
      Keys[] KeysUP = new Keys[] { Keys.Up };
      Keys[] KeysDWN = new Keys[] { Keys.Down };
      Color[] SaoColor = new Color[]
      { 
        new Color(1.0f, 0.9f, 0.3f), 
        new Color(0.5f, 1.0f, 0.5f),
        new Color(0.5f, 0.9f, 1.0f),
        new Color(1.0f, 0.7f, 0.7f)
      };

      for (int i = 0; i < XPlayers.Length; i++)
      {
        XPlayers[i] = new CsGameChoicePlayers()
        {
          pIndex = (PlayerIndex)i,
          pTypes = ePlayerType.Noplayer,
          pStateMain = eStateMain.i610_Wait,
          pStateSub = eStateSub.None,
          pKeyA = KeysAct[i],
          pKeyB = KeysB[i],
          pKeyX = KeysX[i],
          pKeyUP = KeysUP[0],
          pKeyDWN = KeysDWN[0],
          pAction = false,
          pSaoColor = SaoColor[i]
        };
         
      }

      int iQty = 10;
      PsFireWorks = new ParticleSystem[iQty+1];
      for (int i = 0; i <= iQty; i++)
      {
        // Loads the particle definitions xml_fireworks00 to xml_fireworks10; evLostEvent uses the
        // index of this array as the burst pattern.
        PsFireWorks[i] = new ParticleSystem(game, "fireworks/xml_fireworks" + i.ToString("00"));
        PsFireWorks[i].DrawOrder = 200;
        game.Components.Add(PsFireWorks[i]);
      }

      PSFireSmoke = new ParticleSystem(game, "fireworks/xml_firesmoke");
      PSFireSmoke.DrawOrder = 100;
      game.Components.Add(PSFireSmoke);

      PSFireBall = new ParticleSystem(game, "fireworks/xml_fireball");
      PSFireBall.DrawOrder = 100;
      // When a launched ball ends, the particle system raises this event with the ball's tag and
      // position, and evLostEvent starts the burst there.
      PSFireBall.evLostEvent += new iEventParticle(evLostEvent);
      
      game.Components.Add(PSFireBall);

      #region //ステージ
      // Stages come in pairs that share a sky, background music and Denki value. The BGM names
      // match the song keys that LoadContent builds, such as "fbgm1".
      mStage = new CsStage[mMaxStage+3];
      for(int i = 0;i < mStage.Length;i++)
      {
        mStage[i] = new CsStage();
        switch(i)
        {
          case 1: //いちばん目
          case 2:
            mStage[i].StageSky = enSky.i01asayake;
            mStage[i].StageBgm = "fbgm3";
            mStage[i].Denki = 0;
            break;
          case 3:
          case 4:
            mStage[i].StageSky = enSky.i02asa;
            mStage[i].StageBgm = "fbgm1";
            mStage[i].Denki = 0;
            break;
          case 5:
          case 6:
            mStage[i].StageSky = enSky.i03hiru;
            mStage[i].StageBgm = "fbgm1";
            mStage[i].Denki = 0;
            break;

          case 7:
          case 8:
            mStage[i].StageSky = enSky.i04yuu;
            mStage[i].Denki = 1;
            mStage[i].StageBgm = "fbgm2";
            break;
          case 9:
          case 10:
            mStage[i].StageSky = enSky.i05yoru;
            mStage[i].StageBgm = "fbgm2";
            mStage[i].Denki = 1;
            break;
          case 11:
          case 12:
            mStage[i].StageSky = enSky.i06yonaka;
            mStage[i].StageBgm = "fbgm3";
            mStage[i].Denki = 1;
            break;
          default:
            break;
        }
      }
      #endregion
      // No gestures are enabled at start; RemoveScreen later copies the top screen's
      // EnabledGestures.
      TouchPanel.EnabledGestures = GestureType.None;
      input = new InputState(game);


      gm = game;

    }
    /// <summary>
    /// Starts a firework burst where a launch ball ended. Only tags containing "f" count. "f-N"
    /// picks a pattern from 0 to N, and N = 99 or a tag without "-" picks from all of them.
    /// Out-of-range picks are clamped to the last system. For example, "f-99" draws from 0 to 11,
    /// and 11 is clamped to 10. The burst, a faint smoke puff and a sound from the pattern's group
    /// are then played.
    /// </summary>
    private void evLostEvent(string Tag,Vector2 Pos)
    {
      if (Tag.Contains("f"))
      {
        string[] words = Tag.Split('-');
        int fPtn;
        if (words.Length == 1)
          fPtn = iRnd.Next(0, PsFireWorks.Length + 1);
        else
        {
          // A part after "-" that is not a number makes int.Parse throw.
          fPtn = int.Parse(words[1]);
          if (fPtn == 99)
            fPtn = iRnd.Next(0, PsFireWorks.Length + 1);
          else
            fPtn = iRnd.Next(0, fPtn+1);
        }

        if (fPtn >= PsFireWorks.Length)
          fPtn = PsFireWorks.Length - 1;

        Color[] mcolors = new Color[]
        {
          Color.White,
          Color.RosyBrown,
         
        };
        
        // Up to four independent 1-in-3 rolls choose a palette, and the first roll that succeeds
        // wins. If all of them fail, the white and rosy-brown default stays.
        if (rndBunnoIchi(3))//花火の色に変更
        {
          mcolors = new Color[]
                {
                    Color.White,
                    new Color(255, 200, 200),
                     new Color(200, 255, 120),
                };
        }
        else if (rndBunnoIchi(3))
        {
          mcolors = new Color[]
                {
                    Color.White,
                    new Color(255, 255, 200),
                     new Color(200, 200, 255),
                };
        }
        else if (rndBunnoIchi(3))
        {
          mcolors = new Color[]
                {
                    new Color(iRnd.Next(100, 200), iRnd.Next(100, 200), iRnd.Next(100, 200)),
                     new Color(255, 255, iRnd.Next(100, 200)),
                };
        }
        else if (rndBunnoIchi(3))
        {
          mcolors = new Color[]
                {
                    new Color(iRnd.Next(200, 255), iRnd.Next(100, 200), iRnd.Next(100, 200)),
                     new Color(255, 255, iRnd.Next(100, 255)),
                };
        }

        // Each roll overrides only the last colour, and a later success replaces an earlier one.
        // The order of these lines therefore decides which colour wins when several rolls succeed.
        if (rndBunnoIchi(5))
          mcolors[mcolors.Length - 1] = Color.Yellow;
        if (rndBunnoIchi(5))
          mcolors[mcolors.Length - 1] = Color.Blue;
        if (rndBunnoIchi(5))
          mcolors[mcolors.Length - 1] = Color.Cyan;
        if (rndBunnoIchi(8))
          mcolors[mcolors.Length - 1] = Color.Orange;
        if (rndBunnoIchi(5))
          mcolors[mcolors.Length - 1] = Color.Red;
        if (rndBunnoIchi(6))
          mcolors[mcolors.Length - 1] = Color.DarkRed;
        if (rndBunnoIchi(8))
          mcolors[mcolors.Length - 1] = Color.Black;

        PsFireWorks[fPtn].AddParticles("", Pos, Vector2.Zero, RandomBetween((0.6f), (1)), 1, 1f, mcolors);

        PSFireSmoke.AddParticles("", Pos, Vector2.Zero, RandomBetween((0.6f), (1)), 1, 1f, new Color[] { Color.White * 0.3f});

        // Patterns 0 and 1, 2 and 3, and 4 and up each use their own set of five sounds, and each
        // set has its own rotation counter.
        if (fPtn == 0 || fPtn == 1)
        {
          curNumf++;
          if(curNumf > 5) curNumf = 1;

          iPlay("fire_" + curNumf.ToString("0"));
        }
        else if (fPtn == 2 || fPtn == 3)
        {
          curNumw++;
          if (curNumw > 5) curNumw = 1;
          iPlay("firew_" + curNumw.ToString("0"));

        }
        else if (fPtn >= 4)
        {
          curNumb++;
          if (curNumb > 5) curNumb = 1;
          iPlay("fireb_" + curNumb.ToString("0"));
        }

      }

    }
    

    /// <summary>
    /// Launches iQty balls from the bottom edge of the screen, spaced w apart starting at minx,
    /// each rising at (0, -4) with speed factor iSpeed. Each ball carries the tag "f-" plus iPtn,
    /// which evLostEvent later reads to choose the burst. For example, the Shift+H call in Update
    /// gives ten balls at x 0, 100, up to 900, with pattern 99. The launch sound plays with a
    /// random pitch between -0.2 and 0.2.
    /// </summary>
    public void SetFireworks(int iQty, int iPtn,float iSpeed,float minx,float w)
    {
      float pitch = RandomBetween((-0.2f), (0.2f));
      float volume = RandomBetween((0.5f), (1.4f));

      //打ち上げ
      pyu++;
      if (pyu > 5) pyu = 1;
      iPlayPitch("firepyu_" + pyu.ToString(), pitch);

      PSFireBall.iEventRise = true;

      for (int i = 0; i < iQty; i++)
      {
        float x = (minx + (w*i));

        Vector2 iPos =new Vector2(x,iAreaFull.Bottom);

        // The loop runs only for j = 0, so each position gets a single tagged ball.
        for(int j = 0;j < 1;j++)
        {
          string tag = "";
          if(j == 0)
            tag = "f-" + iPtn.ToString();

          Color[] mcolors = new Color[] { Color.White, Color.Black };
          PSFireBall.AddParticles(tag, iPos + new Vector2(0,-j*15), new Vector2(0, -4), RandomBetween((0.2f), (0.2f)), 1, iSpeed, mcolors);
        }
      }
    }
    /// <summary>
    /// For a DrawableGameComponent, base.Initialize calls LoadContent. isInitialized therefore
    /// becomes true only after content is loaded, and AddScreen loads a screen's content itself
    /// only from then on. The fish and hook tables are cleared and rebuilt through cm.
    /// </summary>
    public override void Initialize()
    {
      base.Initialize();
      isInitialized = true;

      dicFish.Clear();
      dicHiki.Clear();

      cm.iAddPlayer(ref TPlayers);
      cm.iAdd(ref dicFish, ref dicHiki);

    }

    /// <summary>
    /// Adds cnt stars at random positions within 1280x740. Each star uses one of 16 cells in a 4x4
    /// grid with an 8 px pitch and 7x7 tiles behind a 1 px border. For example, cell 6 is column 2,
    /// row 1, which is (17, 9, 7, 7). iStar has to exist first, and LoadContent creates it.
    /// </summary>
    public void iStarAdd(int cnt)
    {
      for (int i = 0; i < cnt;i++ )
      { 
        int iNum = iRnd.Next(0,4*4);
        int iCol = 4;
        int x = 0;
        int y = 0;
        x = iNum % iCol;
        y = iNum / iCol;
        Rectangle rctSrc = new Rectangle(1+x*8,1+y*8,7,7);
        iStars ws = new iStars()
        {
          iColor = Color.White,
          iAlpha = 0.9f,
          iAlphaMin = 0.7f,
          iSrc = rctSrc,
          iPos = new Vector2(RandomBetween(0,1280),RandomBetween((0),740))
        };
        iStar.Add(ws);
      }

    }
    protected override void LoadContent()
    {
      ContentManager content = Game.Content;

      spriteBatch = new SpriteBatch(GraphicsDevice);
      // A 1x1 white texture; FadeBackBufferToBlack stretches and tints it.
      blankTexture = new Texture2D(GraphicsDevice, 1, 1);
      Color[] colors = new Color[1];
      for (int i = 0; i < colors.Length; i++)
          colors[i] = Color.White;
      blankTexture.SetData(colors);
      
      #region//サウンドの数
      iSong.Clear();
      iSound.Clear();
      iTex.Clear();

      iCloudPos = new MyCloud[5];
      ResetCloud();

      //----------------------
      
      iStar = new List<iStars>();
      iStar.Clear();
      iStarAdd(100);
      
      #endregion

      #region//フォント読み込み

      string[] iFonts = new string[] 
      {
        "Font_MSG",
        "Font_ARIAL" 
      };//フォントの名前
      for (int i = 0; i < iFonts.Length; i++)
      {
        SpriteFont font = content.Load<SpriteFont>("Fonts/" + iFonts[i]);//パス
        string[] iNameParts = iFonts[i].Split('_');//'_'で分割
        // Keys are the text after the last '_', so "Font_MSG" is stored as "MSG". The helpers
        // below look that key up.
        this.iFont.Add(iNameParts[iNameParts.Length - 1], font);//分割後の最後の単語をキーに
      }
      #endregion

      #region//CsFish用・・・
      iTexFish.Clear();

      // Fish textures 1 to 175 are optional: a missing asset is skipped, and the rest are keyed by
      // their three-digit number, such as "007", which must match CsFish.pKey.
      for (int i = 1; i <= 175; i++)
      {
        string strResource = "Fish/fish_" + i.ToString("000");

        Texture2D texFish = null;

        try
        {
          texFish = content.Load<Texture2D>(strResource);
        }
        catch { }

        if (texFish != null)
        {
          iTexFish.Add(i.ToString("000"), texFish);
        }

      }

      #endregion

      #region//テクスチャ読み込み
      string[] iTextures = new string[] 
      {
        "parts_yajirusi",
        "parts_paper01",
        "parts_fstage",
        "parts_ranking",
        "parts_iwashi",
        "parts_kamo",
        "parts_crab",
        "parts_crabmono",
        "parts_yado",
        "parts_new",

        "parts_controller",
        "parts_kiwaku",
        "parts_bubble",
        "parts_luckymark",
        "parts_blank",

        "parts_fstate",
        "parts_ftimer",
        "parts_powerline",
        "parts_hosaki",
        "parts_hari",

        "parts_ukis",
        "parts_font3041",
        "parts_ito",
        "parts_enoshima",
        "parts_completed",
         
        "parts_title",
        "parts_kumo",
        "parts_marine",
        "parts_maki",
        "parts_seas",

        "parts_stars",
        "parts_grad",
        "parts_fdesc",
        "parts_ocean00",
        "parts_ocean01",

        "parts_ocean02",
        "parts_ocean03",
        "parts_ocean04",
        "parts_fish0",
        "parts_fish1",

        "parts_fish2",
        "parts_fish3",
        "parts_scbox",
        "parts_scboxmarine",
        "parts_fsky",

        "parts_sao",
        "parts_pow",
        "parts_esaselect",
        "parts_hamon",
        "parts_concrete01",

        "parts_concrete02",
        "parts_concrete03",
        "parts_concrete04",
    

      };
      //53
      for (int i = 0; i < iTextures.Length; i++)
      {
        string iResource = "Textures/" + iTextures[i];

        Texture2D tex = content.Load<Texture2D>(iResource);

        string[] iNameParts = iTextures[i].Split('_');

        // Key is the part after the last '_', for example "parts_kumo" becomes "kumo". Two names
        // with the same last part would make Add throw.
        this.iTex.Add(iNameParts[iNameParts.Length - 1], tex);
      }
      #endregion

      #region//エフェクトFile読み込み
      string[] iEffects = new string[] 
      {
        "fx_refraction"
      };
      for (int i = 0; i < iEffects.Length; i++)
      {
        Effect effect = content.Load<Effect>("Effects/" + iEffects[i]);

        string[] iNameParts = iEffects[i].Split('_');

        this.iEffect.Add(iNameParts[iNameParts.Length - 1], effect);
      }
      #endregion

      #region//効果音
      //--------------------------
      string[] iSounds = new string[] 
      {
        "se_fire_1",
        "se_fire_2",
        "se_fire_3",
        "se_fire_4",
        "se_fire_5",
        "se_firew_1",
        "se_firew_2",
        "se_firew_3",
        "se_firew_4",
        "se_firew_5",
        "se_fireb_1",
        "se_fireb_2",
        "se_fireb_3",
        "se_fireb_4",
        "se_fireb_5",

        "se_firepyu_1",
        "se_firepyu_2",
        "se_firepyu_3",
        "se_firepyu_4",
        "se_firepyu_5",

        "se_fireball_1",
        "se_fireball_2",
        "se_fireball_3",
        "se_fireball_4",
        "se_fireball_5",
        "se_clear2",//25
        "se_kamome",//26
        "se_finalbell",
        "se_bonus",
        "se_fans",
        "se_slide",
        "se_fan",
        "se_bubbles",
        "se_pi",
        "se_over",
        "se_reelloop_1",
        "se_reelloop_2",
        "se_reelloop_3",
        "se_reelloop_4",
        "se_bikubiku_1",
        "se_bikubiku_2",
        "se_bikubiku_3",
        "se_bikubiku_4",
        "se_pi_1",
        "se_pi_2",
        "se_pi_3",
        "se_pi_4",
        "se_power_1",
        "se_power_2",
        "se_power_3",
        "se_power_4",
        "se_throw_1",
        "se_throw_2",
        "se_throw_3",
        "se_throw_4",
        "se_pocha_1",
        "se_pocha_2",
        "se_pocha_3",
        "se_pocha_4",
        "se_bocha_1",
        "se_bocha_2",
        "se_bocha_3",
        "se_bocha_4",
        "se_swing_1",
        "se_swing_2",
        "se_swing_3",
        "se_swing_4",
        "se_stage",
        "se_clear",
        "se_pia",
        "se_pib",
        "se_bocha",

        "se_oceanloop",
        "se_plus",
        "se_pointup",
        "se_stageend"

      };
      for (int i = 0; i < iSounds.Length; i++)
      {
        Snd wSnd = new Snd();

        // For "se_fire_3" the parts are ["se", "fire", "3"]. The dictionary key is "fire_3", the
        // name with its first three characters removed, while the asset is "se_fire". So the five
        // numbered variants share one loaded SoundEffect, but each gets its own instance and can
        // play at the same time as the others.
        string[] iSndName = iSounds[i].Split('_');

        string sndInsName = iSounds[i].Substring(3);

        wSnd.iName = iSndName[0] + "_" + iSndName[1];
        wSnd.soundeffect = content.Load<SoundEffect>("Sounds/" + wSnd.iName);

        wSnd.seIns = wSnd.soundeffect.CreateInstance();
        // Keys containing "loop" get a looping instance, which iPlayLoop starts and iStop pauses.
        if (sndInsName.Contains("loop"))
          wSnd.seIns.IsLooped = true;
        else
          wSnd.seIns.IsLooped = false;
        wSnd.listener = new AudioListener();
        // Starting volume only; iPlay and iPlayLoop overwrite it from gDataVol before playing.
        wSnd.seIns.Volume = 0.3f;
        wSnd.emitter = new AudioEmitter();
        iSound.Add(sndInsName, wSnd);
      }

      //--------------------------
      string[] iSongResource = new string[] 
        {
            "ms_bgm",//0
            "ms_ending",
            "ms_over",
            "ms_fbgm1",
            "ms_fbgm2",
            "ms_fbgm3",
            "ms_fbgm4"//6
        };//音楽

      for (int i = 0; i < iSongResource.Length; i++)
      {
        string[] iSndName = iSongResource[i].Split('_');

        Song iSnd = content.Load<Song>("Songs/" + iSongResource[i]);
        // "ms_fbgm1" is stored as "fbgm1", the form CsStage.StageBgm uses.
        iSong.Add(iSndName[iSndName.Length - 1], iSnd);

      }
      #endregion

      // Screens added before content was loaded get their LoadContent here, and later ones get it
      // in AddScreen.
      foreach (GameScreen screen in screens)
      {
        screen.LoadContent();
      }

      iLanguageInit();
      iNowMode = iMode.i10GameInit;
    }

    /// <summary>
    /// Paints the sky band and its mirror image as the sea, with the order of draws deciding what
    /// covers what. The top 150 px takes the sky row for the current stage from the fsky sheet (128
    /// px rows), then the clouds and the island strip. Below y 150 the same sky is flipped
    /// vertically over 600 px, and then come the island's reflection at half alpha, a 20% gradient
    /// and the flipped clouds shifted 200 px down. The refraction texture from DrawRefractGlacier
    /// goes on top at 80%. The caller must have begun the SpriteBatch, and texBack must already
    /// exist.
    /// </summary>
    public void DrawSkySea(SpriteBatch sb)
    {
      enSky iNowSky = mStage[mStageNow].StageSky;
      int iSkyRow =0;
      switch (iNowSky)
      {
        case enSky.i01asayake: iSkyRow = 0; break;
        case enSky.i02asa: iSkyRow = 0; break;
        case enSky.i03hiru: iSkyRow = 1; break;
        case enSky.i04yuu: iSkyRow = 2; break;
        case enSky.i05yoru: iSkyRow = 3; break;
        case enSky.i06yonaka: iSkyRow = 3; break;
        default: iSkyRow = 0; break;
      }


      sb.Draw(iTex["fsky"],new Rectangle(0,0,iAreaFull.Width,150),
                      new Rectangle(0,iSkyRow*128,512,128),Color.White);

      foreach (MyCloud item in iCloudPos)
      {
        sb.Draw(iTex["kumo"], item.iPos, item.iSrc, Color.White, 0f, Vector2.Zero,
                    new Vector2(1, 1), SpriteEffects.None, 0f);
      }
      sb.Draw(iTex["enoshima"],new Rectangle(0,150-36,268,36),
                        new Rectangle(0,0,268,36),Color.White);

      sb.Draw(iTex["fsky"],new Rectangle(0,150,iAreaFull.Width,600),
                      new Rectangle(0,iSkyRow*128,512,128),Color.White,
                    0,Vector2.Zero,SpriteEffects.FlipVertically,0); 
      
      sb.Draw(iTex["enoshima"],new Rectangle(0,150,268,36),
                        new Rectangle(0,0,268,36),Color.White * 0.5f,
                    0,Vector2.Zero,SpriteEffects.FlipVertically,0);

      sb.Draw(iTex["grad"],new Rectangle(0,150,iAreaFull.Width,600),
                       new Rectangle(0,0,512,512),Color.White * 0.2f);

      foreach (MyCloud item in iCloudPos)
      {
        sb.Draw(iTex["kumo"], item.iPos + new Vector2(0, 200), item.iSrc, Color.White * 0.8f, 0f, Vector2.Zero,
            new Vector2(1, 1), SpriteEffects.FlipVertically, 0f);
      }

      sb.Draw(texBack,new Rectangle(0,150,1280,600),Color.White * 0.8f);
    }

    public Rectangle iGetCloudParts(int iCellNo, int xMax, int w, int h)
    {
      int iCelW = xMax;
      int iNowX = 0;
      int iNowY = 0;
      // A generic grid lookup. For example, iCellNo 5 with xMax 4 and 10x20 cells gives
      // (10, 20, 10, 20).
      iNowX = iCellNo % iCelW;
      iNowY = iCellNo / iCelW;
      return new Rectangle(iNowX * w, iNowY * h, w, h);
    }
    protected override void UnloadContent()
    {
      // Iterates over a copy, so a screen that removes screens while unloading does not break the
      // loop.
      foreach (GameScreen screen in screens.ToArray())
      {
        screen.UnloadContent();
      }
    }

    /// <summary>
    /// While paused, the frame's elapsed time is added to isPauseTimes, so TTM_Total stays still
    /// even though FinalGameTime keeps moving.
    /// </summary>
    public override void Update(GameTime gameTime)
    {
      if (!isPause)
      {
        FinalGameTime = gameTime;
      }
      else
      {
        FinalGameTime = gameTime;
        isPauseTimes += gameTime.ElapsedGameTime.TotalMilliseconds;
      }
      input.Update(gameTime, isPause);

      screensToUpdate.Clear();
      foreach (GameScreen screen in screens)
        screensToUpdate.Add(screen);

      // If the game window is inactive, no screen gets input this frame.
      bool otherScreenHasFocus = !Game.IsActive;
      bool coveredByOtherScreen = false;

      while (screensToUpdate.Count > 0)
      {
        // Takes screens from the top of the stack. The first screen that is transitioning on or
        // active takes the input and marks focus as taken, so lower screens only update. A screen
        // that is not a popup also marks every screen below it as covered.
        GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
        screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

        screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

        if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
        {
          if (!otherScreenHasFocus)
          {
            screen.HandleInput(input);
            otherScreenHasFocus = true;
          }
          if (!screen.IsPopup)
            coveredByOtherScreen = true;
        }
      }

      // Refreshes the refraction water texture that DrawSkySea overlays.
      DrawRefractGlacier(gameTime);

      //びくの中を描写
      for (int i = 0; i < XPlayers.Length; i++)
      {
        // Each player with an open basket gets a 240x170 render target, created on first use and
        // redrawn every frame with the ocean background, their own backdrop and their caught fish
        // at half scale.
        if (!XPlayers[i].iOpenBiku)
          continue;

        if (XPlayers[i].TexBiku == null)
          XPlayers[i].TexBiku = new RenderTarget2D(GraphicsDevice, 240, 170);

        // Saves the current targets and restores them afterwards, so rendering here does not
        // change where the screens draw.
        RenderTargetBinding[] savedTargets = GraphicsDevice.GetRenderTargets();
        GraphicsDevice.SetRenderTarget(XPlayers[i].TexBiku);
        GraphicsDevice.Clear(Color.Aquamarine);

        spriteBatch.Begin();
        spriteBatch.Draw(iTex["ocean00"], new Rectangle(0, 0, 240, 170), new Rectangle(0, 0, 1024, 1024), Color.White);
        spriteBatch.Draw(iTex["ocean" + XPlayers[i].BgPtn.ToString("00")], new Rectangle(0, 0, 240, 170), new Rectangle(0, 0, 1024, 1024), Color.White);

        float mw = 240f;
        float mh = 160f;
        float sc = 0.5f;
        foreach (CsFish fish in XPlayers[i].pGetFish)
        {
          FishMarineWrite(spriteBatch, mw, mh, sc, fish, 1);
        }
        spriteBatch.End();

        GraphicsDevice.SetRenderTargets(savedTargets);
      }

      // Moves the storage state machine forward once per frame.
      iFileLoops();

      // Debug launch: ten balls 100 px apart from x 0 with pattern 99, so any burst can appear.
      if (input.OnPressShift(Keys.H, true))
      {
        SetFireworks(10, 99, 1.2f, 0f, 100f);
      }
    }

    public override void Draw(GameTime gameTime)
    {
      bool isExiting = false;
      foreach (GameScreen screen in screens)
      {
        if (screen.ScreenState == ScreenState.Hidden)
          continue;

        if (screen.IsExiting)
          isExiting = true;
        screen.Draw(gameTime);
      }

      spriteBatch.Begin();
      if (isExiting)
      {
        spriteBatch.Draw(iTex["blank"], iAreaFull, Color.Black * 0.9f);
      }

      if (iRequest != eRequest.iNone)
      {
        spriteBatch.Draw(iTex["blank"], iAreaFull, Color.Black * 0.9f);

        string[] msgs = new string[0];
        if (iRequest == eRequest.iLoadBegin || iRequest == eRequest.iLoad)
        {
          msgs = new string[] { "ロード中・・・", "(デバイスを抜かないで下さい)" };
        }
        else if (iRequest == eRequest.iSave || iRequest == eRequest.iSaveBegin)
        {
          msgs = new string[] { "セーブ中・・・", "(デバイスを抜かないで下さい)" };
        }
        else
        {
          msgs = new string[] { "お待ち下さい・・・", "(デバイスを抜かないで下さい)" };
        }

        for (int i = 0; i < msgs.Length; i++)
        {
          // The message is passed through CsLanguage.getLanguage before it is measured, so the
          // centring uses the width of the translated text.
          string txt = CsLanguage.getLanguage(msgs[i]);
          float w = iFont["MSG"].MeasureString(txt).X;
          DrawScBoxText(txt, new Rectangle((int)(iCenter - w / 2), iMiddle + i * 50, (int)w, 50), Color.White, iAlignStyle.Center, 1.5f);
        }
      }
      spriteBatch.End();
    }

    public int iAddNow
    {
      get;
      set;
    }

    /// <summary>
    /// A small timed sprite animation that moves between two points. It is created with a start
    /// time and a duration, and Draw_Actions calls iDraw once per frame until it returns true.
    /// </summary>
    public class vAction
    {
      public enum eActType : int
      {
        i02Crab = 0,
        i02CrabBye = 1,
        i03Iwashi = 2,
        i04Kamome = 3,
        i05YadoR = 4,
        i06YadoL = 5,
        i07CrabK = 6,
      }
      public Vector2 iPos;
      public Vector2 iPosEd;
      public Vector2 iPosSt;
      public float iSpeed = 0f;
      public double iGtEnd;
      public int iNowFrame { get; set; }
      public Rectangle iSrc = new Rectangle();
      public vAction.eActType iAType;
      public Color cColor = Color.White;
      public double iNxtTime = 0;
      public int iPlayer = -1;

      /// <summary>
      /// gt is the start time in TTM_Total milliseconds, and _eSpeed is the travel time in
      /// milliseconds, not a velocity. iNxtTime starts at 0, so the first iDraw call already
      /// advances the animation frame.
      /// </summary>
      public vAction(vAction.eActType _iAct, Vector2 _stPos, Vector2 _edPos, float _eSpeed, double gt,int player,Color c)
      {
        iAType = _iAct;
        iPosSt = _stPos;
        iPos = _stPos;
        iPosEd = _edPos;
        iSpeed = _eSpeed;
        iGtEnd = gt + iSpeed;
        iPlayer = player;
        cColor = c;
      }
      public bool iDraw(Dictionary<string, Texture2D> dicTex, SpriteBatch sb, double ttm)
      {
        // Progress of the animation from 0 to 1. Because iGtEnd is the start time plus iSpeed,
        // per is 0 when the action is created and reaches 1 after iSpeed milliseconds. For
        // example, with gt 1000 and iSpeed 2000, iGtEnd is 3000, so at ttm 2000 per is 1 - (3000
        // - 2000) / 2000 = 0.5. It is clamped so that a late or early frame never overshoots the
        // end points.
        float per = 1 - (float)((iGtEnd - ttm) / iSpeed);
        if (per < 0) per = 0;
        if (per > 1) per = 1;

        switch (iAType)
        {

          // Two 53x32 frames side by side, switching every 400 ms: frame 1 starts at x 53.
          case vAction.eActType.i04Kamome:
            for (int i = 0; i < 1; i++)
            {
              iPos = Vector2.Lerp(iPosSt, iPosEd, per);
              sb.Draw(dicTex["kamo"], iPos, new Rectangle(iNowFrame * (53 * 2) / 2, 0, 53, 32),  cColor, 0, new Vector2(1, 1), 1f, SpriteEffects.None, 0);

              if (ttm > iNxtTime)
              {
                iNxtTime = ttm + 400;
                iNowFrame += 1;
                if (iNowFrame >= 2)
                  iNowFrame = 0;
              }
            }
            break;
          // Draws a 30% black shadow offset by (1, 1) under the sprite. Frames change every 150
          // ms.
          case vAction.eActType.i02Crab:
            for (int i = 0; i < 1; i++)
            {
              iPos = Vector2.Lerp(iPosSt, iPosEd, per);
              sb.Draw(dicTex["crab"],iPos + new Vector2(1, 1),
                              new Rectangle(iNowFrame * 32, 0, 32, 17),Color.Black * 0.3f);

              sb.Draw(dicTex["crab"], iPos,
                              new Rectangle(iNowFrame * 32, 0, 32, 17), cColor);

              if (ttm > iNxtTime)
              {
                iNxtTime = ttm + 150;
                iNowFrame += 1;
                if (iNowFrame >= 2)
                  iNowFrame = 0;
              }

              // On arrival the crab turns into i02CrabBye and moves 8 px up over 2000 ms. per is
              // reset so that iDraw returns false this frame and the action stays in the list.
              if (per == 1)
              {
                per = 0;
                iPosSt = iPosEd;
                iPosEd = iPosEd + new Vector2(0, -8);
                iAType = vAction.eActType.i02CrabBye;
                iSpeed = 2000;
                // iGtEnd has to be rebuilt from the current time because per for the next phase
                // is measured against it.
                iGtEnd = ttm + iSpeed;
              }
            }
            break;
          case vAction.eActType.i02CrabBye:
            for (int i = 0; i < 1; i++)
            {
              iPos = Vector2.Lerp(iPosSt, iPosEd, per);
              sb.Draw(dicTex["crab"], iPos,
                              new Rectangle(iNowFrame * 32, 0, 32, 17), cColor);

              if (ttm > iNxtTime)
              {
                iNxtTime = ttm + 150;
                iNowFrame += 1;
                // After the two-frame cycle wraps, the next change waits 300 ms instead of 150,
                // which adds a pause at the start of each walk cycle.
                if (iNowFrame >= 2)
                {
                  iNowFrame = 0;
                  iNxtTime = ttm + 300;
                }
              }
            }
            break;
          case vAction.eActType.i05YadoR:
            for (int i = 0; i < 1; i++)
            {
              iPos = Vector2.Lerp(iPosSt, iPosEd, per);
              sb.Draw(dicTex["yado"], iPos,
                              new Rectangle(iNowFrame * 32, 0, 32, 17), cColor);

              if (ttm > iNxtTime)
              {
                iNxtTime = ttm + 150;
                iNowFrame += 1;
                if (iNowFrame >= 2)
                  iNowFrame = 0;
              }
            }
            break;
          // Same sprite as i05YadoR, mirrored horizontally for movement to the left.
          case vAction.eActType.i06YadoL:
            for (int i = 0; i < 1; i++)
            {
              iPos = Vector2.Lerp(iPosSt, iPosEd, per);
              sb.Draw(dicTex["yado"], iPos,
                              new Rectangle(iNowFrame * 32, 0, 32, 17), cColor, 0, Vector2.Zero, 1f, SpriteEffects.FlipHorizontally, 0f);

              if (ttm > iNxtTime)
              {
                iNxtTime = ttm + 150;
                iNowFrame += 1;
                if (iNowFrame >= 2)
                  iNowFrame = 0;
              }
            }
            break;
          case vAction.eActType.i07CrabK:
            iPos = Vector2.Lerp(iPosSt, iPosEd, per);
            sb.Draw(dicTex["crabmono"], iPos + new Vector2(1, 1),
                          new Rectangle(iNowFrame * 32, 0, 32, 17), Color.Black * 0.3f);
            
            sb.Draw(dicTex["crabmono"], iPos,
                            new Rectangle(iNowFrame * 32, 0, 32, 17), cColor);

            if (ttm > iNxtTime)
            {
              iNxtTime = ttm + 150;
              iNowFrame += 1;
              if (iNowFrame >= 2)
                iNowFrame = 0;
            }
            break;
          // Neither moves nor draws. It advances a frame every 100 ms and reports completion once
          // iNowFrame reaches 5.
          case vAction.eActType.i03Iwashi:
            per = 0;
            if (ttm > iNxtTime)
            {
              iNxtTime = ttm + 100;
              iNowFrame += 1;
              if (iNowFrame >= 5)
              {
                per = 1;
              }
            }

            break;

        }

        // For the moving types this becomes true once the clamped progress reaches 1, that is,
        // when ttm is at or past iGtEnd.
        return per == 1;
      }


    }

    public enum eFlag : int
    {
      None = 0,
      Try = 1,
      Finish = 2,
    }

    public enum iNaviViewStyle : int
    {
      Yoko = 0,
      Tate = 1,
    }

    /// <summary>
    /// Dims the whole screen by drawing the 1x1 white texture stretched and tinted black at the
    /// given alpha. It begins and ends its own batch, so it must not be called inside another
    /// Begin/End pair.
    /// </summary>
    public void FadeBackBufferToBlack(float alpha)
    {
      spriteBatch.Begin();

      spriteBatch.Draw(blankTexture, iAreaFull, Color.Black * alpha);

      spriteBatch.End();
    }

    private void TraceScreens()
    {
      List<string> screenNames = new List<string>();
      foreach (GameScreen screen in screens)
        screenNames.Add(screen.GetType().Name);
    }

    #region//ボタンナビ・ヘルプ描写
    /// <summary>
    /// Draws a row (Yoko) or column (Tate) of button hints. Each entry has the form "button_text";
    /// entries without exactly one '_' are skipped. A button letter selects a controller icon by
    /// its position in the key string, on a 64 px cell with a 65 px pitch. For example, "B" is
    /// index 1, so its source x is 66. An empty button part draws text only. Text goes through
    /// CsLanguage.getLanguage and is drawn twice, a black copy offset by (1, 1) and the white text
    /// with the entry's alpha.
    /// </summary>
    public void iDrawButtonNavi(SpriteBatch sb, Vector2 iPos, string[] iText, float[] iAlpha, float iScale, iNaviViewStyle istyle)
    {
      Vector2 pos = iPos;
      int space = (int)(30 * iScale);
      int gap = 4;
      // Starts with 48 * iScale for each icon, then adds every translated text width, to estimate
      // the row width used for centring.
      float totalW = iText.Length * 48 * iScale;
      float maxW = 0;

      for (int i = 0; i < iText.Length; i++)
      {
        string[] words = iText[i].Split('_');
        if (words.Length == 2)
        {
          string txt = CsLanguage.getLanguage(words[1]);
          float w = iFont["MSG"].MeasureString(txt).X * iScale;
          totalW += w;
          if (w > maxW)
            maxW = w;
        }
      }

      if (istyle == iNaviViewStyle.Yoko)
      {
        // Moves the start left by half the estimated width plus half the gaps between entries, so
        // the row is centred on iPos.X.
        pos.X = pos.X - totalW / 2 - space * (iText.Length - 1) / 2 * iScale - gap * (iText.Length - 1) / 2 * iScale;
      }
      if (istyle == iNaviViewStyle.Tate)
      {
        pos.X = pos.X - maxW / 2 + 32 * iScale;
      }

      for (int i = 0; i < iText.Length; i++)
      {
        string[] words = iText[i].Split('_');
        if (words.Length != 2)
          continue;

        string txt = CsLanguage.getLanguage(words[1]);
        string buttons = "ABXYRL+rl12bs ";
        int idx = buttons.IndexOf(words[0]);

        if (words[0] == "")
        {
          // When the first entry has no icon, the start moves a further half icon to the left.
          if (i == 0)
            pos.X = pos.X - 48 * iScale / 2;
        }
        else if (idx >= 0)
        {
          Rectangle rct = new Rectangle();
          if (istyle == iNaviViewStyle.Yoko)
            rct = new Rectangle((int)pos.X, (int)pos.Y, (int)(48 * iScale), (int)(48 * iScale));
          if (istyle == iNaviViewStyle.Tate)
            rct = new Rectangle((int)pos.X - 64, (int)pos.Y, (int)(48 * iScale), (int)(48 * iScale));

          sb.Draw(iTex["controller"], rct, new Rectangle(1 + 65 * idx, 1, 64, 64), Color.White * iAlpha[i]);
        }

        // In a row, the text starts after the icon and a gap of 4 px scaled, and the next entry
        // starts after the text plus the 30 px scaled spacing.
        if (istyle == iNaviViewStyle.Yoko)
          pos.X = pos.X + (int)((48 + gap) * iScale);

        sb.DrawString(iFont["MSG"], txt, pos + new Vector2(1, 7), Color.Black, 0, Vector2.Zero, iScale, SpriteEffects.None, 0);
        sb.DrawString(iFont["MSG"], txt, pos + new Vector2(0, 6), Color.White * iAlpha[i], 0, Vector2.Zero, iScale, SpriteEffects.None, 0);

        if (istyle == iNaviViewStyle.Yoko)
          pos.X = pos.X + iFont["MSG"].MeasureString(txt).X * iScale + space * iScale;
        if (istyle == iNaviViewStyle.Tate)
          pos.Y = pos.Y + 48 * iScale;
      }
    }

    /// <summary>
    /// Centre-aligned form of the help list below.
    /// </summary>
    public void iDrawHelpExplan(SpriteBatch sb, Vector2 iPos, string[] iText, float[] iAlpha)
    {
      iDrawHelpExplan(sb, iPos, iText, iAlpha, iAlignStyle.Center);
    }

    /// <summary>
    /// Draws help lines at 0.8 scale in SaddleBrown, about 28 px apart (36 * 0.8, truncated). The
    /// whole block is aligned on the widest translated line. Each entry has the form "key_text"; a
    /// key containing "controller" draws a 30x30 controller icon 33 px left of the text. For
    /// example, "controllerA" takes the substring from index 10, which is "A", so the icon index is
    /// 0.
    /// </summary>
    public void iDrawHelpExplan(SpriteBatch sb, Vector2 iPos, string[] iText, float[] iAlpha, iAlignStyle iAlign)
    {
      Vector2 pos = iPos;
      float sca = 0.8f;
      float maxW = 0;

      for (int i = 0; i < iText.Length; i++)
      {
        string[] words = iText[i].Split('_');
        if (words.Length == 2)
        {
          string txt = CsLanguage.getLanguage(words[1]);
          float w = iFont["MSG"].MeasureString(txt).X * sca;
          if (w > maxW)
            maxW = w;
        }
      }

      switch (iAlign)
      {
        case iAlignStyle.Center:
          pos.X = pos.X - maxW / 2;
          break;
        case iAlignStyle.Right:
          pos.X = pos.X - maxW;
          break;
        case iAlignStyle.Left:
          break;
      }

      for (int i = 0; i < iText.Length; i++)
      {
        string texKey = null;
        string[] words = iText[i].Split('_');
        int idx = 0;
        if (words.Length != 2)
          continue;

        string txt = CsLanguage.getLanguage(words[1]);
        if (words[0].IndexOf("chip") > -1)
        {
          texKey = "chip";
          int chipNum = int.Parse(words[0].Substring(words[0].Length - 1 - words[0].IndexOf("chip")));
        }
        else if (words[0].IndexOf("controller") > -1)
        {
          texKey = "controller";
          string btn = words[0].Substring(words[0].Length - 1 - words[0].IndexOf("controller"));
          string buttons = "ABXYRL+rl12bs";
          idx = buttons.IndexOf(btn);
        }
        else
        {
          texKey = words[0];
        }

        if (texKey == "controller")
        {
          Rectangle rct = new Rectangle((int)pos.X - (int)(42 * sca), (int)pos.Y + 6, (int)(38 * sca), (int)(38 * sca));
          sb.Draw(iTex[texKey], rct, new Rectangle(1 + 65 * idx, 1, 64, 64), Color.White * iAlpha[i]);
        }

        sb.DrawString(iFont["MSG"], txt, pos + new Vector2(0, 6), Color.SaddleBrown * iAlpha[i], 0, new Vector2(0, 0), sca, SpriteEffects.None, 0);
        pos.Y = pos.Y + (int)(36 * sca);
      }
    }
    #endregion

    #region//フォントを描写
    //----------------------
    public void iDrawFont3041(Vector2 iPos, string iText, iAlignStyle al, float fRate)
    {
      iDrawFont3041(iPos, iText, al, fRate, 1, Color.White, 1);
    }
    public void iDrawFont3041(Vector2 iPos, string iText, iAlignStyle al, float fRate, int iIntW)
    {
      iDrawFont3041(iPos, iText, al, fRate, iIntW, Color.White, 1);
    }
    /// <summary>
    /// Draws text with the bitmap font sheet, one 30x41 cell per character scaled by fRate. Right
    /// alignment moves the start left by iwidth times the length. Centring moves it left by half of
    /// (int)iwidth + iIntW per character and up by 15 * fRate. For example, with fRate 1 and iIntW
    /// 1 the step is 32 px, so "123" centred starts 48 px left and 15 px up. The caller must have
    /// begun spriteBatch.
    /// </summary>
    public void iDrawFont3041(Vector2 iPos, string iText, iAlignStyle al, float fRate, int iIntW, Color c, float iAlpha)
    {
      if (iText == null) return;

      string strChr = null;//文字列で変えられるように
      //最初のrect
      Rectangle rctSrc = new Rectangle(0, 0, 30, 41);
      var iwidth = 30 * fRate + iIntW;

      if (al == iAlignStyle.Right)
      {
        iPos = iPos + new Vector2(-iwidth * iText.Length, 0);
      }
      if (al == iAlignStyle.Center)
      {
        iPos = iPos + new Vector2(-((int)iwidth + iIntW) * iText.Length / 2f, -30 * fRate / 2);
      }

      Rectangle rctDst = new Rectangle((int)iPos.X, (int)iPos.Y, (int)(30 * fRate), (int)(41 * fRate));
      //最初の座標

      for (int i = 0; i < iText.Length; i++)
      {
        strChr = iText.Substring(i, 1);

        int iNum = mj3041.IndexOf(strChr);//文字列からNumに

        int iCol = iNum % 31;//列と行を求める
        int iRow = iNum / 31;
        rctSrc.X = iCol * 30;//左上に、左上見つけて
        rctSrc.Y = iRow * 41;
        spriteBatch.Draw(iTex["font3041"], rctDst, rctSrc, c * iAlpha);//画像
        // The step is iwidth plus iIntW, so the spacing is added twice per character.
        rctDst.X += (int)iwidth + iIntW;//次の描き準備
      }
    }
    public void iLanguageInit()
    {
      CsLanguage.SetDictionary();
    }
    //----------------------
    #endregion

    public Rectangle iGetTexParts(int iCellNo)
    {
      int iCelW = 15;
      int iNowX = 0;
      int iNowY = 0;

      iNowX = iCellNo % iCelW;
      iNowY = iCellNo / iCelW;
      // A sheet of 15 columns, each a 32 px tile on a 33 px pitch with a 1 px border. For example,
      // iCellNo 17 is column 2, row 1, which is (67, 34, 32, 32).
      return new Rectangle(1 + iNowX * 33, 1 + iNowY * 33, 32, 32);
    }
    /// <summary>
    /// Stamps a single colour onto a copy of tex. Every pixel in rctSrc of texSrc that is not
    /// exactly Color.Transparent becomes iColor at the matching offset from (x, y). Indices past
    /// the end of the pixel array are skipped. Both textures are read into CPU arrays, and the
    /// result is a new render target. The input target is disposed, so the caller has to keep the
    /// returned object in place of the old one.
    /// </summary>
    public RenderTarget2D iSetTextureColor(RenderTarget2D tex, int x, int y, Texture2D texSrc, Rectangle rctSrc, Color iColor)
    {
      int texWidth = tex.Width;
      int texHeight = tex.Height;
      Color[] texPixels = new Color[texWidth * texHeight];
      tex.GetData<Color>(texPixels);

      int texSrcWidth = texSrc.Width;
      int texSrcHeight = texSrc.Height;
      Color[] srcPixels = new Color[texSrcWidth * texSrcHeight];
      texSrc.GetData<Color>(srcPixels);

      int overX = 0;
      int overY = 0;
      for (int iX = rctSrc.X; iX < rctSrc.X + rctSrc.Width; iX++)
      {
        overX = iX - rctSrc.X;
        for (int iY = rctSrc.Y; iY < rctSrc.Y + rctSrc.Height; iY++)
        {
          overY = iY - rctSrc.Y;
          if (srcPixels[iX + (iY * texSrcWidth)] != Color.Transparent)
          {
            if (x + y * texWidth + (overX + overY * texWidth) < texPixels.Length)
            { 
              texPixels[x + y * texWidth + (overX + overY * texWidth)] = iColor;
            }
          }
        }
      }

      RenderTarget2D texNew = new RenderTarget2D(tex.GraphicsDevice, texWidth, texHeight);
      texNew.SetData<Color>(texPixels);

      tex.Dispose();
      return texNew;
    }
    /// <summary>
    /// Copies the pixels of rctSrc from texSrc into a copy of tex at (x, y), transparent pixels
    /// included. As above, the input target is disposed and the new one is returned.
    /// </summary>
    public RenderTarget2D iSetTexTex(RenderTarget2D tex, int x, int y, Texture2D texSrc, Rectangle rctSrc)
    {
      int texWidth = tex.Width;
      int texHeight = tex.Height;
      Color[] texPixels = new Color[texWidth * texHeight];
      tex.GetData<Color>(texPixels);

      int texSrcWidth = texSrc.Width;
      int texSrcHeight = texSrc.Height;
      Color[] srcPixels = new Color[texSrcWidth * texSrcHeight];
      texSrc.GetData<Color>(srcPixels);

      int overX = 0;
      int overY = 0;
      for (int iX = rctSrc.X; iX < rctSrc.X + rctSrc.Width; iX++)
      {
        overX = iX - rctSrc.X;
        for (int iY = rctSrc.Y; iY < rctSrc.Y + rctSrc.Height; iY++)
        {
          overY = iY - rctSrc.Y;
          texPixels[x + y * texWidth + (overX + overY * texWidth)] = srcPixels[iX + iY * texSrcWidth];
        }
      }

      RenderTarget2D texNew = new RenderTarget2D(tex.GraphicsDevice, texWidth, texHeight);
      texNew.SetData<Color>(texPixels);

      tex.Dispose();
      return texNew;
    }

    #region//音楽・効果音
    /// <summary>
    /// Plays a song once, at 60% of the music volume setting. An unknown name stops whatever is
    /// playing instead.
    /// </summary>
    public void iMusic(string iName)
    {
      if (iSong.ContainsKey(iName))
      {
        MediaPlayer.Volume = gDataVol.VolumeMusic * 0.6f;
        MediaPlayer.IsRepeating = false;
        MediaPlayer.Play(iSong[iName]);//---
      }
      else
        MediaPlayer.Stop();

    }
    /// <summary>
    /// Plays a song at an explicit volume; an unknown name leaves the current music alone.
    /// </summary>
    public void iMusicVolume(string iName, float iVolume)
    {
      if (iSong.ContainsKey(iName))
      {
        MediaPlayer.Stop();
        MediaPlayer.Volume = iVolume;
        MediaPlayer.IsRepeating = false;

        MediaPlayer.Play(iSong[iName]);//---

      }
    }
    /// <summary>
    /// Starts the sound only when it is not already playing, so it is safe to call every frame for
    /// loops such as "oceanloop".
    /// </summary>
    public void iPlayLoop(string iName)
    {
      if (iSound.ContainsKey(iName))
      {
        if (iSound[iName].seIns.State != SoundState.Playing)
        {
          iSound[iName].seIns.Volume = gDataVol.VolumeSE;
          iSound[iName].seIns.Play();
        }
      }
    }

    public void iStop(string iName)
    {
      if (iSound.ContainsKey(iName))
      {
        if (iSound[iName].seIns.State == SoundState.Playing)
        {
          // Pauses rather than stops the instance.
          iSound[iName].seIns.Pause();
        }
      }
    }

    /// <summary>
    /// Sets the effect volume from the settings on every call, so a change in settings applies to
    /// the next sound played.
    /// </summary>
    public void iPlay(string iName)
    {
      if (iSound.ContainsKey(iName))
      {
        iSound[iName].seIns.Volume = gDataVol.VolumeSE;

        if (iSound[iName].seIns.State == SoundState.Playing)
        {
          // Stopping first makes a repeated trigger restart the sound instead of being ignored.
          iSound[iName].seIns.Stop();//---かぶったら一回止めてやることによって
        }
        iSound[iName].seIns.Play();//---
      }

    }
    /// <summary>
    /// Clamps the pitch to -1..1, the range SoundEffectInstance accepts. The volume is not set
    /// here, so the instance keeps its last volume.
    /// </summary>
    public void iPlayPitch(string iName, float pit)
    {
      if (pit < -1) pit = -1;
      if (pit > 1) pit = 1;
      if (iSound.ContainsKey(iName))
      {
        iSound[iName].seIns.Pitch = pit;
        iSound[iName].seIns.Play();//---
      }
    }
    public void iSeVolume(string iName, float iVolume)
    {
      if (iSound.ContainsKey(iName))
      {
        iSound[iName].seIns.Volume = iVolume;
        iSound[iName].seIns.Play();//---
      }
    }
    #endregion

    public enum iVib
    {
      PtnOff,
      PtnOne,
    }


    /// <summary>
    /// A vibration setting of 0 turns vibration off; any other value scales both motor strengths.
    /// Player -1 means the last player who gave input. frame is truncated to whole frames before it
    /// is passed to InputState.
    /// </summary>
    public void iVibrationSet(int iPlayer, float frame, float lft, float rgt)
    {
      if (gDataVol.Vibration == 0)
        return;

      if (input == null)
        return;

      float vibScale = gDataVol.Vibration;
      if (iPlayer == -1)
        iPlayer = (int)input.lastPlayer;

      PlayerIndex pi = (PlayerIndex)iPlayer;
      input.AddVibration(pi, (int)frame, lft * vibScale, rgt * vibScale);
    }
    #region メニューを取り消し
    /// <summary>
    /// Calls ExitScreen on every current screen, using the copy GetScreens returns, then starts the
    /// ocean loop and pushes the background screen with the named screen on top. A name that
    /// matches no case leaves only the exiting screens.
    /// </summary>
    internal void iResetMenu(string strScreen)
    {
      foreach (GameScreen screen in this.GetScreens())
      {
        screen.ExitScreen();
      }

      //画面を決める
      iPlayLoop("oceanloop");
      switch (strScreen)
      {
        case "オープニング":
          AddScreen(new BackScreen(), null);
          AddScreen(new OpeningScreen(), null);
          break;
        case "メニュー":
          AddScreen(new BackScreen(), null);
          AddScreen(new MainMenuScreen("メニュー"), null);
          break;
      }
    }
    /// <summary>
    /// Each confirmation dialog is pushed on top of the stack, and its Selected event goes to the
    /// handler that reads the chosen button's text.
    /// </summary>
    internal void GameClosing(PlayerIndex e)
    {
      ExitMenuScreen exitMenu = new ExitMenuScreen("ゲームを終了しますか?");
      exitMenu.Selected += new EventHandler<PlayerIndexEventArgs>(MnuExit_Selected);
      AddScreen(exitMenu, e);
    }
    internal void MenuBacking(PlayerIndex e)
    {
      ExitMenuScreen exitMenu = new ExitMenuScreen("メニューに戻りますか?");
      exitMenu.Selected += new EventHandler<PlayerIndexEventArgs>(MnuExitBack_Selected);
      AddScreen(exitMenu, e);
    }
    internal void MenuPausing(PlayerIndex e)
    {
      ExitMenuScreen exitMenu = new ExitMenuScreen("一時中断");
      exitMenu.Selected += new EventHandler<PlayerIndexEventArgs>(MnuExitBack_Selected);
      AddScreen(exitMenu, e);
    }
    /// <summary>
    /// Choosing to return to the menu starts a full save request, which iBeginShowselector may
    /// refuse while busy or in trial mode, and switches the mode to i90Ending. Cancel or No only
    /// plays a sound, and the dialog closes itself.
    /// </summary>
    private void MnuExitBack_Selected(object sender, PlayerIndexEventArgs e)
    {
      MenuButton me = (MenuButton)sender;
      switch (me.Text)
      {
        case "メニューへ戻る":
          iPlay("pia");
          //セーブダイヤルを開く
          iBeginShowselector("保存");
          isBtnMenuCancel = true;
          iNowMode = iMode.i90Ending;
          break;
        case "取り消し":
        case "いいえ":

          iPlay("pib");
          break;
      }
    }
    #endregion
    #region //CsFishData更新
    /// <summary>
    /// Points each fish's fLog at the shared entry in gData.Gyotaku with the same pId, so records
    /// written through a fish end up in the saved data. Loading and deleting replace gData, so
    /// iFileLoops calls this again after both.
    /// </summary>
    public void iSetCsFishRefresh()
    {
      //図鑑用。
      // An empty log array is grown to 180 entries. Fish whose pId falls outside the array keep
      // their old fLog because of the catch below.
      if (gData.Gyotaku.Length == 0)
      {
        gData.Gyotaku = new CsFLog[180];

        for (int i = 0; i < gData.Gyotaku.Length; i++)
          gData.Gyotaku[i] = new CsFLog();
      }
      int iKey;
      foreach (CsFish f in dicFish.Values)
      {
        iKey = f.pId;
        try
        {
          f.fLog = gData.Gyotaku[iKey];
        }
        catch
        {
        }
      }
    }
    #endregion //CsFishData
    #region //どっかでとってきたオプションメニューのやつ_終了
    /// <summary>
    /// Confirming the exit pushes a logo screen created with "close".
    /// </summary>
    private void MnuExit_Selected(object sender, PlayerIndexEventArgs e)
    {
      MenuButton me = (MenuButton)sender;
      switch (me.Text)
      {
        case "ゲームを終了":
          iPlay("pia");
          AddScreen(new ScrLogo(1.0f, 0.5f, 1.2f, "close"), null);
          break;
        case "取り消し":
          iPlay("pib");
          break;
      }
    }
    #endregion

    #region //メッセージ画像
    /// <summary>
    /// Finds a message image on the "completed" sheet. The first ten messages are rows of the left
    /// 500 px column and the next ten of the right column, each row 110 px high. Each column holds
    /// two 250 px variants, and language 0 uses the right half. For example, index 11 is column 1,
    /// row 1, which gives x 500 (750 for language 0) and y 110.
    /// </summary>
    public Rectangle iMsgGet(string jpnMsg)
    {
      string[] msgs = new string[]
      {
        "餌を選択",
        "撒餌タイム",
        "投げよう",
        "開始!",
        "お待ち下さい",
        "パーフェクト",
        "エビボーナス",
        "次のステージ",
        "参加中",
        "失敗",
        "こめんね",
        "やったね",
        "本当?",
        "小さいね",
        "いいね",
        "大きいね",
        "すごいね",
        "ゲームオーバー",
        "ランクイン",
        "お疲れ様"
      };
      int iCol = 0;
      int iRow = Array.IndexOf(msgs, jpnMsg);
      if (iRow > 9)
      {
        iCol = 1;
        iRow -= 10;
      }

      int iLangX = 0;
      if (gDataVol.iLanguage == 0)
        iLangX = 250;

      return new Rectangle(iCol * 500 + iLangX, iRow * 110, 250, 110);
    }
    public void iDrawMsg(int iPlayer, string jpnMsg, float alpha)
    {
      iDrawMsg(iPlayer, jpnMsg, alpha, 0);
    }
    /// <summary>
    /// Places the 250x110 message image centred above the player's score box, raised a further
    /// amount by a negative oy.
    /// </summary>
    public void iDrawMsg(int iPlayer, string jpnMsg, float alpha, float oy)
    {
      Rectangle rctSrc = iMsgGet(jpnMsg);
      int x = XPlayers[iPlayer].pRectScBox.Center.X - 125;
      int y = XPlayers[iPlayer].pRectScBox.Y - 110 + (int)oy;
      Rectangle rctDst = new Rectangle(x, y, 250, 110);
      spriteBatch.Draw(iTex["completed"], rctDst, rctSrc, Color.White * alpha);
    }
    /// <summary>
    /// Same placement, plus an offset ox, a rotation and a scale, all applied around the image's
    /// top-left corner.
    /// </summary>
    public void iDrawMsg(int iPlayer, string jpnMsg, float alpha, float ox, float oy, float r, float sca)
    {
      Rectangle rctSrc = iMsgGet(jpnMsg);
      int x = XPlayers[iPlayer].pRectScBox.Center.X - 125 + (int)ox;
      int y = XPlayers[iPlayer].pRectScBox.Y - 110 + (int)oy;
      spriteBatch.Draw(iTex["completed"], new Vector2(x, y), rctSrc, Color.White * alpha, r, new Vector2(0, 0), sca, SpriteEffects.None, 0);
    }
    #endregion


    #region //問い合わせ
    //問い合わせ
    //エラー回避用
    public void iBuyGame(PlayerIndex playerindex)
    {
      try
      {
        if (Guide.IsTrialMode)
        {
          bool blnOk = false;
          foreach (SignedInGamer gamer in Gamer.SignedInGamers)
          {
            if (gamer.IsSignedInToLive)
            {
              if (playerindex == gamer.PlayerIndex)
              {
                blnOk = true;
                break;
              }
            }
          }
          if (blnOk)
          {
            Guide.ShowMarketplace(playerindex);
          }
          else
          {
            if (CsLanguage.iLanguage == 0)
            {
              Guide.BeginShowMessageBox("アカウントを確認してください。",
                                               "購入可能なアカウントのコントローラで選択して下さい。",
                                              new List<string>() { "OK" },
                                              0,
                                              MessageBoxIcon.None,
                                              null,
                                              null);
            }
            else
            {
              Guide.BeginShowMessageBox("Please confirm it.",
                                               "Please choose it with a commercially-available controller.",
                                              new List<string>() { "OK" },
                                              0,
                                              MessageBoxIcon.None,
                                              null,
                                              null);

            }

          }
        }
      }
      catch { }
    }
    #endregion

    #region//魚の描写
    /// <summary>
    /// A zero position is the "not placed" marker, so FishMarineWrite gives each of these fish a
    /// fresh random position on its next call.
    /// </summary>
    public void FishMarineReset()
    {
      foreach(CsFish f in dicFish.Values)
      {
        f.pPos = Vector2.Zero;
      }
    }
    /// <summary>
    /// Moves and draws a fish inside an area mw wide and mh high. A zero position places the fish
    /// at a random x; a fish whose 泳タイプ parameter is above 0.88 also goes to the bottom. A fish
    /// that swims past either edge by its length is sent back from just beyond that edge with its
    /// direction reversed, and its y is reset to 0. A y of 0 means "choose a depth" through
    /// GetFishBikuArea, at least fw. Movement is horizontal only. The drawing is rotated by the 泳R
    /// parameter plus a quarter turn and flipped by direction.
    /// </summary>
    public void FishMarineWrite(SpriteBatch spritebatch, float mw, float mh, float sc, CsFish f, int aqua0biku1)
    {
      f.pSca = sc;
      float fw = iTexFish[f.pKey].Width * f.pSca;
      float fh = iTexFish[f.pKey].Height * f.pSca;
      if (f.pPos == Vector2.Zero)
      {
        f.pPos.X = RandomBetween(0, mw);

        if (f.Param["泳タイプ"].f > 0.88f)
        {
          f.pPos.Y = mh - fh - 8;
        }
      }

      if (((f.pPos + f.pAdd).X > fh + mw) && (f.pAdd.X > 0))
      {
        f.pPos.X = fh + mw + iRnd.Next(10, 100);
        f.pAdd = new Vector2(-Math.Abs(f.pAdd.X), 0);
        f.pPos.Y = 0;
      }
      else if (((f.pPos + f.pAdd).X + fh < 0) && (f.pAdd.X < 0))
      {
        f.pAdd = new Vector2(Math.Abs(f.pAdd.X), 0);
        f.pPos.X = -iRnd.Next(10, 100) - fh;
        f.pPos.Y = 0;
      }

      if (f.pPos.Y == 0)
      {
        f.pPos.Y = f.GetFishBikuArea(mh - fw);
        if (f.pPos.Y < fw) f.pPos.Y = fw;

        if (f.Param["泳タイプ"].f > 0.88f)
        {
          f.pPos.Y = mh * RandomBetween(0.9f, 0.99f);
        }


      }
      // Fish whose first name contains any of these strings are held at 85% of the area height,
      // whatever depth was chosen above.
      if (f.pNam[0].Contains("ナマコ") ||
          f.pNam[0].Contains("タイヤ") ||
          f.pNam[0].Contains("サンゴ") ||
          f.pNam[0].Contains("コンブ") ||
          f.pNam[0].Contains("ワカメ") ||
          f.pNam[0].Contains("タコ") ||
          f.pNam[0].Contains("イセエビ"))
      {
        f.pPos.Y = mh * 0.85f;
      }


      // A fish with no velocity that still has no depth goes near the bottom, and its x is pulled
      // into the middle 80% of the area.
      if (f.pAdd == Vector2.Zero)
      {
        if (f.pPos.Y == 0)
        {
          f.pPos.Y = mh * RandomBetween(0.9f, 0.99f);
          if (f.pPos.X < mw * 0.1f || f.pPos.X > mw * 0.9f)
          {
            f.pPos.X = RandomBetween((mw * 0.1f), (mw * 0.9f));
          }
        }
      }

      f.pPos = f.pPos + f.pAdd * new Vector2(1, 0);


      Rectangle rct = new Rectangle((int)(f.pPos.X), (int)(f.pPos.Y), (int)fw, (int)fh);
      float fSwimR = f.Param["泳R"].f * 1.0f;
      if (fSwimR != 0)
      {
        spriteBatch.Draw(iTexFish[f.pKey],
                                    rct,
                                    iTexFish[f.pKey].Bounds,
                                    Color.White,
                                    fSwimR + 1.57f,
                                    new Vector2(rct.Width / 2, rct.Height / 2),
                                    f.pAdd.X < 0 ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
      }
      else
      {
        spriteBatch.Draw(iTexFish[f.pKey],
                                    rct,
                                    iTexFish[f.pKey].Bounds,
                                    Color.White,
                                    (f.pAdd.X < 0 ? -1.57f : -1.57f) + fSwimR,
                                    new Vector2(rct.Width / 2, rct.Height / 2),
                                    f.pAdd.X < 0 ? SpriteEffects.None : SpriteEffects.FlipVertically, 0);
      }
    }
    #endregion

    #region //ゆらゆらエフェクト
    //-------------------------------
    void DrawRefractGlacier(GameTime gameTime)
    {
      // Creates the 1280x600 water target on the first call. On later calls, frames whose total
      // milliseconds are an exact even number skip the redraw. Otherwise the gradient is drawn
      // through the refraction effect into texBack with a scrolling displacement, and the previous
      // render targets are restored afterwards.
      if (texBack == null)
      {
        texBack = new RenderTarget2D(GraphicsDevice, 1280, 600);
      }
      else if (gameTime.TotalGameTime.TotalMilliseconds % 2 == 0)
      {
        //スキップ
        return;
      }

      RenderTargetBinding[] savedTargets = GraphicsDevice.GetRenderTargets();

      GraphicsDevice.SetRenderTarget(texBack);
      GraphicsDevice.Clear(Color.White);

      iEffect["refraction"].Parameters["DisplacementScroll"].SetValue(MoveInCircle(gameTime, 0.02f));
      // The refraction effect reads its displacement map from its DisplacementTexture parameter.
      iEffect["refraction"].Parameters["DisplacementTexture"].SetValue(iTex["seas"]);
    

      // A temporary SpriteBatch lets this run in Update without touching the shared spriteBatch,
      // and it is disposed after use.
      SpriteBatch spriteb = new SpriteBatch(GraphicsDevice);
      spriteb.Begin(0, null, null, null, null, iEffect["refraction"]);
      spriteb.Draw(iTex["grad"], new Rectangle(0, 0, 1280, 600), new Rectangle(0,0,1024,1024), Color.White);

      spriteb.End();
      spriteb.Dispose();



      GraphicsDevice.SetRenderTargets(savedTargets);
    }
    /// <summary>
    /// Adds ten ripples in a column at the centre x of the player's pRectDcBox, from y 130 to 535
    /// in 45 px steps, each 0.2 larger than the one above. For example, pow 0.02 gives scales 0.02,
    /// 0.22 and so on up to 1.82.
    /// </summary>
    public void HamonAutoMaki(int iPlayer, float pow)
    {
      for (int j = 0; j <= 9; j++)
      {
        iHamonAddMaki(pow + j * 0.2f, 0.05f, new Vector2(XPlayers[iPlayer].pRectDcBox.Center.X, 130 + 45 * j));
      }
    }
    /// <summary>
    /// Each ripple starts fully transparent at time 0, and iSpeed is the amount its time advances
    /// per step.
    /// </summary>
    public void iHamonAddMaki(float iVolume, float iSpeed, Vector2 _iPos)
    {
      lstHamonMaki.Add(new eHamon()
      {
        iAlpha = 0,
        iTimeNow = 0.0f,
        iScale = new Vector2(iVolume, iVolume),
        iTimeAdd = iSpeed,
        iPos = _iPos
      });
    }

    public enum iAlignStyle : int 
    {
      Left = 0,
      Center = 1,
      Right = 2
    }
    /// <summary>
    /// Draws translated text inside rct. The text is scaled by sc1, then shrunk to fit the width
    /// and then the height, and Zoom becomes the overall shrink ratio. For example, text measuring
    /// 400x40 at sc1 1 in a 200x50 box shrinks to 200x20, so Zoom is 0.5. The text is always
    /// centred vertically. A colour other than white gets a 60% white shadow offset by (1, 1).
    /// </summary>
    public void DrawScBoxText(string txt, Rectangle rct, Color c, iAlignStyle al, float sc1)
    {
      if (txt == null) return;
      float Zoom = 1;
      txt = CsLanguage.getLanguage(txt);
      Vector2 vs = iFont["MSG"].MeasureString(txt);
      vs = vs * new Vector2(sc1, sc1);
      Vector2 Vmax = vs;
      if (vs.X > rct.Width)
      {
        Zoom = rct.Width / vs.X;
        vs = vs * new Vector2(Zoom, Zoom);
      }
      if (vs.Y > rct.Height)
      {
        Zoom = rct.Height / vs.Y;
        vs = vs * new Vector2(Zoom, Zoom);
      }
      Zoom = vs.X / Vmax.X;
      int x = 0;
      if (al == iAlignStyle.Center)
        x = rct.Left + rct.Width / 2 - (int)(vs.X / 2);
      else if (al == iAlignStyle.Right)
        x = rct.Left + rct.Width - (int)(vs.X / 1);
      else
        x = rct.Left;

      int y = rct.Top + rct.Height / 2 - (int)(vs.Y / 2);

      if (c != Color.White)
      {
        spriteBatch.DrawString(iFont["MSG"], txt, new Vector2(x + 1, y + 1),
              Color.White * 0.6f, 0, Vector2.Zero, sc1 * Zoom, 0, 0);
      }
      spriteBatch.DrawString(iFont["MSG"], txt, new Vector2(x, y),
              c, 0, Vector2.Zero, sc1 * Zoom, 0, 0);   
    }
    public void DrawScBoxText(string txt, Rectangle rct, Color c, iAlignStyle al)
    {
      DrawScBoxText(txt, rct, c, al,1);     
    }
    #endregion

    #region//雲を動かす
    /// <summary>
    /// Wraps clouds that would move out of view: past 512 px left of the screen, a cloud jumps to
    /// the right edge, and past the right edge it jumps back. Otherwise each call moves the cloud
    /// 0.1 px to the left.
    /// </summary>
    public void UpdateWind()
    {
      for (int i = 0; i < iCloudPos.Length; i++)
      {

        //左上を動かす
        if ((iCloudPos[i].iPos + iCloudPos[i].iSpeed).X < iAreaFull.Left - 512)
        {
          iCloudPos[i].iPos.X = iAreaFull.Right;
        }
        else if ((iCloudPos[i].iPos + iCloudPos[i].iSpeed).X > iAreaFull.Right)
        {
          iCloudPos[i].iPos.X = iAreaFull.Left - 512;
        }
        else
        {
          iCloudPos[i].iPos = iCloudPos[i].iPos +
                new Vector2(-0.1f, 0);
        }
      }

    }
    #endregion
    #region//画面を追加　消去

    /// <summary>
    /// Links the screen to this manager and its controlling player, then puts it on top of the
    /// stack. Content is loaded right away only after Initialize; earlier screens are loaded in
    /// LoadContent.
    /// </summary>
    public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
    {
      screen.ControllingPlayer = controllingPlayer;
      screen.Mgr = this;
      screen.IsExiting = false;

      if (isInitialized)
      {
        screen.LoadContent();
      }

      screens.Add(screen);
    }

    /// <summary>
    /// Also removes the screen from the current update list, so a screen removed during Update is
    /// not updated later in the same pass. The touch gestures then follow the new top screen.
    /// </summary>
    public void RemoveScreen(GameScreen screen)
    {
      if (isInitialized)
      {
        screen.UnloadContent();
      }

      screens.Remove(screen);
      screensToUpdate.Remove(screen);
      if (screens.Count > 0)
      { 
        TouchPanel.EnabledGestures = screens[screens.Count - 1].EnabledGestures;
      }
    }

    #endregion

    /// <summary>
    /// Returns a copy, so callers can exit or remove screens while iterating over it.
    /// </summary>
    public GameScreen[] GetScreens()
    {
      return screens.ToArray();
    }

    #region//レンダーターゲットの描写
    /// <summary>
    /// Draws into whatever render target is currently bound, using a temporary batch. A null source
    /// clears the bound target to transparent instead.
    /// </summary>
    public void iRenderTex(RenderTarget2D rend, Rectangle dstRct, Texture2D iSrcTex, Rectangle srcRct)
    {
      if (iSrcTex == null)
      {
       
        GraphicsDevice.Clear(Color.Transparent);
        return;
      }
      SpriteBatch sb = new SpriteBatch(GraphicsDevice);
      sb.Begin();
      sb.Draw(iSrcTex, dstRct, srcRct, Color.White);
      sb.End();
      sb.Dispose();
    }
    #endregion

    /// <summary>
    /// Only the vertical component changes: it returns (0, cos(t * speed)). At speed 0.02 one full
    /// cycle takes 2π / 0.02, about 314 seconds of game time.
    /// </summary>
    private static Vector2 MoveInCircle(GameTime gameTime, float speed)
    {
      double t = gameTime.TotalGameTime.TotalSeconds * speed;
      float x = 0;
      float y = (float)Math.Cos(t);
      return new Vector2(x, y);
    }

  }
}
