/*
 * Plain data types for sounds, blinking stars and drifting clouds; only iStars has behavior, a
 * blink step that advances one increment per call.
 */
using System;
using System.Timers;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Storage;

using selnero;

namespace selnero
{
    /// <summary>
    /// サウンドクラスです
    /// </summary>
    /// 
    public class Snd
    {
        /// <summary>
        /// Fields only, with no logic; AudioEmitter and AudioListener are the XNA types used to
        /// place a sound in 3D.
        /// </summary>
        public string iName;//サウンドナンバー（ながったらこのクラスは不使用）
        public SoundEffect soundeffect;//サウンド本体
        public SoundEffectInstance seIns;//サウンドインスタンス
        public AudioEmitter emitter; //サウンド発信
        public AudioListener listener; //サウンドリスナー
    }

    /// <summary>
    /// 星３クラス
    /// </summary>
    public class iStars
    {
        public Vector2 iPos; //位置
        public Color iColor; //星の色
        public Rectangle iSrc; //ソース
        public float iAlpha;//星の明るさ
        public float iAlphaMin;//星の明るさの最低値
        public bool iBlinkNow;//星が今しきっているかどうか

        //点滅
        public void iBlink()
        {
            if (!iBlinkNow)
            {
                return;
            }
            // Each call brightens by 0.1; on passing 1.0 the star drops back to iAlphaMin and
            // stops blinking, so starting from 0.3 it takes roughly eight calls.
            iAlpha += 0.1f;
            if (iAlpha > 1.0f)
            {
                iAlpha = iAlphaMin;
                iBlinkNow = false;
            }
        }
    }

    /// <summary>
    /// 雲クラス
    /// </summary>
    public class MyCloud
    {
        public Vector2 iPos;
        public Vector2 iSpeed;
        public float iSpeedAdd;
        public Rectangle iSrc;
        public String Key;
        public String KeySub;
        public int iNum;
        public Boolean iTopMost;
        public float iAlpha;

        /// <summary>
        /// Defaults: fully opaque, texture key "kumo" with an empty sub key, a 512×512 source at
        /// the origin, stationary, and not top-most; iSpeedAdd keeps its zero default.
        /// </summary>
        public MyCloud()
        {
            iAlpha = 1f;
            iNum = 0;
            Key = "kumo";
            KeySub = "";
            iPos = new Vector2(0f, 0f);
            iSpeed = new Vector2(0f, 0f);
            iSrc = new Rectangle(0, 0, 512, 512);
            iTopMost = false;
        }
    }
}
