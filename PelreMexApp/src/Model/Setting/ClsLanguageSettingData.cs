/*
 * Loads the program's on-screen texts from a language file into one string property per text. A
 * private enum gives each text a fixed number. Load turns each number into a decimal key, reads
 * that key through ClsIniFileReader with an English text as the default argument, and stores the
 * result in the matching property. The class keeps no other state, so a caller creates an
 * instance, calls Load with a path and checks the returned flag before using the properties. Some
 * texts are format strings with {0} or {1}, or carry WPF access-key underscores, and a translation
 * has to keep both.
 */
using System;
using System.IO;
using System.Windows;
using Microsoft.Win32;

namespace PelreMex.App.Model.Setting
{
    /// <summary>
    /// Holds every on-screen text of the program as one string property each. A fresh instance has
    /// all properties null until Load runs. Load fills them from the "Texts" section of a language
    /// file, with a built-in English text passed for each entry.
    /// </summary>
    public class ClsLanguageSettingData
    {
        /// <summary>
        /// Every entry is read from this one section. A language file whose texts sit under any
        /// other section name only ever gets the built-in English texts.
        /// </summary>
        private static readonly string INI_APP_NAME = "Texts";

        #region Enum

        /// <summary>
        /// iniファイルに設定する名称定義
        /// </summary>
        private enum TextsNo : int
        {
            /// <summary>
            /// Key 1, written in the language file as the key "1". It is the only entry whose
            /// English default is the ClsDefine.APP_NAME constant rather than a literal written in
            /// Load.
            /// </summary>
            eCommonText1_AppName = 1,
            eCommonText1_SystemName = 2,
            /// <summary>
            /// The common texts use keys 1 to 3. Later blocks start well above them, so a new
            /// common text can take 4 without touching any other key.
            /// </summary>
            eCommonText1_Password = 3,

            /// <summary>
            /// Button texts use 51 to 57. The enum value is the only link between an entry and a
            /// language file. Renumbering a member makes Load ask for a key that existing files do
            /// not have, while the old key in those files is no longer read.
            /// </summary>
            eCommonCtrl_OK = 51,
            eCommonCtrl_Cancel = 52,
            eCommonCtrl_Yes = 53,
            eCommonCtrl_No = 54,
            eCommonCtrl_YesToAll = 55,
            eCommonCtrl_Delete = 56,
            /// <summary>
            /// Key 57. The default text is "Browse...", three dots included.
            /// </summary>
            eCommonCtrl_Browse = 57,

            /// <summary>
            /// Window titles use 101 to 105. Their last two digits line up with the blocks for each
            /// window's own texts further down: 101 with 10101, 102 with 10201, 103 with 10301 and
            /// 104 with 10401.
            /// </summary>
            eDialog_ProductKey = 101,
            eDialog_SystemSelection = 102,
            eDialog_RecordingSelection = 103,
            eDialog_RecordingOption = 104,
            eDialog_About = 105,

            /// <summary>
            /// The three top-level menus use 5001 to 5003. Each submenu has its own hundreds block:
            /// 5101 for File, 5201 for Tools and 5301 for Help. So key 5103 is the third File
            /// entry, Exit.
            /// </summary>
            eMenu_File = 5001,
            eMenu_Tools = 5002,
            eMenu_Help = 5003,
            eMenu_FileSubSave = 5101,
            eMenu_FileSubLoad = 5102,
            eMenu_FileSubExit = 5103,
            eMenu_ToolsSubPause = 5201,
            eMenu_ToolsSubRestart = 5202,
            eMenu_ToolsSubOptions = 5203,
            /// <summary>
            /// 5301 is the only Help entry. It shares its English word with the About title at 105
            /// but is a separate key.
            /// </summary>
            eMenu_HelpSubAbout = 5301,

            /// <summary>
            /// The product key window has one text of its own, 10101.
            /// </summary>
            eDialog_ProductKey_Message = 10101,

            /// <summary>
            /// The system selection window uses 10201 to 10203, the texts of its edit and import
            /// buttons.
            /// </summary>
            eDialog_SystemSelection_EditSystemList = 10201,
            eDialog_SystemSelection_ImportFromFile = 10202,
            eDialog_SystemSelection_ImportFromN8000 = 10203,

            /// <summary>
            /// The recording window uses the 10300 block. Columns, status words and storage texts
            /// run from 10301 to 10326, the tabs are at 10341 and 10342, and the search panel runs
            /// from 10351 to 10386. The unused numbers between these runs leave room to add entries
            /// inside a run.
            /// </summary>
            eDialog_RecordingSelection_Col_ID = 10301,
            eDialog_RecordingSelection_Col_IPAddress = 10302,
            eDialog_RecordingSelection_Col_Name = 10303,
            eDialog_RecordingSelection_Col_StationNo = 10304,
            eDialog_RecordingSelection_Col_Record = 10305,
            eDialog_RecordingSelection_Col_Paging = 10306,
            eDialog_RecordingSelection_Col_Status = 10307,
            /// <summary>
            /// ON and OFF get separate keys, 10308 and 10309, so each is translated as a whole
            /// word.
            /// </summary>
            eDialog_RecordingSelection_Col_Record_ON = 10308,
            eDialog_RecordingSelection_Col_Record_OFF = 10309,
            /// <summary>
            /// The status words take 10310 to 10322. They have one key each, even where the English
            /// texts look alike.
            /// </summary>
            eDialog_RecordingSelection_Col_Status_Recording = 10310,
            eDialog_RecordingSelection_Col_Status_FailingToRecord = 10311,
            eDialog_RecordingSelection_Col_Status_Ready = 10312,
            eDialog_RecordingSelection_Col_Status_Conflict = 10313,
            eDialog_RecordingSelection_Col_Status_OverRequest = 10314,
            eDialog_RecordingSelection_Col_Status_Busy = 10315,
            eDialog_RecordingSelection_Col_Status_StationUnconnected = 10316,
            eDialog_RecordingSelection_Col_Status_NotRecordable = 10317,
            eDialog_RecordingSelection_Col_Status_ProtocolError = 10318,
            eDialog_RecordingSelection_Col_Status_NotFound = 10319,
            eDialog_RecordingSelection_Col_Status_RequestTimeout = 10320,
            eDialog_RecordingSelection_Col_Status_Denied = 10321,
            eDialog_RecordingSelection_Col_Status_Pausing = 10322,
            /// <summary>
            /// 10323 to 10326 hold the storage texts. 10325 and 10326 are read as a matched pair of
            /// a format text and its dashed form.
            /// </summary>
            eDialog_RecordingSelection_NumberRecordedEquipments = 10323,
            eDialog_RecordingSelection_StorageSpace = 10324,
            eDialog_RecordingSelection_StorageSpaceValue = 10325,
            eDialog_RecordingSelection_StorageSpaceValueError = 10326,

