/*
 * Wraps an export confirm-wait start request as a ClsProcessParameter tagged
 * eExportConfirmWaitReq. The data and copy constructors build a new ClsExportConfirmWaitRequest
 * from the given one instead of holding the caller's object. The parameterless constructor leaves
 * the payload null for later assignment.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    using PelreMex.App.Model.Data;
    /// <summary>
    /// Exportの確認待開始要求バラメータクラス
    /// </summary>
    public class ClsProcessParameterExportConfirmWaitReq : ClsProcessParameter
    {
        /// <summary>
        /// Export確認待リクエスト情報
        /// </summary>
        public ClsExportConfirmWaitRequest ExportConfirmWaitRequest { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsProcessParameterExportConfirmWaitReq()
        {
            Parameter = ParameterKindEnum.eExportConfirmWaitReq;
            ExportConfirmWaitRequest = null;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsProcessParameterExportConfirmWaitReq()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="exportconfirmwaitrequest">Export確認待リクエスト情報</param>
        public ClsProcessParameterExportConfirmWaitReq(ClsExportConfirmWaitRequest exportconfirmwaitrequest)
        {
            Parameter = ParameterKindEnum.eExportConfirmWaitReq;
            // The payload is built through the request type's own constructor from the object
            // passed in.
            ExportConfirmWaitRequest = new ClsExportConfirmWaitRequest(exportconfirmwaitrequest);
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data">ClsProcessParameterExportConfirmWaitReq オブジェクト</param>
        public ClsProcessParameterExportConfirmWaitReq(ClsProcessParameterExportConfirmWaitReq data)
        {
            Parameter = data.Parameter;
            // The tag comes from the source object, and the request is rebuilt from the source's
            // request.
            ExportConfirmWaitRequest = new ClsExportConfirmWaitRequest(data.ExportConfirmWaitRequest);
        }
    }
}
