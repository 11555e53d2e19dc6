namespace PelreMex.App.Model.Data
{
  /// <summary>
  /// エクスポート状態クラス
  /// </summary>
  public class ClsExportStatus
  {
    #region Attributes
    /// <summary>
    /// エクスポート数
    /// </summary>
    public int Export { get; set; }

    /// <summary>
    /// エクスポート対象数
    /// </summary>
    public int ExportTotal { get; set; }

    /// <summary>
    /// エクスポート開始
    /// </summary>
    public bool Start { get; set; }

    /// <summary>
    /// エラーコード
    /// </summary>
    public int ErrCode { get; set; }
    #endregion

    #region Operation
    /// <summary>
    /// コンストラクター
    /// </summary>
    public ClsExportStatus()
    {
      // All fields start at zero or false, meaning no export has begun and no error has been
      // recorded.
      Export = 0;
      ExportTotal = 0;
      Start = false;
      ErrCode = 0;
    }

    /// <summary>
    /// デストラクター
    /// </summary>
    ~ClsExportStatus() { }

    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="export">エクスポート数</param>
    /// <param name="exporttotal">エクスポート対象数</param>
    public ClsExportStatus(int export, int exporttotal)
    {
      // This form reports progress, so Start is false and ErrCode is zero.
      Export = export;
      ExportTotal = exporttotal;
      Start = false;
      ErrCode = 0;
    }

    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="start">エクスポート開始</param>
    /// <param name="errcode">エラーコード</param>
    public ClsExportStatus(bool start, int errcode)
    {
      // This form describes the start of an export or an error, so both counters stay at zero.
      Export = 0;
      ExportTotal = 0;
      Start = start;
      ErrCode = errcode;
    }

    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="data">ClsExportStatus</param>
    public ClsExportStatus(ClsExportStatus data)
    {
      // Copies the four values one by one, so later changes to the copy never reach the source; a
      // null data throws NullReferenceException.
      this.Export = data.Export;
      this.ExportTotal = data.ExportTotal;
      this.Start = data.Start;
      this.ErrCode = data.ErrCode;
    }
    #endregion
  }
}