            /// <summary>
            /// The tab captions take 10341 and 10342, apart from the column keys, though their
            /// English words also appear among the columns and buttons.
            /// </summary>
            eDialog_RecordingSelection_Tab_RecordTab = 10341,
            eDialog_RecordingSelection_Tab_SearchTab = 10342,

            /// <summary>
            /// The search panel starts at 10351 with its group caption and runs to 10376 for labels
            /// and buttons. Its result columns follow at 10377.
            /// </summary>
            eDialog_RecordingSelection_Searchconditions = 10351,
            eDialog_RecordingSelection_Starttimerange = 10352,
            eDialog_RecordingSelection_From = 10353,
            eDialog_RecordingSelection_To = 10354,
            eDialog_RecordingSelection_Year = 10355,
            eDialog_RecordingSelection_Month = 10356,
            eDialog_RecordingSelection_Day = 10357,
            eDialog_RecordingSelection_Hour = 10358,
            eDialog_RecordingSelection_Minute = 10359,
            eDialog_RecordingSelection_FromTo = 10360,
            eDialog_RecordingSelection_NoName = 10361,
            eDialog_RecordingSelection_Stationno = 10362,
            eDialog_RecordingSelection_Stationname = 10363,
            eDialog_RecordingSelection_Pagingno = 10364,
            eDialog_RecordingSelection_AND = 10365,
            eDialog_RecordingSelection_OR = 10366,
            eDialog_RecordingSelection_Application = 10367,
            eDialog_RecordingSelection_Conversation = 10368,
            eDialog_RecordingSelection_Scanmonitor = 10369,
            eDialog_RecordingSelection_Paging = 10370,
            eDialog_RecordingSelection_Search = 10371,
            eDialog_RecordingSelection_Stopsearching = 10372,
            eDialog_RecordingSelection_Results = 10373,
            eDialog_RecordingSelection_Checkall = 10374,
            eDialog_RecordingSelection_Uncheckall = 10375,
            eDialog_RecordingSelection_Exportfiles = 10376,
            /// <summary>
            /// The search result columns take 10377 to 10386. They are distinct from the recording
            /// columns at 10301 to 10307, even where the English word is the same.
            /// </summary>
            eDialog_RecordingSelection_Col_Search_Starttime = 10377,
            eDialog_RecordingSelection_Col_Search_Duration = 10378,
            eDialog_RecordingSelection_Col_Search_Application = 10379,
            eDialog_RecordingSelection_Col_Search_Callingno = 10380,
            eDialog_RecordingSelection_Col_Search_Callingname = 10381,
            eDialog_RecordingSelection_Col_Search_Calledno = 10382,
            eDialog_RecordingSelection_Col_Search_Calledname = 10383,
            eDialog_RecordingSelection_Col_Search_Pagingno = 10384,
            eDialog_RecordingSelection_Col_Search_File = 10385,
            eDialog_RecordingSelection_Col_Search_Export = 10386,

            /// <summary>
            /// The options window has a single text, 10401.
            /// </summary>
            eDialog_RecordingOption_RecordDataFolder = 10401,

            /// <summary>
            /// The export texts take 10601 and 10602: a waiting message and a progress format.
            /// </summary>
            eDialog_RecordingExport_ExportMessage = 10601,
            eDialog_RecordingExport_ExportProgress = 10602,

            /// <summary>
            /// Messages start at 90001. Each window's messages take a hundreds block in the same
            /// order as the titles: 90001 product key, 90101 system selection, 90201 recording
            /// window, 90301 options window.
            /// </summary>
            eMsg_ProductKey_KeyNg = 90001,

            /// <summary>
            /// 90101 to 90106. Four of these defaults take a {0} system name. 90101 and 90105 do
            /// not.
            /// </summary>
            eMsg_SystemSelection_NoData_N8000SettingSoftware = 90101,
            eMsg_SystemSelection_Delete = 90102,
            eMsg_SystemSelection_OverWrite = 90103,
            eMsg_SystemSelection_SaveErrorSystemSetting = 90104,
            eMsg_SystemSelection_SaveErrorOptionSetting = 90105,
            eMsg_SystemSelection_SystemSettingReadError = 90106,

