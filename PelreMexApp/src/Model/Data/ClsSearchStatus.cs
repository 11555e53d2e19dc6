namespace PelreMex.App.Model.Data
{
    /// <summary>
    /// 検索ステータス管理
    /// </summary>
    /// <remarks>
    /// 用途「録音ファイル検索スレッド開始時に値をセット」、「対応蘭終了時に値をセット」とする
    /// </remarks>
    public class ClsSearchStatus
    {
        /// <summary>
        /// 検索ファイル数
        /// </summary>
        public int SearchFile { get; set; }
        /// <summary>
        /// 対応ファイル数
        /// </summary>
        public int CorrespondingFile { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsSearchStatus()
        {
            // Both counts start at zero before a search begins.
            SearchFile = 0;
            CorrespondingFile = 0;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="searchfile">検索ファイル数</param>
        /// <param name="correspondingfile">対応ファイル数</param>
        public ClsSearchStatus(int searchfile, int correspondingfile)
        {
            SearchFile = searchfile;
            CorrespondingFile = correspondingfile;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsSearchStatus()
        {
        }

        /// <summary>
        /// データクローン作成用コンストラクタ
        /// </summary>
        /// <param name="data"></param>
        public ClsSearchStatus(ClsSearchStatus data)
        {
            // Copies both counts, so changing the copy later does not affect the source.
            SearchFile = data.SearchFile;
            CorrespondingFile = data.CorrespondingFile;
        }
    }
}
