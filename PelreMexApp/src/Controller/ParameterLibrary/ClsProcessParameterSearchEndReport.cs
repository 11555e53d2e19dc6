/*
 * Carries a search end report from a sub-controller as a ClsProcessParameter tagged
 * eSearchEndReport. Its ClsSearchParameter payload is null after the parameterless constructor,
 * and otherwise comes from ClsSearchParameter.Copy of the given object.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    /// <summary>
    /// SubControllerから、DBのSearch終了通知データまたは、エラー情報を受け取るためのパラメータクラス
    /// </summary>
    public class ClsProcessParameterSearchEndReport : ClsProcessParameter
    {
        /// <summary>
        /// Searchパラメータデータ
        /// </summary>
        public ClsSearchParameter SearchParameter { set; get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsProcessParameterSearchEndReport()
        {
            Parameter = ParameterKindEnum.eSearchEndReport;
            // Null until a caller assigns SearchParameter.
            SearchParameter = null;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsProcessParameterSearchEndReport()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="searchparameter">Searchパラメータデータ</param>
        public ClsProcessParameterSearchEndReport(ClsSearchParameter searchparameter)
        {
            Parameter = ParameterKindEnum.eSearchEndReport;
            SearchParameter = ClsSearchParameter.Copy(searchparameter);
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data">ClsProcessParameterSearchEndReport オブジェクト</param>
        public ClsProcessParameterSearchEndReport(ClsProcessParameterSearchEndReport data)
        {
            Parameter = data.Parameter;
            // The tag comes from the source, and the payload goes through Copy rather than being
            // shared by reference.
            SearchParameter = ClsSearchParameter.Copy(data.SearchParameter);
        }
    }
}
