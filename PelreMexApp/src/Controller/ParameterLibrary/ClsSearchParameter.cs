/*
 * Defines the messages that report search progress: a base class whose Parameter tag names the
 * kind, and three derived classes for a status change, a list of results, and an end report with
 * no payload. The default and payload constructors of each derived class set its own tag. The
 * static Copy switches on the tag to pick the matching copy constructor, so the tag and the
 * runtime class must agree. Copies hold their own status object or their own list of newly built
 * result entries, not the sender's instances.
 */
using System.Collections.Generic;
using PelreMex.App.Model.Data;

namespace PelreMex.App.Controller.ParameterLibrary
{
    public class ClsSearchParameter
    {
        #region Property
        public enum ParameterKindEnum
        {
            eNothing,
            eSearchStatusChangeReport,
            eSearchResultReport,
            eSearchEndReport,
        }
        /// <summary>
        /// The setter is public. A tag that no longer matches the object's class makes Copy's cast
        /// throw InvalidCastException, or, for eNothing, lose the payload.
        /// </summary>
        public ParameterKindEnum Parameter { get; set; }
        #endregion

        #region Constructor/Destructor
        public ClsSearchParameter()
        {
            this.Parameter = ParameterKindEnum.eNothing;
        }

        ~ClsSearchParameter()
        {
        }

        public ClsSearchParameter(ParameterKindEnum parameter)
        {
            this.Parameter = parameter;
        }

        public ClsSearchParameter(ClsSearchParameter data)
        {
            this.Parameter = data.Parameter;
        }

        /// <summary>
        /// Returns null for null input; otherwise it returns a new object of the class named by the
        /// tag. Example: a result report with three entries takes the eSearchResultReport branch
        /// and returns a new report whose list holds three newly constructed ClsSearchResultData
        /// objects. A tag value outside the four cases leaves the result null.
        /// </summary>
        public static ClsSearchParameter Copy(ClsSearchParameter data)
        {
            ClsSearchParameter copy = null;

            // A message built with its default constructor holds no parameter; nor does its copy.
            if (data == null)
            {
                return copy;
            }
            switch (data.Parameter)
            {
                // Each non-eNothing case casts data to the class for its tag, which throws
                // InvalidCastException if the object is not actually that class.
                case ClsSearchParameter.ParameterKindEnum.eNothing:
                    copy = new ClsSearchParameter(data);
                    break;
                case ClsSearchParameter.ParameterKindEnum.eSearchStatusChangeReport:
                    copy = new ClsSearchParameterSearchStatusChangeReport((ClsSearchParameterSearchStatusChangeReport)data);
                    break;
                case ClsSearchParameter.ParameterKindEnum.eSearchResultReport:
                    copy = new ClsSearchParameterSearchResultReport((ClsSearchParameterSearchResultReport)data);
                    break;
                case ClsSearchParameter.ParameterKindEnum.eSearchEndReport:
                    copy = new ClsSearchParameterSearchEndReport((ClsSearchParameterSearchEndReport)data);
                    break;
            }
            return copy;
        }
        #endregion
    }

    public class ClsSearchParameterSearchStatusChangeReport : ClsSearchParameter
    {
        #region Property
        public ClsSearchStatus SearchStatus { get; set; }   //status of process "searching"
        #endregion

        #region Constructor/Destructor
        public ClsSearchParameterSearchStatusChangeReport()
        {
            this.Parameter = ParameterKindEnum.eSearchStatusChangeReport;
            // Starts with a new ClsSearchStatus, so the default message never carries a null
            // status.
            this.SearchStatus = new ClsSearchStatus();
        }

        ~ClsSearchParameterSearchStatusChangeReport()
        {
        }

        public ClsSearchParameterSearchStatusChangeReport(ClsSearchStatus status)
        {
            this.Parameter = ParameterKindEnum.eSearchStatusChangeReport;
            this.SearchStatus = new ClsSearchStatus(status);
        }

        public ClsSearchParameterSearchStatusChangeReport(ClsSearchParameterSearchStatusChangeReport data)
        {
            this.Parameter = data.Parameter;
            this.SearchStatus = new ClsSearchStatus(data.SearchStatus);
        }
        #endregion
    }

    public class ClsSearchParameterSearchResultReport : ClsSearchParameter
    {
        #region Property
        /// <summary>
        /// Every constructor assigns a new list, empty in the default case, so the list starts
        /// non-null and is never the caller's list object.
        /// </summary>
        public List<ClsSearchResultData> SearchResultDataList { get; set; }
        #endregion

        #region Constructor/Destructor
        public ClsSearchParameterSearchResultReport()
        {
            this.Parameter = ParameterKindEnum.eSearchResultReport;
            this.SearchResultDataList = new List<ClsSearchResultData>();
        }

        /// <summary>
        /// searchresultdata must not be null, since its Count is read. Each entry is rebuilt with
        /// the ClsSearchResultData constructor that takes an entry, and an empty input gives an
        /// empty report.
        /// </summary>
        public ClsSearchParameterSearchResultReport(List<ClsSearchResultData> searchresultdata)
        {
            this.Parameter = ParameterKindEnum.eSearchResultReport;
            this.SearchResultDataList = new List<ClsSearchResultData>();
            for (int ii = 0; ii < searchresultdata.Count; ii++)
            {
                this.SearchResultDataList.Add(new ClsSearchResultData(searchresultdata[ii]));
            }
        }

        ~ClsSearchParameterSearchResultReport()
        {
        }

        /// <summary>
        /// Rebuilds every entry of data's list the same way, so the copy and the original share no
        /// list and no entry objects. data's list must be non-null.
        /// </summary>
        public ClsSearchParameterSearchResultReport(ClsSearchParameterSearchResultReport data)
        {
            this.Parameter = data.Parameter;
            this.SearchResultDataList = new List<ClsSearchResultData>();
            for (int ii = 0; ii < data.SearchResultDataList.Count; ii++)
            {
                this.SearchResultDataList.Add(new ClsSearchResultData(data.SearchResultDataList[ii]));
            }
        }
        #endregion
    }

    /// <summary>
    /// Has no payload beyond the tag, so its copy constructor only carries Parameter across.
    /// </summary>
    public class ClsSearchParameterSearchEndReport : ClsSearchParameter
    {
        #region Constructor/Destructor
        public ClsSearchParameterSearchEndReport()
        {
            this.Parameter = ParameterKindEnum.eSearchEndReport;
        }

        ~ClsSearchParameterSearchEndReport()
        {
        }

        public ClsSearchParameterSearchEndReport(ClsSearchParameterSearchEndReport data)
        {
            this.Parameter = data.Parameter;
        }
        #endregion
    }
}