            /// <summary>
            /// 90201 to 90212, the messages of the recording window. Of these, only 90210 has a {0}
            /// placeholder.
            /// </summary>
            eMsg_RecordingSelection_StorageSpaceWarning = 90201,
            eMsg_RecordingSelection_StorageSpaceRestart = 90202,
            eMsg_RecordingSelection_RecordingOptionOpen = 90203,
            eMsg_RecordingSelection_SystemSettingReadError = 90204,
            eMsg_RecordingSelection_ExitWithFileSave = 90205,
            eMsg_RecordingSelection_Exit = 90206,
            eMsg_RecordingSelection_RecordingSystemLoad = 90207,
            eMsg_RecordingSelection_SearchConditionDateError = 90208,
            eMsg_RecordingSelection_SearchExportFileNoSelected = 90209,
            eMsg_RecordingSelection_SearchExportFileSame = 90210,
            eMsg_RecordingSelection_SearchExportFileDiskFull = 90211,
            eMsg_RecordingSelection_SearchExportFileDiskError = 90212,

            /// <summary>
            /// 90301 and 90302 are the two messages of the options window.
            /// </summary>
            eMsg_RecordingOption_PathError = 90301,
            /// <summary>
            /// An enum member on its own has no effect. A text becomes readable only through a line
            /// in Load that casts the member to its number and assigns a property.
            /// </summary>
            eMsg_RecordingOption_PathWriteError = 90302,
        }

        #endregion

        #region Public methods

        //************************************************************
        //
        // 機　能：コンストラクタ
        // 概　要：語学設定情報を作成する
        // 引　数：無し
        // 戻り値：無し
        // 補　足：無し
        //
        //************************************************************
        public ClsLanguageSettingData()
        {
        }

        //************************************************************
        //
        // 機　能：デストラクタ
        // 概　要：語学設定情報を破棄する
        // 引　数：無し
        // 戻り値：無し
        // 補　足：無し
        //
        //************************************************************
        ~ClsLanguageSettingData()
        {
        }
       
