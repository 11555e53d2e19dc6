/*
 * Defines the common settings document, which is read from and written to a UTF-8 XML file with
 * XmlSerializer under the root CommonSettings element. ClsData is the shared base: it supplies the
 * dispose pattern, an optional DataSet that is disposed with the object, and an error logger that
 * reports its caller's file and line. ProductInfo and LastStateInfo are nested sections, and each
 * type offers CompareTo as an equality test returning 0 or -1 and IsEmpty to tell whether any
 * field is set. Load resets the object through Init before reading, and Save stamps the current
 * software name and version before writing.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace PelreMex.App.Model.Setting
{

    /// <summary>
    /// Serializable base for each settings type in this file; subclasses override the two dispose
    /// hooks rather than Dispose itself.
    /// </summary>
    [System.Serializable()]
    public class ClsData : IDisposable
    {

        #region "IDisposable Support"
        protected bool mDisposedValue;
        public enum LogLevelEnum : int
        {
            eNone = 0, eSimple = 1, eDetail = 2
        }
        /// <summary>
        /// オブジェクトの破棄
        /// </summary>
        /// <remarks></remarks>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        /// <remarks></remarks>
        ~ClsData()
        {
            Dispose(false);
        }

        /// <summary>
        /// オブジェクトの破棄
        /// </summary>
        /// <param name="disposing"></param>
        /// <remarks></remarks>
        protected void Dispose(bool disposing)
        {
            // The flag makes a second call do nothing. The managed hook and the DataSet are only
            // touched when called from Dispose(), not from the finalizer, where those objects may
            // already have been finalized.
            if (!this.mDisposedValue)
            {
                if (disposing)
                {
                    disposeManageResource();
                    if ((mDataSet != null))
                    {
                        mDataSet.Dispose();
                    }
                }
                disposeUnmanageResource();
            }
            this.mDisposedValue = true;
        }

        /// <summary>
        /// マネージリソース開放処理
        /// </summary>
        /// <remarks></remarks>
        protected virtual void disposeManageResource()
        {

        }

        /// <summary>
        /// アンマネージリソース開放処理
        /// </summary>
        /// <remarks></remarks>
        protected virtual void disposeUnmanageResource()
        {

        }
        #endregion

        #region "Death Check"
        /// <summary>データセット</summary>
        protected DataSet mDataSet;

        /// <summary>
        /// ログ出力 エラー
        /// </summary>
        /// <param name="lasterror"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool WriteLogError(int lasterror, string message)
        {
            string filename;
            int lineno;
            // Frame 1 is the caller of WriteLogError, so the logged file and line point at the
            // code that reported the error; the line is 0 when no debug symbols are available.
            System.Diagnostics.StackFrame s = new System.Diagnostics.StackFrame(1, true);
            filename = s.GetFileName();
            lineno = s.GetFileLineNumber();
            // Without debug symbols the frame has no file name, and the declaring type name of
            // this method stands in for it.
            if (string.IsNullOrEmpty(filename))
            {
                filename = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;
            }

            // Writing is handed to the single ClsLogThread instance, and its result is returned
            // unchanged.
            return Controller.LogLibrary.ClsLogThread.GetInstance().WriteLogError(filename, lineno, lasterror, message);
        }
        #endregion
    }

    [System.Serializable()]
    public class ProductInfo : ClsData, System.IComparable
    {
        [System.Xml.Serialization.XmlAttribute("key")]
        public string key { get; set; }
        /// <summary>
        /// Starts with an empty key, so IsEmpty is true for a fresh instance.
        /// </summary>
        public ProductInfo()
        {
            key = string.Empty;
        }
        /// <summary>
        /// Under C# destructor rules, empty finalizers like this one still let the ClsData
        /// finalizer run after them, so Dispose(false) happens on collection.
        /// </summary>
        ~ProductInfo()
        {
        }

        /// <summary>
        /// 比較
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public int CompareTo(object obj)
        {
            ProductInfo src = (ProductInfo)obj;

            // Returns only 0 or -1; whether the key values match is decided by
            // ClsDefine.StringCompareTo.
            if (ClsDefine.StringCompareTo(key, src.key) == false) { return -1; }

            return 0;
        }

        /// <summary>
        /// クラスが空か判断
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool IsEmpty()
        {
            if (!(string.IsNullOrEmpty(key))) { return false; }

            return true;
        }

    }

    [System.Serializable()]
    public class SystemInfoCommonSettings : ClsData, System.IComparable
    {
        [System.Xml.Serialization.XmlAttribute("name")]
        public string name { get; set; }

        public SystemInfoCommonSettings()
        {
            name = string.Empty;
        }
        ~SystemInfoCommonSettings()
        {
        }

        /// <summary>
        /// 比較
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public int CompareTo(object obj)
        {
            SystemInfoCommonSettings src = (SystemInfoCommonSettings)obj;

            if (ClsDefine.StringCompareTo(name, src.name) == false) { return -1; }

            return 0;
        }

        /// <summary>
        /// クラスが空か判断
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool IsEmpty()
        {
            if (!(string.IsNullOrEmpty(name))) { return false; }

            return true;
        }

    }

    [System.Serializable()]
    public class LastStateInfo : ClsData, System.IComparable
    {
        public SystemInfoCommonSettings system { get; set; }

        public LastStateInfo()
        {
            system = new SystemInfoCommonSettings();
        }
        ~LastStateInfo()
        {
        }

        /// <summary>
        /// 比較
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public int CompareTo(object obj)
        {
            LastStateInfo src = (LastStateInfo)obj;

            // Only this side's section is required. If this.system is null, the sections are not
            // compared and the result is 0, even when src.system is set.
            if (system != null && src.system != null)
            {
                if (system.CompareTo(src.system) != 0) { return -1; }
            }
            else if (system != null && src.system == null)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// クラスが空か判断
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool IsEmpty()
        {
            // A null section counts as empty, as does one whose name is null or empty.
            if (system != null) { if (system.IsEmpty() == false) { return false; } }

            return true;
        }

    }

    [XmlRoot("CommonSettings")]
    [System.Serializable()]
    public class ClsCommonSettingData : ClsData, System.IComparable
    {
        #region "プロパティ"
        /// <summary>
        /// A runtime flag only, not written to the file; Init clears it and a successful Load sets
        /// it.
        /// </summary>
        [XmlIgnore()]
        public bool LoadSuccess { get; set; }

        ///<summary> ソフトウェア名</summary>
        [System.Xml.Serialization.XmlAttribute("softwareName")]
        public string softwareName { get; set; }

        ///<summary> システム設定バージョン </summary>
        [System.Xml.Serialization.XmlAttribute("version")]
        public string version { get; set; }

        /// <summary>
        /// システム情報（コモン）
        /// </summary>
        public LastStateInfo lastState { get; set; }

        /// <summary>
        /// 製品情報
        /// </summary>
        public ProductInfo productInfo { get; set; }

        #endregion

        public ClsCommonSettingData()
        {
            // XmlSerializer also calls this constructor during Load, so attributes or sections
            // missing from the file keep the Init defaults rather than becoming null.
            Init();
        }
        ~ClsCommonSettingData()
        {
        }

        /// <summary>
        /// ファイル読込み
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool Load(string Path)
        {
            // Init runs first so that, if reading or parsing throws, this object is left in its
            // default state with LoadSuccess false.
            try
            {
                //システム情報クラスの初期化
                Init();

                //タグの属性　非表示
                XmlSerializer xmls = new XmlSerializer(typeof(ClsCommonSettingData));
                ClsCommonSettingData src;

                // Path here is the string parameter, which hides the System.IO.Path class inside
                // this method; the file is read as UTF-8.
                using (StreamReader sr = new StreamReader(Path, System.Text.Encoding.UTF8))
                {
                    //XMLファイルから読み込み、逆シリアル化する
                    src = (ClsCommonSettingData)xmls.Deserialize(sr);
                }

                //値の移行
                softwareName = src.softwareName;
                version = src.version;

                // Sections are taken over by reference from the deserialized copy, and a null
                // section is replaced by an empty one, so callers never see null after a
                // successful load.
                if (src.lastState != null)
                {
                    lastState = src.lastState;
                }
                else
                {
                    lastState = new LastStateInfo();
                }

                if (src.productInfo != null)
                {
                    productInfo = src.productInfo;
                }
                else
                {
                    productInfo = new ProductInfo();
                }

                LoadSuccess = true;
            }
            catch (Exception ex)
            {
                // Any failure, from a missing file to malformed XML, is printed to the console and
                // reported as false rather than thrown.
                System.Console.WriteLine(ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// ファイル書込み
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool Save(string Path)
        {
            try
            {
                //設定ファイル格納フォルダが存在しない場合は生成する
                // A bare file name has no folder to create; '/' separates folders as '\\' does.
                string parentDir = Path.Substring(0, Math.Max(0, Path.LastIndexOfAny(new char[] { '\\', '/' })));
                // Example: for C:\cfg\common.xml the last separator is at index 6, so parentDir is
                // C:\cfg; for common.xml the index is -1, clamped to 0, which gives an empty
                // parentDir.
                if (parentDir.Length > 0 && System.IO.Directory.Exists(parentDir) == false)
                {
                    System.IO.Directory.CreateDirectory(parentDir);
                }

                //タグの属性情報設定
                string name = string.Empty;
                string version = string.Empty;
                // Save overwrites this object's softwareName and version with the running
                // software's values, so both the saved file and this instance carry them.
                ClsDefine.GetSoftwareInfo(ref name, ref version);
                this.softwareName = name;
                this.version = version;

                XmlSerializer xmls = new XmlSerializer(typeof(ClsCommonSettingData));
                // false means an existing file is overwritten, not appended to.
                using (StreamWriter sw = new StreamWriter(Path, false, System.Text.Encoding.UTF8))
                {
                    // シリアル化してXMLファイルに保存する
                    xmls.Serialize(sw, this);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 比較
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public int CompareTo(object obj)
        {
            // The same null rule applies to each section as in LastStateInfo.CompareTo: a null
            // section on this side matches anything.
            ClsCommonSettingData src = (ClsCommonSettingData)obj;

            if (ClsDefine.StringCompareTo(softwareName, src.softwareName) == false) { return -1; }
            if (ClsDefine.StringCompareTo(version, src.version) == false) { return -1; }

            if (lastState != null && src.lastState != null)
            {
                if (lastState.CompareTo(src.lastState) != 0) { return -1; }
            }
            else if (lastState != null && src.lastState == null)
            {
                return -1;
            }
            if (productInfo != null && src.productInfo != null)
            {
                if (productInfo.CompareTo(src.productInfo) != 0) { return -1; }
            }
            else if (productInfo != null && src.productInfo == null)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// クラスが空か判断
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool IsEmpty()
        {
            // softwareName and version are ignored, so a freshly initialised object counts as
            // empty.
            if (lastState != null) { if (lastState.IsEmpty() == false) { return false; } }
            if (productInfo != null) { if (productInfo.IsEmpty() == false) { return false; } }

            return true;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool Init()
        {
        	// Name and version come from ClsDefine.GetSoftwareInfo, and both sections are replaced
        	// with new empty instances.
        	LoadSuccess = false;

          string name = string.Empty;
          string version = string.Empty;

        	ClsDefine.GetSoftwareInfo(ref name, ref version);          

        	this.softwareName = name;
        	this.version = version;

        	lastState = new LastStateInfo();
        	productInfo = new ProductInfo();

        	return true;
        }
    }
}
