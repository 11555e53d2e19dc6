/*
 * Wraps one recording-target terminal as a bindable row for a list view. Each *_Sort property
 * builds a string key whose ordering follows the displayed column, with ID_Sort appended as a
 * tie-breaker. StatusString and StatusColor turn the Status enum into display text and a colour
 * name. The setters of Record, RecordEnable and Status raise PropertyChanged for the derived
 * properties a view reads, so a bound view refreshes those columns when the stored value changes.
 */
using System;
using System.ComponentModel;

namespace PelreMex.App.Model.Data
{
  /// <summary>
  /// 録音対象端末情報クラス
  /// </summary>
  public class EquipmentSelect : INotifyPropertyChanged
  {
    #region Event
    /// <summary>
    /// Raised through OnPropertyChanged by the Record, RecordEnable and Status setters.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion

    #region StaticAttribute
    /// <summary>
    /// The status display texts are static, so every instance shares them, and StatusString returns
    /// them as they stand. One left unassigned yields null for that status.
    /// </summary>
    static public string StatusNoneString { get; set; }

    static public string StatusRecordingString { get; set; }

    static public string StatusFailingToRecordString { get; set; }

    static public string StatusReadyString { get; set; }

    static public string StatusConflictString { get; set; }

    static public string StatusOverRequestString { get; set; }

    static public string StatusBusyString { get; set; }

    static public string StatusStationUnconnectedString { get; set; }

    static public string StatusNotRecordableString { get; set; }

    static public string StatusProtocolErrorString { get; set; }

    static public string StatusNotFoundString { get; set; }

    static public string StatusRequestTimeoutString { get; set; }

    static public string StatusDeniedString { get; set; }

    static public string StatusPausingString { get; set; }
    #endregion

    #region Attributes
    /// <summary>
    /// ID
    /// </summary>
    public string ID { get; set; }

    /// <summary>
    /// IDソート用
    /// </summary>
    public string ID_Sort
    {
      get
      {
        var id_sort = string.Empty;
        // ID must be non-null or Split throws here.
        var strs = ID.Split(':');
        if (strs.Length == 2)
        {
          // Each part of an "a:b" ID is zero-padded to six digits, so "12:3" becomes
          // "000012000003". Numeric parts of up to six digits then sort in numeric order.
          id_sort = strs[0].PadLeft(6, '0') + strs[1].PadLeft(6, '0');
        }
        else
        {
          // An ID with no colon or with more than one is used unchanged as its own key.
          id_sort = ID;
        }

        return id_sort;
      }
    }

    /// <summary>
    /// IPアドレス
    /// </summary>
    public string IPAddress { get; set; }

    /// <summary>
    /// IPアドレスソート用
    /// </summary>
    public string IPAddress_Sort
    {
      get
      {
        var ip_sort = string.Empty;
        var strs = IPAddress.Split('.');
        if (strs.Length == 4)
        {
          ip_sort = strs[0].PadLeft(3, '0') + strs[1].PadLeft(3, '0') + strs[2].PadLeft(3, '0') + strs[3].PadLeft(3, '0');
        }
        else
        {
          ip_sort = IPAddress;
        }

        // ID_Sort is appended so rows with equal addresses still get distinct, stable keys.
        return ip_sort + ID_Sort;
      }
    }

    /// <summary>
    /// 名前
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 名前ソート用
    /// </summary>
    public string Name_Sort { get { return Name.PadLeft(8, ' ') + ID_Sort; } }

    /// <summary>
    /// 端末番号
    /// </summary>
    public string StationNo { get; set; }

    /// <summary>
    /// 端末番号ソート用
    /// </summary>
    public string StationNo_Sort { get { return StationNo.PadLeft(6, ' ') + ID_Sort; } }

    /// <summary>
    /// Record has no change notification of its own. Its setter notifies PagingEnable, which is
    /// computed as !Record.
    /// </summary>
    private bool _Record;
    /// <summary>
    /// 録音
    /// </summary>
    public bool Record { get { return _Record; } set { _Record = value; OnPropertyChanged("PagingEnable"); } }

    private bool _RecordEnable;
    /// <summary>
    /// 録音有効フラグ
    /// </summary>
    public bool RecordEnable { get { return _RecordEnable; } set { _RecordEnable = value; OnPropertyChanged("RecordEnable"); } }

    /// <summary>
    /// ページング
    /// </summary>
    public bool Paging { get; set; }

