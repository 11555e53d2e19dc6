/*
 * Carries a search status change report from a sub-controller as a ClsProcessParameter tagged
 * eSearchStatusChangeReport. Its ClsSearchParameter payload is null after the parameterless
 * constructor, and otherwise comes from ClsSearchParameter.Copy of the given object.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    /// <summary>
    /// SubControllerから、DBのステータス変更通知データまたは、エラー情報を受け取るためのパラメータクラス
    /// </summary>
    public class ClsProcessParameterSearchStatusChangeReport : ClsProcessParameter
    {
        /// <summary>
        /// Searchパラメータデータ
        /// </summary>
        public ClsSearchParameter SearchParameter { set; get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsProcessParameterSearchStatusChangeReport()
        {
            Parameter = ParameterKindEnum.eSearchStatusChangeReport;
            // Null until a caller assigns SearchParameter.
            SearchParameter = null;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsProcessParameterSearchStatusChangeReport()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="searchparameter">Searchパラメータデータ</param>
        public ClsProcessParameterSearchStatusChangeReport(ClsSearchParameter searchparameter)
        {
            Parameter = ParameterKindEnum.eSearchStatusChangeReport;
            SearchParameter = ClsSearchParameter.Copy(searchparameter);
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data">ClsProcessParameterSearchStatusChangeReport オブジェクト</param>
        public ClsProcessParameterSearchStatusChangeReport(ClsProcessParameterSearchStatusChangeReport data)
        {
            Parameter = data.Parameter;
            // The tag comes from the source, and the payload goes through Copy rather than being
            // shared by reference.
            SearchParameter = ClsSearchParameter.Copy(data.SearchParameter);
        }
    }
}
