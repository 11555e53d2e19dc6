/*
 * Carries an export confirm-wait report from a sub-controller as a ClsProcessParameter tagged
 * eExportConfirmWaitReport, with a ClsExportParameter as payload. Every constructor sets the tag.
 * The payload is either left null or taken through ClsExportParameter.Copy rather than kept as the
 * reference given.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    /// <summary>
    /// SubControllerから、Export確認待ち通知データを受け取るためのパラメータクラス
    /// </summary>
    public class ClsProcessParameterExportConfirmWaitReport : ClsProcessParameter
    {
        /// <summary>
        /// Exportパラメータデータ
        /// </summary>
        public ClsExportParameter ExportParameter { set; get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsProcessParameterExportConfirmWaitReport()
        {
            Parameter = ParameterKindEnum.eExportConfirmWaitReport;
            // Stays null until a caller assigns ExportParameter.
            ExportParameter = null;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsProcessParameterExportConfirmWaitReport()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="exportparameter">Exportパラメータデータ</param>
        public ClsProcessParameterExportConfirmWaitReport(ClsExportParameter exportparameter)
        {
            Parameter = ParameterKindEnum.eExportConfirmWaitReport;
            ExportParameter = ClsExportParameter.Copy(exportparameter);
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data">ClsProcessParameterExportConfirmWaitReport オブジェクト</param>
        public ClsProcessParameterExportConfirmWaitReport(ClsProcessParameterExportConfirmWaitReport data)
        {
            Parameter = data.Parameter;
            // Takes the tag from the source, which is the same kind, and routes the payload
            // through Copy like the data constructor does.
            ExportParameter = ClsExportParameter.Copy(data.ExportParameter);
        }
    }
}
