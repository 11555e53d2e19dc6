/*
 * A bindable row for one search result: start time, duration, mode, calling and called parties,
 * paging numbers, file name and an export check flag. Display properties and *_Sort keys are
 * computed from these fields on each read. Every sort key ends with StarttimeString, so rows with
 * equal keys order by start time. Several setters raise PropertyChanged for the derived display
 * property rather than for themselves. ApplicationString reads static strings that stay null until
 * assigned.
 */
using System;
using System.Collections.Generic;

namespace PelreMex.App.Model.Data
{
    public class SearchSelect : System.ComponentModel.INotifyPropertyChanged
    {
        // コンストラクタ
        public SearchSelect(DateTime starttime, int duration, ClsDefine.ModeKindEnum application, string callingno, string callingname, string called1no, string called1name, string called2no, string called2name, int pagingcnt, List<string> pagingno, string filename, bool export)
        {
            Starttime    = starttime;
            Duration     = duration;
            Application  = application;
            Callingno    = callingno;
            Callingname  = callingname;
            Called1no    = called1no;
            Called1name  = called1name;
            Called2no    = called2no;
            Called2name  = called2name;
            PagingnoCnt  = pagingcnt;
            // The paging list is copied entry by entry, so later changes to the caller's list do
            // not reach this row; a null list gives an empty one. PagingnoCnt is stored as passed
            // and is not derived from the list.
            _Pagingno     = new List<string>();
            if (pagingno != null)
            {
                for (int i = 0; i < pagingno.Count; i++)
                {
                    _Pagingno.Add(pagingno[i]);
                }
            }
            Filename     = filename;
            Export       = export;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="data"></param>
        public SearchSelect(SearchSelect data)
        {
            Starttime = data.Starttime;
            Duration = data.Duration;
            Application = data.Application;
            Callingno = data.Callingno;
            Callingname = data.Callingname;
            Called1no = data.Called1no;
            Called1name = data.Called1name;
            Called2no = data.Called2no;
            Called2name = data.Called2name;
            PagingnoCnt = data.PagingnoCnt;
            // The paging list is rebuilt here too, so the copy and the source never share one list
            // instance.
            _Pagingno = new List<string>();
            if (data._Pagingno != null)
            {
                for (int i = 0; i < data._Pagingno.Count; i++)
                {
                    _Pagingno.Add(data._Pagingno[i]);
                }
            }
            Filename = data.Filename;
            Export = data.Export;
        }

        #region プロパティ定義

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public DateTime   _Starttime;
        public DateTime   Starttime
        {
            get { return _Starttime; }
            // Notifies StarttimeString, the formatted text a view binds to; no notification is
            // raised for Starttime itself or for the *_Sort keys.
            set { this._Starttime = value; OnPropertyChanged("StarttimeString"); }
        }

        public String StarttimeString
        {
            // A fixed, zero-padded format with a literal T, so comparing these strings as text
            // follows time order; the *_Sort keys rely on this for their tie-break.
            get { return Starttime.ToString("yyyy-MM-dd'T'HH:mm:ss"); }
        }

        public Int32 _Duration;
        public Int32 Duration
        {
            get { return _Duration; }
            set { this._Duration = value; OnPropertyChanged("DurationString"); }
        }
        public String   Duration_Sort
        {
            // Duration text first, then start time, so equal durations are ordered by when the
            // call began.
            get { return DurationString + StarttimeString; }
        }
        public String   DurationString
        {
            get { return ClsDefine.GetDurationString(Duration, ":"); }
        }
        public ClsDefine.ModeKindEnum _Application;

        public static string ApplicationNoneString
        {
            get;
            set;
        }

        public static string ApplicationConversationString
        {
            get;
            set;
        }

        public static string ApplicationPagingString
        {
            get;
            set;
        }

        public static string ApplicationConferenceString
        {
            get;
            set;
        }

        public static string ApplicationMonitorString
        {
            get;
            set;
        }


        public ClsDefine.ModeKindEnum Application
        {
            get { return _Application; }
            set 
            { 
                this._Application = value;
                OnPropertyChanged("ApplicationString");
            }
        }

        public String Application_Sort
        {
            // Uses the enum member name rather than the localized ApplicationString, so the sort
            // follows the names' text and not the displayed wording.
            get { return this._Application + " " + StarttimeString; }
        }

        public String ApplicationString
        {
            get
            {
                // Listed modes return their static string, which is null until assigned; any other
                // value falls back to the enum's name.
                switch (this._Application)
                {
                    case ClsDefine.ModeKindEnum.eNone:
                        return ApplicationNoneString;
                    case ClsDefine.ModeKindEnum.eConversation:
                        return ApplicationConversationString;
                    case ClsDefine.ModeKindEnum.ePaging:
                        return ApplicationPagingString;
                    case ClsDefine.ModeKindEnum.eConference:
                        return ApplicationConferenceString;
                    case ClsDefine.ModeKindEnum.eMonitor:
                        return ApplicationMonitorString;
                    default:
                        return this._Application.ToString();
                }
            }
        }

        public String Callingno { get; set; }

        public String Callingno_Sort
        {
            // Left-padding to 6 makes shorter numbers sort first. For example, "12" becomes "
            // 12" and sorts before "123456". Longer values are not cut. Callingno must be non-null
            // here.
            get { return this.Callingno.PadLeft(6, ' ') + StarttimeString; }
        }

        public String Callingname { get; set; }

        public String Callingname_Sort
        {
            get { return this.Callingname.PadLeft(8, ' ') + StarttimeString; }
        }

        public String _Called1no;
        public String Called1no
        {
            get { return _Called1no; }
            // Notifies the combined Calledno instead of Called1no, because the view shows the
            // joined text; Called2no does the same.
            set { this._Called1no = value; OnPropertyChanged("Calledno"); }
        }

        public String _Called1name;
        public String Called1name
        {
            get { return _Called1name; }
            set { this._Called1name = value; OnPropertyChanged("Calledname"); }
        }

        public String _Called2no;
        public String Called2no
        {
            get { return _Called2no; }
            set { this._Called2no = value; OnPropertyChanged("Calledno"); }
        }

        public String _Called2name;
        public String Called2name
        {
            get { return _Called2name; }
            set { this._Called2name = value; OnPropertyChanged("Calledname"); }
        }


        public String Calledno
        {
            get
            {
                // Adds a comma only when both parts are non-empty. "201" and "202" give "201,202",
                // while "" and "202" give "202"; null parts add nothing.
                String strtmp = String.Empty;
                strtmp += Called1no;
                if (!String.IsNullOrEmpty(Called2no))
                {
                    if (!String.IsNullOrEmpty(strtmp))
                    {
                        strtmp += ",";
                    }
                }
                strtmp += Called2no;
                return strtmp;
            }
        }

        public String Calledno_Sort
        {
            // 13 is the width of two six-character numbers plus the comma (6 + 1 + 6), matching
            // the width used for Callingno_Sort.
            get { return this.Calledno.PadLeft(13, ' ') + StarttimeString; }
        }

        public String Calledname
        {
            get
            {
                String strtmp = String.Empty;
                strtmp += Called1name;
                if (!String.IsNullOrEmpty(Called2name))
                {
                    if (!String.IsNullOrEmpty(strtmp))
                    {
                        strtmp += ",";
                    }
                }
                strtmp += Called2name;
                return strtmp;
            }
        }

        public String Calledname_Sort
        {
            // 17 is two eight-character names plus the comma (8 + 1 + 8), matching the width used
            // for Callingname_Sort.
            get { return this.Calledname.PadLeft(17, ' ') + StarttimeString; }
        }

        public Int32 PagingnoCnt { get; set; }

        public List<String> _Pagingno;
        public String Pagingno
        {
            get
            {
                // The comma check looks at the text built so far, not at the index. Leading empty
                // entries add nothing: ["", "5", "6"] gives "5,6". An empty entry in the middle
                // leaves a double comma: ["5", "", "6"] gives "5,,6".
                String strtmp = String.Empty;
                if (_Pagingno != null)
                {
                    for (Int32 i = 0; i < _Pagingno.Count; i++)
                    {
                        if (!String.IsNullOrEmpty(strtmp))
                        {
                            strtmp += ",";
                        }
                        strtmp += _Pagingno[i];
                    }
                }
                return strtmp;
            }
        }

        public String Pagingno_Sort
        {
            // Unlike the other keys this one is not padded, so paging numbers sort as plain text.
            get { return Pagingno + " " + StarttimeString; }
        }

        public String Filename { get; set; }

        #endregion

        #region チェック状態格納

        /// <summary>
        /// ListBoxのチェック状態格納
        /// </summary>
        public Boolean _Export;

        public Boolean Export
        {
            get { return this._Export; }
            set 
            { 
                this._Export = value;
                // Export notifies under its own name, so a bound check box shows changes made from
                // code as well as from the view.
                OnPropertyChanged("Export");
            }
        }

        #endregion

        /// <summary>
        /// Nothing is raised when no handler is subscribed, so setters are safe to call before any
        /// view binds.
        /// </summary>
        protected virtual void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
    }
}
