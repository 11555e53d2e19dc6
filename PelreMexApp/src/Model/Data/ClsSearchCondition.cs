/*
 * Describes a search's filters: optional from and to dates, optional station number, station name
 * and paging number strings, each switched on by its own Enable flag, an AND/OR combination value
 * and three kind flags. ClsSearchManager.start passes a copy made with the copy constructor to the
 * search thread.
 */
using System;

namespace PelreMex.App.Model.Data
{
    public class ClsSearchCondition
    {
        /// <summary>
        /// Values for Condition; new instances default to AND.
        /// </summary>
        public const int Condition_AND = 0;
        public const int Condition_OR = 1;

        public bool FromEnable { get; set; }
        public DateTime FromDate { get; set; }
        public bool ToEnable { get; set; }
        public DateTime ToDate { get; set; }

        public int Condition { get; set; }

        public bool StationnoEnable { get; set; }
        public string Stationno { get; set; }
        public bool StationnameEnable { get; set; }
        public string Stationname { get; set; }
        public bool PagingnoEnable { get; set; }
        public string Pagingno { get; set; }

        public bool Conversation { get; set; }
        public bool Scanmonitor { get; set; }
        public bool Paging { get; set; }

        public ClsSearchCondition()
        {
            FromEnable = false;
            // FromBinary(0) gives a zero-tick DateTime, equal to DateTime.MinValue; the value
            // matters only when the matching Enable flag is set.
            FromDate = DateTime.FromBinary(0);
            ToEnable = false;
            ToDate = DateTime.FromBinary(0);

            Condition = Condition_AND;

            StationnoEnable = false;
            Stationno = string.Empty;
            StationnameEnable = false;
            Stationname = string.Empty;
            PagingnoEnable = false;
            Pagingno = string.Empty;

            Conversation = false;
            Scanmonitor = false;
            Paging = false;
        }

        ~ClsSearchCondition()
        {
        }

        /// <summary>
        /// Copies every field one by one; the strings are shared references, which is harmless
        /// because strings are immutable.
        /// </summary>
        public ClsSearchCondition(ClsSearchCondition data)
        {
            FromEnable = data.FromEnable;
            FromDate = data.FromDate;
            ToEnable = data.ToEnable;
            ToDate = data.ToDate;

            Condition = data.Condition;

            StationnoEnable = data.StationnoEnable;
            Stationno = data.Stationno;
            StationnameEnable = data.StationnameEnable;
            Stationname = data.Stationname;
            PagingnoEnable = data.PagingnoEnable;
            Pagingno = data.Pagingno;

            Conversation = data.Conversation;
            Scanmonitor = data.Scanmonitor;
            Paging = data.Paging;
        }

        /// <summary>
        /// True when either date bound is enabled; the non-short-circuit | gives the same result as
        /// || for bools.
        /// </summary>
        public bool IsCheckStartTimeRange()
        {
            return (FromEnable | ToEnable);
        }

        /// <summary>
        /// True when any of the three text filters is enabled; the strings are not checked, so an
        /// enabled empty string still counts.
        /// </summary>
        public bool IsCheckNoName()
        {
            return (StationnoEnable | StationnameEnable | PagingnoEnable);
        }
    }
}
