/*
 * Option settings stored as XML. ClsOptionSettingData is the OptionSettings root, with
 * softwareName and version attributes, and it holds a SystemInfoOptionSettings (name attribute)
 * that in turn holds an OptionsInfo (recordingDataFolderPath attribute). Load deserializes a file
 * through XmlSerializer and copies its values into this instance, and Save stamps the current
 * software name and version before writing. Each class has a copy constructor that builds new
 * nested objects instead of sharing them, an IsEmpty test, and a CompareTo that tests equality
 * field by field. Init sets the defaults; it runs from the default constructor and at the start of
 * Load.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using PelreMex.App.Controller.LogLibrary;

namespace PelreMex.App.Model.Setting
{
    /// <summary>
    /// Innermost settings element; its single value is written as an XML attribute and starts as an
    /// empty string.
    /// </summary>
    [Serializable()]
    public class OptionsInfo : ClsData, IComparable
    {
        #region プロパティ

        /// <summary>
        /// 録音ファイルを保存するフォルダのパス
        /// </summary>
        [XmlAttribute("recordingDataFolderPath")]
        public string recordingDataFolderPath { get; set; }

        #endregion

        #region コンストラクタ(Constructor)

        /// <summary>
        /// デフォルトのコンストラクタ
        /// </summary>
        public OptionsInfo()
        {
            this.recordingDataFolderPath = string.Empty;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~OptionsInfo()
        {
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data"></param>
        public OptionsInfo( OptionsInfo data )
        {
            this.recordingDataFolderPath = data.recordingDataFolderPath;
        }

        #endregion

        #region IComparable メンバ

        /// <summary>
        /// Returns only 0 (equal) or -1 (different) and never 1, so it answers equality rather than
        /// order. obj must be a non-null OptionsInfo, or the cast or the field access throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            OptionsInfo Obj = ( OptionsInfo )obj;

            // A false result from ClsDefine.StringCompareTo is taken as a mismatch.
            if (false == ClsDefine.StringCompareTo(this.recordingDataFolderPath, Obj.recordingDataFolderPath ))
            {
                return -1;
            }

            return 0;
        }

        #endregion
        
        #region メソッド(Method)

        /// <summary>
        /// 全ての情報が空かどうかを判定する
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            // Empty means the folder path is null or an empty string.
            if( false == string.IsNullOrEmpty( this.recordingDataFolderPath ) )
            {
                return false;
            }

            return true;
        }

        #endregion
    }

    /// <summary>
    /// Holds the system name and its OptionsInfo; the default constructor supplies a non-null,
    /// empty options object.
    /// </summary>
    [Serializable()]
    public class SystemInfoOptionSettings : ClsData, IComparable
    {
        #region プロパティ

        /// <summary>
        /// システム名
        /// </summary>
        [XmlAttribute("name")]
        public string name { get; set; }

        /// <summary>
        /// オプション設定
        /// </summary>
        public OptionsInfo options { get; set; }

        #endregion

        #region コンストラクタ(Constructor)

        /// <summary>
        /// デフォルトのコンストラクタ
        /// </summary>
        public SystemInfoOptionSettings()
        {
            this.name = string.Empty;
            this.options = new OptionsInfo();
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~SystemInfoOptionSettings()
        {
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data"></param>
        public SystemInfoOptionSettings( SystemInfoOptionSettings data )
        {
            this.name = data.name;
            // Builds a new OptionsInfo, so the copy never shares options with data; data.options
            // must be non-null.
            this.options = new OptionsInfo(data.options);
        }

        #endregion

        #region IComparable メンバ

        public int CompareTo(object obj)
        {
            SystemInfoOptionSettings Obj = (SystemInfoOptionSettings)obj;

            if (false == ClsDefine.StringCompareTo(this.name, Obj.name))
            {
                return -1;
            }

            // Two null options count as equal, while one null and one set count as different.
            if (this.options != null && Obj.options != null)
            {
                if (0 != this.options.CompareTo(Obj.options))
                {
                    return -1;
                }
            }
            else if (this.options != null || Obj.options != null)
            {
                return -1;
            }

            return 0;
        }

        #endregion

        #region メソッド(Method)

        /// <summary>
        /// 全ての情報が空かどうかを判定する
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            if (false == string.IsNullOrEmpty(this.name))
            {
                return false;
            }

            // A null options object counts as empty.
            if ((this.options != null) && (false == this.options.IsEmpty()))
            {
                return false;
            }

            return true;
        }

        #endregion
    }

    /// <summary>
    /// オプションの設定情報
    /// </summary>
    [Serializable()]
    [XmlRoot("OptionSettings")]
    public class ClsOptionSettingData : ClsData, IComparable
    {
        /// <summary>
        ///  設定情報のロードが成功したかどうかの判定用
        /// </summary>
        [XmlIgnore]
        public bool LoadSuccess { get; set; }

        #region プロパティ

        /// <summary>
        /// ソフトウェア名
        /// </summary>
        [XmlAttribute("softwareName")]
        public string softwareName { get; set; }

        /// <summary>
        /// バージョン
        /// </summary>
        [XmlAttribute("version")]
        public string version { get; set; }

        /// <summary>
        /// システム情報
        /// </summary>
        public SystemInfoOptionSettings system { get; set; }

        #endregion

        #region コンストラクタ(Constructor)


        /// <summary>
        /// デフォルトのコンストラクタ
        /// </summary>
        public ClsOptionSettingData() 
        {
            // Fills the defaults through Init. XmlSerializer also runs this constructor when it
            // builds an instance during Load.
            Init();
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsOptionSettingData()
        {
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data"></param>
        public ClsOptionSettingData( ClsOptionSettingData data )
        {
            this.LoadSuccess = data.LoadSuccess;
            this.softwareName = data.softwareName;
            this.version = data.version;
            // data.system must be non-null; the copy is deep all the way down to OptionsInfo.
            this.system = new SystemInfoOptionSettings(data.system);
        }

        #endregion

        #region メソッド(Method)
        /// <summary>
        /// 設定情報のロード処理
        /// </summary>
        /// <param name="Path">ロードするパス</param>
        /// <returns>成否</returns>
        public bool Load(string Path)
        {
            // Init runs first inside the try. If reading or parsing then fails, the instance holds
            // defaults rather than its earlier values, LoadSuccess stays false, the message goes
            // to the console, and false is returned.
            try
            {
                //情報を一度初期化
                this.Init();

                ClsOptionSettingData optionSettingData;

                //シリアライズの為の情報を作成
                XmlSerializer serializer = new XmlSerializer(typeof(ClsOptionSettingData));

                // The file is read as UTF-8. The deserialized object starts from the default
                // constructor, so an attribute missing from the file keeps the running software's
                // name or version.
                using (StreamReader reader = new StreamReader(Path, System.Text.Encoding.UTF8))
                {
                    //ロード
                    optionSettingData = (ClsOptionSettingData)serializer.Deserialize(reader);
                }

                //メンバに値を保存

                this.softwareName = optionSettingData.softwareName;
                this.version = optionSettingData.version;

                // Keeps system non-null after a successful load; a loaded system object is used as
                // is, not copied.
                if (optionSettingData.system != null)
                {
                    this.system = optionSettingData.system;
                }
                else
                {
                    this.system = new SystemInfoOptionSettings();
                }

                // LoadSuccess is marked XmlIgnore, so it is set true only here and never from the
                // file.
                LoadSuccess = true;
            }

            catch (Exception exception)
            {

                Console.WriteLine(exception.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 設定情報のセーブ処理
        /// </summary>
        /// <param name="Path">セーブするパス</param>
        /// <returns>成否</returns>
        public bool Save(string Path)
        {
            try
            {
                //フォルダーが無ければ作成
                // A bare file name has no folder to create; '/' separates folders as '\\' does.
                string folderName = Path.Substring(0, Math.Max(0, Path.LastIndexOfAny(new char[] { '\\', '/' })));
                if (folderName.Length > 0 && false == System.IO.Directory.Exists(folderName))
                {
                    System.IO.Directory.CreateDirectory(folderName);
                }

                //ソフトウェア名とバージョンを取得して保存
                string appName = string.Empty;
                string version = string.Empty;
                // The saved file records the running software's name and version, not the ones
                // loaded earlier, and this instance's fields change as well.
                ClsDefine.GetSoftwareInfo(ref appName, ref version);
                this.softwareName = appName;
                this.version = version;

                //シリアライズの為の情報を作成
                XmlSerializer serializer = new XmlSerializer(typeof(ClsOptionSettingData));


                // Passing false overwrites any existing file; the whole object, including system
                // and options, is written as UTF-8 XML.
                using (StreamWriter writer = new StreamWriter(Path, false, System.Text.Encoding.UTF8))
                {
                    //セーブ
                    serializer.Serialize(writer, this);
                }

            }
            catch (Exception exception)
            {
                
                // A failure in creating the folder or in writing is printed and returns false.
                Console.WriteLine(exception.Message);
                return false;
            }

            return true;
        }

        #endregion

        #region IComparable メンバ

        /// <summary>
        /// Compares softwareName, then version, then system, returning -1 at the first difference
        /// and 0 only when all three match.
        /// </summary>
        public int CompareTo(object obj)
        {
            ClsOptionSettingData Obj = (ClsOptionSettingData)obj;

            if (false == ClsDefine.StringCompareTo(this.softwareName, Obj.softwareName))
            {
                return -1;
            }

            if (false == ClsDefine.StringCompareTo(this.version, Obj.version))
            {
                return -1;
            }

            // As in SystemInfoOptionSettings, two nulls match and exactly one null is a
            // difference.
            if (this.system != null && Obj.system != null)
            {
                if (0 != this.system.CompareTo(Obj.system))
                {
                    return -1;
                }
            }
            else if (this.system != null || Obj.system != null)
            {
                return -1;
            }

            return 0;
        }

        #endregion

        #region メソッド(Method)

        /// <summary>
        /// 全ての情報が空かどうかを判定する
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            // softwareName and version are not checked: the settings count as empty whenever
            // system is null or itself empty.
            if ((this.system != null) && (false == this.system.IsEmpty()))
            {
                return false;
            }

            return true;
        }
        #endregion
        
        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <returns></returns>
        public bool Init()
        {

            //初期化
            LoadSuccess = false;
            string appName = string.Empty;
            string version = string.Empty;
            // GetSoftwareInfo supplies the name and version through the ref parameters, which
            // start empty.
            ClsDefine.GetSoftwareInfo(ref appName, ref version);
            this.softwareName = appName;
            this.version = version;
            // A fresh empty system replaces any previous one, so Init discards any loaded
            // settings.
            this.system = new SystemInfoOptionSettings();

            // Always returns true, so the result tells the caller nothing.
            return true;
        }
    }
}
