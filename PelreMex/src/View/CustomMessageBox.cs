namespace PelreMex.View
{
    /// <summary>
    /// カスタムメッセ－ジボックスで使うボタン
    /// </summary>
    public enum CustomMessageBoxButton
    {
        /// <summary>
        /// OK
        /// </summary>
        OK,
        /// <summary>
        /// OKCancel
        /// </summary>
        OKCancel,
        /// <summary>
        /// YesNoCancel
        /// </summary>
        YesNoCancel,
        /// <summary>
        /// YesAllNoCancel
        /// </summary>
        YesAllNoCancel,
        /// <summary>
        /// YesNo
        /// </summary>
        YesNo,
    }

    /// <summary>
    /// カスタムメッセ－ジボックスで使う結果
    /// </summary>
    public enum CustomMessageBoxResult
    {
        /// <summary>
        /// 処理未選択
        /// </summary>
        None,
        /// <summary>
        /// OK選択
        /// </summary>
        OK,
        /// <summary>
        /// Cancel選択
        /// </summary>
        Cancel,
        /// <summary>
        /// Yes選択
        /// </summary>
        Yes,
        /// <summary>
        /// No選択
        /// </summary>
        No,
        /// <summary>
        /// YesToAll選択
        /// </summary>
        YesToAll,
    }
}
