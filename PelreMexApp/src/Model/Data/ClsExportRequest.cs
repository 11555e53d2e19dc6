/*
 * Holds a list of export items and an output folder, which start as an empty list and an empty
 * string.
 */
using System.Collections.Generic;

namespace PelreMex.App.Model.Data
{
    public class ClsExportRequest
    {
        public List<ClsExportRequestData> ExportRequestList { get; set; }

        public string OutputFolder { get; set; }

        public ClsExportRequest()
        {
            ExportRequestList = new List<ClsExportRequestData>();
            OutputFolder = string.Empty;
        }

        ~ClsExportRequest()
        {
        }

        /// <summary>
        /// Builds a new list and copies each item through ClsExportRequestData's copy constructor,
        /// so changing either list afterward leaves the other untouched.
        /// </summary>
        public ClsExportRequest(ClsExportRequest data)
        {
            ExportRequestList = new List<ClsExportRequestData>();
            for (int i = 0; i < data.ExportRequestList.Count; i++)
            {
                ExportRequestList.Add(new ClsExportRequestData(data.ExportRequestList[i]));
            }

            OutputFolder = data.OutputFolder;
        }

    }
}