    /// <summary>
    /// ページング有効フラグ
    /// </summary>
    public bool PagingEnable { get { return !Record; } }

    /// <summary>
    /// The Status setter notifies StatusString and StatusColor, the two values derived from it.
    /// </summary>
    private Status _Status;
    /// <summary>
    /// ステータス
    /// </summary>
    public Status Status { get { return _Status; } set{ _Status = value; OnPropertyChanged("StatusString"); OnPropertyChanged("StatusColor"); } }

    /// <summary>
    /// ステータスソート用
    /// </summary>
    public string Status_Sort
    {
      get
      {
        // The key groups rows by the enum member's name, not its numeric value, and then orders
        // them by ID within each group.
        return _Status.ToString() + " " + ID_Sort;
      }
    }

    /// <summary>
    /// ステータス文字列
    /// </summary>
    public string StatusString
    {
      get
      {
        switch (Status)
        {
          case Status.None: return StatusNoneString;
          case Status.Recording: return StatusRecordingString;
          case Status.FailingToRecord: return StatusFailingToRecordString;
          case Status.Ready: return StatusReadyString;
          case Status.Conflict: return StatusConflictString;
          case Status.OverRequest: return StatusOverRequestString;
          case Status.Busy: return StatusBusyString;
          case Status.StationUnconnected: return StatusStationUnconnectedString;
          case Status.NotRecordable: return StatusNotRecordableString;
          case Status.ProtocolError: return StatusProtocolErrorString;
          case Status.NotFound: return StatusNotFoundString;
          case Status.RequestTimeout: return StatusRequestTimeoutString;
          case Status.Denied: return StatusDeniedString;
          case Status.Pausing: return StatusPausingString;
        }
        // Values without a case here fall back to the enum member name.
        return Status.ToString();
      }
    }

    /// <summary>
    /// ステータス色
    /// </summary>
    public string StatusColor
    {
      get
      {
        // Black is the default, so Status.None and any value not listed below show in black.
        string color = "Black";
        switch (Status)
        {
          case Status.Recording:
            color = "Black";
            break;
          case Status.FailingToRecord:
            color = "Red";
            break;
          case Status.Ready:
            color = "Black";
            break;
          case Status.Conflict:
            color = "Red";
            break;
          case Status.OverRequest:
            color = "Red";
            break;
          case Status.Busy:
            color = "Red";
            break;
          case Status.StationUnconnected:
            color = "Red";
            break;
          case Status.NotRecordable:
            color = "Red";
            break;
          case Status.ProtocolError:
            color = "Red";
            break;
          case Status.NotFound:
            color = "Red";
            break;
          case Status.RequestTimeout:
            color = "Red";
            break;
          case Status.Denied:
            color = "Red";
            break;
          case Status.Pausing:
            color = "Black";
            break;
        }
        return color;
      }
    }
    #endregion

    #region Operation
    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="id">ID</param>
    /// <param name="ipaddress">IPアドレス</param>
    /// <param name="name">名前</param>
    /// <param name="stationno">端末番号</param>
    /// <param name="record">録音ボタンチェック「true」:チェック「false」:未チェック</param>
    /// <param name="paging">ページングボタンチェック「true」:チェック「false」:未チェック</param>
    /// <param name="status">ステータス</param>
    public EquipmentSelect(string id, string ipaddress, string name, string stationno, bool record, bool paging, Status status)
    {
      ID = id;
      IPAddress = ipaddress;
      Name = name;
      StationNo = stationno;
      // These assignments run through the setters and raise PropertyChanged, but a new object has
      // no subscribers yet, so nothing is notified.
      Record = record;
      Paging = paging;
      Status = status;
      // A new row always starts with RecordEnable set to true, whatever the other arguments are.
      RecordEnable = true;
    }

    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="data">録音対象端末情報</param>
    public EquipmentSelect(EquipmentSelect data)
    {
      ID = data.ID;
      IPAddress = data.IPAddress;
      Name = data.Name;
      StationNo = data.StationNo;
      Record = data.Record;
      Paging = data.Paging;
      Status = data.Status;
      // The copy constructor copies RecordEnable instead of resetting it to true.
      RecordEnable = data.RecordEnable;
    }

    /// <summary>
    /// 文字列バインディング
    /// </summary>
    /// <param name="name"></param>
    protected virtual void OnPropertyChanged(string name)
    {
      // The event is raised only when at least one handler is attached.
      if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
    }
    #endregion
  }
}
