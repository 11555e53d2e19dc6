/*
 * Holds one search result for a recorded call: start time, duration, application kind, caller,
 * called and transfer numbers and names, extension numbers and file name. The parameterless
 * constructor fills every field with an empty or zero value, so a new object never has null
 * strings or a null list. The copy constructor gives a copy whose extension list can be changed
 * without touching the source. PagingnoCnt and Pagingno are set separately, and nothing here keeps
 * the count in step with the list.
 */
using System;
using System.Collections.Generic;

namespace PelreMex.App.Model.Data
{
    /// <summary>
    /// 検索結果クラス
    /// </summary>
    public class ClsSearchResultData
    {
        /// <summary>
        /// 開始日時
        /// </summary>
        public DateTime StartDate { get; set;}

        /// <summary>
        /// 時間
        /// </summary>
        public int Duration { get; set;}

        /// <summary>
        /// アプリケーション区分
        /// </summary>
        public ClsDefine.ModeKindEnum Application { get; set;}

        /// <summary>
        /// 発信者番号
        /// </summary>
        public string Callingno { get; set;}

        /// <summary>
        /// 発呼者名称
        /// </summary>
        public string Callingname { get; set;}

        /// <summary>
        /// 着信者番号
        /// </summary>
        public string Calledno { get; set;}

        /// <summary>
        /// 着信者名称
        /// </summary>
        public string Calledname { get; set;}

        /// <summary>
        /// 転送先
        /// </summary>
        public string Called2no { get; set;}

        /// <summary>
        /// 転送先名称
        /// </summary>
        public string Called2name { get; set;}

        /// <summary>
        /// 内線番号数
        /// </summary>
        public int PagingnoCnt { get; set;}

        /// <summary>
        /// 内線番号
        /// </summary>
        public List<string> Pagingno { get; set;}

        /// <summary>
        /// ファイル名
        /// </summary>
        public string Filename { get; set;}

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsSearchResultData()
        {
            // FromBinary(0) gives zero ticks with unspecified kind, the same instant as
            // DateTime.MinValue; this marks a start time that has not been set.
            StartDate = DateTime.FromBinary(0);
            Duration = 0;
            Application = ClsDefine.ModeKindEnum.eNone;
            Callingno = string.Empty; 
            Callingname = string.Empty;
            Calledno = string.Empty;
            Calledname = string.Empty;
            Called2no = string.Empty;            
            Called2name = string.Empty;            
            PagingnoCnt = 0;
            // A new empty list, so callers can Add without a null check; PagingnoCnt stays 0 until
            // set by hand.
            Pagingno = new List<string>();
            Filename = string.Empty;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsSearchResultData()
        {
        }

        /// <summary>
        /// ディープコピーコンストラクタ
        /// </summary>
        public ClsSearchResultData(ClsSearchResultData data)
        {
            // A null data argument throws NullReferenceException on this first read. Strings are
            // immutable, so sharing their references here is safe enough for a copy.
            StartDate = data.StartDate;
            Duration = data.Duration;
            Application = data.Application;
            Callingno = data.Callingno; 
            Callingname = data.Callingname;
            Calledno = data.Calledno;
            Calledname = data.Calledname;
            Called2no = data.Called2no;
            Called2name = data.Called2name;
            PagingnoCnt = data.PagingnoCnt;
            // Only the list needs a new instance: the copy gets its own list with the same
            // entries, so adding to it leaves the source unchanged; a null list in the source
            // stays null in the copy.
            Pagingno = data.Pagingno != null ? new List<string>(data.Pagingno) : null;
            Filename = data.Filename;
        }

    }
}
