/*
 * Wraps a search start request as a ClsProcessParameter tagged eSearchStartReq, with a
 * ClsSearchCondition as payload. Each constructor sets the tag. The data and copy constructors
 * build a new condition from the one given.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    using PelreMex.App.Model.Data;
    /// <summary>
    /// Searchの開始要求パラメータクラス
    /// </summary>
    public class ClsProcessParameterSearchStartReq : ClsProcessParameter
    {
        /// <summary>
        /// 検索条件
        /// </summary>
        public ClsSearchCondition SearchCondition { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsProcessParameterSearchStartReq()
        {
            Parameter = ParameterKindEnum.eSearchStartReq;
            // Unlike the other parameter classes, the default holds an empty condition rather than
            // null, so SearchCondition can be read at once.
            SearchCondition = new ClsSearchCondition();
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsProcessParameterSearchStartReq()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="searchcondition">検索条件</param>
        public ClsProcessParameterSearchStartReq(ClsSearchCondition searchcondition)
        {
            Parameter = ParameterKindEnum.eSearchStartReq;
            SearchCondition = new ClsSearchCondition(searchcondition);
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data">ClsProcessParameterSearchStartReq オブジェクト</param>
        public ClsProcessParameterSearchStartReq(ClsProcessParameterSearchStartReq data)
        {
            Parameter = data.Parameter;
            // The tag comes from the source, and the condition is rebuilt from the source's
            // condition.
            SearchCondition = new ClsSearchCondition(data.SearchCondition);
        }
    }
}
