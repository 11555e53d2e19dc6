/*
 * Holds a request to export files: an output folder plus a list of entries, each carrying one file
 * name without extension. The copy constructors duplicate the list and every entry, so a copied
 * request can be changed without affecting its source.
 */
using System.Collections.Generic;

namespace PelreMex.App.Model.Data
{
    /// <summary>
    /// ファイル出力要求データ
    /// </summary>
    public class ClsExportFileRequestData
    {
        /// <summary>
        /// ファイル名（拡張子を除く）
        /// </summary>
        public string Filename { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsExportFileRequestData()
        {
            // Starts as an empty string rather than null, so Filename can be read without a null
            // check.
            Filename = string.Empty;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsExportFileRequestData()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="filename">ファイル拡張子を除くファイル名</param>
        public ClsExportFileRequestData(string filename)
        {
            Filename = filename;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="data">ファイル出力要求データ</param>
        public ClsExportFileRequestData(ClsExportFileRequestData data)
        {
            Filename = data.Filename;
        }
    }

    /// <summary>
    /// ファイル出力要求
    /// </summary>
    public class ClsExportFileRequest
    {
        /// <summary>
        /// 出力要求データリスト
        /// </summary>
        public List<ClsExportFileRequestData> ExportFileRequestList
        { get; set; }

        /// <summary>
        /// 出力先フォルダ
        /// </summary>
        public string OutputFolder { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsExportFileRequest()
        {
            ExportFileRequestList = new List<ClsExportFileRequestData>();
            OutputFolder = string.Empty;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsExportFileRequest()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="data">ファイル出力要求</param>
        public ClsExportFileRequest(ClsExportFileRequest data)
        {
            // A fresh list is built instead of reusing the source's, so adding or removing entries
            // on the copy leaves the source untouched.
            ExportFileRequestList = new List<ClsExportFileRequestData>();
            for (int index = 0; index < data.ExportFileRequestList.Count; index++)
            {
                // Each entry is copied too, so both requests share no entry objects; three source
                // entries yield three new ones.
                ExportFileRequestList.Add(
                    new ClsExportFileRequestData(data.ExportFileRequestList[index]));
            }
            OutputFolder = data.OutputFolder;
        }
    }
}
