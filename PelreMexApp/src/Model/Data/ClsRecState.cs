
/*
 * Holds recording state: a Pause flag and the drive's free and total space, where -1 means not yet
 * measured. CheckFreeSpace decides from the free-space figure alone whether enough room remains.
 */
namespace PelreMex.App.Model.Data
{
    public class ClsRecState
    {
        #region 公開プロパティ(メンバ変数)
        /// <summary>
        /// ポーズ中フラグ
        /// </summary>
        public bool Pause { get; set; }

        /// <summary>
        /// ドライブ全空容量
        /// </summary>
        public long TotalFreeSpace { get; set; }

        /// <summary>
        /// ドライブ全体容量
        /// </summary>
        public long TotalSize { get; set; }


        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public ClsRecState()
        {
            //録音中の確認に使用
            this.Pause = false;
            //ドライブ全空容量
            this.TotalFreeSpace = -1;
            //ドライブ全体容量
            this.TotalSize = -1;
        }
        #endregion

        #region デストラクタ
        /// <summary>
        /// デストラクタ。
        /// </summary>
        ~ClsRecState()
        {
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 空き容量を確認する内容。
        /// </summary>
        /// <returns>判定結果</returns>
        public bool CheckFreeSpace()
        {
            // Starts false, so any case that fails either test reports too little space.
            bool ret = false;

            // The > 0 test rejects the -1 "not measured" default and a full drive before the
            // comparison with ClsDefine.STORAGE_SPACE_NEED_FREESIZE. For example, TotalFreeSpace
            // -1 gives false, and a value equal to the threshold also gives false because the
            // comparison is strict.
            if (this.TotalFreeSpace > 0 && this.TotalFreeSpace > ClsDefine.STORAGE_SPACE_NEED_FREESIZE)
            {
                ret = true;
            }
            return ret;

        }
        #endregion
    }
}
