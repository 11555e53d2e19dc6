/*
 * Carries an export end report from a sub-controller as a ClsProcessParameter tagged
 * eExportEndReport. Its ClsExportParameter payload is either null, when built with no arguments,
 * or passed through ClsExportParameter.Copy from the given object.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    /// <summary>
    /// SubControllerから、Export終了通知を受け取るためのパラメータクラス
    /// </summary>
    public class ClsProcessParameterExportEndReport : ClsProcessParameter
    {
        /// <summary>
        /// Exportパラメータデータ
        /// </summary>
        public ClsExportParameter ExportParameter { set; get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsProcessParameterExportEndReport()
        {
            Parameter = ParameterKindEnum.eExportEndReport;
            // Null until a caller assigns ExportParameter.
            ExportParameter = null;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsProcessParameterExportEndReport()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="exportparameter">Exportパラメータデータ</param>
        public ClsProcessParameterExportEndReport(ClsExportParameter exportparameter)
        {
            Parameter = ParameterKindEnum.eExportEndReport;
            ExportParameter = ClsExportParameter.Copy(exportparameter);
        }        

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data">ClsProcessParameterExportEndReport オブジェクト</param>
        public ClsProcessParameterExportEndReport(ClsProcessParameterExportEndReport data)
        {
            Parameter = data.Parameter;
            // The tag is taken from the source, and the payload goes through Copy rather than
            // being shared by reference.
            ExportParameter = ClsExportParameter.Copy(data.ExportParameter);
        }

    }
}
