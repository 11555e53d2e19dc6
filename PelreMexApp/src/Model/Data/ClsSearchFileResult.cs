using System.Collections.Generic;

namespace PelreMex.App.Model.Data
{
    /// <summary>
    /// ファイル検索結果データクラス
    /// </summary>
    class ClsSearchFileResult
    {
        /// <summary>
        /// 検索ファイルデータリスト
        /// </summary>
        public List<ClsSearchFileResultData> SearchFileResultList { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsSearchFileResult()
        {
            // Starts empty rather than null, so a search with no hits can be iterated directly.
            SearchFileResultList = new List<ClsSearchFileResultData>();
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsSearchFileResult()
        {
        }
    }
}
