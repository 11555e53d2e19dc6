/*
 * Holds a list of ClsSearchResultData entries. The constructor starts the list empty rather than
 * null, though a caller can still replace it through the settable property.
 */
using System.Collections.Generic;

namespace PelreMex.App.Model.Data
{
    class ClsSearchResult
    {

        /// <summary>
        /// 検索結果リスト
        /// </summary>
        public List<ClsSearchResultData> SearchResultList { get; set; }

        /// <summary>
        /// デフォルトのコンストラクタ
        /// </summary>
        public ClsSearchResult()
        {
            this.SearchResultList = new List<ClsSearchResultData>();
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsSearchResult()
        {
        }
    }
}
