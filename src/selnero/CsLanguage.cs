/*
 * Holds a static Japanese-to-English table of interface text and returns the English text when a
 * non-zero language is selected. SetDictionary splits each built-in "Japanese_English" entry at
 * the underscore and adds the pair to the shared dcLanguage dictionary, keeping the first pair for
 * any repeated Japanese key. getLanguage then looks text up by its Japanese wording. SetDictionary
 * must run before getLanguage can translate anything; until then, or while iLanguage is 0, every
 * key comes back unchanged.
 */
using System;
using System.Collections.Generic;

// 言語設定クラス
namespace selnero
{
    public static class CsLanguage
    {
        /// <summary>
        /// Members have no explicit values, so None is 0 and each following member is one more,
        /// ending with iLoadNgLast2 at 13; neither method in this class reads these values.
        /// </summary>
        public enum iLoadStatus
        {
            None,
            iTry,
            iOpen,
            iLoaded,
            iCancel,
            iCancelNxt,
            iCancelWait,
            iCancelMsg,
            iLast,
            iLast2,
            iLoadOkLast,
            iLoadOkLast2,
            iLoadNgLast,
            iLoadNgLast2,
        }
        /// <summary>
        /// Internal, so it is visible only within this assembly; as an auto-property of an enum
        /// type it holds None until something assigns it.
        /// </summary>
        internal static iLoadStatus iLoadTest { get; set; }

        /// <summary>
        /// Maps Japanese text (the key) to English text (the value); it is a public mutable static,
        /// so every caller shares one table.
        /// </summary>
        public static Dictionary<string, string> dcLanguage = new Dictionary<string, string>();
        /// <summary>
        /// 0 makes getLanguage return its argument untouched; any other value switches to
        /// dictionary lookup, and since the table holds only English, every non-zero value yields
        /// English.
        /// </summary>
        public static int iLanguage = 0;

