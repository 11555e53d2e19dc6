/*
 * Drives the main recording window: a grid of equipment stations whose recording can be switched
 * on and off, a search tab that builds a search condition from a cascading start-time range and
 * text filters, and an export flow with a modal progress dialog. User actions become request
 * objects passed to Program.MainProcess.SendEvent. The main process reports back through the
 * public ...Event methods, which either run the matching private handler at once on the UI thread
 * or post it there with Dispatcher.BeginInvoke. Grid rows in mEquipmentSelects and result rows in
 * mSearchSelects are guarded by Monitor locks on the collections themselves, and pause and
 * free-space state is read under a lock on Program.RecState. Init, run from Window_Loaded, must
 * come before any notification, since it opens and starts the main process and requests the option
 * and system loads that fill the grid.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Threading;
using PelreMex.App.Model.Setting;
using PelreMex.App;
using PelreMex.App.Model.Data;
using PelreMex.App.Controller.ParameterLibrary;

namespace PelreMex.View
{
    /// <summary>
    /// FormMain.xaml の相互作用ロジック
    /// </summary>
    public partial class FormMain : Window
    {

        #region イベントリスナーでの呼び出しで定数化しているもの
        /// <summary>レコーディングの有無</summary>
        private const int COLUMN_RECORD_INDEX = 4;
        /// <summary>無効な開始日付:指定無し</summary>
        private const int INVALID_VALUE_DATE_NONE = 0;
        /// <summary>無効な開始日付:無効な指定</summary>
        private const int INVALID_VALUE_DATE = -1;
        /// <summary>無効な開始時分:指定無し</summary>
        private const int INVALID_VALUE_TIME_NONE = -1;
        /// <summary>無効な開始時分:無効な指定</summary>
        private const int INVALID_VALUE_TIME = -2;
        #endregion

        #region イベント
        /// <summary>
        /// システムアップデート通知
        /// </summary>
        public delegate void FormMainHandlerDelegate(object sender, object objEvent);

        /// <summary>
        /// ステータス更新イベントNotifyハンドラ
        /// </summary>
        public event FormMainHandlerDelegate StatusUpdateEventNotifyHandler = null;
        /// <summary>
        /// メッセージ表示イベントNotifyハンドラ
        /// </summary>
        public event FormMainHandlerDelegate ShowMessageEventNotifyHandler = null;
        /// <summary>
        /// 検索実行状態の更新イベントNotifyハンドラ
        /// </summary>
        public event FormMainHandlerDelegate SearchingStateUpdateEventNotifyHandler = null;
        /// <summary>
        /// 検索結果表示イベントNotifyハンドラ
        /// </summary>
        public event FormMainHandlerDelegate SearchResultEventNotifyHandler = null;
        /// <summary>
        /// エクスポート実行状態の更新イベントNotifyハンドラ
        /// </summary>
        public event FormMainHandlerDelegate ExportingStateUpdateEventNotifyHandler = null;
        /// <summary>
        /// エクスポート進行表示イベントNotifyハンドラ
        /// </summary>
        public event FormMainHandlerDelegate ExportProgressEventNotifyHandler = null;
        /// <summary>
        /// エクスポート上書き確認イベントNotifyハンドラ
        /// </summary>
        public event FormMainHandlerDelegate ExportConfirmWaitEventNotifyHandler = null;
        #endregion イベント

        #region メンバー
        /// <summary>
        /// View over mEquipmentSelects, set as the equipment grid's DataContext; Record_Click and
        /// Paging_Click match the grid's CurrentItem back against the collection behind it.
        /// </summary>
        private CollectionViewSource mViewEquipmentSelect = new CollectionViewSource();
        /// <summary>
        /// One row per station of every equipment, flattened in equipment-then-station order; every
        /// read or rebuild here holds a Monitor lock on this collection.
        /// </summary>
        private ObservableCollection<EquipmentSelect> mEquipmentSelects = new ObservableCollection<EquipmentSelect>();
        /// <summary>
        /// View over mSearchSelects, set as the search result grid's DataContext.
        /// </summary>
        private CollectionViewSource mViewSearchSelect = new CollectionViewSource();
        /// <summary>
        /// Search result rows; cleared when a search starts and appended to as result batches
        /// arrive, always under a Monitor lock on the collection.
        /// </summary>
        private ObservableCollection<SearchSelect> mSearchSelects = new ObservableCollection<SearchSelect>();
        /// <summary>
        /// Modal progress dialog of the running export, or null when none is shown; read and
        /// written only while holding mFormProgressLock.
        /// </summary>
        private FormProgress mFormProgress;
        /// <summary>
        /// Lock object for mFormProgress, so the start, progress and end handlers each see either
        /// the live dialog or null.
        /// </summary>
        private object mFormProgressLock;
        /// <summary>
        /// Set once CheckExit has approved closing, so a later call (from Window_Closing after
        /// menuExit has already asked) returns true without prompting again.
        /// </summary>
        private bool mExitStatus;
        /// <summary>
        /// True between the searching-started and searching-ended notifications; Search_Click uses
        /// it to choose between starting and stopping a search.
        /// </summary>
        private bool mSearching;
        /// <summary>
        /// These text fields hold the last accepted input of each search box, and a rejected edit
        /// is replaced by this text, so they act as the revert target.
        /// </summary>
        private string mSearchFromYear;
        private string mSearchToYear;
        private string mSearchFromMonth;
        private string mSearchToMonth;
        private string mSearchFromDay;
        private string mSearchToDay;
        private string mSearchFromHour;
        private string mSearchToHour;
        private string mSearchFromMinute;
        private string mSearchToMinute;
        private string mSearchStationno;
        private string mSearchStationname;
        private string mSearchPagingno;
        /// <summary>
        /// Parsed start-time parts. Year, month and day use INVALID_VALUE_DATE_NONE (0) for blank
        /// and INVALID_VALUE_DATE (-1) for unusable, and only values above 0 count. Hour and minute
        /// use -1 and -2 instead, because 0 is a real hour or minute, so for them only values above
        /// -1 count.
        /// </summary>
        private int mSearchFromYearValue;
        private int mSearchFromMonthValue;
        private int mSearchFromDayValue;
        private int mSearchFromHourValue;
        private int mSearchFromMinuteValue;
        private int mSearchToYearValue;
        private int mSearchToMonthValue;
        private int mSearchToDayValue;
        private int mSearchToHourValue;
        private int mSearchToMinuteValue;
        /// <summary>
        /// Mirrors the Start flag of the last export state notification.
        /// </summary>
        private bool mExporting;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FormMain()
        {
            // InitializeComponent must run first, because the lines below reach named controls
            // such as grdEquipmentSelect and grdSearchResult.
            InitializeComponent();

            mExitStatus = false;
            mFormProgress = null;
            mFormProgressLock = new object();
            // Binding the grids through CollectionViewSource objects over observable collections
            // means rows added, removed or cleared in code show up in the grids without further
            // calls.
            mViewEquipmentSelect.Source = mEquipmentSelects;
            this.grdEquipmentSelect.DataContext = mViewEquipmentSelect;
            mViewSearchSelect.Source = mSearchSelects;
            this.grdSearchResult.DataContext = mViewSearchSelect;
            // Default toggle captions; InitLanguage replaces them when the language data has
            // non-empty entries.
            this.Resources["textToggleOn"] = "ON";
            this.Resources["textToggleOff"] = "OFF";

            // These display strings are static members of EquipmentSelect and SearchSelect, so the
            // values set here apply to every row. InitLanguage may later override the status
            // strings, but it leaves the application names as set here.
            EquipmentSelect.StatusNoneString = string.Empty;
            EquipmentSelect.StatusRecordingString = "Recording";
            EquipmentSelect.StatusFailingToRecordString = "Recording Failure";
            EquipmentSelect.StatusReadyString = "Ready to Record";
            EquipmentSelect.StatusConflictString = "Record to N-8000AF";
            EquipmentSelect.StatusOverRequestString = "Full Request";
            EquipmentSelect.StatusBusyString = "Busy";
            EquipmentSelect.StatusStationUnconnectedString = "Station Unconnected";
            EquipmentSelect.StatusNotRecordableString = "Not Recordable";
            EquipmentSelect.StatusProtocolErrorString = "Command Error";
            EquipmentSelect.StatusNotFoundString = "Not Found";
            EquipmentSelect.StatusRequestTimeoutString = "Request Timeout";
            EquipmentSelect.StatusDeniedString = "Request Denied";
            EquipmentSelect.StatusPausingString = "Recording Paused";

            SearchSelect.ApplicationNoneString = string.Empty;
            SearchSelect.ApplicationConversationString = "Conversation";
            SearchSelect.ApplicationPagingString = "Paging";
            SearchSelect.ApplicationConferenceString = "Conference";
            SearchSelect.ApplicationMonitorString = "Scan monitor";

            // Each public ...Event method returns false and does nothing when its event has no
            // subscriber, so these self-subscriptions are what let the main process's
            // notifications reach the private handlers.
            this.StatusUpdateEventNotifyHandler += new FormMainHandlerDelegate(this.FormMain_StatusUpdateEventNotifyHandler);
            this.ShowMessageEventNotifyHandler += new FormMainHandlerDelegate(this.FormMain_ShowMessageEventNotifyHandler);
            this.SearchingStateUpdateEventNotifyHandler += new FormMainHandlerDelegate(this.FormMain_SearchingStateUpdateEventNotifyHandler);
            this.SearchResultEventNotifyHandler += new FormMainHandlerDelegate(this.FormMain_SearchResultEventNotifyHandler);
            this.ExportingStateUpdateEventNotifyHandler += new FormMainHandlerDelegate(this.FormMain_ExportingStateUpdateEventNotifyHandler);
            this.ExportProgressEventNotifyHandler += new FormMainHandlerDelegate(this.FormMain_ExportProgressEventNotifyHandler);
            this.ExportConfirmWaitEventNotifyHandler += new FormMainHandlerDelegate(this.FormMain_ExportConfirmWaitEventNotifyHandler);

            mSearching = false;
            mSearchFromYear = string.Empty;
            mSearchToYear = string.Empty;
            mSearchFromMonth = string.Empty;
            mSearchToMonth = string.Empty;
            mSearchFromDay = string.Empty;
            mSearchToDay = string.Empty;
            mSearchFromHour = string.Empty;
            mSearchToHour = string.Empty;
            mSearchFromMinute = string.Empty;
            mSearchToMinute = string.Empty;
            mSearchStationno = string.Empty;
            mSearchStationname = string.Empty;
            mSearchPagingno = string.Empty;
            // Every start-time part starts in the unusable state, so no From or To bound goes into
            // a search until a year above 0 is entered.
            mSearchFromYearValue = INVALID_VALUE_DATE;
            mSearchFromMonthValue = INVALID_VALUE_DATE;
            mSearchFromDayValue = INVALID_VALUE_DATE;
            mSearchFromHourValue = INVALID_VALUE_TIME;
            mSearchFromMinuteValue = INVALID_VALUE_TIME;
            mSearchToYearValue = INVALID_VALUE_DATE;
            mSearchToMonthValue = INVALID_VALUE_DATE;
            mSearchToDayValue = INVALID_VALUE_DATE;
            mSearchToHourValue = INVALID_VALUE_TIME;
            mSearchToMinuteValue = INVALID_VALUE_TIME;
            mExporting = false;
        }
        #region イベントリスナー

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Init sets the icon and texts, opens and starts the main process and requests the
            // option and system loads.
            Init();
        }
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // CheckExit may show a save or confirm prompt. If the user backs out, mExitStatus
            // stays false and the close is cancelled. When closing came from menuExit, CheckExit
            // has already set mExitStatus and returns at once.
            CheckExit();
            if (!mExitStatus)
            {
                e.Cancel = true;
                return;
            }
            // The main process is stopped and then closed only once closing is confirmed, the
            // reverse of the open-then-start order in Init.
            Program.MainProcess.stop();
            Program.MainProcess.close();
        }
        /// <summary>
        /// Shared click handler for the menu items. It tells them apart by comparing sender with
        /// each named menu item and does nothing for any other sender.
        /// </summary>
        private void evButtonClick(object sender, RoutedEventArgs e)
        {
            ClsProcessParameterSystemUpdateReq evData;

            // Save, load, pause and restart requests carry no payload (null).
            if (sender == this.menuSave)
            {
                evData = new ClsProcessParameterSystemUpdateReq(ClsProcessParameterSystemUpdateReq.EventKindEnum.eSaveSystem, null);
                Program.MainProcess.SendEvent(this, evData);
            }
            else if (sender == this.menuLoad)
            {
                int count;
                MessageBoxResult resultMsgBox;
                // Loading another system while stations are marked for recording asks for
                // confirmation first; with zero marked rows the load is requested without asking.
                count = this.GetRecordedEquipmentsCount();
                if (count > 0)
                {
                    resultMsgBox = MessageBox.Show(
                        this,
                        Program.LanguageSettingData.Msg_RecordingSelection_RecordingSystemLoad,
                        Program.LanguageSettingData.CommonText1_AppName,
                        MessageBoxButton.OKCancel,
                        MessageBoxImage.Warning
                        );
                    if (resultMsgBox != MessageBoxResult.OK)
                    {
                        return;
                    }
                }
                evData = new ClsProcessParameterSystemUpdateReq(ClsProcessParameterSystemUpdateReq.EventKindEnum.eLoadSystemMenu, null);
                Program.MainProcess.SendEvent(this, evData);
            }
            else if (sender == this.menuExit)
            {
                // Close raises Window_Closing, which calls CheckExit again; that second call
                // returns true at once because the first set mExitStatus.
                if (CheckExit())
                {
                    this.Close();
                }
            }
            else if (sender == this.menuPause)
            {
                // UpdateMenu enables Pause only while not paused, so this request is sent from the
                // running state.
                evData = new ClsProcessParameterSystemUpdateReq(ClsProcessParameterSystemUpdateReq.EventKindEnum.ePause, null);
                Program.MainProcess.SendEvent(this, evData);
            }
            else if (sender == this.menuRestart)
            {
                bool free = false;
                // Free space is read under the RecState lock. Restarting is refused with a stop
                // message when CheckFreeSpace reports false, and no request is sent.
                Monitor.Enter(Program.RecState);
                try
                {
                    free = Program.RecState.CheckFreeSpace();
                }
                finally
                {
                    Monitor.Exit(Program.RecState);
                }
                if (!free)
                {
                    MessageBox.Show(
                        this,
                        Program.LanguageSettingData.Msg_RecordingSelection_StorageSpaceRestart,
                        Program.LanguageSettingData.CommonText1_AppName,
                        MessageBoxButton.OK,
                        MessageBoxImage.Stop
                        );
                    return;
                }
                evData = new ClsProcessParameterSystemUpdateReq(ClsProcessParameterSystemUpdateReq.EventKindEnum.eRestart, null);
                Program.MainProcess.SendEvent(this, evData);
            }
            else if (sender == this.menuOptions)
            {
                bool free = false;
                bool pause = false;
                int count;
                // Pause and free-space state are read together under one lock, so both come from
                // the same locked section.
                Monitor.Enter(Program.RecState);
                try
                {
                    free = Program.RecState.CheckFreeSpace();
                    pause = Program.RecState.Pause;
                }
                finally
                {
                    Monitor.Exit(Program.RecState);
                }
                count = this.GetRecordedEquipmentsCount();
                // Options are refused only while recording can be active: free space present, not
                // paused and at least one row marked. Example: paused with three marked rows opens
                // the dialog, while running with free space and one marked row shows the stop
                // message.
                if ((free == true) &&
                    (pause == false) &&
                    (count > 0))
                {
                    MessageBox.Show(
                        this,
                        Program.LanguageSettingData.Msg_RecordingSelection_RecordingOptionOpen,
                        Program.LanguageSettingData.CommonText1_AppName,
                        MessageBoxButton.OK,
                        MessageBoxImage.Stop
                        );
                    return;
                }
                // The dialog edits a new ClsOptionSettingData built from the current settings.
                // Program.OptionSettingData is replaced only on a true dialog result, so Cancel or
                // closing the dialog leaves the live settings as they were.
                FormOption formOption = new FormOption();
                formOption.OptionSettingData = new ClsOptionSettingData(Program.OptionSettingData);
                formOption.Owner = this;
                bool? resultDialog = formOption.ShowDialog();
                if (resultDialog != null)
                {
                    if ((resultDialog == true) &&
                        (resultDialog.HasValue == true))
                    {
                        Program.OptionSettingData = new ClsOptionSettingData(formOption.OptionSettingData);
                        // eSaveOption is sent after the new setting is stored, so the main
                        // process reads the updated values.
                        evData = new ClsProcessParameterSystemUpdateReq(ClsProcessParameterSystemUpdateReq.EventKindEnum.eSaveOption, null);
                        Program.MainProcess.SendEvent(this, evData);
                    }
                }
            }
            else if (sender == this.menuAbout)
            {
                FormAbout formAbout = new FormAbout();
                formAbout.Owner = this;
                formAbout.ShowDialog();
            }
        }
        /// <summary>
        /// Click handler for a row's record cell. It acts only when the grid's current item is one
        /// of the rows in mEquipmentSelects, and it sends a new EquipmentSelect built from that row
        /// rather than the bound row object itself.
        /// </summary>
        private void Record_Click(object sender, RoutedEventArgs e)
        {
            EquipmentSelect equipmentSelect;
            Monitor.Enter(mEquipmentSelects);
            try
            {
                for (int index = 0; index < mEquipmentSelects.Count; index++)
                {
                    if (mEquipmentSelects[index].Equals(grdEquipmentSelect.CurrentItem))
                    {
                        equipmentSelect = new EquipmentSelect((EquipmentSelect)grdEquipmentSelect.CurrentItem);
                        ClsProcessParameterSystemUpdateReq evSet = new ClsProcessParameterSystemUpdateReq(ClsProcessParameterSystemUpdateReq.EventKindEnum.eRecord, equipmentSelect);
                        Program.MainProcess.SendEvent(this, evSet);
                        // The loop stops at the first match, so each click sends at most one
                        // request.
                        break;
                    }
                }
            }
            finally
            {
                Monitor.Exit(mEquipmentSelects);
            }
            // The recorded-count label is refreshed after the lock is released.
            // GetRecordedEquipmentsCount takes the same lock, which Monitor would allow on the
            // same thread anyway.
            this.UpdateNumberRecordedEquipmentsValue();
        }
        /// <summary>
        /// Same lookup as Record_Click, but it sends ePaging and leaves the recorded count alone.
        /// </summary>
        private void Paging_Click(object sender, RoutedEventArgs e)
        {
            EquipmentSelect equipmentSelect;
            Monitor.Enter(mEquipmentSelects);
            try
            {
                for (int index = 0; index < mEquipmentSelects.Count; index++)
                {
                    if (mEquipmentSelects[index].Equals(grdEquipmentSelect.CurrentItem))
                    {
                        equipmentSelect = new EquipmentSelect((EquipmentSelect)grdEquipmentSelect.CurrentItem);
                        ClsProcessParameterSystemUpdateReq evSet = new ClsProcessParameterSystemUpdateReq(ClsProcessParameterSystemUpdateReq.EventKindEnum.ePaging, equipmentSelect);
                        Program.MainProcess.SendEvent(this, evSet);
                        break;
                    }
                }
            }
            finally
            {
                Monitor.Exit(mEquipmentSelects);
            }
        }

        /// <summary>
        /// Runs on the UI thread for each status notification. The argument says whether the system
        /// setting was loaded; when it is true the grid rows are rebuilt first. Then every row's
        /// status text and record-cell enablement are refreshed from Program.SystemSettingData.
        /// </summary>
        private void FormMain_StatusUpdateEventNotifyHandler(object sender, object objEvent)
        {
            bool checkLoad = (bool)objEvent;
            bool pause = false;
            bool free = false;
            Monitor.Enter(Program.RecState);
            try
            {
                pause = Program.RecState.Pause;
                free = Program.RecState.CheckFreeSpace();
            }
            finally
            {
                Monitor.Exit(Program.RecState);
            }
            // Storage space and menu are refreshed on every notification, before the rows, whether
            // or not a load happened.
            this.UpdateStorageSpaceValue();
            this.UpdateMenu();
            if (checkLoad)
            {
                // Rebuilding before the status loop keeps mEquipmentSelects in step with the
                // equipment and station lists that the loop walks.
                this.UpdateSystemSetting();
            }
            int indexRow = 0;
            int recording = 0;
            int maximum = 0;
            bool recordEnable;
            Monitor.Enter(mEquipmentSelects);
            try
            {
                for (int indexEquipment = 0; indexEquipment < Program.SystemSettingData.system.equipmentList.Count; indexEquipment++)
                {
                    // Per-equipment limit: once the number of recording stations reaches the
                    // maximum for the equipment type, stations not yet recording cannot be
                    // switched on. Example: a type allowing 4 with 4 recording gives recordEnable
                    // false, while 3 of 4 gives true.
                    recording = Program.SystemSettingData.system.equipmentList[indexEquipment].GetRecordingCount();
                    maximum = ClsDefine.GetRecordCountFromType(Program.SystemSettingData.system.equipmentList[indexEquipment].type);
                    if (recording >= maximum)
                    {
                        recordEnable = false;
                    }
                    else
                    {
                        recordEnable = true;
                    }
                    for (int indexStation = 0; indexStation < Program.SystemSettingData.system.equipmentList[indexEquipment].stationList.Count; indexStation++)
                    {
                        // The flat row index "indexRow" relies on mEquipmentSelects having been built
                        // by UpdateSystemSetting in the same equipment-then-station order. If the
                        // two loops ever differ in order or length, statuses land on the wrong
                        // rows or the index runs past the end.
                        if (this.mEquipmentSelects[indexRow].Status != Program.SystemSettingData.system.equipmentList[indexEquipment].stationList[indexStation].status)
                        {
                            // Status is assigned only when it differs, so unchanged rows are not
                            // rewritten on every notification.
                            this.mEquipmentSelects[indexRow].Status = Program.SystemSettingData.system.equipmentList[indexEquipment].stationList[indexStation].status;
                        }
                        bool bEnable = false;
                        // Pause or lack of free space disables every record cell. Otherwise a row
                        // already marked for recording stays enabled, so it can still be switched
                        // off when its equipment is at the limit, and the other rows follow
                        // recordEnable.
                        if ((pause == false) &&
                            (free != false))
                        {
                            if (mEquipmentSelects[indexRow].Record)
                            {
                                bEnable = true;
                            }
                            else
                            {
                                bEnable = recordEnable;
                            }
                        }
                        else
                        {
                            bEnable = false;
                        }
                        // As with Status, RecordEnable is written only when the value changes.
                        if (bEnable != this.mEquipmentSelects[indexRow].RecordEnable)
                        {
                            this.mEquipmentSelects[indexRow].RecordEnable = bEnable;
                        }
                        indexRow++;
                    }
                }
            }
            finally
            {
                Monitor.Exit(mEquipmentSelects);
            }
        }
        private void FormMain_ShowMessageEventNotifyHandler(object sender, object objEvent)
        {
            String message = (string)objEvent;
            MessageBox.Show(this, message, Program.LanguageSettingData.CommonText1_AppName, MessageBoxButton.OK, MessageBoxImage.Stop);
            this.tabControl.Visibility = Visibility.Hidden;
            this.tabControl.Visibility = Visibility.Visible;
        }
        private void FormMain_SearchingStateUpdateEventNotifyHandler(object sender, object objEvent)
        {
            // bStart true means a search is running, so the button offers stopping; false puts
            // back the search caption.
            bool bStart = (bool)objEvent;
            this.mSearching = bStart;
            if (this.mSearching)
            {
                this.btnSearch.Content = Program.LanguageSettingData.Dialog_RecordingSelection_Stopsearching;
            }
            else
            {
                this.btnSearch.Content = Program.LanguageSettingData.Dialog_RecordingSelection_Search;
            }
        }
        private void FormMain_SearchResultEventNotifyHandler(object sender, object objEvent)
        {
            // Results can arrive in several notifications. Each batch is appended as new
            // SearchSelect rows built from the received ones, and the count label shows the
            // running total. Only SearchStartRequest clears the list.
            List<SearchSelect> searchselectlist = (List<SearchSelect>)objEvent;
            Monitor.Enter(mSearchSelects);
            try
            {
                for (int index = 0; index < searchselectlist.Count; index++)
                {
                    this.mSearchSelects.Add(new SearchSelect(searchselectlist[index]));
                }
                this.lblResultsCount.Text = this.mSearchSelects.Count.ToString();
            }
            finally
            {
                Monitor.Exit(mSearchSelects);
            }
        }
        private void FormMain_ExportingStateUpdateEventNotifyHandler(object sender, object objEvent)
        {
            // Both the start and the end of an export arrive through this handler, told apart by
            // Start.
            ClsExportStatus exportstatus = (ClsExportStatus)objEvent;
            this.mExporting = exportstatus.Start;
            if (this.mExporting)
            {
                Monitor.Enter(mFormProgressLock);
                try
                {
                    // The dialog is created and stored under the lock so that progress
                    // notifications find it; ShowDialog itself is called outside the lock.
                    this.mFormProgress = new FormProgress();
                    this.mFormProgress.Owner = this;
                }
                finally
                {
                    Monitor.Exit(mFormProgressLock);
                }
                // ShowDialog blocks here until the dialog closes, either through its cancel button
                // or through ForceClose from the end-of-export notification. WPF keeps processing
                // dispatcher work during a modal dialog, so progress and end notifications posted
                // with BeginInvoke are handled while this call is still waiting.
                this.mFormProgress.ShowDialog();
                bool cancel = this.mFormProgress.ClickCancelButton;
                Monitor.Enter(mFormProgressLock);
                try
                {
                    // Clearing the reference once the dialog has closed makes later progress and
                    // end notifications skip it.
                    this.mFormProgress = null;
                }
                finally
                {
                    Monitor.Exit(mFormProgressLock);
                }
                // A stop request is sent only when ClickCancelButton is true.
                if (cancel)
                {
                    ClsProcessParameterExportStopReq evExportStopReq = new ClsProcessParameterExportStopReq();
                    Program.MainProcess.SendEvent(this, evExportStopReq);
                }
            }
            else
            {
                // eFileError shows the disk error message and eDiskFullError the disk full
                // message. Other codes show nothing.
                if (exportstatus.ErrCode == (int)ClsDefine.ExportErrorCodeEnum.eFileError)
                {
                    MessageBox.Show(this, Program.LanguageSettingData.Msg_RecordingSelection_SearchExportFileDiskError, Program.LanguageSettingData.CommonText1_AppName, MessageBoxButton.OK, MessageBoxImage.Stop);
                }
                else if (exportstatus.ErrCode == (int)ClsDefine.ExportErrorCodeEnum.eDiskFullError)
                {
                    MessageBox.Show(this, Program.LanguageSettingData.Msg_RecordingSelection_SearchExportFileDiskFull, Program.LanguageSettingData.CommonText1_AppName, MessageBoxButton.OK, MessageBoxImage.Stop);
                }
                // Error messages are shown before the progress dialog is force-closed, so the
                // dialog is still open while the message is displayed.
                Monitor.Enter(mFormProgressLock);
                try
                {
                    // mFormProgress is null when the dialog has already closed, or when no start
                    // notification created one.
                    if (this.mFormProgress != null)
                    {
                        this.mFormProgress.ForceClose();
                    }
                }
                finally
                {
                    Monitor.Exit(mFormProgressLock);
                }
            }
        }
        private void FormMain_ExportProgressEventNotifyHandler(object sender, object objEvent)
        {
            ClsExportStatus exportstatus = (ClsExportStatus)objEvent;
            // Progress is applied only while a dialog exists; notifications that arrive before it
            // is created or after it has closed are dropped.
            Monitor.Enter(mFormProgressLock);
            try
            {
                if (this.mFormProgress != null)
                {
                    // SetValue receives the count exported so far and the total, both taken from
                    // the status object.
                    this.mFormProgress.SetValue(exportstatus.Export, exportstatus.ExportTotal);
                }
            }
            finally
            {
                Monitor.Exit(mFormProgressLock);
            }
        }
        private void FormMain_ExportConfirmWaitEventNotifyHandler(object sender, object objEvent)
        {
            String filename = (string)objEvent;
            CustomMessageBox customMessageBox = new CustomMessageBox();
            // Asks whether to overwrite the named file, with the file name inserted into the
            // language message; the buttons come from CustomMessageBoxButton.YesAllNoCancel.
            CustomMessageBoxResult resultCustomMessageBox = customMessageBox.Show(
                this,
                string.Format(Program.LanguageSettingData.Msg_RecordingSelection_SearchExportFileSame, filename),
                Program.LanguageSettingData.CommonText1_AppName,
                CustomMessageBoxButton.YesAllNoCancel
                );
            ClsExportConfirmWaitRequest exportConfirmWaitRequest = new ClsExportConfirmWaitRequest();
            // Cancel is preset, so any result not listed in the switch is answered as a cancel.
            exportConfirmWaitRequest.OverWriteKind = ClsExportConfirmWaitRequest.OverWriteKindEnum.eCancel;
            switch (resultCustomMessageBox)
            {
                case CustomMessageBoxResult.Cancel:
                    exportConfirmWaitRequest.OverWriteKind = ClsExportConfirmWaitRequest.OverWriteKindEnum.eCancel;
                    break;
                case CustomMessageBoxResult.Yes:
                    exportConfirmWaitRequest.OverWriteKind = ClsExportConfirmWaitRequest.OverWriteKindEnum.eYes;
                    break;
                case CustomMessageBoxResult.No:
                    exportConfirmWaitRequest.OverWriteKind = ClsExportConfirmWaitRequest.OverWriteKindEnum.eNo;
                    break;
                case CustomMessageBoxResult.YesToAll:
                    exportConfirmWaitRequest.OverWriteKind = ClsExportConfirmWaitRequest.OverWriteKindEnum.eAll;
                    break;
            }
            // An answer is sent back to the main process in every case, including cancel.
            ClsProcessParameterExportConfirmWaitReq evData = new ClsProcessParameterExportConfirmWaitReq(exportConfirmWaitRequest);
            Program.MainProcess.SendEvent(this, evData);
        }
        #endregion

        #region イベントリスナー（検索）

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            // One button both starts and stops searching. mSearching changes only when the main
            // process reports the searching state, not when a request is sent here.
            if (this.mSearching == false)
            {
                this.SearchStartRequest();
            }
            else
            {
                this.SearchStopRequest();
            }
        }
        /// <summary>
        /// Opens the clicked result's file with Process.Start. Any exception it throws, for example
        /// for a missing file or a file type with no associated program, is ignored and nothing
        /// happens.
        /// </summary>
        private void File_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                for (int index = 0; index < mSearchSelects.Count; index++)
                {
                    if (mSearchSelects[index].Equals(grdSearchResult.CurrentItem))
                    {
                        SearchSelect searchSelect;
                        searchSelect = (SearchSelect)grdSearchResult.CurrentItem;
                        System.Diagnostics.Process.Start(searchSelect.Filename);
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        private void Export_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The year boxes are validated both on every text change and on focus loss; the station
        /// and paging boxes below use the same pairing.
        /// </summary>
        private void Year_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateYearText(sender);
        }

        private void Year_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateYearText(sender);
        }

        /// <summary>
        /// The month, day, hour and minute combo boxes update on selection change and again on
        /// focus loss.
        /// </summary>
        private void Month_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateMonthText(sender);
        }

        private void Month_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateMonthText(sender);
        }

        private void Day_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateDayText(sender);
        }

        private void Day_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateDayText(sender);
        }

        private void Hour_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateHourText(sender);
        }

        private void Hour_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateHourText(sender);
        }

        private void Minute_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateMinuteText(sender);
        }

        private void Minute_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateMinuteText(sender);
        }

        private void Stationno_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateStationnoText(sender);
        }

        private void Stationno_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateStationnoText(sender);
        }

        private void Stationname_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateStationnameText(sender);
        }

        private void Stationname_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateStationnameText(sender);
        }

        private void Pagingno_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdatePagingnoText(sender);
        }

        private void Pagingno_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdatePagingnoText(sender);
        }

        private void Checkall_Click(object sender, RoutedEventArgs e)
        {
            // Sets the export flag on every result row, and Uncheckall_Click clears it;
            // Exportfiles_Click sends only the rows with the flag set.
            Monitor.Enter(mSearchSelects);
            try
            {
                for (int index = 0; index < this.mSearchSelects.Count; index++)
                {
                    this.mSearchSelects[index].Export = true;
                }
            }
            finally
            {
                Monitor.Exit(mSearchSelects);
            }
        }

        private void Uncheckall_Click(object sender, RoutedEventArgs e)
        {
            Monitor.Enter(mSearchSelects);
            try
            {
                for (int index = 0; index < this.mSearchSelects.Count; index++)
                {
                    this.mSearchSelects[index].Export = false;
                }
            }
            finally
            {
                Monitor.Exit(mSearchSelects);
            }
        }

        private void Exportfiles_Click(object sender, RoutedEventArgs e)
        {
            // With no row checked, a stop message is shown and the export ends before the folder
            // dialog appears.
            bool bExportSelectEnable = this.IsSearchExportSelect();
            if (bExportSelectEnable == false)
            {
                MessageBox.Show(this, Program.LanguageSettingData.Msg_RecordingSelection_SearchExportFileNoSelected, Program.LanguageSettingData.CommonText1_AppName, MessageBoxButton.OK, MessageBoxImage.Stop);
                return;
            }
            ClsExportRequest exportRequest = new ClsExportRequest();
            System.Windows.Forms.FolderBrowserDialog fbd;
            // The folder picker comes from Windows Forms. Closing it with anything but OK abandons
            // the export with no request sent.
            fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.MyComputer);
            System.Windows.Forms.DialogResult dialogResult = fbd.ShowDialog();
            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                exportRequest.OutputFolder = fbd.SelectedPath;
            }
            else
            {
                return;
            }
            Monitor.Enter(mSearchSelects);
            try
            {
                for (int index = 0; index < this.mSearchSelects.Count; index++)
                {
                    // Only checked rows are exported, in grid order. Both called parties are sent.
                    if (this.mSearchSelects[index].Export)
                    {
                        ClsExportRequestData evExportRequestData = new ClsExportRequestData();
                        evExportRequestData.StartDate = this.mSearchSelects[index].Starttime;
                        evExportRequestData.Duration = this.mSearchSelects[index].Duration;
                        evExportRequestData.Application = this.mSearchSelects[index].Application;
                        evExportRequestData.Callingno = this.mSearchSelects[index].Callingno;
                        evExportRequestData.Callingname = this.mSearchSelects[index].Callingname;
                        evExportRequestData.Calledno = this.mSearchSelects[index].Called1no;
                        evExportRequestData.Calledname = this.mSearchSelects[index].Called1name;
                        // The Called1 fields map onto Calledno and Calledname, while the Called2
                        // fields keep their own names in the request.
                        evExportRequestData.Called2no = this.mSearchSelects[index].Called2no;
                        evExportRequestData.Called2name = this.mSearchSelects[index].Called2name;
                        evExportRequestData.Pagingno = this.mSearchSelects[index].Pagingno;
                        evExportRequestData.Filename = this.mSearchSelects[index].Filename;
                        exportRequest.ExportRequestList.Add(evExportRequestData);
                    }
                }
            }
            finally
            {
                Monitor.Exit(mSearchSelects);
            }
            // The request goes out after the lock is released. Start, progress and overwrite
            // questions then come back through the export notifications.
            ClsProcessParameterExportStartReq evExportStartReq = new ClsProcessParameterExportStartReq(exportRequest);
            Program.MainProcess.SendEvent(this, evExportStartReq);
        }
        #endregion

        #region イベントリスナー（汎用）

        #region Keyイベント
        private void text_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves focus to the search button without clicking it. The focus change raises
            // LostFocus on the edited box, which runs the same update as its TextChanged or
            // SelectionChanged handler, so the typed value is committed.
            if (e.Key == Key.Return)
            {
                btnSearch.Focus();
            }
        }
        #endregion

        #endregion
        #region メソッド

        /// <summary>
        /// 初期化
        /// </summary>
        private bool Init()
        {
            try
            {
                // The window icon is loaded from a pack resource. If that fails a second icon
                // resource is tried, and if both fail the window has no icon.
                Uri iconUri = new Uri("pack://application:,,,/Resources/meldaria.ico", UriKind.RelativeOrAbsolute);
                this.Icon = BitmapFrame.Create(iconUri);
            }
            catch (Exception)
            {
                try
                {
                    Uri iconUri = new Uri("pack://application:,,,/Resources/meldaria_No256.ico", UriKind.RelativeOrAbsolute);
                    this.Icon = BitmapFrame.Create(iconUri);
                }
                catch (Exception)
                {
                    this.Icon = null;
                }
            }
            // Language texts, including the static status strings used by the rows, are applied
            // before the main process is opened and started.
            this.InitLanguage();
            // open is given this window, and start is called only after it.
            Program.MainProcess.open(this);
            Program.MainProcess.start();
            // Storage and menu are drawn once here from whatever RecState holds before the loads;
            // later status notifications redraw them.
            UpdateStorageSpaceValue();
            UpdateMenu();

            // The option load, which measures free space, is requested before the system load,
            // which starts the exchanges only when free space is known. The grid rows and
            // statuses are filled in through StatusUpdateEvent.
            ClsProcessParameterSystemUpdateReq evSet = new ClsProcessParameterSystemUpdateReq(ClsProcessParameterSystemUpdateReq.EventKindEnum.eLoadOption, null);
            Program.MainProcess.SendEvent(this, evSet);
            ClsProcessParameterSystemUpdateReq evStart = new ClsProcessParameterSystemUpdateReq(ClsProcessParameterSystemUpdateReq.EventKindEnum.eLoadSystem, null);
            Program.MainProcess.SendEvent(this, evStart);
            return true;
        }

        /// <summary>
        /// 言語情報を反映する
        /// </summary>
        /// <returns></returns>
        private bool InitLanguage()
        {
            // Each text is replaced only when its language entry is non-empty, so a missing entry
            // keeps the text from the XAML or the default set in the constructor.
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection))
            {
                this.Title = Program.LanguageSettingData.Dialog_RecordingSelection;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Menu_File))
            {
                this.menuFile.Header = Program.LanguageSettingData.Menu_File;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Menu_FileSubSave))
            {
                this.menuSave.Header = Program.LanguageSettingData.Menu_FileSubSave;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Menu_FileSubLoad))
            {
                this.menuLoad.Header = Program.LanguageSettingData.Menu_FileSubLoad;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Menu_FileSubExit))
            {
                this.menuExit.Header = Program.LanguageSettingData.Menu_FileSubExit;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Menu_Tools))
            {
                this.menuTools.Header = Program.LanguageSettingData.Menu_Tools;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Menu_ToolsSubPause))
            {
                this.menuPause.Header = Program.LanguageSettingData.Menu_ToolsSubPause;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Menu_ToolsSubRestart))
            {
                this.menuRestart.Header = Program.LanguageSettingData.Menu_ToolsSubRestart;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Menu_ToolsSubOptions))
            {
                this.menuOptions.Header = Program.LanguageSettingData.Menu_ToolsSubOptions;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Menu_Help))
            {
                this.menuHelp.Header = Program.LanguageSettingData.Menu_Help;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Menu_HelpSubAbout))
            {
                this.menuAbout.Header = Program.LanguageSettingData.Menu_HelpSubAbout;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_ID))
            {
                this.ID.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Col_ID;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_IPAddress))
            {
                this.IPAddress.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Col_IPAddress;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Name))
            {
                this.EqName.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Name;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_StationNo))
            {
                this.StationNo.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Col_StationNo;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Record))
            {
                this.Record.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Record;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Paging))
            {
                this.Paging.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Paging;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status))
            {
                this.Status.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Record_ON))
            {
                this.Resources["textToggleOn"] = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Record_ON;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Record_OFF))
            {
                this.Resources["textToggleOff"] = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Record_OFF;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_Recording))
            {
                EquipmentSelect.StatusRecordingString = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_Recording;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_FailingToRecord))
            {
                EquipmentSelect.StatusFailingToRecordString = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_FailingToRecord;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_Ready))
            {
                EquipmentSelect.StatusReadyString = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_Ready;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_Conflict))
            {
                EquipmentSelect.StatusConflictString = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_Conflict;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_OverRequest))
            {
                EquipmentSelect.StatusOverRequestString = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_OverRequest;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_Busy))
            {
                EquipmentSelect.StatusBusyString = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_Busy;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_StationUnconnected))
            {
                EquipmentSelect.StatusStationUnconnectedString = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_StationUnconnected;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_NotRecordable))
            {
                EquipmentSelect.StatusNotRecordableString = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_NotRecordable;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_ProtocolError))
            {
                EquipmentSelect.StatusProtocolErrorString = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_ProtocolError;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_NotFound))
            {
                EquipmentSelect.StatusNotFoundString = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_NotFound;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_RequestTimeout))
            {
                EquipmentSelect.StatusRequestTimeoutString = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_RequestTimeout;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_Denied))
            {
                EquipmentSelect.StatusDeniedString = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_Denied;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_Pausing))
            {
                EquipmentSelect.StatusPausingString = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Status_Pausing;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.CommonText1_SystemName))
            {
                // The three summary labels get a colon appended to the language text, for example
                // "System" becomes "System:".
                this.lblSystemName.Text = string.Format("{0}:", Program.LanguageSettingData.CommonText1_SystemName);
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_NumberRecordedEquipments))
            {
                this.lblNumberRecordedEquipments.Text = string.Format("{0}:", Program.LanguageSettingData.Dialog_RecordingSelection_NumberRecordedEquipments);
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_StorageSpace))
            {
                this.lblStorageSpace.Text = string.Format("{0}:", Program.LanguageSettingData.Dialog_RecordingSelection_StorageSpace);
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Tab_RecordTab))
            {
                this.tabRecordTab.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Tab_RecordTab;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Tab_SearchTab))
            {
                this.tabSearchTab.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Tab_SearchTab;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Searchconditions))
            {
                this.expSearch.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Searchconditions;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Starttimerange))
            {
                this.grpStarttimerange.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Starttimerange;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_From))
            {
                this.lblFrom.Text = Program.LanguageSettingData.Dialog_RecordingSelection_From;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_To))
            {
                this.lblTo.Text = Program.LanguageSettingData.Dialog_RecordingSelection_To;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_FromTo))
            {
                this.lblFromTo.Text = Program.LanguageSettingData.Dialog_RecordingSelection_FromTo;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Year))
            {
                // One unit label text is used for both the From row and the To row.
                this.lblFromYear.Text = Program.LanguageSettingData.Dialog_RecordingSelection_Year;
                this.lblToYear.Text = Program.LanguageSettingData.Dialog_RecordingSelection_Year;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Month))
            {
                this.lblFromMonth.Text = Program.LanguageSettingData.Dialog_RecordingSelection_Month;
                this.lblToMonth.Text = Program.LanguageSettingData.Dialog_RecordingSelection_Month;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Day))
            {
                this.lblFromDay.Text = Program.LanguageSettingData.Dialog_RecordingSelection_Day;
                this.lblToDay.Text = Program.LanguageSettingData.Dialog_RecordingSelection_Day;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Hour))
            {
                this.lblFromHour.Text = Program.LanguageSettingData.Dialog_RecordingSelection_Hour;
                this.lblToHour.Text = Program.LanguageSettingData.Dialog_RecordingSelection_Hour;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Minute))
            {
                this.lblFromMinute.Text = Program.LanguageSettingData.Dialog_RecordingSelection_Minute;
                this.lblToMinute.Text = Program.LanguageSettingData.Dialog_RecordingSelection_Minute;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_NoName))
            {
                this.grpNoName.Header = Program.LanguageSettingData.Dialog_RecordingSelection_NoName;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Stationno))
            {
                this.lblStationno.Text = Program.LanguageSettingData.Dialog_RecordingSelection_Stationno;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Stationname))
            {
                this.lblStationname.Text = Program.LanguageSettingData.Dialog_RecordingSelection_Stationname;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Pagingno))
            {
                this.lblPagingno.Text = Program.LanguageSettingData.Dialog_RecordingSelection_Pagingno;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_AND))
            {
                this.rbAND.Content = Program.LanguageSettingData.Dialog_RecordingSelection_AND;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_OR))
            {
                this.rbOR.Content = Program.LanguageSettingData.Dialog_RecordingSelection_OR;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Application))
            {
                this.grpApplication.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Application;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Conversation))
            {
                this.ckbConversation.Content = Program.LanguageSettingData.Dialog_RecordingSelection_Conversation;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Scanmonitor))
            {
                this.ckbScanmonitor.Content = Program.LanguageSettingData.Dialog_RecordingSelection_Scanmonitor;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Paging))
            {
                this.ckbPaging.Content = Program.LanguageSettingData.Dialog_RecordingSelection_Paging;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Search))
            {
                // This sets the idle search caption;
                // FormMain_SearchingStateUpdateEventNotifyHandler later switches between it and
                // the stop caption.
                this.btnSearch.Content = Program.LanguageSettingData.Dialog_RecordingSelection_Search;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Results))
            {
                this.lblResults.Text = Program.LanguageSettingData.Dialog_RecordingSelection_Results;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Checkall))
            {
                this.btnCheckall.Content = Program.LanguageSettingData.Dialog_RecordingSelection_Checkall;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Uncheckall))
            {
                this.btnUncheckall.Content = Program.LanguageSettingData.Dialog_RecordingSelection_Uncheckall;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Exportfiles))
            {
                this.btnExportfiles.Content = Program.LanguageSettingData.Dialog_RecordingSelection_Exportfiles;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_Starttime))
            {
                this.Starttime.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_Starttime;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_Duration))
            {
                this.Duration.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_Duration;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_Application))
            {
                this.Application.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_Application;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_Callingno))
            {
                this.Callingno.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_Callingno;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_Callingname))
            {
                this.Callingname.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_Callingname;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_Calledno))
            {
                this.Calledno.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_Calledno;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_Calledname))
            {
                this.Calledname.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_Calledname;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_Pagingno))
            {
                this.Pagingno.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_Pagingno;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_File))
            {
                this.File.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_File;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_Export))
            {
                this.Export.Header = Program.LanguageSettingData.Dialog_RecordingSelection_Col_Search_Export;
            }
            return true;
        }

        /// <summary>
        /// 終了時チェック処理
        /// </summary>
        /// <returns>チェック結果</returns>
        private bool CheckExit()
        {
            // Returns true when the window may close. Unsaved changes are found by comparing the
            // current system and option settings with their Org copies, and only settings that
            // loaded successfully are compared.
            bool bSystemSave = false;
            bool bOptionSave = false;
            // Once closing has been approved, later calls skip every prompt.
            if (mExitStatus == true)
            {
                return true;
            }
            if ((Program.SystemSettingData.LoadSuccess == true) &&
                (Program.SystemSettingData.CompareTo(Program.SystemSettingDataOrg) != 0))
            {
                bSystemSave = true;
            }
            if ((Program.OptionSettingData.LoadSuccess == true) &&
                (Program.OptionSettingData.CompareTo(Program.OptionSettingDataOrg) != 0))
            {
                bOptionSave = true;
            }
            // With unsaved changes the user picks Yes (save, then exit), No (exit without saving)
            // or Cancel (stay). Without changes only a plain Yes/No exit confirmation is shown.
            if ((bSystemSave == true) ||
                (bOptionSave == true))
            {
                MessageBoxResult resultMsgBox = MessageBox.Show(
                    this,
                    Program.LanguageSettingData.Msg_RecordingSelection_ExitWithFileSave,
                    Program.LanguageSettingData.CommonText1_AppName,
                    MessageBoxButton.YesNoCancel,
                    MessageBoxImage.Warning
                    );
                if (resultMsgBox == MessageBoxResult.Yes)
                {
                    bool saveResult;
                    // A save is attempted only for the settings that changed. A failed save shows
                    // an error with the system name from CommonSettingData.lastState, but the exit
                    // still goes ahead.
                    if (bSystemSave == true)
                    {
                        saveResult = Program.SaveSystemFile();
                        if (saveResult == false)
                        {
                            MessageBox.Show(
                                this,
                                string.Format(Program.LanguageSettingData.Msg_SystemSelection_SaveErrorSystemSetting, Program.CommonSettingData.lastState.system.name),
                                Program.LanguageSettingData.CommonText1_AppName,
                                MessageBoxButton.OK,
                                MessageBoxImage.Stop
                                );
                        }
                    }
                    if (bOptionSave == true)
                    {
                        saveResult = Program.SaveOptionFile();
                        if (saveResult == false)
                        {
                            MessageBox.Show(
                                this,
                                Program.LanguageSettingData.Msg_SystemSelection_SaveErrorOptionSetting,
                                Program.LanguageSettingData.CommonText1_AppName,
                                MessageBoxButton.OK,
                                MessageBoxImage.Stop
                                );
                        }
                    }
                }
                else if (resultMsgBox == MessageBoxResult.No)
                {
                }
                else
                {
                    // Cancel, which is also the result of closing the message box, returns false
                    // and leaves mExitStatus unset, so the next close attempt asks again.
                    return false;
                }
            }
            else
            {
                MessageBoxResult resultMsgBox = MessageBox.Show(
                    this,
                    Program.LanguageSettingData.Msg_RecordingSelection_Exit,
                    Program.LanguageSettingData.CommonText1_AppName,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Warning
                    );
                if (resultMsgBox != MessageBoxResult.Yes)
                {
                    return false;
                }
            }
            mExitStatus = true;
            return true;
        }
        /// <summary>
        /// Rebuilds every grid row from Program.SystemSettingData, one row per station in
        /// equipment-then-station order. FormMain_StatusUpdateEventNotifyHandler relies on this
        /// order when it walks the same lists with a flat row index.
        /// </summary>
        private bool UpdateSystemSetting()
        {
            Monitor.Enter(mEquipmentSelects);
            try
            {
                mEquipmentSelects.Clear();
                for (int indexEquipment = 0; indexEquipment < Program.SystemSettingData.system.equipmentList.Count; indexEquipment++)
                {
                    for (int indexStation = 0; indexStation < Program.SystemSettingData.system.equipmentList[indexEquipment].stationList.Count; indexStation++)
                    {
                        // The ID column joins the equipment and station IDs with a colon, for
                        // example equipment 2 and station 15 give "2:15". The IP address comes
                        // from the equipment and the other columns from the station.
                        mEquipmentSelects.Add(
                            new EquipmentSelect(
                                string.Format("{0}:{1}", Program.SystemSettingData.system.equipmentList[indexEquipment].id, Program.SystemSettingData.system.equipmentList[indexEquipment].stationList[indexStation].id),
                                Program.SystemSettingData.system.equipmentList[indexEquipment].network.ipAddress,
                                Program.SystemSettingData.system.equipmentList[indexEquipment].stationList[indexStation].name,
                                Program.SystemSettingData.system.equipmentList[indexEquipment].stationList[indexStation].number,
                                Program.SystemSettingData.system.equipmentList[indexEquipment].stationList[indexStation].doRecording,
                                Program.SystemSettingData.system.equipmentList[indexEquipment].stationList[indexStation].enableRecordingPaging,
                                Program.SystemSettingData.system.equipmentList[indexEquipment].stationList[indexStation].status
                                )
                            );
                    }
                }
            }
            finally
            {
                Monitor.Exit(mEquipmentSelects);
            }
            // System name and recorded count are updated after the row lock is released.
            this.lblSystemNameValue.Text = Program.SystemSettingData.system.name;
            this.UpdateNumberRecordedEquipmentsValue();

            return true;
        }

        private bool UpdateNumberRecordedEquipmentsValue()
        {
            // Right-aligns the count in three characters, so 7 becomes "  7" and 12 becomes " 12";
            // PadLeft never shortens a longer text.
            this.lblNumberRecordedEquipmentsValue.Text = string.Format("{0}", this.GetRecordedEquipmentsCount()).PadLeft(3);
            return true;
        }
        /// <summary>
        /// Counts the rows whose Record flag is set, under the row lock; an empty grid gives 0.
        /// </summary>
        private int GetRecordedEquipmentsCount()
        {
            int count = 0;
            Monitor.Enter(mEquipmentSelects);
            try
            {
                for (int index = 0; index < mEquipmentSelects.Count; index++)
                {
                    if (mEquipmentSelects[index].Record)
                    {
                        count++;
                    }
                }
            }
            finally
            {
                Monitor.Exit(mEquipmentSelects);
            }
            return count;
        }

        /// <summary>
        /// Shows free and total storage in GiB with one decimal and fills the bar with the used
        /// percentage. A value of -1 for either size, or any exception, shows the error text and an
        /// empty bar.
        /// </summary>
        private bool UpdateStorageSpaceValue()
        {
            bool result = false;
            Int64 freesize;
            Int64 totalsize;
            double percentFree;
            try
            {
                Monitor.Enter(Program.RecState);
                try
                {
                    freesize = Program.RecState.TotalFreeSpace;
                    totalsize = Program.RecState.TotalSize;
                }
                finally
                {
                    Monitor.Exit(Program.RecState);
                }
                if ((freesize != -1) &&
                    (totalsize != -1))
                {
                    // Sizes are truncated, not rounded, to one decimal: 1,342,177,280 bytes is
                    // 1.25 GiB, times 10 gives 12.5, floored to 12, so "1.2" is shown.
                    this.lblStorageSpaceValue.Text = string.Format(Program.LanguageSettingData.Dialog_RecordingSelection_StorageSpaceValue, string.Format("{0:f1}", Math.Floor(freesize / (1024.0 * 1024.0 * 1024.0) * 10.0) / 10.0), string.Format("{0:f1}", Math.Floor(totalsize / (1024.0 * 1024.0 * 1024.0) * 10.0) / 10.0));
                    // The bar shows used space: with 25 GiB free out of 100 GiB, percentFree is 25
                    // and the bar value is 75.
                    percentFree = (((double)freesize / (double)totalsize) * 100.0);
                    this.prgStorageSpace.Value = 100 - percentFree;
                    // The bar is green while free space, in bytes, is at least
                    // ClsDefine.STORAGE_SPACE_NEED_FREESIZE and red below it.
                    if (freesize >= ClsDefine.STORAGE_SPACE_NEED_FREESIZE)
                    {
                        this.prgStorageSpace.Foreground = (LinearGradientBrush)this.Resources["GreenLinearGradientBrush"];
                    }
                    else
                    {
                        this.prgStorageSpace.Foreground = (LinearGradientBrush)this.Resources["RedLinearGradientBrush"];
                    }
                }
                else
                {
                    this.lblStorageSpaceValue.Text = Program.LanguageSettingData.Dialog_RecordingSelection_StorageSpaceValueError;
                    this.prgStorageSpace.Value = 0;
                }
            }
            catch (Exception)
            {
                this.lblStorageSpaceValue.Text = Program.LanguageSettingData.Dialog_RecordingSelection_StorageSpaceValueError;
                this.prgStorageSpace.Value = 0;
            }
            return result;
        }
        private bool UpdateMenu()
        {
            bool pause = false;
            Monitor.Enter(Program.RecState);
            try
            {
                pause = Program.RecState.Pause;
            }
            finally
            {
                Monitor.Exit(Program.RecState);
            }
            // Save is available only after the system setting has loaded successfully.
            if (Program.SystemSettingData.LoadSuccess)
            {
                this.menuSave.IsEnabled = true;
            }
            else
            {
                this.menuSave.IsEnabled = false;
            }
            // Pause and Restart are always opposite: while paused only Restart is enabled, and
            // while running only Pause.
            if (pause)
            {
                this.menuPause.IsEnabled = false;
            }
            else
            {
                this.menuPause.IsEnabled = true;
            }
            if (!pause)
            {
                this.menuRestart.IsEnabled = false;
            }
            else
            {
                this.menuRestart.IsEnabled = true;
            }
            return true;
        }

        /// <summary>
        /// Validates a From or To year text box. Non-numeric text is replaced by the last accepted
        /// text with the caret at its end. Numeric text is stored, and a value above 0 becomes the
        /// year, while a value that is not above 0 or does not fit an int clears the box. Every
        /// path that accepts the text ends by re-running UpdateSearchStartTimeRange.
        /// </summary>
        private bool UpdateYearText(object sender)
        {
            int intValue;
            string strValue;
            strValue = ((TextBox)sender).Text;
            if (!ClsDefine.IsNumeric(strValue))
            {
                if (sender == this.txtFromYear)
                {
                    // Setting Text raises TextChanged again, which runs this method once more on
                    // the restored text.
                    this.txtFromYear.Text = this.mSearchFromYear;
                    this.txtFromYear.SelectionStart = this.mSearchFromYear.Length;
                }
                else if (sender == this.txtToYear)
                {
                    this.txtToYear.Text = this.mSearchToYear;
                    this.txtToYear.SelectionStart = this.mSearchToYear.Length;
                }
                return false;
            }
            else
            {
                if (sender == this.txtFromYear)
                {
                    this.mSearchFromYear = this.txtFromYear.Text;
                    // Text that passes ClsDefine.IsNumeric but parses to 0 or below, or overflows
                    // int, clears the box and the whole From chain; a text such as "2024" is kept
                    // as the year.
                    if (int.TryParse(this.mSearchFromYear, out intValue) && (intValue > 0))
                    {
                        // A different year invalidates month, day, hour and minute, so
                        // UpdateSearchStartTimeRange resets those combo boxes; entering the same
                        // year again keeps them.
                        if (this.mSearchFromYearValue != intValue)
                        {
                            this.mSearchFromMonthValue = INVALID_VALUE_DATE;
                            this.mSearchFromDayValue = INVALID_VALUE_DATE;
                            this.mSearchFromHourValue = INVALID_VALUE_TIME;
                            this.mSearchFromMinuteValue = INVALID_VALUE_TIME;
                        }
                        this.mSearchFromYearValue = intValue;
                    }
                    else
                    {
                        this.mSearchFromYearValue = INVALID_VALUE_DATE;
                        this.mSearchFromMonthValue = INVALID_VALUE_DATE;
                        this.mSearchFromDayValue = INVALID_VALUE_DATE;
                        this.mSearchFromHourValue = INVALID_VALUE_TIME;
                        this.mSearchFromMinuteValue = INVALID_VALUE_TIME;
                        this.mSearchFromYear = string.Empty;
                        this.txtFromYear.Text = string.Empty;
                    }
                }
                else if (sender == this.txtToYear)
                {
                    // The To box follows the same rules on the To fields.
                    this.mSearchToYear = this.txtToYear.Text;
                    if (int.TryParse(this.mSearchToYear, out intValue) && (intValue > 0))
                    {
                        if (this.mSearchToYearValue != intValue)
                        {
                            this.mSearchToMonthValue = INVALID_VALUE_DATE;
                            this.mSearchToDayValue = INVALID_VALUE_DATE;
                            this.mSearchToHourValue = INVALID_VALUE_TIME;
                            this.mSearchToMinuteValue = INVALID_VALUE_TIME;
                        }
                        this.mSearchToYearValue = intValue;
                    }
                    else
                    {
                        this.mSearchToYearValue = INVALID_VALUE_DATE;
                        this.mSearchToMonthValue = INVALID_VALUE_DATE;
                        this.mSearchToDayValue = INVALID_VALUE_DATE;
                        this.mSearchToHourValue = INVALID_VALUE_TIME;
                        this.mSearchToMinuteValue = INVALID_VALUE_TIME;
                        this.mSearchToYear = string.Empty;
                        this.txtToYear.Text = string.Empty;
                    }
                }
            }
            this.UpdateSearchStartTimeRange();
            return true;
        }

        /// <summary>
        /// Handles the From or To month combo box. A negative SelectedIndex (no selection) is
        /// ignored. The items are ComboBoxItem objects, so the text is read from their Content.
        /// </summary>
        private bool UpdateMonthText(object sender)
        {
            int intValue;
            string strValue;
            if (((ComboBox)sender).SelectedIndex < 0)
            {
                return false;
            }
            strValue = ((ComboBoxItem)((ComboBox)sender).Items[((ComboBox)sender).SelectedIndex]).Content.ToString();
            // A non-numeric item puts back the stored month text and value. The levels below are
            // then re-evaluated but not reset.
            if (!ClsDefine.IsNumeric(strValue))
            {
                if (sender == this.cmbFromMonth)
                {
                    this.cmbFromMonth.Text = this.mSearchFromMonth;
                    if (int.TryParse(this.mSearchFromMonth, out intValue))
                    {
                        this.mSearchFromMonthValue = intValue;
                    }
                    else
                    {
                        this.mSearchFromMonthValue = INVALID_VALUE_DATE;
                    }
                }
                else if (sender == this.cmbToMonth)
                {
                    this.cmbToMonth.Text = this.mSearchToMonth;
                    if (int.TryParse(this.mSearchToMonth, out intValue))
                    {
                        this.mSearchToMonthValue = intValue;
                    }
                    else
                    {
                        this.mSearchToMonthValue = INVALID_VALUE_DATE;
                    }
                }
                this.UpdateSearchStartTimeRange();
                return false;
            }
            if (sender == this.cmbFromMonth)
            {
                this.mSearchFromMonth = strValue;
                if (int.TryParse(this.mSearchFromMonth, out intValue))
                {
                    // A changed month invalidates day, hour and minute, which makes
                    // UpdateSearchStartTimeRange rebuild the day list for the new month length;
                    // picking the same month keeps the day.
                    if (this.mSearchFromMonthValue != intValue)
                    {
                        this.mSearchFromDayValue = INVALID_VALUE_DATE;
                        this.mSearchFromHourValue = INVALID_VALUE_TIME;
                        this.mSearchFromMinuteValue = INVALID_VALUE_TIME;
                    }
                    this.mSearchFromMonthValue = intValue;
                }
                else
                {
                    this.mSearchFromMonthValue = INVALID_VALUE_DATE;
                    this.mSearchFromDayValue = INVALID_VALUE_DATE;
                    this.mSearchFromHourValue = INVALID_VALUE_TIME;
                    this.mSearchFromMinuteValue = INVALID_VALUE_TIME;
                }
            }
            else if (sender == this.cmbToMonth)
            {
                this.mSearchToMonth = strValue;
                if (int.TryParse(this.mSearchToMonth, out intValue))
                {
                    if (this.mSearchToMonthValue != intValue)
                    {
                        this.mSearchToDayValue = INVALID_VALUE_DATE;
                        this.mSearchToHourValue = INVALID_VALUE_TIME;
                        this.mSearchToMinuteValue = INVALID_VALUE_TIME;
                    }
                    this.mSearchToMonthValue = intValue;
                }
                else
                {
                    this.mSearchToMonthValue = INVALID_VALUE_DATE;
                    this.mSearchToDayValue = INVALID_VALUE_DATE;
                    this.mSearchToHourValue = INVALID_VALUE_TIME;
                    this.mSearchToMinuteValue = INVALID_VALUE_TIME;
                }
            }
            this.UpdateSearchStartTimeRange();
            return true;
        }

        private bool UpdateDayText(object sender)
        {
            int intValue;
            string strValue;
            if (((ComboBox)sender).SelectedIndex < 0)
            {
                return false;
            }
            // The day items are plain strings added by UpdateDayComboBox rather than ComboBoxItem
            // objects, so the item itself is converted to text. The first item is an empty string,
            // which takes the non-numeric branch.
            strValue = ((ComboBox)sender).Items[((ComboBox)sender).SelectedIndex].ToString();
            if (!ClsDefine.IsNumeric(strValue))
            {
                if (sender == this.cmbFromDay)
                {
                    this.cmbFromDay.Text = this.mSearchFromDay;
                    if (int.TryParse(this.mSearchFromDay, out intValue))
                    {
                        this.mSearchFromDayValue = intValue;
                    }
                    else
                    {
                        this.mSearchFromDayValue = INVALID_VALUE_DATE;
                    }
                }
                else if (sender == this.cmbToDay)
                {
                    this.cmbToDay.Text = this.mSearchToDay;
                    if (int.TryParse(this.mSearchToDay, out intValue))
                    {
                        this.mSearchToDayValue = intValue;
                    }
                    else
                    {
                        this.mSearchToDayValue = INVALID_VALUE_DATE;
                    }
                }
                this.UpdateSearchStartTimeRange();
                return false;
            }
            if (sender == this.cmbFromDay)
            {
                this.mSearchFromDay = strValue;
                if (int.TryParse(this.mSearchFromDay, out intValue))
                {
                    // A changed day invalidates only hour and minute.
                    if (this.mSearchFromDayValue != intValue)
                    {
                        this.mSearchFromHourValue = INVALID_VALUE_TIME;
                        this.mSearchFromMinuteValue = INVALID_VALUE_TIME;
                    }
                    this.mSearchFromDayValue = intValue;
                }
                else
                {
                    this.mSearchFromDayValue = INVALID_VALUE_DATE;
                    this.mSearchFromHourValue = INVALID_VALUE_TIME;
                    this.mSearchFromMinuteValue = INVALID_VALUE_TIME;
                }
            }
            else if (sender == this.cmbToDay)
            {
                this.mSearchToDay = strValue;
                if (int.TryParse(this.mSearchToDay, out intValue))
                {
                    if (this.mSearchToDayValue != intValue)
                    {
                        this.mSearchToHourValue = INVALID_VALUE_TIME;
                        this.mSearchToMinuteValue = INVALID_VALUE_TIME;
                    }
                    this.mSearchToDayValue = intValue;
                }
                else
                {
                    this.mSearchToDayValue = INVALID_VALUE_DATE;
                    this.mSearchToHourValue = INVALID_VALUE_TIME;
                    this.mSearchToMinuteValue = INVALID_VALUE_TIME;
                }
            }
            this.UpdateSearchStartTimeRange();
            return true;
        }

        /// <summary>
        /// Same pattern as the month handler, one level lower: a changed hour invalidates only the
        /// minute. Hour 0 is accepted as a real value, which is why hour and minute use -1 and -2
        /// as their sentinels.
        /// </summary>
        private bool UpdateHourText(object sender)
        {
            int intValue;
            string strValue;
            if (((ComboBox)sender).SelectedIndex < 0)
            {
                return false;
            }
            strValue = ((ComboBoxItem)((ComboBox)sender).Items[((ComboBox)sender).SelectedIndex]).Content.ToString();
            if (!ClsDefine.IsNumeric(strValue))
            {
                if (sender == this.cmbFromHour)
                {
                    this.cmbFromHour.Text = this.mSearchFromHour;
                    if (int.TryParse(this.mSearchFromHour, out intValue))
                    {
                        this.mSearchFromHourValue = intValue;
                    }
                    else
                    {
                        this.mSearchFromHourValue = INVALID_VALUE_TIME;
                    }
                }
                else if (sender == this.cmbToHour)
                {
                    this.cmbToHour.Text = this.mSearchToHour;
                    if (int.TryParse(this.mSearchToHour, out intValue))
                    {
                        this.mSearchToHourValue = intValue;
                    }
                    else
                    {
                        this.mSearchToHourValue = INVALID_VALUE_TIME;
                    }
                }
                this.UpdateSearchStartTimeRange();
                return false;
            }
            if (sender == this.cmbFromHour)
            {
                this.mSearchFromHour = strValue;
                if (int.TryParse(this.mSearchFromHour, out intValue))
                {
                    if (this.mSearchFromHourValue != intValue)
                    {
                        this.mSearchFromMinuteValue = INVALID_VALUE_TIME;
                    }
                    this.mSearchFromHourValue = intValue;
                }
                else
                {
                    this.mSearchFromHourValue = INVALID_VALUE_TIME;
                    this.mSearchFromMinuteValue = INVALID_VALUE_TIME;
                }
            }
            else if (sender == this.cmbToHour)
            {
                this.mSearchToHour = strValue;
                if (int.TryParse(this.mSearchToHour, out intValue))
                {
                    if (this.mSearchToHourValue != intValue)
                    {
                        this.mSearchToMinuteValue = INVALID_VALUE_TIME;
                    }
                    this.mSearchToHourValue = intValue;
                }
                else
                {
                    this.mSearchToHourValue = INVALID_VALUE_TIME;
                    this.mSearchToMinuteValue = INVALID_VALUE_TIME;
                }
            }
            this.UpdateSearchStartTimeRange();
            return true;
        }

        private bool UpdateMinuteText(object sender)
        {
            int intValue;
            string strValue;
            if (((ComboBox)sender).SelectedIndex < 0)
            {
                return false;
            }
            strValue = ((ComboBoxItem)((ComboBox)sender).Items[((ComboBox)sender).SelectedIndex]).Content.ToString();
            if (!ClsDefine.IsNumeric(strValue))
            {
                if (sender == this.cmbFromMinute)
                {
                    this.cmbFromMinute.Text = this.mSearchFromMinute;
                    if (int.TryParse(this.mSearchFromMinute, out intValue))
                    {
                        this.mSearchFromMinuteValue = intValue;
                    }
                    else
                    {
                        this.mSearchFromMinuteValue = INVALID_VALUE_TIME;
                    }
                }
                else if (sender == this.cmbToMinute)
                {
                    this.cmbToMinute.Text = this.mSearchToMinute;
                    if (int.TryParse(this.mSearchToMinute, out intValue))
                    {
                        this.mSearchToMinuteValue = intValue;
                    }
                    else
                    {
                        this.mSearchToMinuteValue = INVALID_VALUE_TIME;
                    }
                }
                this.UpdateSearchStartTimeRange();
                return false;
            }
            // Minute is the last level, so accepting a value here invalidates nothing else.
            if (sender == this.cmbFromMinute)
            {
                this.mSearchFromMinute = strValue;
                if (int.TryParse(this.mSearchFromMinute, out intValue))
                {
                    this.mSearchFromMinuteValue = intValue;
                }
                else
                {
                    this.mSearchFromMinuteValue = INVALID_VALUE_TIME;
                }
            }
            else if (sender == this.cmbToMinute)
            {
                this.mSearchToMinute = strValue;
                if (int.TryParse(this.mSearchToMinute, out intValue))
                {
                    this.mSearchToMinuteValue = intValue;
                }
                else
                {
                    this.mSearchToMinuteValue = INVALID_VALUE_TIME;
                }
            }
            this.UpdateSearchStartTimeRange();
            return true;
        }

        private bool UpdateStationnoText(object sender)
        {
            string strValue;
            strValue = ((TextBox)sender).Text;
            // Text that fails ClsDefine.IsStationNo is replaced by the last accepted text with the
            // caret at the end, and that restore raises TextChanged again.
            if (!ClsDefine.IsStationNo(strValue))
            {
                ((TextBox)sender).Text = this.mSearchStationno;
                ((TextBox)sender).SelectionStart = this.mSearchStationno.Length;
                return false;
            }
            this.mSearchStationno = ((TextBox)sender).Text;
            return true;
        }

        private bool UpdateStationnameText(object sender)
        {
            // The station name and paging number boxes are stored without any validation.
            this.mSearchStationname = ((TextBox)sender).Text;
            return true;
        }

        private bool UpdatePagingnoText(object sender)
        {
            this.mSearchPagingno = ((TextBox)sender).Text;
            return true;
        }

        /// <summary>
        /// 検索開始日時入力範囲の更新
        /// </summary>
        /// <returns></returns>
        private bool UpdateSearchStartTimeRange()
        {
            //Year
            if (this.mSearchFromYearValue > 0)
            {
                // Enables each start-time combo box only when the level above holds a real value,
                // walking year, month, day, hour and minute for From and then for To. A level that
                // has just become usable moves from the unusable sentinel to the blank one and is
                // set to its first entry. A level whose parent is not usable is disabled,
                // invalidated and reset, and that cascades down through the checks that follow.
                this.cmbFromMonth.IsEnabled = true;
                if (this.mSearchFromMonthValue == INVALID_VALUE_DATE)
                {
                    this.mSearchFromMonthValue = INVALID_VALUE_DATE_NONE;
                    // Setting SelectedIndex raises SelectionChanged when the selection actually
                    // changes, which runs UpdateMonthText and so re-enters this method.
                    this.cmbFromMonth.SelectedIndex = 0;
                }
            }
            else
            {
                this.mSearchFromMonthValue = INVALID_VALUE_DATE;
                this.cmbFromMonth.IsEnabled = false;
                this.cmbFromMonth.SelectedIndex = 0;
            }
            //Month
            if (this.mSearchFromMonthValue > 0)
            {
                // The day choices depend on year and month, so the list is rebuilt only when the
                // day has just become usable; a month change gets here because UpdateMonthText
                // invalidated the day.
                this.cmbFromDay.IsEnabled = true;
                if (this.mSearchFromDayValue == INVALID_VALUE_DATE)
                {
                    this.mSearchFromDayValue = INVALID_VALUE_DATE_NONE;
                    this.UpdateDayComboBox(this.cmbFromDay, this.mSearchFromYearValue, this.mSearchFromMonthValue);
                }
            }
            else
            {
                this.mSearchFromDayValue = INVALID_VALUE_DATE;
                this.cmbFromDay.IsEnabled = false;
                // Clearing removes every day item, so the disabled day box shows nothing.
                this.cmbFromDay.Items.Clear();
            }
            //Day
            if (this.mSearchFromDayValue > 0)
            {
                this.cmbFromHour.IsEnabled = true;
                if (this.mSearchFromHourValue == INVALID_VALUE_TIME)
                {
                    this.mSearchFromHourValue = INVALID_VALUE_TIME_NONE;
                    this.cmbFromHour.SelectedIndex = 0;
                }
            }
            else
            {
                this.mSearchFromHourValue = INVALID_VALUE_TIME;
                this.cmbFromHour.IsEnabled = false;
                this.cmbFromHour.SelectedIndex = 0;
            }
            // Hour 0 counts as chosen, so the test is against -1 rather than 0. Hour 0 enables the
            // minute box, while blank (-1) or unusable (-2) disables it.
            if (this.mSearchFromHourValue > INVALID_VALUE_TIME_NONE)
            {
                this.cmbFromMinute.IsEnabled = true;
                if (this.mSearchFromMinuteValue == INVALID_VALUE_TIME)
                {
                    this.mSearchFromMinuteValue = INVALID_VALUE_TIME_NONE;
                    this.cmbFromMinute.SelectedIndex = 0;
                }
            }
            else
            {
                this.mSearchFromMinuteValue = INVALID_VALUE_TIME;
                this.cmbFromMinute.IsEnabled = false;
                this.cmbFromMinute.SelectedIndex = 0;
            }
            //To
            //Year
            if (this.mSearchToYearValue > 0)
            {
                // The To fields repeat the same cascade, independently of the From fields.
                this.cmbToMonth.IsEnabled = true;
                if (this.mSearchToMonthValue == INVALID_VALUE_DATE)
                {
                    this.mSearchToMonthValue = INVALID_VALUE_DATE_NONE;
                    this.cmbToMonth.SelectedIndex = 0;
                }
            }
            else
            {
                this.mSearchToMonthValue = INVALID_VALUE_DATE;
                this.cmbToMonth.IsEnabled = false;
                this.cmbToMonth.SelectedIndex = 0;
            }
            //Month
            if (this.mSearchToMonthValue > 0)
            {
                this.cmbToDay.IsEnabled = true;
                if (this.mSearchToDayValue == INVALID_VALUE_DATE)
                {
                    this.mSearchToDayValue = INVALID_VALUE_DATE_NONE;
                    this.UpdateDayComboBox(this.cmbToDay, this.mSearchToYearValue, this.mSearchToMonthValue);
                }
            }
            else
            {
                this.mSearchToDayValue = INVALID_VALUE_DATE;
                this.cmbToDay.IsEnabled = false;
                this.cmbToDay.Items.Clear();
            }
            //Day
            if (this.mSearchToDayValue > 0)
            {
                this.cmbToHour.IsEnabled = true;
                if (this.mSearchToHourValue == INVALID_VALUE_TIME)
                {
                    this.mSearchToHourValue = INVALID_VALUE_TIME_NONE;
                    this.cmbToHour.SelectedIndex = 0;
                }
            }
            else
            {
                this.mSearchToHourValue = INVALID_VALUE_TIME;
                this.cmbToHour.IsEnabled = false;
                this.cmbToHour.SelectedIndex = 0;
            }
            if (this.mSearchToHourValue > INVALID_VALUE_TIME_NONE)
            {
                this.cmbToMinute.IsEnabled = true;
                if (this.mSearchToMinuteValue == INVALID_VALUE_TIME)
                {
                    this.mSearchToMinuteValue = INVALID_VALUE_TIME_NONE;
                    this.cmbToMinute.SelectedIndex = 0;
                }
            }
            else
            {
                this.mSearchToMinuteValue = INVALID_VALUE_TIME;
                this.cmbToMinute.IsEnabled = false;
                this.cmbToMinute.SelectedIndex = 0;
            }
            return true;
        }

        private bool UpdateDayComboBox(object sender, int year, int month)
        {
            int daysInMonth;
            ComboBox combo = (ComboBox)sender;
            combo.Items.Clear();
            // The blank first entry lets the user leave the day unset, and the day handler treats
            // it as non-numeric. Example: year 2024 and month 2 give the blank entry plus "1" to
            // "29", 30 items in all.
            combo.Items.Add(string.Empty);
            try
            {
                // DaysInMonth throws for a month outside 1 to 12 or a year outside 1 to 9999. The
                // exception is caught and only the blank entry remains.
                daysInMonth = DateTime.DaysInMonth(year, month);
                for (int index = 1; index <= daysInMonth; index++)
                {
                    combo.Items.Add(index.ToString());
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 検索開始要求
        /// </summary>
        /// <returns></returns>
        private bool SearchStartRequest()
        {
            // Builds a ClsSearchCondition from the start-time fields, the station and paging text
            // boxes, the AND/OR choice and the application check boxes, then clears the previous
            // results and sends a search start request. Returns false without sending anything
            // when the From bound is later than the To bound.
            ClsSearchCondition searchcondition = new ClsSearchCondition();
            int fromyear;
            int frommonth;
            int fromday;
            int fromhour;
            int fromminute;
            int fromsecond;
            int toyear;
            int tomonth;
            int today;
            int tohour;
            int tominute;
            int tosecond;
            DateTime convertDateTime;
            if (this.mSearchFromYearValue > 0)
            {
                fromyear = 1970;
                frommonth = 1;
                fromday = 1;
                fromhour = 0;
                fromminute = 0;
                fromsecond = 0;
                // Unset parts of the From bound fall back to the earliest moment: a From year of
                // 2021 with month 3 and nothing below gives 2021/3/1 0:0:0.
                fromyear = mSearchFromYearValue;
                if (this.mSearchFromMonthValue > 0)
                {
                    frommonth = mSearchFromMonthValue;
                }
                if (this.mSearchFromDayValue > 0)
                {
                    fromday = mSearchFromDayValue;
                }
                if (this.mSearchFromHourValue > INVALID_VALUE_TIME_NONE)
                {
                    fromhour = mSearchFromHourValue;
                }
                if (this.mSearchFromMinuteValue > INVALID_VALUE_TIME_NONE)
                {
                    fromminute = mSearchFromMinuteValue;
                }
                // If the built text does not parse, TryParse leaves convertDateTime at DateTime's
                // default value, and that value is used as the bound.
                DateTime.TryParse(string.Format("{0}/{1}/{2} {3}:{4}:{5}", fromyear, frommonth, fromday, fromhour, fromminute, fromsecond), out convertDateTime);
                searchcondition.FromEnable = true;
                searchcondition.FromDate = convertDateTime;
            }
            if (this.mSearchToYearValue > 0)
            {
                toyear = 2014;
                tomonth = 12;
                today = 31;
                tohour = 23;
                tominute = 59;
                tosecond = 59;
                // Unset parts of the To bound fall back to the latest moment. Year 2020 alone
                // gives 2020/12/31 23:59:59. Year 2020 with month 2 recomputes the day as
                // DaysInMonth(2020, 2) = 29, giving 2020/2/29 23:59:59.
                toyear = mSearchToYearValue;
                tomonth = 12;
                today = DateTime.DaysInMonth(toyear, tomonth);
                if (this.mSearchToMonthValue > 0)
                {
                    tomonth = mSearchToMonthValue;
                }
                if (this.mSearchToDayValue > 0)
                {
                    today = mSearchToDayValue;
                }
                else
                {
                    // The last day is computed again once the month is known, because the earlier
                    // value was for December.
                    today = DateTime.DaysInMonth(toyear, tomonth);
                }
                if (this.mSearchToHourValue > INVALID_VALUE_TIME_NONE)
                {
                    tohour = mSearchToHourValue;
                }
                if (this.mSearchToMinuteValue > INVALID_VALUE_TIME_NONE)
                {
                    tominute = mSearchToMinuteValue;
                }
                DateTime.TryParse(string.Format("{0}/{1}/{2} {3}:{4}:{5}", toyear, tomonth, today, tohour, tominute, tosecond), out convertDateTime);
                searchcondition.ToEnable = true;
                searchcondition.ToDate = convertDateTime;
            }
            // Checked only when both bounds are set, so an open-ended range is always accepted.
            // Previous results stay in place after this error, because clearing happens further
            // down.
            if ((searchcondition.FromEnable == true) &&
                (searchcondition.ToEnable == true) &&
                (searchcondition.FromDate > searchcondition.ToDate))
            {
                MessageBox.Show(
                    this,
                    Program.LanguageSettingData.Msg_RecordingSelection_SearchConditionDateError,
                    Program.LanguageSettingData.CommonText1_AppName,
                    MessageBoxButton.OK,
                    MessageBoxImage.Stop
                    );
                return false;
            }

            // Anything other than the AND button being checked, including a null IsChecked,
            // selects OR.
            if (this.rbAND.IsChecked == true)
            {
                searchcondition.Condition = ClsSearchCondition.Condition_AND;
            }
            else
            {
                searchcondition.Condition = ClsSearchCondition.Condition_OR;
            }

            string strValue;
            strValue = string.Empty;
            // Station numbers are split on single spaces and joined again with one space, dropping
            // empty pieces, so " 12   34 " becomes "12 34". Only the space character separates
            // pieces; tabs stay inside a piece.
            if (!string.IsNullOrEmpty(this.txtStationno.Text.Trim()))
            {
                string[] splitString = this.txtStationno.Text.Trim().Split(' ');
                for (int index = 0; index < splitString.Length; index++)
                { 
                    if (!string.IsNullOrEmpty(splitString[index]))
                    {
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            strValue += " ";
                        }
                        strValue += splitString[index];
                    }
                } 
            }
            if (!string.IsNullOrEmpty(strValue))
            {
                searchcondition.Stationno = strValue;
                searchcondition.StationnoEnable = true;
            }

            // The station name is mapped to half-width characters by ClsMapStringExWrapper, then
            // 'ｰ' is replaced with '-' and the text is upper-cased before it goes into the
            // condition.
            strValue = ClsMapStringExWrapper.MapString(this.txtStationname.Text.Trim(), ClsMapStringExWrapper.MapFlag.HalfWidth);
            if (!string.IsNullOrEmpty(strValue))
            {
                searchcondition.Stationname = strValue.Replace('ｰ', '-').ToUpper();
                searchcondition.StationnameEnable = true;
            }

            strValue = string.Empty;
            if (!string.IsNullOrEmpty(this.txtPagingno.Text.Trim()))
            {
                // Paging numbers are upper-cased and then get the same space normalization as
                // station numbers.
                string[] splitString = this.txtPagingno.Text.Trim().ToUpper().Split(' ');
                for (int index = 0; index < splitString.Length; index++)
                {
                    if (!string.IsNullOrEmpty(splitString[index]))
                    {
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            strValue += " ";
                        }
                        strValue += splitString[index];
                    }
                }
            }
            if (!string.IsNullOrEmpty(strValue))
            {
                searchcondition.Pagingno = strValue;
                searchcondition.PagingnoEnable = true;
            }

            // Only checked boxes are written; an unchecked box keeps whatever value
            // ClsSearchCondition starts with.
            if (this.ckbConversation.IsChecked == true)
            {
                searchcondition.Conversation = true;
            }
            if (this.ckbScanmonitor.IsChecked == true)
            {
                searchcondition.Scanmonitor = true;
            }
            if (this.ckbPaging.IsChecked == true)
            {
                searchcondition.Paging = true;
            }
            Monitor.Enter(mSearchSelects);
            try
            {
                // Old results are cleared and the count is reset to 0 before the request goes out,
                // so rows from the new search are appended to an empty list.
                mSearchSelects.Clear();
            }
            finally
            {
                Monitor.Exit(mSearchSelects);
            }
            this.lblResultsCount.Text = "0";

            ClsProcessParameterSearchStartReq evSearchStartReq = new ClsProcessParameterSearchStartReq(searchcondition);
            Program.MainProcess.SendEvent(this, evSearchStartReq);
            return true;
        }

        /// <summary>
        /// 検索停止要求
        /// </summary>
        /// <returns></returns>
        private bool SearchStopRequest()
        {
            // Carries no data; the button caption changes only when the main process reports the
            // searching state.
            ClsProcessParameterSearchStopReq evSearchStopReq = new ClsProcessParameterSearchStopReq();
            Program.MainProcess.SendEvent(this, evSearchStopReq);
            return true;
        }

        /// <summary>
        /// 検索結果の「エクスポート」選択済み確認
        /// </summary>
        /// <returns></returns>
        private bool IsSearchExportSelect()
        {
            // Returns true as soon as one result row has its export flag set, and false for an
            // empty list.
            bool bResult = false;
            Monitor.Enter(mSearchSelects);
            try
            {
                for (int index = 0; index < this.mSearchSelects.Count; index++)
                {
                    if (this.mSearchSelects[index].Export)
                    {
                        bResult = true;
                        break;
                    }
                }
            }
            finally
            {
                Monitor.Exit(mSearchSelects);
            }
            return bResult;
        }

        #region イベント

        /// <summary>
        /// ステータス更新イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="bLoad">システム設定ファイルロード可/不可</param>
        /// <returns>true：処理終了 false：処理エラー終了</returns>
        public bool StatusUpdateEvent(object sender, bool bLoad)
        {
            try
            {
                // Called by the main process, possibly from another thread. Without a subscriber
                // it returns false. On the UI thread the handler runs at once; otherwise it is
                // posted with BeginInvoke and this method returns true before the handler runs.
                // Exceptions are swallowed and still give true.
                if (this.StatusUpdateEventNotifyHandler == null)
                {
                    return false;
                }
                if (this.Dispatcher.CheckAccess())
                {
                    this.StatusUpdateEventNotifyHandler(sender, bLoad);
                }
                else
                {
                    object[] args = new object[2];
                    args[0] = sender;
                    args[1] = bLoad;
                    // The handler and its two arguments are packed for BeginInvoke, which calls
                    // the delegate with them later on the UI thread.
                    this.Dispatcher.BeginInvoke(new FormMainHandlerDelegate(this.StatusUpdateEventNotifyHandler), args);
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// メッセージ表示イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="message">表示メッセージ</param>
        /// <returns>true：処理終了 false：処理エラー終了</returns>
        public bool ShowMessageEvent(object sender, string message)
        {
            try
            {
                if (this.ShowMessageEventNotifyHandler == null)
                {
                    return false;
                }
                // When posted, the message box opens later on the UI thread and the caller is not
                // blocked while it is shown.
                if (this.Dispatcher.CheckAccess())
                {
                    this.ShowMessageEventNotifyHandler(sender, message);
                }
                else
                {
                    object[] args = new object[2];
                    args[0] = sender;
                    args[1] = message;
                    this.Dispatcher.BeginInvoke(new FormMainHandlerDelegate(this.ShowMessageEventNotifyHandler), args);
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// 検索実行状態の更新イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="bStart">検索開始/検索終了</param>
        /// <returns>true：処理終了 false：処理エラー終了</returns>
        public bool SearchingStateUpdateEvent(object sender, bool bStart)
        {
            try
            {
                if (this.SearchingStateUpdateEventNotifyHandler == null)
                {
                    return false;
                }
                // Same dispatch pattern as StatusUpdateEvent; the bool is boxed into the argument
                // array and unboxed again by the handler.
                if (this.Dispatcher.CheckAccess())
                {
                    this.SearchingStateUpdateEventNotifyHandler(sender, bStart);
                }
                else
                {
                    object[] args = new object[2];
                    args[0] = sender;
                    args[1] = bStart;
                    this.Dispatcher.BeginInvoke(new FormMainHandlerDelegate(this.SearchingStateUpdateEventNotifyHandler), args);
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// 検索結果表示イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="searchselectlist">検索結果リスト</param>
        /// <returns>true：処理終了 false：処理エラー終了</returns>
        public bool SearchResultEvent(object sender, List<SearchSelect> searchselectlist)
        {
            try
            {
                if (this.SearchResultEventNotifyHandler == null)
                {
                    return false;
                }
                if (this.Dispatcher.CheckAccess())
                {
                    // The list object itself is passed on, and the handler builds new SearchSelect
                    // rows from its items.
                    this.SearchResultEventNotifyHandler(sender, searchselectlist);
                }
                else
                {
                    object[] args = new object[2];
                    args[0] = sender;
                    args[1] = searchselectlist;
                    this.Dispatcher.BeginInvoke(new FormMainHandlerDelegate(this.SearchResultEventNotifyHandler), args);
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// エクスポート実行状態の更新イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="exportstatus">エクスポート開始/エクスポート終了</param>
        /// <returns>true：処理終了 false：処理エラー終了</returns>
        public bool ExportStateUpdateEvent(object sender, ClsExportStatus exportstatus)
        {
            try
            {
                if (this.ExportingStateUpdateEventNotifyHandler == null)
                {
                    return false;
                }
                // Called on the UI thread with a start status, this call does not return until the
                // progress dialog closes, because the handler shows it modally; a posted call
                // returns at once.
                if (this.Dispatcher.CheckAccess())
                {
                    this.ExportingStateUpdateEventNotifyHandler(sender, exportstatus);
                }
                else
                {
                    object[] args = new object[2];
                    args[0] = sender;
                    args[1] = exportstatus;
                    this.Dispatcher.BeginInvoke(new FormMainHandlerDelegate(this.ExportingStateUpdateEventNotifyHandler), args);
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// エクスポート進行表示イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="exportstatus">エクスポート進行</param>
        /// <returns>true：処理終了 false：処理エラー終了</returns>
        public bool ExportProgressEvent(object sender, ClsExportStatus exportstatus)
        {
            try
            {
                if (this.ExportProgressEventNotifyHandler == null)
                {
                    return false;
                }
                if (this.Dispatcher.CheckAccess())
                {
                    // In both branches the handler gets a new ClsExportStatus built from the
                    // argument rather than the caller's object.
                    this.ExportProgressEventNotifyHandler(sender, new ClsExportStatus(exportstatus));
                }
                else
                {
                    object[] args = new object[2];
                    args[0] = sender;
                    args[1] = new ClsExportStatus(exportstatus);
                    this.Dispatcher.BeginInvoke(new FormMainHandlerDelegate(this.ExportProgressEventNotifyHandler), args);
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// エクスポート上書き確認イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="message">表示メッセージ</param>
        /// <returns>true：処理終了 false：処理エラー終了</returns>
        public bool ExportConfirmWaitEvent(object sender, string message)
        {
            try
            {
                if (this.ExportConfirmWaitEventNotifyHandler == null)
                {
                    return false;
                }
                if (this.Dispatcher.CheckAccess())
                {
                    // The overwrite answer is not returned here; the handler sends it back to the
                    // main process as a separate request.
                    this.ExportConfirmWaitEventNotifyHandler(sender, message);
                }
                else
                {
                    object[] args = new object[2];
                    args[0] = sender;
                    args[1] = message;
                    this.Dispatcher.BeginInvoke(new FormMainHandlerDelegate(this.ExportConfirmWaitEventNotifyHandler), args);
                }
            }
            catch (Exception)
            {
            }
            return true;
        }
        #endregion
        #endregion
    }
}
