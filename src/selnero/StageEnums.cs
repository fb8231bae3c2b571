/*
 * Declares three enums whose explicit values start at 0 and rise by one without gaps: iMode lists
 * the game's stages from opening to ending, enWhere lists six water depths, and enSky lists six
 * sky states.
 */
namespace selnero
{
    //--------------------------------------
    //  定数
    //--------------------------------------
    public enum iMode
    {
        /// <summary>
        /// Each value equals the member's position in the list, so inserting a member means
        /// renumbering every member after it.
        /// </summary>
        iOpening = 0,
        iWait = 1,

        //10	Menu		ゲーム初期化
        i10GameInit = 2,

        
        //20	PlayerSelect プレイヤー選択
        i20PlayerSelect = 3,
        i29PlayerKakutei = 4,


        //30    StageInit   ステージ初期化
        //31    StageView   潜行階層 View
        //40	Main		メイン
        i30StageInitFirst = 5,
        i30StageInitPre = 6,
        
        // ステージの構築１らうんど
        i30StageInit = 7,

        //ステージビュー
        i31StageInitRankView = 8,
        i31StageInit2 = 9,
        i31StageView = 10,

        //餌箱
        i40MainEsaHelp = 11,
        // 釣りエサ
        i41MainEsaSelect = 12,
        // 製餌
        i42MainEsaMakie = 13,
        i52MainPower = 14,
        // 釣る
        i60Fishing = 15,

        i70AllSaoUp = 16,
        i71FishInBiku = 17,
        i71Wait1000 = 18,
        i71NextReady = 19,
        i72NextPush = 20,
        // エンディング
        i80GameEnd = 21,
        i90Ending = 22,
        i99Wait = 23
        
    }


    public enum enWhere	//水深
    {
        /// <summary>
        /// Values 0 to 5 follow the feet in the names, rising from 10 to 1000.
        /// </summary>
        i01Feet10 = 0,
        i02Feet50 = 1,
        i03Feet100 = 2,

        i04Feet200 = 3,
        i05Feet300 = 4,
        i06Feet1000 = 5
        
    }

    public enum enSky
    {
        /// <summary>
        /// Only values 0 to 5 have a member.
        /// </summary>
        i01asayake = 0,
        
        i02asa = 1,
        i03hiru = 2,
        i04yuu = 3,
        i05yoru = 4,
        i06yonaka = 5
       

        
    }


   
}
