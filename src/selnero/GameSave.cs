/*
 * Holds the game's data model: one player's round state, fish definitions with their bite rules,
 * and the saved Gyotaku records, rankings and sound settings. CsGameChoicePlayers carries a round
 * from throw power and Makie counts to the fish collected in pGetFish. GameSaveData.iRankAdd and
 * GyotakuAdd fold that state into 100 ranking slots and 180 Gyotaku records. CsFish decides bites
 * through GetFishBait and GetFishMaki by comparing a count with its own thresholds.
 * GameSaveData.Clone rebuilds its arrays and clones each element, so a copy can be changed without
 * touching the stored data.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Security.Cryptography;
using System.Security;
using Microsoft.Xna.Framework.Input;
using Particles2DPipelineSample;
#endregion

namespace selnero
{
    #region class duo
    /// <summary>
    /// Pairs an iUkiY value with an iNxtTime; the one-argument constructor sets iNxtTime to 1f.
    /// </summary>
    public class CsHikiSub
    {
        public int iUkiY { get; set; }
        public float iNxtTime { get; set; }
        public CsHikiSub(int _iUkiY, float _iNxtTime)
        {
            iUkiY = _iUkiY;
            iNxtTime = _iNxtTime;
        }
        public CsHikiSub(int _iUkiY)
        {
            iUkiY = _iUkiY;
            iNxtTime = 1f;
        }
    }
    /// <summary>
    /// Holds an ordered list of CsHikiSub steps; CsGameChoicePlayers keeps one as CurHiki.
    /// </summary>
    public class CsHiki
    {
        public List<CsHikiSub> lstHiki = new List<CsHikiSub>();
        public CsHiki()
        { }
    }

    /// <summary>
    /// Stores one parsed value both as its raw string and as int, float and double forms that the
    /// numeric setters keep in step; vc2, rct, min and max are plain slots that the constructor
    /// leaves at their defaults.
    /// </summary>
    public class CsVal
    {
        private string _s;
        private int _i;
        private float _f;
        private double _d;
        private Vector2 _vc2;
        private Rectangle _rct;
        private float _min;
        private float _max;

        public string s { get { return _s; } set { _s = value; } }
        /// <summary>
        /// Setting i writes the backing fields of d and f directly rather than through their
        /// setters, so the three numeric forms match without the setters calling back into each
        /// other.
        /// </summary>
        public int i
        { get
          { return _i; }
          set
          { _i = value; 
            try
            {
                _d = _i;
                _f = _i;
            }
            catch
            { }
            }
        }
        public float f { get { return _f; }
          set
          {
              _f= value;
              try
              {
                  i = (int)_f;
                  d = _f;
              }
              catch
              { }

          }
        }
        public double d { get { 
          return _d;}
          // The int form truncates toward zero: setting 2.7 leaves d at 2.7, f at 2.7f and i at 2,
          // and -2.7 gives i of -2.
          set
          { _d= value;
            try
            {
                _i = (int)_d;
                _f = (float)_d;
            }
            catch
            { }
          }
        }
        public Vector2 vc2 { get { return _vc2; } set { _vc2 = value; } }
        public Rectangle rct { get { return _rct; } set { _rct = value; } }
        public float min { get { return _min; } set { _min = value; } }
        public float max { get { return _max; } set { _max = value; } }



        /// <summary>
        /// Tries int, then float, then double parsing under the current culture, each success
        /// overwriting the numeric forms. For "2.5" the int parse fails and the final double
        /// assignment leaves d 2.5, f 2.5 and i 2; for "abc" every parse fails, the numbers stay 0
        /// and only s is set.
        /// </summary>
        public CsVal(string strHeader, string strValue)
        {
            int ii = 0;
            double dd = 0;
            float ff = 0;
            s = strValue;
            if (int.TryParse(strValue, out ii))
            {
                i = ii;
            }
            if (float.TryParse(strValue, out ff))
            {
                f = ff;
            }
            if (double.TryParse(strValue, out dd))
            {
                d = dd;
            }

            var xs = strValue.Split('/');
        }
    }
    /// <summary>
    /// One log record for a fish: key, weight, feet, stage, count, date and name; a new record
    /// starts with empty strings, zero numbers and a fixed default date string.
    /// </summary>
    public class CsFLog
    {
        public string Key { get; set; }
        public int iWei { get; set; }
        public int iFeet { get; set; }
        public int iStg { get; set; }
        public int iCnt { get; set; }
        public string iDt { get; set; }
        public string iNm { get; set; }

        public CsFLog()
        {
            Key = "";
            iNm = "";
            iFeet = 0;
            iStg = 0;
            iDt = "2000/01/01";
            iCnt = 0;
        }
        /// <summary>
        /// MemberwiseClone gives a full copy here because every field is an int or an immutable
        /// string.
        /// </summary>
        public CsFLog Clone()
        {
            return (CsFLog)this.MemberwiseClone();
        }

        /// <summary>
        /// Copies the fish's identity fields, with iWei taken from pWeightKeep; iCnt is not
        /// touched, so a running count kept by the caller survives the update.
        /// </summary>
        public void iSetCsFish(CsFish cData)
        {
            Key = cData.pKey;
            iFeet = cData.iFeet;
            iNm = cData.usName;
            iStg = cData.usStage;
            iDt = cData.usDate;
            iWei = cData.pWeightKeep;
        }
    }
    #endregion

    #region class
    /// <summary>
    /// 魚データ
    /// </summary>
    public class CsFish
    {
        //全体
        /// <summary>
        /// 色
        /// </summary>
        public Color fColor = Color.White;
        public float pFade;
        public float pRot;
        public Vector2 pPos = Vector2.Zero;
        public Vector2 pAdd = Vector2.Zero;
        public Vector2 pCen = Vector2.Zero;
        public int pId;
        public float pSca = 1f;
        /// <summary>
        /// Named parameters read by key; GetFishBikuArea needs an entry named "泳タイプ".
        /// </summary>
        public Dictionary<string, CsVal> Param = new Dictionary<string, CsVal>();
        public CsFish(string s)
        { }
        /// <summary>
        /// Shallow copy: the clone shares Param, iArea, pNam and fLog with the original, so
        /// changing those through either object affects both.
        /// </summary>
        public CsFish Clone()
        {
            return (CsFish)this.MemberwiseClone();
        }
        public int iFeet = 0;
        public CsFLog fLog;
        public Vector2 rctGyo;
        public bool GyoMove;
        public string pKey = "";

        public int pScore;
        public int pWeight;
        public int usStage;
        public string usName = "";
        public string usDate = "";
        public int pScoreKeep;
        public int pWeightKeep;
        public bool pVisible;
        public string[] pNam = new string[] { "", "" };

        public int pScoreAdd;
        public int pWeightAdd;
        public int pEbiAdd;
        public float pScale = 1f;



        public int iBaitMin ;
        public int iBaitMax ;
        public int iMakiMin ;
        public int iMakiMax ;
        public int HighWeight ;
        /// <summary>
        /// GetFishDay returns true only for enSky values held in this list.
        /// </summary>
        public List<enSky> iArea= new List<enSky>();


        /// <summary>
        /// 泳エリアを設定します
        /// </summary>
        public float GetFishBikuArea(float Height)
        {
            // Scales Height by the float form of the "泳タイプ" parameter, so 0.5 with Height 400
            // gives 200; a missing key throws KeyNotFoundException.
            return Param["泳タイプ"].f * Height;
        }
        public bool GetFishDay(enSky enSky)
        {
            if (iArea.Contains(enSky))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 魚の状態を判定します
        /// </summary>
        public bool GetFishBait(int HariNiTsuiteruBait)
        {
            // Starts from the range rule: a count from iBaitMin to iBaitMin + 2 bites, so iBaitMin
            // 3 accepts 3, 4 and 5. The checks below run in order and later ones override earlier
            // ones.
            bool bBite = false;
            if (HariNiTsuiteruBait >= iBaitMin && HariNiTsuiteruBait <= iBaitMin + 2)
            {
                bBite = true;
            }
            // Counts of 5 or more are refused by fish whose iBaitMin is below 2.
            if (HariNiTsuiteruBait >= 5 && iBaitMin < 2)
            {
                bBite = false;
            }
            if (HariNiTsuiteruBait >= 3 && iBaitMin == 0)
            {
                bBite = false;
            }
            // Zero bait is refused when iBaitMin is above 0, and the next check makes it always
            // bite when iBaitMin is 0.
            if (HariNiTsuiteruBait == 0 && iBaitMin > 0)
            {
                bBite = false;
            }
            if (HariNiTsuiteruBait == 0 && iBaitMin == 0)
            {
                bBite = true;
            }
            return bBite;
        }
        /// <summary>
        /// 魚の状態を判定します
        /// </summary>
        public bool GetFishMaki(int MakiCnt, int hari)
        {
            // A count at or above iMakiMin bites, then caps refuse counts too high for low
            // thresholds: iMakiMin 1 with MakiCnt 12 starts true but fails the below-2, over-10
            // rule, while iMakiMin 3 bites up to 20 and fails at 21.
            bool bBite = false;
            if (MakiCnt >= iMakiMin)
            {
                bBite = true;
            }

            if (iMakiMin == 0 && MakiCnt > 5)
            {
                bBite = false;
            }
            if (iMakiMin < 2 && MakiCnt > 10)
            {
                bBite = false;
            }
            if (iMakiMin < 3 && MakiCnt > 15)
            {
                bBite = false;
            }
            if (iMakiMin < 4 && MakiCnt > 20)
            {
                bBite = false;
            }
            if (iMakiMin > 8 && MakiCnt < 7)
            {
                bBite = false;
            }
            // A hari of 0 overrides every rule above and always bites.
            if (hari == 0)
            {
                bBite = true;
            }
            return bBite;
        }

        /// <summary>
        /// Returns 0 when s does not parse as an int.
        /// </summary>
        public int sInt(string s)
        {
            int iTmp = 0;
            int.TryParse(s, out iTmp);
            return iTmp;
        }
    }


    public class CsStage
    {
        //ステージ
        public int StageNum { get; set; }
        public enSky StageSky { get; set; }
        public string StageKey { get; set; }
        public CsFish StageHigh { get; set; }
        public string StageBgm { get; set; }
        /// <summary>
        /// 電気ウナギ数
        /// </summary>
        public int Denki { get; set; }
    }
    /// <summary>
    /// One bait award threshold; iInitPlayerScore sets exactly one of iScoreMin, iWeightMin or
    /// iKzMin on each entry and leaves the other two at 0.
    /// </summary>
    public class stBaitBonus
    {
        /// <summary>
        /// 何点で
        /// </summary>
        public int iScoreMin=0;
        /// <summary>
        /// 何キロで
        /// </summary>
        public int iWeightMin = 0;
        /// <summary>
        /// いくつ釣ったら
        /// </summary>
        public int iKzMin = 0;

        /// <summary>
        /// エサが支給されたか
        /// </summary>
        public bool iUsed = false;
        /// <summary>
        /// エサ支給数
        /// </summary>
        public int iBait = 5;
    }
    /// <summary>
    /// ゲーム内データ
    /// </summary>
    public class CsGameChoicePlayers
    {
        #region 各ユーザデータ

        /// <summary>
        /// 現在釣った魚のデータ
        /// </summary>
        public CsFish CurFish;
        /// <summary>
        /// 現在釣った魚が薄くなる
        /// </summary>
        public bool CurFishFadeOut;
        /// <summary>
        /// 現在釣った魚の透明度
        /// </summary>
        public float CurFishAlpha;
        /// <summary>
        /// 万国旗を表示するかどうか
        /// </summary>
        public bool VisibleUpBox;
        /// <summary>
        /// 万国旗の透明度
        /// </summary>
        public float UpBoxAlpha;
        /// <summary>
        /// 魚影引き
        /// </summary>
        public CsHiki CurHiki;

        /// <summary>
        /// Rebuilt with 25 entries by iInitPlayerScore.
        /// </summary>
        public List<stBaitBonus> BaitBonus = new List<stBaitBonus>();
        

        #region enum (Human,Ect) 

        public ePlayerType pTypes { get; set; }
        public PlayerIndex pIndex { get; set; }
        public string pNum { get; set; }
        public bool isGameOver { get; set; }
        #endregion
        #region key

        public Keys pKeyA { get; set; }
        public Keys pKeyB { get; set; }
        public Keys pKeyX { get; set; }
        public Keys pKeyUP { get; set; }
        public Keys pKeyDWN { get; set; }
        #endregion
        public int pEsaSelect;
        public int pEsaSelectKeep = 0;
        public bool pAction;
        public double pOldTime;
        public float pBlink;
        public Color pSaoColor {get;set;}
        public string[] sDescD = new string[] { "", "" };
        public string pName { get; set; }
        public int pScores;
        public int pWeight;
        public int pBaits;
        public int pHaris;
        public int pScoresAdd;
        public int pWeightAdd;
        public int pBaitsAdd;
        public int pGyotaCnt;
        public double pAddWait;
        public float pBaitsAddAlpha;
        public int BgPtn = 1;
        public float iBukuY;

        public bool iAutoGet = false; 
        public float pSaoRote;
        public float pSaoRoteAdd;
        public int pSaoPattern = 0;
        public RenderTarget2D TexBiku;
        public bool pEnabled { get; set; }
        public bool iPush { get; set; }
        public bool iPushB { get; set; }
        public bool iPushStart { get; set; }
        public bool iPushBack { get; set; }
        public bool iPushX { get; set; }
        public bool iPushADown { get; set; }
        public List<CsFish> pGetFish = new List<CsFish>();
        public int PlayerRanking { get; set; }
        public bool iOpenBiku { get; set; }
        public float pPushTime { get; set; }
        public eStateMain pStateMain { get; set; }
        public eStateSub pStateSub { get; set; }
        public eStateSub pNowFishing { get; set; }

        /// <summary>
        /// Ten counters indexed by power slot; GetMaki reads slots 1 to 9, and both MakiAdd
        /// overloads keep every value between 0 and 20.
        /// </summary>
        public int[] Makie = new int[10];
        public bool iNxtReady { get; set; }
        public void iBgRnd(Random r)
        {
            // Random.Next excludes its upper bound, so BgPtn is 1 to 4 and the clamps below keep
            // that same range.
            BgPtn = r.Next(1, 5);
            if (BgPtn < 1) BgPtn = 1;
            if (BgPtn > 4) BgPtn = 4;
        }


        #endregion

        /// <summary>
        /// 1Pで強制的に負けモードにするか
        /// </summary>
        public int iRepeat = 0;

        /// <summary>
        /// Cleared by each iInitPlayerScore.
        /// </summary>
        public List<eHamon> lstHamon = new List<eHamon>();

        public int iHikiUkiY;
        public int iHikiNow;
        public int iAwaseCnt { get; set; }
        public string[] pFishLog { get; set; }

        public double iHikiWait;

        public float pPower { get; set; }
        public float pPowerAdd { get; set; }

        public Vector2 pPoint1 { get; set; }
        public Vector2 pPoint2 { get; set; }
        public Vector2 pScale1 { get; set; }
        public Vector2 pScale2 { get; set; }
        public float pThrowCnt { get; set; }

        public Rectangle pRectDcBox;
        public Rectangle pRectScBox;
        public Vector2 pPosUki;
        public Vector2 pPosSca;
        public Vector2[] pPosUkiPt;
        public Vector2[] pPosScaPt;
        public int pHosakiPtn;
        public string com_Nera = "";
        public string com_Esa = "";
        public int com_Luck;
        public int com_Maki;
        public int com_Awase;
        /// <summary>
        /// Parses a slash-separated record in the order luck/maki/nera/esa/awase: "5/2/35/1/3"
        /// gives com_Luck 5, com_Maki 2, com_Nera "35", com_Esa "1" and com_Awase 3. The first,
        /// second and fifth parts must be integers or int.Parse throws, and fewer than five parts
        /// throws IndexOutOfRangeException.
        /// </summary>
        public void iSetCom(string dat)
        {
            string[] xsGet = dat.Split('/');
            com_Luck = int.Parse(xsGet[0]);
            com_Maki = int.Parse(xsGet[1]);
            com_Nera = xsGet[2];
            com_Esa = xsGet[3];
            com_Awase = int.Parse(xsGet[4]);
        }




        public Color pBoxColor { get; set; }
        public double iHikiNxtTime;
        /// <summary>
        /// Sets only the two uki points and scales; pFishLog stays null and the round values stay
        /// unset until iInitPlayerScore runs.
        /// </summary>
        public CsGameChoicePlayers()
        {
            pPosUkiPt = new Vector2[] { new Vector2(106, -200), new Vector2(106, 80) };
            pPosScaPt = new Vector2[] { new Vector2(1, 1), new Vector2(1, 1) };
            isGameOver = false;
            pSaoColor = Color.White;
            pEsaSelectKeep = 0;
        }
        /// <summary>
        /// Resets the player for a new round. pName and pNum come from pIndex, so PlayerIndex.Two
        /// gives "PLAYER2" and "2", which means pIndex must be set first; pBaits starts at 18 and
        /// pFishLog becomes a fresh 30-slot array.
        /// </summary>
        public void iInitPlayerScore()
        {
            BgPtn = 1;
            iOpenBiku = false;
            iBukuY = 0f;
            pBaits = 18;
            pScores = 0;
            lstHamon.Clear();
            pGetFish.Clear();
            pOldTime = 0;
            pWeight = 0;
            pWeightAdd = 0;
            pScoresAdd = 0;
            iRepeat = 0;
            pPower = 0;
            pStateMain = eStateMain.i610_Wait;
            pGetFish.Clear();
            pName = "PLAYER" + ((int)pIndex + 1).ToString("0");
            pNum = ((int)pIndex + 1).ToString("0");
            iPush = false;
            iPushB = false;
            iPushStart = false;
            iPushBack = false;
            iPushX = false;
            isGameOver = false;
            pEsaSelectKeep = 0;
            CurFish = null;
            pEsaSelect = 0;
            pHaris = 0;
            isGameOver = false;
            pTypes = ePlayerType.Human;
            pFishLog = new string[30];
            BaitBonus.Clear();
            // Builds 25 awards of 5 baits each: 15 score thresholds from 100 to 1500, then 5
            // weight thresholds, then 5 count thresholds, each entry using only its own kind of
            // minimum.
            int[] paBonusScore = new int[] { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500 };
            for (int i = 0; i < paBonusScore.Length; i++)
            {
                var iNew = new stBaitBonus();
                iNew.iScoreMin=paBonusScore[i];
                iNew.iBait=5;
                iNew.iUsed = false;
                BaitBonus.Add(iNew);
            }

            int[] paBonusWeight = new int[] { 5000, 10000, 20000, 50000, 100000 };
            for (int i = 0; i < paBonusWeight.Length; i++)
            {
                var iNew = new stBaitBonus();
                iNew.iWeightMin = paBonusWeight[i];
                iNew.iBait = 5;
                iNew.iUsed = false;
                BaitBonus.Add(iNew);
            }

            int[] paBonusKz = new int[] { 5, 10, 15, 20, 25 };
            for (int i = 0; i < paBonusKz.Length; i++)
            {
                var iNew = new stBaitBonus();
                iNew.iKzMin = paBonusKz[i];
                iNew.iBait = 5;
                iNew.iUsed = false;
                BaitBonus.Add(iNew);
            }
            Makie = new int[10];
        }
        public int GetMaki()
        {
            // Slot is floor(pPower × 9) clamped to 1..9, so slot 0 is never read here: pPower 0.5
            // reads Makie[4], 0.05 reads Makie[1] and 1.0 reads Makie[9].
            int pow = (int)Math.Floor(pPower * 9f);
            if (pow <= 0) pow = 1;
            if (pow > 9) pow = 9;
            return Makie[pow];
        }
        public void MakiAdd(int pls)
        {
            // Adds pls to all ten slots and clamps each to 0..20; a value pushed above 19 becomes
            // 20, so 18 + 3 gives 20 and 5 − 8 gives 0.
            for (int q = 0; q < Makie.Length; q++)
            {
                Makie[q] += pls;
                if (Makie[q] < 0)
                { Makie[q] = 0; }
                if (Makie[q] > 19)
                { Makie[q] = 20; }
            }
        }
        public void MakiAdd(int pls,int pow)
        {
            // A pow outside 0..9 is ignored rather than throwing; the clamp matches the all-slots
            // overload.
            if (pow >= 0 && pow<Makie.Length)
            {
                Makie[pow] += pls;
                if (Makie[pow] < 0)
                { Makie[pow] = 0; }
                if (Makie[pow] > 19)
                { Makie[pow] = 20; }
            }
        }
        public int GetFeet()
        {
            // Truncates pPower × 1000, so 0.4567 gives 456.
            return (int)(pPower * 1000f);
        }
        public int iGetPowFromPixel(float y)
        {
            // Maps a screen Y onto power with 190 as full and 520 as none, then onto slot 1..9: y
            // 355 gives power 0.5 and slot 4, y below 190 gives 9, and y of 520 or more gives 1.
            float fPower = 1f - ((y - 190f) / 330f);
            if (fPower < 0) fPower = 0;
            if (fPower > 1) fPower = 1;
            int iSlot = (int)((fPower) * 9f);
            if (iSlot > 9) iSlot = 9;
            if (iSlot < 1) iSlot = 1;
            return iSlot;
        }
        public bool GetThrowPos(string pos)
        {
            // Uses the same slot as GetMaki and reports whether its digit occurs anywhere in pos:
            // pPower 0.4 gives slot 3, so "357" returns true and "58" false.
            int pow = (int)Math.Floor(pPower * 9f);
            bool ret = false;
            if (pow == 0) pow = 1;
            if (pow > 9) pow = 9;
            string powMoji = pow.ToString("0");
            if (pos.IndexOf(powMoji) >= 0) ret = true;
            return ret;
        }
    }
    /// <summary>
    /// ランキング一人
    /// </summary>
    public class fRank
    {
        /// <summary>
        /// -1 in an empty slot; iRankAdd stores the caller's number here and iGetRank searches by
        /// it.
        /// </summary>
        public int PlayerNum;
        public int RankNum;
        public int fWeight;
        public string fDate;
        /// <summary>
        /// -1 marks an empty slot, which iRankAdd fills before replacing any score.
        /// </summary>
        public int fScore = -1;                 //スコア
        public string fName = "-";              //名前
        public int fCount = 0;                  //匹数
        public Color fColor = Color.White;      //色
        /// <summary>
        /// XmlIgnore keeps logFish out of XML serialization, so a deserialized entry keeps the 30
        /// blank records its constructor made, while fFishLog is written and read.
        /// </summary>
        [XmlIgnore]
        public CsFLog[] logFish = new CsFLog[30];
        public string[] fFishLog;
        public fRank()
        {
            this.PlayerNum = -1;
            this.fScore = -1;
            this.fWeight = 0;
            this.fDate = "";
            this.fName = "-";
            for (int i = 0; i < this.logFish.Length; i++)
            {
                this.logFish[i] = new CsFLog();
            }
        }
        /// <summary>
        /// The copy gets its own array of cloned log records; fFishLog comes through
        /// MemberwiseClone, so its array is shared with the original.
        /// </summary>
        public fRank Clone()
        {
            fRank rl = (fRank)this.MemberwiseClone();
            rl.logFish = new CsFLog[rl.logFish.Length];
            for (int i = 0; i < this.logFish.Length; i++)
            {
                rl.logFish[i] = this.logFish[i].Clone();
            }
            return rl;
        }
    }
    public class GameSaveData
    {
        /// <summary>
        /// Each record's Key is its three-digit index, "000" to "179"; GyotakuAdd finds a fish's
        /// record by matching CsFish.pKey to that form.
        /// </summary>
        public CsFLog[] Gyotaku = new CsFLog[180];
        public fRank[] Ranking = new fRank[100];
        public bool[] Aqua = new bool[180];

        public GameSaveData()
        {
            for (int i = 0; i < this.Gyotaku.Length; i++)
            {
                Gyotaku[i] = new CsFLog();
                Gyotaku[i].Key = i.ToString("000");
            }
            for (int i = 0; i < this.Ranking.Length; i++)
            {
                Ranking[i] = new fRank();
            }
        }
        #region copy
        /// <summary>
        /// Builds new Gyotaku, Ranking and Aqua arrays and clones each element, so changes to the
        /// copy do not reach the original.
        /// </summary>
        public GameSaveData Clone()
        {
            GameSaveData rl = (GameSaveData)this.MemberwiseClone();
            rl.Gyotaku = new CsFLog[this.Gyotaku.Length];
            rl.Ranking = new fRank[this.Ranking.Length];
            rl.Aqua = (bool[])this.Aqua.Clone();
            for (int i = 0; i < rl.Gyotaku.Length; i++)
            {
                rl.Gyotaku[i] = this.Gyotaku[i].Clone();
            }
            for (int i = 0; i < rl.Ranking.Length; i++)
            {
                rl.Ranking[i] = this.Ranking[i].Clone();
            }
            return rl;
        }
        #endregion
        public void iRankAdd(CsGameChoicePlayers Player, Color clr, int _PlayerNum)
        {

            int iScore = Player.pScores;
            // Picks the first slot with fScore -1 and stops, otherwise the lowest score, keeping
            // the earliest among ties: scores 50, 20, 20, 80 choose the second slot. The first
            // entry always qualifies, so iSlot is set whenever Ranking has entries.
            int iSlot = -1;
            int iLowScore = -1;

            for (int i = 0; i < Ranking.Length; i++)
            {
                if (Ranking[i].fScore < iLowScore || iLowScore == -1)
                {
                    iSlot = i;
                    iLowScore = Ranking[i].fScore;
                    if (iLowScore == -1)
                    {
                        break;
                    }
                }
            }
            if (iSlot != -1)
            {
                Ranking[iSlot].fScore = iScore;
                Ranking[iSlot].fName = Player.pName;
                // Stores a reference to the player's array, not a copy.
                Ranking[iSlot].fFishLog = Player.pFishLog;

                DateTime dt = DateTime.Now;
                // Date and time are formatted by the current culture.
                Ranking[iSlot].fDate = dt.ToShortDateString() + " " + dt.ToShortTimeString();
                Ranking[iSlot].fWeight = Player.pWeight;
                Ranking[iSlot].fCount = Player.pGetFish.Count;
                Ranking[iSlot].PlayerNum = _PlayerNum;
                // A game-over entry is stored as red scaled by 0.6 in place of clr.
                if (Player.isGameOver) clr = Color.Red * 0.6f;
                Ranking[iSlot].fColor = clr;

                // A zero-length log is replaced with 30 blank records so the copy loop below has
                // room.
                if (Ranking[iSlot].logFish.Length == 0)
                {
                    Ranking[iSlot].logFish = new CsFLog[30];
                    for (int i = 0; i < Ranking[iSlot].logFish.Length; i++) 
                    {
                        Ranking[iSlot].logFish[i] = new CsFLog();
                    }
                }

                // Writes one log entry per fish caught, up to the 30 entries of the log.
                for (int i = 0; i < Player.pGetFish.Count && i < Ranking[iSlot].logFish.Length; i++)
                {
                    Ranking[iSlot].logFish[i].iSetCsFish(Player.pGetFish[i]);
                }
            }
            // Renumbers every slot, empty ones included, from 1 by descending fScore; LINQ
            // ordering is stable, so equal scores keep their array order.
            var byScore = from t in Ranking
                      orderby t.fScore descending
                      select t;

            int index = 1;
            foreach(var v in byScore)
            {
                v.RankNum = index;
                index++;
            }
        }
        /// <summary>
        /// Returns the RankNum of the last slot in array order whose PlayerNum matches, or 0 when
        /// none does; -1 matches empty slots, and the numbers are those set by the latest iRankAdd.
        /// </summary>
        public int iGetRank(int _Playernum)
        {
            var playerEntries = from t in Ranking
                     where t.PlayerNum == _Playernum
                     select t;
            int retRank=0;
            foreach (var v in playerEntries)
            {
                retRank = v.RankNum;
            }
            return retRank;
        }
        /// <summary>
        /// Finds the record whose three-digit index equals cFish.pKey, so "012" hits index 12,
        /// restoring blank keys met on the way. Returns 0 when nothing matches, as for "12" without
        /// leading zeros.
        /// </summary>
        public int GyotakuAdd(CsFish cFish)
        {
            int retVal=0;
            for (int i = 0; i < this.Gyotaku.Length; i++)
            {
                if (Gyotaku[i].Key == "")
                {
                    Gyotaku[i].Key = i.ToString("000");
                }
                if ((i.ToString("000")) == cFish.pKey)
                {
                    #region 体重の計算
                    // Fields are replaced only when pWeight exceeds iWei; the count rises either
                    // way and is capped at 65535.
                    if (cFish.pWeight > Gyotaku[i].iWei)
                    {
                        Gyotaku[i].iSetCsFish(cFish);
                    }
                    #endregion
                    Gyotaku[i].iCnt++;
                    if (Gyotaku[i].iCnt > 65535) Gyotaku[i].iCnt = 65535;
                    retVal = Gyotaku[i].iCnt;
                    break;
                }

            }
            return retVal;
        }
    }
    /// <summary>
    /// 音量・振動と言語の設定を保存します
    /// </summary>
    public class GameSaveDataVolume
    {
        public float VolumeMusic { get; set; }
        public float VolumeSE { get; set; }
        public float Vibration { get; set; }
        public int iLanguage { get; set; }
        public int ConcPtn = 1;

        /// <summary>
        /// All three levels start at 0.5, which the text helpers report as the middle wording.
        /// </summary>
        public GameSaveDataVolume()
        {
            Vibration = 0.5f;
            VolumeMusic = 0.5f;
            VolumeSE = 0.5f;
            SetLanguage();
        }
        #region copy
        public GameSaveDataVolume Clone()
        {
            return (GameSaveDataVolume)this.MemberwiseClone();
        }
        #endregion
        #region 音量設定のテキスト変換
        /// <summary>
        /// 音量設定を変換します
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public string iGetVolumeMusic(float v)
        {
            // Ranges are 0 or less, up to 0.4, up to 0.6 and above, so 0.5 and 0.41 both give
            // "普通".
            if (v <= 0) return "なし";
            if (v <= 0.4f) return "小さい";
            if (v <= 0.6f) return "普通";
            return "大きい";
        }
        /// <summary>
        /// Same ranges and wording as iGetVolumeMusic.
        /// </summary>
        public string iGetVolumeSE(float v)
        {
            if (v <= 0) return "なし";
            if (v <= 0.4f) return "小さい";
            if (v <= 0.6f) return "普通";
            return "大きい";
        }
        /// <summary>
        /// Same ranges, with strength wording.
        /// </summary>
        public string iGetVibration(float v)
        {
            if (v <= 0) return "なし";
            if (v <= 0.4f) return "弱い";
            if (v <= 0.6f) return "普通";
            return "強い";
        }
        #endregion


  


        private void SetLanguage()
        {
            // Only the exact culture name "ja-JP" gives 0; every other culture, including a bare
            // "ja", gives 1.
            if (System.Globalization.CultureInfo.CurrentUICulture.Name == "ja-JP")
            {
                iLanguage=0; 
                return;
            }
            else
            {
                iLanguage = 1;
            }
        }
    }
    #endregion
}
