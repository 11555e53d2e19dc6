/*
 * Wraps an export start request as a ClsProcessParameter tagged eExportStartReq. The data and copy
 * constructors build a new ClsExportRequest from the request given, while the parameterless one
 * leaves ExportRequest null.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    using PelreMex.App.Model.Data;

    /// <summary>
    /// Exportの開始要求パラメータクラス
    /// </summary>
    public class ClsProcessParameterExportStartReq : ClsProcessParameter
    {
        /// <summary>
        /// Exportリクエスト
        /// </summary>
        public ClsExportRequest ExportRequest { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsProcessParameterExportStartReq()
        {
            Parameter = ParameterKindEnum.eExportStartReq;
            ExportRequest = null;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsProcessParameterExportStartReq()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="exportrequest">Exportリクエスト</param>
        public ClsProcessParameterExportStartReq(ClsExportRequest exportrequest)
        {
            Parameter = ParameterKindEnum.eExportStartReq;
            // The request is rebuilt through ClsExportRequest's constructor instead of keeping the
            // reference passed in.
            ExportRequest = new ClsExportRequest(exportrequest);
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data">ClsProcessParameterExportStartReq オブジェクト</param>
        public ClsProcessParameterExportStartReq(ClsProcessParameterExportStartReq data)
        {
            Parameter = data.Parameter;
            // The tag comes from the source, and its request is rebuilt the same way.
            ExportRequest = new ClsExportRequest(data.ExportRequest);
        }
    }
}
