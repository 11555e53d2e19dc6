/*
 * Carries an export status change report from a sub-controller as a ClsProcessParameter tagged
 * eExportStatusChangeReport. Its ClsExportParameter payload is null after the parameterless
 * constructor, and otherwise comes from ClsExportParameter.Copy of the given object.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    /// <summary>
    /// SubControllerから、Exportステータス情報を受け取るためのパラメータクラス
    /// </summary>
    public class ClsProcessParameterExportStatusChangeReport : ClsProcessParameter
    {
        /// <summary>
        /// Exportパラメータデータ
        /// </summary>
        public ClsExportParameter ExportParameter { set; get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsProcessParameterExportStatusChangeReport()
        {
            Parameter = ParameterKindEnum.eExportStatusChangeReport;
            // Null until a caller assigns ExportParameter.
            ExportParameter = null;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsProcessParameterExportStatusChangeReport()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="exportparameter">Exportパラメータデータ</param>
        public ClsProcessParameterExportStatusChangeReport(ClsExportParameter exportparameter)
        {
            Parameter = ParameterKindEnum.eExportStatusChangeReport;
            ExportParameter = ClsExportParameter.Copy(exportparameter);
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data">ClsProcessParameterExportStatusChangeReport オブジェクト</param>
        public ClsProcessParameterExportStatusChangeReport(ClsProcessParameterExportStatusChangeReport data)
        {
            Parameter = data.Parameter;
            // The tag comes from the source object, and the payload is taken through Copy, like
            // the data constructor does.
            ExportParameter = ClsExportParameter.Copy(data.ExportParameter);
        }
    }
}
