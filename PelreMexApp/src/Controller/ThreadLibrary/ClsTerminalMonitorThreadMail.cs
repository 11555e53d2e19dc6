namespace PelreMex.App.Controller.ThreadLibrary
{
  using PelreMex.App.Model.Data;

  /// <summary>
  /// 端末監視スレッドのメールクラス
  /// </summary>
  internal class ClsTerminalMonitorThreadMail : ClsThreadMail
  {
    #region Enumerator
    /// <summary>
    /// メールIDの列挙定義
    /// </summary>
    public enum MailIDEnum
    {
      /// <summary>
      /// 開始コマンド
      /// </summary>
      eStart,

      /// <summary>
      /// 終了コマンド
      /// </summary>
      eStop,

      /// <summary>
      /// 端末状態取得要求コマンド
      /// </summary>
      eSendRequest,

      /// <summary>
      /// タイムアウトを計測する定期周期
      /// </summary>
      eTimeout
    }
    #endregion

    #region Attribute
    /// <summary>
    /// メールID
    /// </summary>
    public MailIDEnum Id { get; set; }

    /// <summary>
    /// オブジェクト
    /// </summary>
    public object Obj { get; set; }
    #endregion

    #region Operation
    /// <summary>
    /// メール破棄処理
    /// </summary>
    protected override void disposeManageResource()
    {
      // Obj is disposed only when it implements IDisposable, so a mail owns any disposable payload
      // it carries and the payload must not be used after the mail is disposed.
      if ((Obj != null) && (Obj is System.IDisposable))
      {
        var obj = (System.IDisposable)Obj;
        obj.Dispose();
      }
    }

    /// <summary>
    /// メール作成
    /// </summary>
    /// <param name="id">IDEnum</param>
    /// <param name="obj">オブジェクトデータ</param>
    public ClsTerminalMonitorThreadMail(MailIDEnum id, object obj)
    {
      // Obj may be null, for example for the periodic timeout mail; disposal skips a null payload.
      Id = id;
      Obj = obj;
    }
    #endregion
  }
}
