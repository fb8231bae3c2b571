namespace selnero
{
    /// <summary>
    /// Enum describing the different gameplay states.
    /// </summary>
    // Enum describing the state of a GameScreen.
    #region class
    public enum ScreenState
    {
        /// <summary>
        /// A screen moves through these states in order as it opens and closes; Hidden means it is
        /// not drawn.
        /// </summary>
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }

    /// <summary>
    /// 泡の動相
    /// </summary>
    public struct eHamon
    {
        /// <summary>
        /// 拡大率(XとYで別々に設定もできるよ)
        /// </summary>
        public Microsoft.Xna.Framework.Vector2 iScale;
        /// <summary>
        /// かかる時間
        /// </summary>
        public float iTimeAdd;
        /// <summary>
        /// 今何秒
        /// </summary>
        public float iTimeNow;
        /// <summary>
        /// 透明度と言いたかったの！！！
        /// </summary>
        public float iAlpha;
        /// <summary>
        /// 位置
        /// </summary>
        public Microsoft.Xna.Framework.Vector2 iPos;
    }
    /// <summary>
    /// ゲームオーバの状態
    /// </summary>
    public enum ePlayerGameOver
    {
        /// <summary>
        /// 通常状態
        /// </summary>
        Normal,
        /// <summary>
        /// ゲームオーバ
        /// </summary>
        GameOver,
    }
    /// <summary>
    /// プレイヤーのデバイスの種類
    /// </summary>
    public enum ePlayerType
    {
        /// <summary>
        /// なし
        /// </summary>
        Noplayer,
        /// <summary>
        /// タッチパネル
        /// </summary>
        Human,
    }
    /// <summary>
    /// 通信状態などの進捗状態を管理
    /// </summary>
    public enum eRequest
    {
        /// <summary>
        /// 通信なし
        /// </summary>
        iNone,
        /// <summary>
        /// A step before the load request: waits for iLoadMaeNext, then becomes iLoad.
        /// </summary>
        iLoadMae,
        /// <summary>
        /// ファイル読込み命令
        /// </summary>
        iLoad,
        /// <summary>
        /// ファイル読込み開始
        /// </summary>
        iLoadBegin,
        /// <summary>
        /// ファイル読込み完結
        /// </summary>
        iLoadComplete,
        /// <summary>
        /// ファイル読込みキャンセル
        /// </summary>
        iLoadCancel,
        /// <summary>
        /// ファイル読み込みキャンセルメッセージ
        /// </summary>
        iLoadCancelMsg,
        /// <summary>
        /// ファイル保存命令
        /// </summary>
        iSave,
        /// <summary>
        /// ファイル保存開始
        /// </summary>
        iSaveBegin,
        /// <summary>
        /// ファイル保存完了
        /// </summary>
        iSaveComplete,
        /// <summary>
        /// ファイル保存中止
        /// </summary>
        iSaveCancel,
        /// <summary>
        /// ファイル保存中止メッセージ
        /// </summary>
        iSaveCancelMsg,
        /// <summary>
        /// ファイル削除命令
        /// </summary>
        iDelete,
        /// <summary>
        /// ファイル削除開始
        /// </summary>
        iDeleteBegin,
        /// <summary>
        /// ファイル削除完了
        /// </summary>
        iDeleteComplete,
        /// <summary>
        /// ファイル削除キャンセル
        /// </summary>
        iDeleteCancel,
    }
    /// <summary>
    /// メイン状態を管理します
    /// </summary>
    public enum eStateMain
    {
        /// <summary>
        /// 餌のセレクト他、投げるまでの準備状態
        /// </summary>
        i610_Wait,
        /// <summary>
        /// 投げるに当たって
        /// </summary>
        i620_PowInit,
        /// <summary>
        /// 力を測ってる状態
        /// </summary>
        i621_Pow,
        /// <summary>
        /// 投げたて飛んでる状態
        /// </summary>
        i630_Throw,
        /// <summary>
        /// とった後、もう一回測る状態
        /// </summary>
        i631_Pocha,
        /// <summary>
        /// 魚を待つか、かかって離されるまで
        /// </summary>
        i640_FishingNow,
        /// <summary>
        /// 魚に逃げられてガックリする時間
        /// </summary>
        i641_Miss,
        /// <summary>
        /// 魚の引きを合わせている状態だカモ
        /// </summary>
        i645_Awase,
        /// <summary>
        /// 魚釣ってまき餌を追加する状態
        /// </summary>
        i650_Maku,
        /// <summary>
        /// 上の棒を移動している状態
        /// </summary>
        i660_Up,
        /// <summary>
        /// 魚切れだカモ
        /// </summary>
        i670_SaoUp,
    }
    /// <summary>
    /// サブ状態を管理します
    /// </summary>
    public enum eStateSub
    {
        /// <summary>
        /// Sub state used for both pStateSub and pNowFishing.
        /// </summary>
        None,
        Wait,
        Ready,
    }
    #endregion
}
