namespace PelreMex.App.Controller.ParameterLibrary
{
    /// <summary>
    /// Searchの中断要求パラメータクラス
    /// </summary>
    public class ClsProcessParameterSearchStopReq : ClsProcessParameter
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsProcessParameterSearchStopReq()
        {
            // This request carries no data; the kind tag alone is the whole message.
            Parameter = ParameterKindEnum.eSearchStopReq;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsProcessParameterSearchStopReq()
        {
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data">ClsProcessParameterSearchStopReq オブジェクト</param>
        public ClsProcessParameterSearchStopReq(ClsProcessParameterSearchStopReq data)
        {
            // Only the kind tag needs copying, since there is no payload.
            Parameter = data.Parameter;
        }
    }
}
