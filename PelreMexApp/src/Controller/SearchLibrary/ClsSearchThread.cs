/*
 * Searches a recording folder tree for .wav files that match a search condition, doing all search
 * work in run through a mailbox. start and stop post eStart and eStop mails, and a one-shot timer
 * posts eTimeout mails back to the same mailbox. run takes one mail per call and analyzeMail
 * routes it. On start the search state is reset and the timer armed. Each timeout builds the file
 * list on its first pass, checks files for up to SearchFileTimeOut milliseconds, reports hits and
 * progress through events, and then either rearms the timer or reports the end, with
 * mFileReadIndex carrying the position from one slice to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using PelreMex.App.Model.Data;
using System.Reflection;
using System.IO;
using PelreMex.App.Controller.ThreadLibrary;
using PelreMex.App.Controller.ParameterLibrary;
using PelreMex.App.Controller.LogLibrary;

namespace PelreMex.App.Controller.SearchLibrary
{
    class ClsSearchThread : ThreadLibrary.ClsThread
    {
        /// <summary>
        /// Milliseconds one timeout slice may spend checking files before it stops and reports; it
        /// is copied into SearchFileTimeOut, which the timeout handler adds to the current time as
        /// milliseconds.
        /// </summary>
        public const int SEARCH_FILE_TIMEOUT_VALUE = 1000;
        /// <summary>
        /// Milliseconds from arming the one-shot timer to its firing, used both at search start and
        /// between slices; it is copied into TimeoutSearchInterval.
        /// </summary>
        public const int TIMEOUT_SEARCH_INTERVAL_VALUE = 10;

        /// <summary>
        /// プロセス状態
        /// </summary>
        public enum ProcessStatusEnum
        {
            eWaiting = 0,                           // 待機状態
            eSearching,                             // 検索中
        }

        /// <summary>
        /// イベントID
        /// </summary>
        protected enum EventIdEnum
        {
            eSearchStatusChangeNotify = 0,          // 検索状態変更通知
            eSearchResultNotify,                    // 検索結果通知
            eSearchEndNotify,                       // 検索終了通知
        }

        /// <summary>
        /// 録音検索制御スレッドハンドラ
        /// </summary>
        public delegate void SearchThreadHandlerDelegate(object sender, ClsSearchParameter e);

        /// <summary>
        /// 録音検索制御スレッド
        /// </summary>
        public event SearchThreadHandlerDelegate SearchStatusChangeNotifyHandler;
        /// <summary>
        /// Raised with a ClsSearchParameterSearchResultReport holding the hits of one slice; a
        /// slice with no hits raises nothing, so subscribers receive the results in pieces.
        /// </summary>
        public event SearchThreadHandlerDelegate SearchResultNotifyHandler;
        /// <summary>
        /// Raised when a search ends: after the last file, on stop, and on each early exit of the
        /// timeout handler, so one search can raise it more than once, e.g. completion followed by
        /// stop.
        /// </summary>
        public event SearchThreadHandlerDelegate SearchEndNotifyHandler;

        /// <summary>
        /// Every work request, including the timer's own eTimeout mails, passes through this
        /// mailbox to run.
        /// </summary>
        private ClsMailBox mMbx;                                        // メールボックス
        public ProcessStatusEnum ProcessStatus { get; set; }
        private ClsSearchCondition mSearchCondition;                    // 検索条件
        public string RecordingDataFolderPath { get; set; }             // 録音データフォルダパス
        /// <summary>
        /// Full paths of every .wav under RecordingDataFolderPath, filled in the first slice of a
        /// search and read in order through mFileReadIndex.
        /// </summary>
        private List<string> mFileNameList;                             // 処理対象ファイル名一覧
        /// <summary>
        /// Paths that matched so far; its count is the second figure of each status report.
        /// </summary>
        private List<string> mFileNameTargetList;                       // 抽出結果一覧
        /// <summary>
        /// Index of the next file to check; 0 also tells the timeout handler that the file list has
        /// not yet been built for this search.
        /// </summary>
        private int mFileReadIndex = 0;                                 // 次回読込みファイル番号
        /// <summary>
        /// One-shot timer: it is armed with a period of -1 so it never repeats, and disarmed with
        /// Change(-1, -1); its callback only posts a mail.
        /// </summary>
        private System.Threading.Timer mSearchTimer;                    // 検索ファイルタイマー
        private object mLockObj;                                        // 排他用オブジェクト
        public bool EndFlag { get; set; }                               // 終了指示フラグ

        public int SearchFileTimeOut { get; set; }         // 一定時間監視
        public int TimeoutSearchInterval { get; set; }     // タイムアウト間隔

        // コンストラクタ

        public ClsSearchThread()
        {
            ProcessStatus = ProcessStatusEnum.eWaiting;
            mSearchCondition = null;
            mMbx = new ClsMailBox();
            SearchFileTimeOut = SEARCH_FILE_TIMEOUT_VALUE;
            TimeoutSearchInterval = TIMEOUT_SEARCH_INTERVAL_VALUE;
            mFileNameList = new List<string>();
            mFileNameTargetList = new List<string>();
            mFileReadIndex = 0;
            // A Timer built with only a callback starts disabled and passes itself as the callback
            // state, which callbackTimeout relies on to recognise it.
            mSearchTimer = new System.Threading.Timer(new TimerCallback(callbackTimeout));
            EndFlag = false;
            mLockObj = new object();
        }

        // デストラクタ
        ~ClsSearchThread()
        {
        }

        //**********************************************************

        protected override void postEvent(int id, object[] objarray)
        {
            // Maps the int id back to EventIdEnum and raises the matching event with the result of
            // ClsSearchParameter.Copy on objarray[0]; an event with no subscriber is skipped, and
            // the end notice is logged only when it has one.
            EventIdEnum searchId = (EventIdEnum)id;

            switch (searchId)
            {
                case EventIdEnum.eSearchStatusChangeNotify:     // 検索状態変更通知
                    if (SearchStatusChangeNotifyHandler != null)
                    {
                        SearchStatusChangeNotifyHandler(this, ClsSearchParameter.Copy(
                        (ClsSearchParameter)objarray[0]));
                    }
                    break;
                case EventIdEnum.eSearchResultNotify:           // 検索結果通知
                    if (SearchResultNotifyHandler != null)
                    {
                        SearchResultNotifyHandler(this, ClsSearchParameter.Copy(
                        (ClsSearchParameter)objarray[0]));
                    }
                    break;
                case EventIdEnum.eSearchEndNotify:              // 検索終了通知
                    if (SearchEndNotifyHandler != null)
                    {
                        writeLogProcess(MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Info_1, ClsLogThread.LogDivisionEnum.eDivisionInfomation, "Event:Search End notification(" + objarray[0].ToString() + ")");
                        SearchEndNotifyHandler(this, ClsSearchParameter.Copy(
                        (ClsSearchParameter)objarray[0]));
                    }
                    break;
            }
        }
        
        //**********************************************************

        /// <summary>
        /// スレッドの終了用メソッド
        /// </summary>
        /// <returns></returns>
        public override bool Close()
        {
            // The timer is released once the thread has ended.
            if (base.Close())
            {
                mSearchTimer.Dispose();
            }

            // Close reports true even when base.Close fails and the timer is left undisposed.
            return true;
        }

        /// <summary>
        /// 処理目的メイン関数
        /// </summary>
        /// <returns></returns>
        protected override bool run()
        {
            bool rc = true;     // スレッド継続
            //**********************************************************
            ClsSearchThreadMail acceptmail = (ClsSearchThreadMail)mMbx.receive(50);
            // A null result means no mail came in, and run returns true having done nothing; a
            // handled mail is disposed after analyzeMail, whose result becomes run's result.
            if (acceptmail != null)
            {
                rc = analyzeMail(acceptmail);
                acceptmail.Dispose();
            }

            return (rc);
            //**********************************************************
        }

        private void callbackTimeout(object sender)
        {
            // The timer passes itself as state, so only mSearchTimer matches. The callback runs on
            // a thread-pool thread, so it does no search work; it posts eTimeout so the work
            // happens when run takes the mail, and sendMail drops it if the thread is no longer
            // running.
            if (sender.Equals(mSearchTimer))
            {
                //検索Timer発火
                sendMail(new ClsSearchThreadMail(ClsSearchThreadMail.MailIDEnum.eTimeout, null));
            }
        }

        /// <summary>
        /// メール解析(受信値に対して処理及びパラメータの設定を行う場所)
        /// </summary>
        /// <param name="mail"></param>
        /// <returns></returns>
        private bool analyzeMail(ClsSearchThreadMail mail)
        {
            bool rc = true;

            // Mail ids other than the three handled here leave rc at true.
            switch (mail.Id)
            {
                case ClsSearchThreadMail.MailIDEnum.eStart: //受信:Start
                    writeLogProcess(MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Info_2, ClsLogThread.LogDivisionEnum.eDivisionInfomation, "Mail receive(" + mail.Id + ")");

                    rc = receiveStart(mail);
                    break;
                case ClsSearchThreadMail.MailIDEnum.eStop: //受信:Stop
                    writeLogProcess(MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Info_2, ClsLogThread.LogDivisionEnum.eDivisionInfomation, "Mail receive(" + mail.Id + ")");

                    rc = receiveStop(mail);
                    break;

                //タイマー発火ごとに録音ファイル検索を行う
                case ClsSearchThreadMail.MailIDEnum.eTimeout:
                    rc = receiveTimeout(mail);
                    break;
            }

            return (rc);
        }

        /// <summary>
        /// 検索要求(開始：受信)
        /// </summary>
        /// <param name="mail"></param>
        /// <returns></returns>
        private bool receiveStart(ClsSearchThreadMail mail)
        {
            // A start while a search is running is refused with false, so that search keeps its
            // condition and position; a start without a condition is refused too.
            if (ProcessStatus != ProcessStatusEnum.eWaiting)
            {
                return false;
            }
            if (mail.Obj == null)
            {
                return false;
            }

            // 検索条件コピー
            mSearchCondition = new ClsSearchCondition((ClsSearchCondition)mail.Obj);
            // The timer is disarmed while the lists and index are reset, and armed again only
            // after the zero status has been reported.
            mSearchTimer.Change(-1, -1);
            // 内部変数初期化
            mFileNameList.Clear();
            mFileNameTargetList.Clear();
            mFileReadIndex = 0;

            // 検索状態(0件)を通知
            ClsSearchParameterSearchStatusChangeReport report
                = new ClsSearchParameterSearchStatusChangeReport(new ClsSearchStatus(0, 0));
            // Subscribers first see a status of 0 files and 0 hits for the new search.
            fireEvent((int)EventIdEnum.eSearchStatusChangeNotify, new object[] { report });
            // Arms a single shot after TimeoutSearchInterval ms (10 by default). Setting
            // eSearching after arming is enough because the timeout arrives as a mail that run
            // takes after this one has been handled.
            mSearchTimer.Change(TimeoutSearchInterval, -1);

            ProcessStatus = ProcessStatusEnum.eSearching;

            return true;

        }

        /// <summary>
        /// 検索要求(停止：受信)
        /// </summary>
        /// <param name="mail"></param>
        /// <returns></returns>
        private bool receiveStop(ClsSearchThreadMail mail)
        {
            // Stop works in any state: it disarms the timer, fires an end report even when no
            // search was running, and calls stopThread(0). A timeout mail already queued then
            // finds eWaiting and is ignored.
            ProcessStatus = ProcessStatusEnum.eWaiting;
            mSearchTimer.Change(-1, -1);
            // 検索停止と同時に終了通知を送信
            sendSearchEndReport();

            // スレッド停止
            stopThread(0);
            return true;
        }

        /// <summary>
        /// 1秒インターバル
        /// </summary>
        /// <param name="mail"></param>
        /// <returns></returns>
        private bool receiveTimeout(ClsSearchThreadMail mail)
        {
            ClsSearchParameterSearchResultReport resultreport
                = new ClsSearchParameterSearchResultReport();
            // Disarming first means no further timeout can be posted while this slice runs; the
            // timer is armed again at the end only if files remain.
            mSearchTimer.Change(-1, -1);
            // A timeout left over after stop finds eWaiting and is dropped with false.
            if (ProcessStatus == ProcessStatusEnum.eWaiting)
            {
                return false;
            }
            // Without a condition there is nothing to match, so the search ends with an end report
            // and false.
            if (mSearchCondition == null)
            {
                //終了通知処理開始
                sendSearchEndReport();
                return false;
            }
            // 初回の場合
            if (mFileReadIndex == 0)
            {
                try
                {
                    //対象ディレクトリにてパスのアクセスが出来ない事例が発生してもディレクトリ作成を試みず、エラー処理を行う
                    string[] filelist;
                    filelist = Directory.GetFiles(RecordingDataFolderPath, "*.wav", SearchOption.AllDirectories);

                    for (int i = 0; i < filelist.Length; i++)
                    {
                        mFileNameList.Add(filelist[i]);
                    }
                }
                catch (Exception)
                {
                    //終了通知処理開始
                    sendSearchEndReport();
                    return false;
                }
            }

            // Slice budget: with SearchFileTimeOut at 1000, files are checked until one second has
            // passed or the list runs out. The time is tested only before each file, so a file
            // already begun is finished and a slice can run past its budget by the time one file
            // takes.
            DateTime timeout = DateTime.Now.Add(new TimeSpan(0, 0, 0, 0, this.SearchFileTimeOut));  //指定した時間秒数の日時の計算
            DateTime recdate;
            int searchcount = 0; //for文を使った時に検索をする数

            for (; DateTime.Now < timeout && mFileReadIndex < mFileNameList.Count; searchcount++)
            {
                bool checkok = false;
                bool checkok1 = false;
                bool checkok2 = false;
                bool checkok3 = false;
                bool hitflg = false;        // 検索条件一致
                bool hitendflg = false;     // 判定確定
                bool ret;
                ClsSearchResultData recinfo;

                // The index moves on before any check, so every continue below goes to the next
                // file and no file is checked twice in one search.
                int fileindex = mFileReadIndex++;
                // The last piece after splitting on backslashes is the file name; only that name
                // is passed to GetRecordingDateFromFile, and a file whose date cannot be read is
                // skipped.
                string[] patharray = mFileNameList[fileindex].Split('\\');
                if (patharray.Length > 0)
                {
                    //日時確認：
                    ret = ClsDefine.GetRecordingDateFromFile(patharray[patharray.Length - 1], out recdate);
                    if (ret == true)
                    {
                        //FROM TO確認：フォルダ情報を使用しないで、ファイル情報から全てを計算する。
                        if (mSearchCondition.FromEnable)
                        {
                            if (mSearchCondition.FromDate.CompareTo(recdate) > 0)
                            {
                                //検索日付範囲外は検索対象外
                                continue;
                            }
                        }
                        if (mSearchCondition.ToEnable)
                        {
                            if (mSearchCondition.ToDate.CompareTo(recdate) < 0)
                            {
                                //検索日付範囲外は検索対象外
                                continue;
                            }
                        }

                        //録音データ情報取得
                        ret = ClsDefine.GetRecordingDataFromFile(mFileNameList[fileindex], out recinfo);
                        if (ret == true)
                        {
                            // Files with the eNone application kind never match, whatever the
                            // condition.
                            if (recinfo.Application != ClsDefine.ModeKindEnum.eNone)
                            {
                                //Conversationと会議は同じように検索
                                if (((recinfo.Application == ClsDefine.ModeKindEnum.eConversation
                                || recinfo.Application == ClsDefine.ModeKindEnum.eConference) && mSearchCondition.Conversation)
                                || ((recinfo.Application == ClsDefine.ModeKindEnum.eMonitor) && mSearchCondition.Scanmonitor)
                                || ((recinfo.Application == ClsDefine.ModeKindEnum.ePaging) && mSearchCondition.Paging))
                                {
                                    //通話日時範囲確認
                                    if (mSearchCondition.FromEnable)
                                    {
                                        // The same inclusive bounds are applied again, this time
                                        // to the StartDate from the file data, so a file must pass
                                        // both the name-date check and this one.
                                        if (mSearchCondition.FromDate.CompareTo(recinfo.StartDate) > 0)
                                        {
                                            //検索日付範囲外
                                            continue;
                                        }
                                    }
                                    if (mSearchCondition.ToEnable)
                                    {
                                        if (mSearchCondition.ToDate.CompareTo(recinfo.StartDate) < 0)
                                        {
                                            //検索日付範囲外
                                            continue;
                                        }
                                    }
                                    // When IsCheckNoName returns false, no number or name filter
                                    // applies and the file matches outright; otherwise each
                                    // enabled filter below decides. In AND mode a failing filter
                                    // skips the file and a passing one leaves hitflg true for the
                                    // next. In OR mode the first passing filter sets hitendflg so
                                    // the rest are skipped, and a failing one leaves hitflg false
                                    // for the next filter to try.
                                    if(mSearchCondition.IsCheckNoName())
                                    {
                                        //番号・名前条件あり
                                        hitflg = false;
                                        hitendflg = false;
                                    }
                                    else
                                    {
                                        //追加条件無し：無条件で一致
                                        hitflg = true;
                                        hitendflg = true;
                                    }
                                    // Extension filter: each space-separated term is compared
                                    // exactly with the calling, called and second called numbers.
                                    // find marks which terms matched in any field, so checkcount
                                    // is the number of distinct terms matched. E.g. terms "100
                                    // 200" with calling 100 and called 200 give checkcount 2,
                                    // equal to the 2 terms, so AND passes; with called 300 it is 1
                                    // and AND fails, while OR still passes on the calling match.
                                    if (!hitendflg && mSearchCondition.StationnoEnable)
                                    {
                                        // 内線番号で検索
                                        int checkcount = 0;
                                        // Search terms are separated by single spaces. Repeated
                                        // spaces yield empty terms, which in AND mode (Condition_AND)
                                        // an extension field must equal exactly.
                                        string[] str = mSearchCondition.Stationno.Split(' ');
                                        bool[] find = new bool[str.Length];
                                        for (int loopCnt = 0; loopCnt < find.Length; loopCnt++)
                                        {
                                            find[loopCnt] = false;
                                        }

                                        checkok = false;
                                        for (int loopCnt = 0; loopCnt < str.Length; loopCnt++)
                                        {
                                            if (recinfo.Callingno.CompareTo(str[loopCnt]) == 0)
                                            {
                                                checkok = true;
                                                if (!find[loopCnt])
                                                    checkcount++;
                                                find[loopCnt] = true;
                                            }
                                        }
                                        // checkok is reused for each field; checkok1, checkok2 and
                                        // checkok3 record whether any term matched the calling,
                                        // called and second called number.
                                        checkok1 = checkok;
                                        checkok = false;


                                        for (int loopCnt = 0; loopCnt < str.Length; loopCnt++)
                                        {
                                            if (recinfo.Calledno.CompareTo(str[loopCnt]) == 0)
                                            {
                                                checkok = true;
                                                if (!find[loopCnt])
                                                    checkcount++;
                                                find[loopCnt] = true;
                                            }
                                        }
                                        checkok2 = checkok;
                                        checkok = false;

                                        for (int loopCnt = 0; loopCnt < str.Length; loopCnt++)
                                        {
                                            if (recinfo.Called2no.CompareTo(str[loopCnt]) == 0)
                                            {
                                                checkok = true;
                                                if (!find[loopCnt])
                                                    checkcount++;
                                                find[loopCnt] = true;
                                            }
                                        }
                                        checkok3 = checkok;

                                        // Condition_AND needs every term to match some field.
                                        // Condition_OR needs any term in any field.
                                        if ((mSearchCondition.Condition == ClsSearchCondition.Condition_AND && checkcount == str.Length)
                                        || (mSearchCondition.Condition == ClsSearchCondition.Condition_OR && (checkok1 || checkok2 || checkok3)))
                                        {
                                            //localチェック通過
                                            hitflg = true;
                                        }
                                        else
                                        {
                                            hitflg = false;
                                        }

                                        //ローカルチェックOK：AND以外は検索条件を満たす
                                        if (!hitflg && mSearchCondition.Condition == ClsSearchCondition.Condition_AND)
                                        {
                                            //localチェック通過しない
                                            continue;
                                        }
                                        else if (hitflg && mSearchCondition.Condition == ClsSearchCondition.Condition_OR)
                                        {
                                            //localはチェック完了
                                            hitendflg = true;
                                        }
                                    }
                                    // Name filter: counted the same way as the extension filter,
                                    // but a term hits when it occurs anywhere in the upper-cased
                                    // calling, called or second called name, e.g. term "SALES"
                                    // hits "SALES DESK". An empty term from repeated spaces hits
                                    // every name, because IndexOf with an empty string returns 0.
                                    if (!hitendflg && mSearchCondition.StationnameEnable)
                                    {
                                        //名前で検索
                                        int checkcount = 0;
                                        string[] str = mSearchCondition.Stationname.Split(' ');
                                        bool[] find = new bool[str.Length];
                                        for (int loopCnt = 0; loopCnt < find.Length; loopCnt++)
                                        {
                                            find[loopCnt] = false;
                                        }
                                        checkok1 = false;
                                        for (int loopCnt = 0; loopCnt < str.Length; loopCnt++)
                                        {
                                            if (recinfo.Callingname.ToUpper().IndexOf(str[loopCnt]) >= 0)
                                            {
                                                if (!find[loopCnt])
                                                    checkcount++;
                                                find[loopCnt] = true;
                                                checkok1 = true;
                                            }
                                        }

                                        checkok2 = false;
                                        for (int loopCnt = 0; loopCnt < str.Length; loopCnt++)
                                        {

                                            if (recinfo.Calledname.ToUpper().IndexOf(str[loopCnt]) >= 0)
                                            {
                                                if (!find[loopCnt])
                                                    checkcount++;
                                                find[loopCnt] = true;
                                                checkok2 = true;
                                            }
                                        }

                                        checkok3 = false;
                                        for (int loopCnt = 0; loopCnt < str.Length; loopCnt++)
                                        {
                                            if (recinfo.Called2name.ToUpper().IndexOf(str[loopCnt]) >= 0)
                                            {
                                                if (!find[loopCnt])
                                                    checkcount++;
                                                find[loopCnt] = true;
                                                checkok3 = true;
                                            }
                                        }

                                        if ((mSearchCondition.Condition == ClsSearchCondition.Condition_AND && checkcount == str.Length)
                                        || (mSearchCondition.Condition == ClsSearchCondition.Condition_OR && (checkok1 || checkok2 || checkok3)))
                                        {
                                            //localチェック通過
                                            hitflg = true;
                                        }
                                        else
                                        {
                                            hitflg = false;
                                        }

                                        //ローカルチェックOK：AND以外は検索条件を満たす
                                        if (!hitflg && mSearchCondition.Condition == ClsSearchCondition.Condition_AND)
                                        {
                                            //localチェック通過しない
                                            continue;
                                        }
                                        else if (hitflg && mSearchCondition.Condition == ClsSearchCondition.Condition_OR)
                                        {
                                            //localはチェック完了
                                            hitendflg = true;
                                        }
                                    }
                                    // Pager filter: each term is looked up in the record's
                                    // Pagingno list. In AND mode the scan stops at the first term
                                    // not in the list, in OR mode at the first one in it, so
                                    // checkok ends as the answer. E.g. terms "1 2" with list [1]:
                                    // AND stops at 2 with false and the file is skipped, while OR
                                    // stops at 1 with true. An empty list leaves checkok false.
                                    if (!hitendflg && mSearchCondition.PagingnoEnable)
                                    {
                                        //ページャー ナンバー指定
                                        string[] str = mSearchCondition.Pagingno.Split(' ');
                                        checkok = false;
                                        for (int loopCnt = 0; loopCnt < str.Length; loopCnt++)
                                        {
                                            checkok = false;
                                            for (int i = 0; i < recinfo.Pagingno.Count; i++)
                                            {
                                                if (str[loopCnt].CompareTo(recinfo.Pagingno[i]) == 0)
                                                {
                                                    checkok = true;
                                                    break;
                                                }
                                            }
                                            if ((mSearchCondition.Condition == ClsSearchCondition.Condition_AND && !checkok)
                                            || (mSearchCondition.Condition == ClsSearchCondition.Condition_OR && checkok == true))
                                            {
                                                break;
                                            }
                                        }

                                        if (checkok)
                                        {
                                            //localチェック通過
                                            hitflg = true;
                                        }
                                        else
                                        {
                                            hitflg = false;
                                        }

                                        //ローカルチェックOK：AND以外は検索条件を満たす
                                        if (!hitflg && mSearchCondition.Condition == ClsSearchCondition.Condition_AND)
                                        {
                                            //localチェック通過しない
                                            continue;
                                        }
                                        else if (hitflg && mSearchCondition.Condition == ClsSearchCondition.Condition_OR)
                                        {
                                            //localはチェック完了
                                            hitendflg = true;
                                        }
                                    }

                                    // hitflg holds the result of the last filter evaluated, or
                                    // true when no filter applied. The path is stored in the
                                    // record before it is passed to the ClsSearchResultData
                                    // constructor for the report.
                                    if (hitflg)
                                    {
                                        mFileNameTargetList.Add(mFileNameList[fileindex]);
                                        //Fileの詳細情報を取得して、検索リストに追加
                                        recinfo.Filename = mFileNameList[fileindex];
                                        resultreport.SearchResultDataList.Add(new ClsSearchResultData(recinfo));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // 検索結果通知
            if (resultreport.SearchResultDataList.Count > 0)
            {
                // Hits are reported per slice, so a slice without hits sends no result event.
                fireEvent((int)EventIdEnum.eSearchResultNotify, new object[] { resultreport });
            }

            // 検索状態変更通知
            ClsSearchParameterSearchStatusChangeReport report
                = new ClsSearchParameterSearchStatusChangeReport(new ClsSearchStatus(
                        mFileNameList.Count, mFileNameTargetList.Count));
            // A status report is sent after every slice as (files listed, files matched so far),
            // e.g. 500 listed and 12 matched.
            fireEvent((int)EventIdEnum.eSearchStatusChangeNotify, new object[] { report });

            // タイムアウトでスキャンできなかったファイルがあれば再検索、
            if (mFileReadIndex < mFileNameList.Count)
            {
                // Files remain, so the next slice is armed after TimeoutSearchInterval ms;
                // otherwise the search ends with an end report, and ProcessStatus is left at
                // eSearching here.
                mSearchTimer.Change(TimeoutSearchInterval, -1);
            }
            else
            {
                sendSearchEndReport();
            }
            return true;
        }

        /// <summary>
        /// 自スレッドにメール送信
        /// </summary>
        /// <param name="mail">送信メール</param>
        /// <returns>true：正常  false異常</returns>
        private bool sendMail(ClsSearchThreadMail mail)
        {
            bool rc = false;

            // A mail is posted only while the thread is running; otherwise it is not sent and
            // false is returned, which start and stop do not check.
            if (isRunning())
            {
                rc = mMbx.send(mail);
            }
            return (rc);
        }

        /// <summary>
        /// 停止通知イベント
        /// </summary>
        /// <returns>正常</returns>
        private bool sendSearchEndReport()
        {
            bool rc = true;

            ClsSearchParameterSearchEndReport report = new ClsSearchParameterSearchEndReport();
            // Each call builds a new ClsSearchParameterSearchEndReport, so each end case gives
            // subscribers a report of its own.
            fireEvent((int)EventIdEnum.eSearchEndNotify, new object[] { report });

            return (rc);
        }

        
        //***ログ出力***************************************************
        private bool writeLogProcess(string name, int level, ClsLogThread.LogDivisionEnum division, string message)
        {
            // The method name is prefixed with the runtime class name, so a derived class logs
            // under its own name.
            return ClsLogThread.GetInstance().WriteLogProcess(level, this.GetType().Name + "." + name, division, message);
        }
        private bool writeLogDeviceInterface(string name, int level, ClsLogThread.LogDivisionEnum division, string message, int size, byte[] data)
        {
            // Appends to message and a colon only the printable ASCII bytes (0x20 to 0x7E) among
            // the first size bytes of data and drops the rest, e.g. 0x41 0x0D 0x42 gives
            // "message:AB"; size must not exceed data.Length.
            char asciichar;
            string str = "";

            str += message + ":";
            for (int loopCnt = 0; loopCnt < size; loopCnt++)
            {
                asciichar = (char)data[loopCnt];
                if (asciichar >= 0x20 && asciichar <= 0x7e)
                {
                    str += asciichar;
                }
            }
            return ClsLogThread.GetInstance().WriteLogProcess(level, this.GetType().Name + "." + name, division, str);
        }
        //***********************************************************

        /// <summary>
        /// 外部からの開始指示受付
        /// </summary>
        /// <param name="searchcondition"></param>
        /// <returns></returns>
        public bool start(ClsSearchCondition searchcondition)
        {
            //検索スレッドにMailを送信
            sendMail(new ClsSearchThreadMail(ClsSearchThreadMail.MailIDEnum.eStart, searchcondition));

            // Only the mail is posted here; the checks happen in receiveStart when run takes it,
            // so true does not mean the search has begun.
            return true;
        }

        /// <summary>
        /// 外部からの停止指示受付
        /// </summary>
        /// <returns></returns>
        public bool stop()
        {
            // EndFlag is set before the mail is sent, even when the mail cannot be posted.
            EndFlag = true;

            //検索スレッドにMailを送信
            sendMail(new ClsSearchThreadMail(ClsSearchThreadMail.MailIDEnum.eStop, null));

            return true;
        }
    }
}