        // デフォルトの言語設定を取得する
        public static void SetDictionary()
        {
            String[] strSplit;
            // Each entry is the Japanese text, an underscore, then the English text; an entry
            // ending in an underscore, such as the one for "その他", maps to an empty English string.
            String[] strLang = new string[]
            {
                "ロード中・・・_LOADING・・・",
                "セーブ中・・・_SAVING・・・",
                "お待ち下さい・・・_PLEASE WAIT・・・",
                "(デバイスを抜かないで下さい)_(DON'T REMOVE MEMORY UNIT.)",
                "押して下さい_PUSH",
                "メニュー_Menu",
                "開始_Play",
                "オプション_Option",
                "ランキング_Ranking",
                "終了_Quit",
                "遊び方_How To Play",
                "保存_Save",
                "読込_Load",
                "音楽_Music Volume",
                "効果音_SE Volume",
                "言語_Language",
                "振動_Vibration",
                "弱い_Low",
                "強い_High",
                "なし_None",
                "中断_Pause",
                "終了確認_Quit Game",
                "ゲームに戻る_Back to Game",
                "メニューに戻る_Back to Menu",
                "メニューに戻りますか?_Do you want to go back to menu?",
                "戻る_Back",
                "保存をして戻る_Save and Back to Menu",
                "はい_OK",
                "いいえ_Cancel",
                "はじめから_New Game",
                "クリアステージ_Cleared",
                "練習ステージ_Cleared Stage",
                "お待ち下さい_Please Wait",
                "保存中..._Saving...",
                "無音_Silent",
                "小さい_Low",
                "普通_Normal",
                "大きい_High",
                "スタート_Start",
                "購入_Buy Game",
                "保存せずスタート_Start without save",
                "データ初期化_Score Reset",
                "ゲームをやめますか?_Are you sure?",
                "ゲームを終了しますか?_Are you sure?",
                "難易度_Mode",
                "簡単_Easy",
                "難しい_Hard",
                "セーブ中..._Saving...",
                "次のステージ_Next Stage",
                "次へ_Next",
                "選択_Select",
                "終わりにする_Quit",
                "ゲームをやめる_Quit Game",
                "ゲームを終了_Quit Game",
                "取り消し_Cancel",
                "操作_Buttons",
                "データを初期化しますか?_Erase scores?",
                "優勝しましょう!!_Let's win the championship!",
                "まきエサタイム_Groundbait",
                "投げよう!_Throw!",
                "参加する_Play together",
                "参加中_Entry accepted",
                "あわせる_Hook",
                "準備中です_Please wait",
                "エサを選んで_Select bait qty",
                "釣りタイム_Fishing time",
                "参加者は同時に押しつづけて下さい_Keep pressing A by participants. ",
                "メニューに戻ります_Back to Menu",
                "メニューへ戻る_Back to Menu",
                "ビクの表示_Caught Fish",
                "次のページ_Next",
                "決定_OK",
                "はじめる_Start",
                "水族館_Aquarium",
                "魚の記録_Fish Caught",
                "おまちください_Please wait",
                "参加者募集中_Your entry is being received",
                "待機中_Waiting",
                "【操作方法】_【HOW TO PLAY】",
                "簡単に遊べるワンキーゲームです_It is a simple game using only the A button.",
                "ゲームオーバー_GAME OVER",
                "ゲーム結果_GAME RESULT",
                "拡大_View",
                "スクロール_Scroll",
                "トライアルモード(保存できません)_TRIAL MODE(CAN'T SAVE)",
                "_",
                "_     ",
                "STEP1.エサの選択_Step 1. Select bait quantity",
                "→針につけるエサの数を選びます_→Choose the quantity of bait to attach to the fishhook",
                "_",
                "STEP2.まきエサタイム_Step 2. Time to toss groundbait",
                "→5つエサを消費しますが大物が・・・_→Use groundbait to attract bigger fish",
                "STEP3.投げよう!_Step 3. Time to throw a float",
                "→パワーメーターを見計らって距離を決めます_→Distance is determined by a power meter",
                "STEP4.釣ろう!!_Step 4. Hook a Fish",
                "→ウキが沈みきったらあわせてください_→ If float finishes sinking, hook quickly!",
                "※釣れなかったらチャンスは2回_※Two chances",
                "_ ",
                "アドバイス_Advice",
                "1.ウキが完全に沈んた時をねらって下さい_1.Time it when the float sinks completely for best results.",
                "2.一度あわせると、針からエサが1つなくなるカモ?_2.When you hook, bait may disappear little by little.",
                "3.魚に逃げられると、針からエサが1つなくなるカモ?_3.When a fish escapes, bait may disappear little by little.",
                "4.残り時間が少ないほど、魚が寄ってくる?_4.When the remaining time descreases, fish might gather.",
                "5.夜に近づくほど、難しくなる!?_5.It becomes more difficult as night approaches.",
                "6.5匹釣る、1kg超える、100点超える毎に?_6.To earn bonus bait, catch five fish, or 1 kg worth, or 100 points.",
                "7.エサの数と、距離、マキえさ、時間帯で・・・_7.Quantity of bait corresponds to casting distance.",
                "8.マキえさは効果は少しずつ減っていく?_8.Even if you sprinkled groundbait, the effects may decrease little by little.",
                "9.釣れない時は、待っていた方がお得?_9.When you can't catch it, it might be better to wait.",
                "その他_",
                "・10ステージ後、上位5位まで入ると、水族館に魚の種類が増えていきます_・If you win within 5th place fish increase in the aquarium little by little.",
                "・ランキングの記録は、コンピュータの記録も含まれます_・Ranking records include computer players' records.",
                "(1位は全て[2位=3匹、3位=1匹]但し、同じ種類はカウントされません)_",
            };
            foreach (String strItem in strLang) 
            {
                // Splits at every underscore but only parts 0 and 1 are used, so text after a
                // second underscore would be dropped, and an entry with no underscore would make
                // strSplit[1] throw IndexOutOfRangeException.
                strSplit = strItem.Split('_');
                // Skipping existing keys keeps the first pair for duplicates such as "メニューに戻る",
                // and lets SetDictionary run again without Add throwing ArgumentException.
                if (!(dcLanguage.ContainsKey(strSplit[0])))
                {
                    dcLanguage.Add(strSplit[0], strSplit[1]);
                }
            }
        }

        // 言語取得
        public static string getLanguage(string strKey)
        {
            // Falls back to the key itself, so after SetDictionary getLanguage("開始") gives "開始"
            // when iLanguage is 0 and "Play" when it is 1, and an unknown key is returned as
            // given.
            string strRet = strKey;

            // The iLanguage test runs first, so a null key is returned as null in Japanese mode
            // but makes ContainsKey throw ArgumentNullException otherwise.
            if (iLanguage != 0 && dcLanguage.ContainsKey(strKey))
            {
                strRet = dcLanguage[strKey];
            }
            return strRet;
        }

    }
}