        //************************************************************
        //
        // 機　能： 語学ファイル読み込み
        // 概　要：ファイルから文言を読み込み、各プロパティへ設定する
        // 引　数： 
        //　　　　　Path (I/ ) : ファイルパス
        // 戻り値： 処理結果  true  :正常に処理が終了した
        // 　　　　 　  　　　false :エラーが発生した
        // 補　足：N/A
        //
        //************************************************************
        public bool Load(string Path)
        {
            // Everything runs inside one try, so a failure while opening the file or while reading
            // any single entry ends the whole load. Properties assigned before the failure keep
            // their new values. The rest keep whatever they held before, which is null on a fresh
            // instance. Callers should check the result rather than assume every property is set.
            try
            {
                // Constructed inside the try so that a bad path is reported as false rather than
                // thrown to the caller.
                ClsIniFileReader inifile = new ClsIniFileReader(Path);

                //  共通文言
                this.CommonText1_AppName = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eCommonText1_AppName).ToString(), ClsDefine.APP_NAME);
                // Each read passes the same section, the enum value as a decimal string, and an
                // English text for when the file gives no value. A new text needs three matching
                // edits: an enum member, a line here and a property.
                this.CommonText1_SystemName = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eCommonText1_SystemName).ToString(), "System name");
                // Key "3". Load stores each ReadString result as returned, without trimming or
                // checking it.
                this.CommonText1_Password = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eCommonText1_Password).ToString(), "Password");
                
                //  共通ボタン文言
                this.CommonCtrl_OK = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eCommonCtrl_OK).ToString(), "OK");
                // The button texts follow the same pattern as the common texts. The section, the
                // numeric key and an English default go into each call.
                this.CommonCtrl_Cancel = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eCommonCtrl_Cancel).ToString(), "Cancel");
                this.CommonCtrl_Yes = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eCommonCtrl_Yes).ToString(), "Yes");
                this.CommonCtrl_No = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eCommonCtrl_No).ToString(), "No");
                // This default has three words with spaces between them, unlike the other one-word
                // button texts.
                this.CommonCtrl_YesToAll = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eCommonCtrl_YesToAll).ToString(), "Yes to All");
                this.CommonCtrl_Delete = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eCommonCtrl_Delete).ToString(), "Delete");
                // The three dots match the menu entries below that open a further window.
                this.CommonCtrl_Browse = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eCommonCtrl_Browse).ToString(), "Browse...");

                //  画面名
                this.Dialog_ProductKey = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_ProductKey).ToString(), "Product Key Input");
                // The window titles are read in enum order, 101 to 105. Order does not matter to
                // the result, because each read is independent of the others.
                this.Dialog_SystemSelection = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_SystemSelection).ToString(), "System Selection");
                // This is the only title whose English default is a longer name rather than a word
                // for the window's task.
                this.Dialog_RecordingSelection = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection).ToString(), "N-8000 Recording Software");
                this.Dialog_RecordingOption = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingOption).ToString(), "Options");
                // This title has no underscore and no dots, unlike the Help menu entry at 5301.
                // The two keys let a translation word them differently.
                this.Dialog_About = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_About).ToString(), "About");

                //  メニュー
                this.Menu_File = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMenu_File).ToString(), "_File");
                // The underscore marks the WPF access key, so "_Tools" shows as "Tools" and opens
                // with Alt+T. Translations should keep exactly one underscore before the intended
                // letter. A doubled underscore shows as a literal underscore.
                this.Menu_Tools = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMenu_Tools).ToString(), "_Tools");
                // "_Help" opens with Alt+H.
                this.Menu_Help = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMenu_Help).ToString(), "_Help");
                // Within the File menu, the access keys of the defaults are S, L and X.
                this.Menu_FileSubSave = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMenu_FileSubSave).ToString(), "_Save");
                // The access key is L.
                this.Menu_FileSubLoad = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMenu_FileSubLoad).ToString(), "_Load");
                // The access key here is X, not the first letter.
                this.Menu_FileSubExit = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMenu_FileSubExit).ToString(), "E_xit");
                // Within the Tools menu, the access keys of the defaults are P, R and O.
                this.Menu_ToolsSubPause = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMenu_ToolsSubPause).ToString(), "_Pause");
                // The access key is R.
                this.Menu_ToolsSubRestart = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMenu_ToolsSubRestart).ToString(), "_Restart");
                // The three dots follow the usual convention for a menu entry that opens a further
                // window.
                this.Menu_ToolsSubOptions = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMenu_ToolsSubOptions).ToString(), "_Options...");
                // The three dots follow the same pattern as the Options entry. The access key is
                // A.
                this.Menu_HelpSubAbout = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMenu_HelpSubAbout).ToString(), "_About...");

                //  プロダクトキー
                this.Dialog_ProductKey_Message = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_ProductKey_Message).ToString(), "Please input product key.");

                //  システム選択
                this.Dialog_SystemSelection_EditSystemList = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_SystemSelection_EditSystemList).ToString(), "Edit system list");
                // The leading "<<" is part of the text, so a translation brings its own arrows.
                this.Dialog_SystemSelection_ImportFromFile = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_SystemSelection_ImportFromFile).ToString(), "<< Import from file");
                this.Dialog_SystemSelection_ImportFromN8000 = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_SystemSelection_ImportFromN8000).ToString(), "<< Import from\r\n\u00A0N-8000 setting software");

                //  録音情報
                this.Dialog_RecordingSelection_Col_ID = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_ID).ToString(), "ID");
                // The column headers of the recording list are read in enum order, 10301 to 10307,
                // followed by the ON and OFF words.
                this.Dialog_RecordingSelection_Col_IPAddress = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_IPAddress).ToString(), "IP address");
                this.Dialog_RecordingSelection_Col_Name = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Name).ToString(), "Name");
                // "Station no." is also read at 10362 for the search panel. The two are separate
                // keys that happen to share a default.
                this.Dialog_RecordingSelection_Col_StationNo = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_StationNo).ToString(), "Station no.");
                this.Dialog_RecordingSelection_Col_Record = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Record).ToString(), "Record");
                // "Paging" is also read at 10370 for a search option. The keys differ, so a
                // translation can choose different words.
                this.Dialog_RecordingSelection_Col_Paging = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Paging).ToString(), "Paging");
                this.Dialog_RecordingSelection_Col_Status = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Status).ToString(), "Status");
                // The texts stored here are the whole words shown. Load builds no text from parts.
                this.Dialog_RecordingSelection_Col_Record_ON = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Record_ON).ToString(), "ON");
                this.Dialog_RecordingSelection_Col_Record_OFF = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Record_OFF).ToString(), "OFF");
                // The status texts start here and run to 10322. Each one is a fixed phrase without
                // placeholders.
                this.Dialog_RecordingSelection_Col_Status_Recording = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Status_Recording).ToString(), "Recording");
                this.Dialog_RecordingSelection_Col_Status_FailingToRecord = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Status_FailingToRecord).ToString(), "Recording Failure");
                this.Dialog_RecordingSelection_Col_Status_Ready = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Status_Ready).ToString(), "Ready to Record");
                // The member name says Conflict while the English text names the device the
                // recording goes to. The key is what links a translation, so translators should
                // follow the English text.
                this.Dialog_RecordingSelection_Col_Status_Conflict = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Status_Conflict).ToString(), "Record to N-8000AF");
                // Key 10314. The member name and the English default use different wording.
                this.Dialog_RecordingSelection_Col_Status_OverRequest = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Status_OverRequest).ToString(), "Full Request");
                this.Dialog_RecordingSelection_Col_Status_Busy = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Status_Busy).ToString(), "Busy");
                this.Dialog_RecordingSelection_Col_Status_StationUnconnected = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Status_StationUnconnected).ToString(), "Station Unconnected");
                this.Dialog_RecordingSelection_Col_Status_NotRecordable = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Status_NotRecordable).ToString(), "Not Recordable");
                // The member name says ProtocolError while the English text reads "Command Error".
                // Both refer to the same key, 10318.
                this.Dialog_RecordingSelection_Col_Status_ProtocolError = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Status_ProtocolError).ToString(), "Command Error");
                // Keys 10319 to 10322 finish the status words.
                this.Dialog_RecordingSelection_Col_Status_NotFound = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Status_NotFound).ToString(), "Not Found");
                this.Dialog_RecordingSelection_Col_Status_RequestTimeout = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Status_RequestTimeout).ToString(), "Request Timeout");
                this.Dialog_RecordingSelection_Col_Status_Denied = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Status_Denied).ToString(), "Request Denied");
                this.Dialog_RecordingSelection_Col_Status_Pausing = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Status_Pausing).ToString(), "Recording Paused");
                // Key 10323, a plain label with no placeholder.
                this.Dialog_RecordingSelection_NumberRecordedEquipments = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_NumberRecordedEquipments).ToString(), "Number of recorded equipments");
                // Key 10324. It is the label, read separately from the value format that follows
                // it at 10325.
                this.Dialog_RecordingSelection_StorageSpace = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_StorageSpace).ToString(), "Storage space");
                // This is a format text with two placeholders, {0} for the free space and {1} for
                // the total, filled by the code that shows it. For example, 12.5 and 100.0 give
                // "12.5GB free of 100.0GB". A translation must keep both placeholders and may
                // reorder them. Dropping one loses a value, and a placeholder index above {1}
                // fails when the text is formatted.
                this.Dialog_RecordingSelection_StorageSpaceValue = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_StorageSpaceValue).ToString(), "{0}GB free of {1}GB");
                // Shown in place of the value text when the sizes cannot be given, so it keeps the
                // same layout with dashes instead of numbers.
                this.Dialog_RecordingSelection_StorageSpaceValueError = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_StorageSpaceValueError).ToString(), "--.-GB free of --.-GB");

                // "Record" is also the default of column key 10305, and "Search" of button key
                // 10371. Each tab still reads its own key, 10341 or 10342.
                this.Dialog_RecordingSelection_Tab_RecordTab = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Tab_RecordTab).ToString(), "Record");
                this.Dialog_RecordingSelection_Tab_SearchTab = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Tab_SearchTab).ToString(), "Search");

                // The search panel texts run in enum order from here to 10386.
                this.Dialog_RecordingSelection_Searchconditions = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Searchconditions).ToString(), "Search conditions");
                this.Dialog_RecordingSelection_Starttimerange = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Starttimerange).ToString(), "Start time range");
                // From and To are separate labels, 10353 and 10354. The separator between the two
                // times is read separately at 10360.
                this.Dialog_RecordingSelection_From = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_From).ToString(), "From");
                this.Dialog_RecordingSelection_To = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_To).ToString(), "To");
                // Year through Minute are five separate labels, keys 10355 to 10359.
                this.Dialog_RecordingSelection_Year = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Year).ToString(), "Year");
                this.Dialog_RecordingSelection_Month = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Month).ToString(), "Month");
                this.Dialog_RecordingSelection_Day = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Day).ToString(), "Day");
                this.Dialog_RecordingSelection_Hour = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Hour).ToString(), "Hour");
                this.Dialog_RecordingSelection_Minute = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Minute).ToString(), "Minute");
                // The separator placed between the From and To parts of the start time range.
                this.Dialog_RecordingSelection_FromTo = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_FromTo).ToString(), "-");
                // The slash and the spaces around it belong to the default text itself.
                this.Dialog_RecordingSelection_NoName = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_NoName).ToString(), "No. / Name");
                // 10362 shares its default with the column key 10304.
                this.Dialog_RecordingSelection_Stationno = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Stationno).ToString(), "Station no.");
                this.Dialog_RecordingSelection_Stationname = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Stationname).ToString(), "Station name");
                // "Paging no." is also read at 10384 as a search column.
                this.Dialog_RecordingSelection_Pagingno = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Pagingno).ToString(), "Paging no.");
                // AND and OR are read as two separate words, 10365 and 10366, so each can be
                // translated on its own.
                this.Dialog_RecordingSelection_AND = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_AND).ToString(), "AND");
                this.Dialog_RecordingSelection_OR = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_OR).ToString(), "OR");
                // "Application" is also read at 10379 as a result column.
                this.Dialog_RecordingSelection_Application = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Application).ToString(), "Application");
                this.Dialog_RecordingSelection_Conversation = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Conversation).ToString(), "Conversation");
                this.Dialog_RecordingSelection_Scanmonitor = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Scanmonitor).ToString(), "Scan monitor");
                // Key 10370. It shares its default with the column key 10306.
                this.Dialog_RecordingSelection_Paging = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Paging).ToString(), "Paging");
                // Search and Stop searching are separate keys, 10371 and 10372.
                this.Dialog_RecordingSelection_Search = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Search).ToString(), "Search");
                this.Dialog_RecordingSelection_Stopsearching = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Stopsearching).ToString(), "Stop searching");
                this.Dialog_RecordingSelection_Results = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Results).ToString(), "Results");
                // Check all and Uncheck all are separate keys, 10374 and 10375.
                this.Dialog_RecordingSelection_Checkall = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Checkall).ToString(), "Check all");
                this.Dialog_RecordingSelection_Uncheckall = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Uncheckall).ToString(), "Uncheck all");
                // Unlike the menu texts, this has no underscore, so it gets no access key from the
                // text.
                this.Dialog_RecordingSelection_Exportfiles = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Exportfiles).ToString(), "Export files..");
                // The result columns of the search run from 10377 to 10386.
                this.Dialog_RecordingSelection_Col_Search_Starttime = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Search_Starttime).ToString(), "Start time");
                this.Dialog_RecordingSelection_Col_Search_Duration = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Search_Duration).ToString(), "Duration");
                this.Dialog_RecordingSelection_Col_Search_Application = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Search_Application).ToString(), "Application");
                this.Dialog_RecordingSelection_Col_Search_Callingno = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Search_Callingno).ToString(), "Calling no.");
                this.Dialog_RecordingSelection_Col_Search_Callingname = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Search_Callingname).ToString(), "Calling name");
                this.Dialog_RecordingSelection_Col_Search_Calledno = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Search_Calledno).ToString(), "Called no.");
                this.Dialog_RecordingSelection_Col_Search_Calledname = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Search_Calledname).ToString(), "Called name");
                this.Dialog_RecordingSelection_Col_Search_Pagingno = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Search_Pagingno).ToString(), "Paging no.");
                // Key 10385.
                this.Dialog_RecordingSelection_Col_Search_File = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Search_File).ToString(), "File");
                // Key 10386, the last key of the 10300 block.
                this.Dialog_RecordingSelection_Col_Search_Export = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingSelection_Col_Search_Export).ToString(), "Export");

                //  録音設定
                this.Dialog_RecordingOption_RecordDataFolder = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingOption_RecordDataFolder).ToString(), "Record data folder");

                //  録音ファイル書き出し
                this.Dialog_RecordingExport_ExportMessage = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingExport_ExportMessage).ToString(), "Now exporting... Please wait...");
                // Progress text with {0} as the current count and {1} as the total. For example, 3
                // and 10 give "(3 / 10)". Translations must keep both placeholders.
                this.Dialog_RecordingExport_ExportProgress = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eDialog_RecordingExport_ExportProgress).ToString(), "({0} / {1})");

                //  メッセージ
                this.Msg_ProductKey_KeyNg = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_ProductKey_KeyNg).ToString(), "Invalid product key.");
                
                //  システム選択
                this.Msg_SystemSelection_NoData_N8000SettingSoftware = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_SystemSelection_NoData_N8000SettingSoftware).ToString(), "System does not exist in N-8000 setting software.");
                // {0} is filled with the system name. Translations must keep it, together with any
                // quotes around it.
                this.Msg_SystemSelection_Delete = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_SystemSelection_Delete).ToString(), "Do you want to delete \"{0}\" system setting file?");
                // {0} is the system name, as in the delete question above.
                this.Msg_SystemSelection_OverWrite = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_SystemSelection_OverWrite).ToString(), "The system \"{0}\" already exists. Overwrite?");
                // {0} is the name of the system whose setting file could not be written.
                this.Msg_SystemSelection_SaveErrorSystemSetting = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_SystemSelection_SaveErrorSystemSetting).ToString(), "Writing \"{0}\" system setting file failed.");
                // Unlike the other save and read errors of this group, this default has no {0}
                // placeholder.
                this.Msg_SystemSelection_SaveErrorOptionSetting = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_SystemSelection_SaveErrorOptionSetting).ToString(), "Writing  option setting file failed.");
                // {0} is the name of the system whose setting file could not be read.
                this.Msg_SystemSelection_SystemSettingReadError = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_SystemSelection_SystemSettingReadError).ToString(), "Reading \"{0}\" system setting file failed. ");

                //  録音制御
                this.Msg_RecordingSelection_StorageSpaceWarning = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_RecordingSelection_StorageSpaceWarning).ToString(), "You are running out of disk space.");
                // The disk space messages 90201 and 90202 are plain texts with no placeholders.
                this.Msg_RecordingSelection_StorageSpaceRestart = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_RecordingSelection_StorageSpaceRestart).ToString(), "Cannot restart recording because of low disk space.");
                this.Msg_RecordingSelection_RecordingOptionOpen = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_RecordingSelection_RecordingOptionOpen).ToString(), "Cannot open option window while recording.");
                // This default has no {0}, unlike the similar message 90106 of the system
                // selection window.
                this.Msg_RecordingSelection_SystemSettingReadError = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_RecordingSelection_SystemSettingReadError).ToString(), "Reading setting file failed.");
                // The \r\n puts the question on its own line in the message box. A language file
                // has to express the break in whatever way the reader of that file turns into a
                // real line break.
                this.Msg_RecordingSelection_ExitWithFileSave = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_RecordingSelection_ExitWithFileSave).ToString(), "Record setting has been modified.\r\nDo you want to save it?");
                // Keys 90206 to 90209 are plain texts with no placeholders.
                this.Msg_RecordingSelection_Exit = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_RecordingSelection_Exit).ToString(), "Do you want to exit?");
                this.Msg_RecordingSelection_RecordingSystemLoad = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_RecordingSelection_RecordingSystemLoad).ToString(), "Are you sure to stop recording before loading?");
                // Key 90208.
                this.Msg_RecordingSelection_SearchConditionDateError = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_RecordingSelection_SearchConditionDateError).ToString(), "Invalid start time range.");
                this.Msg_RecordingSelection_SearchExportFileNoSelected = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_RecordingSelection_SearchExportFileNoSelected).ToString(), "No file selected.");
                // {0} is filled with the name of the file that already exists at the export
                // target.
                this.Msg_RecordingSelection_SearchExportFileSame = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_RecordingSelection_SearchExportFileSame).ToString(), "\"{0}\" is already exists. Overwrite?");
                // The two export failure messages, 90211 and 90212, are plain texts.
                this.Msg_RecordingSelection_SearchExportFileDiskFull = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_RecordingSelection_SearchExportFileDiskFull).ToString(), "Cannot transfer files because of low disk space.");
                this.Msg_RecordingSelection_SearchExportFileDiskError = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_RecordingSelection_SearchExportFileDiskError).ToString(), "File transfer failed.");

                //  録音設定
                this.Msg_RecordingOption_PathError = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_RecordingOption_PathError).ToString(), "Record data folder does not exist.");
                // Key 90302, the last read in Load. After it, the method leaves the try and
                // returns true.
                this.Msg_RecordingOption_PathWriteError = inifile.ReadString(INI_APP_NAME, ((int)TextsNo.eMsg_RecordingOption_PathWriteError).ToString(), "You don't have permission to write to this folder.");
            }
            catch (Exception Ex)
            {
                // The error is only written to the console, which a WPF program usually does not
                // show. The false result is the only signal the caller gets.
                Console.WriteLine(Ex.Message);
                // Entries assigned before the exception keep their new values, so the object may
                // hold a mix of file texts and older values.
                return false;
            }

            // Reached only when every entry was read. Any entry missing from the file still holds
            // its English text here.
            return true;
        }

        #endregion Public methods

        #region Public properties

        //Common text
        public string CommonText1_AppName { get; set; }
        /// <summary>
        /// All properties have public setters, so other code may overwrite a text after Load. A
        /// later Load replaces every one of them again.
        /// </summary>
        public string CommonText1_SystemName { get; set; }
        /// <summary>
        /// The properties are plain auto-properties with no change notice of their own. Any data
        /// binding to them is not told when Load replaces a value.
        /// </summary>
        public string CommonText1_Password { get; set; }

        //Common button text
        public string CommonCtrl_OK { get; set; }
        /// <summary>
        /// The button text properties. Each holds what Load read for keys 51 to 57.
        /// </summary>
        public string CommonCtrl_Cancel { get; set; }
        public string CommonCtrl_Yes { get; set; }
        public string CommonCtrl_No { get; set; }
        public string CommonCtrl_YesToAll { get; set; }
        public string CommonCtrl_Delete { get; set; }
        public string CommonCtrl_Browse { get; set; }

        //  画面の文言
        public string Dialog_ProductKey { get; set; }
        /// <summary>
        /// The window title properties, filled from keys 101 to 105.
        /// </summary>
        public string Dialog_SystemSelection { get; set; }
        public string Dialog_RecordingSelection { get; set; }
        public string Dialog_RecordingOption { get; set; }
        public string Dialog_About { get; set; }

        //  メニュー
        public string Menu_File { get; set; }
        /// <summary>
        /// The menu properties hold the text as read, with the access-key underscore still in it.
        /// </summary>
        public string Menu_Tools { get; set; }
        public string Menu_Help { get; set; }
        public string Menu_FileSubSave { get; set; }
        public string Menu_FileSubLoad { get; set; }
        public string Menu_FileSubExit { get; set; }
        public string Menu_ToolsSubPause { get; set; }
        public string Menu_ToolsSubRestart { get; set; }
        public string Menu_ToolsSubOptions { get; set; }
        public string Menu_HelpSubAbout { get; set; }

        //  プロダクトキー
        public string Dialog_ProductKey_Message { get; set; }

        //  システム選択
        public string Dialog_SystemSelection_EditSystemList { get; set; }
        /// <summary>
        /// Holds the "&lt;&lt;" prefix as part of its text.
        /// </summary>
        public string Dialog_SystemSelection_ImportFromFile{ get; set; }
        /// <summary>
        /// Holds a two-line text with \r\n and a leading no-break space on its second line.
        /// </summary>
        public string Dialog_SystemSelection_ImportFromN8000 { get; set; }
        
        //  録音情報
        public string Dialog_RecordingSelection_Col_ID { get; set; }
        /// <summary>
        /// The column header properties of the recording list, filled from keys 10301 to 10307.
        /// </summary>
        public string Dialog_RecordingSelection_Col_IPAddress { get; set; }
        public string Dialog_RecordingSelection_Col_Name { get; set; }
        public string Dialog_RecordingSelection_Col_StationNo { get; set; }
        public string Dialog_RecordingSelection_Col_Record { get; set; }
        public string Dialog_RecordingSelection_Col_Paging { get; set; }
        public string Dialog_RecordingSelection_Col_Status { get; set; }
        public string Dialog_RecordingSelection_Col_Record_ON { get; set; }
        public string Dialog_RecordingSelection_Col_Record_OFF { get; set; }
        /// <summary>
        /// The status word properties, filled from keys 10310 to 10322.
        /// </summary>
        public string Dialog_RecordingSelection_Col_Status_Recording { get; set; }
        public string Dialog_RecordingSelection_Col_Status_FailingToRecord { get; set; }
        public string Dialog_RecordingSelection_Col_Status_Ready { get; set; }
        public string Dialog_RecordingSelection_Col_Status_Conflict { get; set; }
        public string Dialog_RecordingSelection_Col_Status_OverRequest { get; set; }
        public string Dialog_RecordingSelection_Col_Status_Busy { get; set; }
        public string Dialog_RecordingSelection_Col_Status_StationUnconnected { get; set; }
        public string Dialog_RecordingSelection_Col_Status_NotRecordable { get; set; }
        public string Dialog_RecordingSelection_Col_Status_ProtocolError { get; set; }
        public string Dialog_RecordingSelection_Col_Status_NotFound { get; set; }
        public string Dialog_RecordingSelection_Col_Status_RequestTimeout { get; set; }
        public string Dialog_RecordingSelection_Col_Status_Denied { get; set; }
        public string Dialog_RecordingSelection_Col_Status_Pausing { get; set; }
        public string Dialog_RecordingSelection_NumberRecordedEquipments { get; set; }
        public string Dialog_RecordingSelection_StorageSpace { get; set; }
        /// <summary>
        /// Holds a format text with {0} and {1}, not a finished value.
        /// </summary>
        public string Dialog_RecordingSelection_StorageSpaceValue { get; set; }
        /// <summary>
        /// Holds the dashed counterpart of the format text above, and it contains no placeholders.
        /// </summary>
        public string Dialog_RecordingSelection_StorageSpaceValueError { get; set; }

        /// <summary>
        /// The tab captions, from keys 10341 and 10342.
        /// </summary>
        public string Dialog_RecordingSelection_Tab_RecordTab { get; set; }
        public string Dialog_RecordingSelection_Tab_SearchTab { get; set; }

        /// <summary>
        /// The properties of the search panel labels and options, from 10351 upward.
        /// </summary>
        public string Dialog_RecordingSelection_Searchconditions { get; set; }
        public string Dialog_RecordingSelection_Starttimerange { get; set; }
        public string Dialog_RecordingSelection_From { get; set; }
        public string Dialog_RecordingSelection_To { get; set; }
        public string Dialog_RecordingSelection_Year { get; set; }
        public string Dialog_RecordingSelection_Month { get; set; }
        public string Dialog_RecordingSelection_Day { get; set; }
        public string Dialog_RecordingSelection_Hour { get; set; }
        public string Dialog_RecordingSelection_Minute { get; set; }
        /// <summary>
        /// Holds the separator text read from key 10360.
        /// </summary>
        public string Dialog_RecordingSelection_FromTo { get; set; }
        public string Dialog_RecordingSelection_NoName { get; set; }
        public string Dialog_RecordingSelection_Stationno { get; set; }
        public string Dialog_RecordingSelection_Stationname { get; set; }
        public string Dialog_RecordingSelection_Pagingno { get; set; }
        public string Dialog_RecordingSelection_AND { get; set; }
        public string Dialog_RecordingSelection_OR { get; set; }
        public string Dialog_RecordingSelection_Application { get; set; }
        public string Dialog_RecordingSelection_Conversation { get; set; }
        public string Dialog_RecordingSelection_Scanmonitor { get; set; }
        public string Dialog_RecordingSelection_Paging { get; set; }
        public string Dialog_RecordingSelection_Search { get; set; }
        public string Dialog_RecordingSelection_Stopsearching { get; set; }
        public string Dialog_RecordingSelection_Results { get; set; }
        public string Dialog_RecordingSelection_Checkall { get; set; }
        public string Dialog_RecordingSelection_Uncheckall { get; set; }
        /// <summary>
        /// Holds the export button text without an access-key underscore.
        /// </summary>
        public string Dialog_RecordingSelection_Exportfiles { get; set; }
        /// <summary>
        /// The search result column properties, filled from keys 10377 to 10386.
        /// </summary>
        public string Dialog_RecordingSelection_Col_Search_Starttime { get; set; }
        public string Dialog_RecordingSelection_Col_Search_Duration { get; set; }
        public string Dialog_RecordingSelection_Col_Search_Application { get; set; }
        public string Dialog_RecordingSelection_Col_Search_Callingno { get; set; }
        public string Dialog_RecordingSelection_Col_Search_Callingname { get; set; }
        public string Dialog_RecordingSelection_Col_Search_Calledno { get; set; }
        public string Dialog_RecordingSelection_Col_Search_Calledname { get; set; }
        public string Dialog_RecordingSelection_Col_Search_Pagingno { get; set; }
        public string Dialog_RecordingSelection_Col_Search_File { get; set; }
        public string Dialog_RecordingSelection_Col_Search_Export { get; set; }

        //  録音設定
        public string Dialog_RecordingOption_RecordDataFolder { get; set; }

        //  録音ファイル書き出し
        public string Dialog_RecordingExport_ExportMessage { get; set; }
        /// <summary>
        /// Holds a format text with {0} and {1} as read by Load, not a finished string.
        /// </summary>
        public string Dialog_RecordingExport_ExportProgress { get; set; }

        //  プロダクトキー
        public string Msg_ProductKey_KeyNg { get; set; }

        //  システム選択
        public string Msg_SystemSelection_NoData_N8000SettingSoftware { get; set; }
        /// <summary>
        /// Holds a format text with {0} for the system name, which the caller must supply.
        /// </summary>
        public string Msg_SystemSelection_Delete { get; set; }
        /// <summary>
        /// Holds a format text whose {0} is the system name.
        /// </summary>
        public string Msg_SystemSelection_OverWrite { get; set; }
        /// <summary>
        /// Holds a format text with {0} for a system name.
        /// </summary>
        public string Msg_SystemSelection_SaveErrorSystemSetting { get; set; }
        /// <summary>
        /// Holds a plain text with no placeholder.
        /// </summary>
        public string Msg_SystemSelection_SaveErrorOptionSetting { get; set; }
        /// <summary>
        /// Holds a format text with {0} for a system name.
        /// </summary>
        public string Msg_SystemSelection_SystemSettingReadError { get; set; }

        //  録音制御
        public string Msg_RecordingSelection_StorageSpaceWarning { get; set; }
        /// <summary>
        /// The recording window message properties, filled from keys 90201 to 90212.
        /// </summary>
        public string Msg_RecordingSelection_StorageSpaceRestart { get; set; }
        public string Msg_RecordingSelection_RecordingOptionOpen { get; set; }
        public string Msg_RecordingSelection_SystemSettingReadError { get; set; }
        /// <summary>
        /// Holds a two-line text split by \r\n.
        /// </summary>
        public string Msg_RecordingSelection_ExitWithFileSave { get; set; }
        public string Msg_RecordingSelection_Exit { get; set; }
        public string Msg_RecordingSelection_RecordingSystemLoad { get; set; }
        public string Msg_RecordingSelection_SearchConditionDateError { get; set; }
        public string Msg_RecordingSelection_SearchExportFileNoSelected { get; set; }
        /// <summary>
        /// Holds a format text with {0} for a file name. It is the only format text among these
        /// messages.
        /// </summary>
        public string Msg_RecordingSelection_SearchExportFileSame { get; set; }
        public string Msg_RecordingSelection_SearchExportFileDiskFull { get; set; }
        public string Msg_RecordingSelection_SearchExportFileDiskError { get; set; }

        //  録音設定
        public string Msg_RecordingOption_PathError { get; set; }
        /// <summary>
        /// Holds the text of key 90302, the last property Load assigns.
        /// </summary>
        public string Msg_RecordingOption_PathWriteError { get; set; }

        #endregion
    }
}
