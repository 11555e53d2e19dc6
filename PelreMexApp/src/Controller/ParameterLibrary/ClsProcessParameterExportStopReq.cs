/*
 * Wraps an export stop request as a ClsProcessParameter tagged eExportStopReq, with a
 * ClsExportParameter naming what to stop. The payload is null after the parameterless constructor,
 * and otherwise comes from ClsExportParameter.Copy of the given object.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    /// <summary>
    /// Exportの中断要求パラメータクラス
    /// </summary>
    public class ClsProcessParameterExportStopReq : ClsProcessParameter
    {
        /// <summary>
        /// Exportパラメータデータ
        /// </summary>
        public ClsExportParameter ExportParameter { set; get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsProcessParameterExportStopReq()
        {
            Parameter = ParameterKindEnum.eExportStopReq;
            // Null until a caller assigns ExportParameter.
            ExportParameter = null;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsProcessParameterExportStopReq()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="exportparameter">Exportパラメータデータ</param>
        public ClsProcessParameterExportStopReq(ClsExportParameter exportparameter)
        {
            Parameter = ParameterKindEnum.eExportStopReq;
            ExportParameter = ClsExportParameter.Copy(exportparameter);
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data">ClsProcessParameterExportStopReq オブジェクト</param>
        public ClsProcessParameterExportStopReq(ClsProcessParameterExportStopReq data)
        {
            Parameter = data.Parameter;
            // The tag is taken from the source, and its payload goes through Copy.
            ExportParameter = ClsExportParameter.Copy(data.ExportParameter);
        }
    }
}
