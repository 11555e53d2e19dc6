/*
 * Carries a search result report from a sub-controller as a ClsProcessParameter tagged
 * eSearchResultReport. Its ClsSearchParameter payload is null after the parameterless constructor,
 * and otherwise comes from ClsSearchParameter.Copy of the given object.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    /// <summary>
    /// SubControllerから、DBのSearch結果または、エラー情報を受け取るためのパラメータクラス
    /// </summary>
    public class ClsProcessParameterSearchResultReport : ClsProcessParameter
    {
        /// <summary>
        /// Searchパラメータデータ
        /// </summary>
        public ClsSearchParameter SearchParameter { set; get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsProcessParameterSearchResultReport()
        {
            Parameter = ParameterKindEnum.eSearchResultReport;
            // Null until a caller assigns SearchParameter.
            SearchParameter = null;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsProcessParameterSearchResultReport()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="searchparameter">Searchパラメータデータ</param>
        public ClsProcessParameterSearchResultReport(ClsSearchParameter searchparameter)
        {
            Parameter = ParameterKindEnum.eSearchResultReport;
            SearchParameter = ClsSearchParameter.Copy(searchparameter);
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data">ClsProcessParameterSearchResultReport オブジェクト</param>
        public ClsProcessParameterSearchResultReport(ClsProcessParameterSearchResultReport data)
        {
            Parameter = data.Parameter;
            // The tag comes from the source, and its payload goes through Copy, like the data
            // constructor does.
            SearchParameter = ClsSearchParameter.Copy(data.SearchParameter);
        }
    }
}
