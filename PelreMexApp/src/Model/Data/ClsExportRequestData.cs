namespace PelreMex.App.Model.Data
{
  using System;

  /// <summary>
  /// エクスポート要求情報クラス
  /// </summary>
  public class ClsExportRequestData
  {
    #region Attributes
    /// <summary>
    /// 録音開始日時
    /// </summary>
    public DateTime StartDate { get; set; }

    /// <summary>
    /// 録音時間
    /// </summary>
    public int Duration { get; set; }

    /// <summary>
    /// アプケーション
    /// </summary>
    public ClsDefine.ModeKindEnum Application { get; set; }

    /// <summary>
    /// 主通話巣番号
    /// </summary>
    public string Callingno { get; set; }

    /// <summary>
    /// 主通話名称
    /// </summary>
    public string Callingname { get; set; }

    /// <summary>
    /// 副通話受番号
    /// </summary>
    public string Calledno { get; set; }

    /// <summary>
    /// 副通話受名称
    /// </summary>
    public string Calledname { get; set; }

    /// <summary>
    /// 副通話受2番号
    /// </summary>
    public string Called2no { get; set; }

    /// <summary>
    /// 副通話受2名称
    /// </summary>
    public string Called2name { get; set; }

    /// <summary>
    /// ページング先番号
    /// </summary>
    public string Pagingno { get; set; }

    /// <summary>
    /// エクスポートファイル名
    /// </summary>
    public string Filename { get; set; }
    #endregion

    #region Operation
    /// <summary>
    /// コンストラクター
    /// </summary>
    public ClsExportRequestData()
    {
      // Tick zero, that is 0001-01-01 00:00:00, marks a request with no start time set.
      StartDate = new DateTime(0);
      Duration = 0;
      Application = ClsDefine.ModeKindEnum.eNone;
      // Strings start empty rather than null so callers can read every text field without a null
      // check.
      Callingno = string.Empty;
      Callingname = string.Empty;
      Calledno = string.Empty;
      Calledname = string.Empty;
      Called2no = string.Empty;
      Called2name = string.Empty;
      Pagingno = string.Empty;
      Filename = string.Empty;
    }

    /// <summary>
    /// デストラクター
    /// </summary>
    ~ClsExportRequestData() { }

    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="data">エクスポート要求情報</param>
    public ClsExportRequestData(ClsExportRequestData data)
    {
      // The strings are shared with the source, which is harmless because .NET strings are
      // immutable; a null data throws NullReferenceException.
      this.StartDate = data.StartDate;
      this.Duration = data.Duration;
      this.Application = data.Application;
      this.Callingno = data.Callingno;
      this.Callingname = data.Callingname;
      this.Calledno = data.Calledno;
      this.Calledname = data.Calledname;
      this.Called2no = data.Called2no;
      this.Called2name = data.Called2name;
      this.Pagingno = data.Pagingno;
      this.Filename = data.Filename;
    }
    #endregion
  }
}
