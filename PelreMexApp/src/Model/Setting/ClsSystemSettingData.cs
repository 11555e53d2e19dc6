/*
 * Defines the system settings document, which is read from and written to a UTF-8 XML file with
 * XmlSerializer under the root SystemSettings element. The tree runs from ClsSystemSettingData to
 * one SystemInfoSystemSettings. That object holds a list of equipment, each with a NetworkInfo and
 * a list of station entries, plus a flat list of stationName pairs. Every type has a copy
 * constructor that copies nested objects and lists into new instances, a CompareTo that returns 0
 * for equal content and -1 otherwise, and an IsEmpty check. Lookup helpers map a station id to its
 * name, and a combined station number to the station's number field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace PelreMex.App.Model.Setting
{
    /// <summary>
    /// Pairs an id string with a display name, both serialized as attributes; GetStationName
    /// searches a list of these.
    /// </summary>
    [System.Serializable()]
    public class stationName : ClsData, System.IComparable
    {
        [System.Xml.Serialization.XmlAttribute("id")]
        public string id { get; set; }

        [System.Xml.Serialization.XmlAttribute("name")]
        public string name { get; set; }

        public stationName()
        {
            id = string.Empty;
            name = string.Empty;
        }
        ~stationName()
        {
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data"></param>
        /// <remarks></remarks>
        public stationName(stationName data)
        {
            // A plain field copy; strings are immutable, so the copy is independent of data.
            id = data.id;
            name = data.name;
        }

        /// <summary>
        /// 比較
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public int CompareTo(object obj)
        {
            stationName src = (stationName)obj;

            if (ClsDefine.StringCompareTo(id, src.id) == false) { return -1; }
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
            if (!(string.IsNullOrEmpty(id))) { return false; }
            if (!(string.IsNullOrEmpty(name))) { return false; }

            return true;
        }
    }
    /// <summary>
    /// One station on a piece of equipment. Its id is matched against the line number in
    /// GetStationNumber, and doRecording is counted by equipment.GetRecordingCount.
    /// </summary>
    [System.Serializable()]
    public class station : ClsData, System.IComparable
    {
        #region "プロパティ"

        [System.Xml.Serialization.XmlAttribute("id")]
        public int id { get; set; }

        [System.Xml.Serialization.XmlAttribute("type")]
        public string type { get; set; }

        [System.Xml.Serialization.XmlAttribute("number")]
        public string number { get; set; }

        [System.Xml.Serialization.XmlAttribute("name")]
        public string name { get; set; }

        [System.Xml.Serialization.XmlAttribute("doRecording")]
		public bool doRecording { get; set; }

		[System.Xml.Serialization.XmlAttribute("enableRecordingPaging")]
		public bool enableRecordingPaging { get; set; }

        /// <summary>
        /// Runtime state only: it is not written to XML, not compared and not checked by IsEmpty,
        /// but the copy constructor carries it over.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public Data.Status status { get; set; }

        #endregion

        public station()
        {
            // Every default is zero, empty or false, which is exactly what IsEmpty tests for;
            // status starts as Data.Status.None.
            id = 0;
            type = string.Empty;
            number = string.Empty;
            name = string.Empty;
            doRecording = false;
			enableRecordingPaging = false;
            status = Data.Status.None;
		}
        ~station()
        {
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data"></param>
        /// <remarks></remarks>
        public station(station data)
        {
            id = data.id;
            type = data.type;
            number = data.number;
            name = data.name;
			doRecording = data.doRecording;
			enableRecordingPaging = data.enableRecordingPaging;
            status = data.status;
		}

        /// <summary>
        /// 比較
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public int CompareTo(object obj)
        {
            // Numbers and flags are compared directly, and strings through
            // ClsDefine.StringCompareTo, stopping at the first difference.
            station src = (station)obj;

            if (id != src.id) { return -1; }
            if (ClsDefine.StringCompareTo(type, src.type) == false) { return -1; }
            if (ClsDefine.StringCompareTo(number, src.number) == false) { return -1; }
            if (ClsDefine.StringCompareTo(name, src.name) == false) { return -1; }
            if (doRecording != src.doRecording) { return -1; }
			if (enableRecordingPaging != src.enableRecordingPaging) { return -1; }
			return 0;
        }

        /// <summary>
        /// クラスが空か判断
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool IsEmpty()
        {
            // A station is empty only when every saved field still holds its constructor default.
            if (id != 0) { return false; }
            if (!(string.IsNullOrEmpty(type))) { return false; }
            if (!(string.IsNullOrEmpty(number))) { return false; }
            if (!(string.IsNullOrEmpty(name))) { return false; }
			if (doRecording == true) { return false; }
			if (enableRecordingPaging == true) { return false; }
			return true;
        }
    }

    /// <summary>
    /// Network settings of one piece of equipment, stored as attributes of a network element.
    /// </summary>
    [System.Serializable()]
    public class NetworkInfo : ClsData, System.IComparable
    {
        [System.Xml.Serialization.XmlAttribute("ipAddress")]
        public string ipAddress { get; set; }

        [System.Xml.Serialization.XmlAttribute("subnetMask")]
        public string subnetMask { get; set; }

        [System.Xml.Serialization.XmlAttribute("defaultGateway")]
        public string defaultGateway { get; set; }

        [System.Xml.Serialization.XmlAttribute("tcpPort")]
        public int tcpPort { get; set; }

        public NetworkInfo()
        {
            ipAddress = string.Empty;
            subnetMask = string.Empty;
            defaultGateway = string.Empty;
            tcpPort = 0;
        }
        ~NetworkInfo()
        {
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data"></param>
        /// <remarks></remarks>
        public NetworkInfo(NetworkInfo data)
        {
            ipAddress = data.ipAddress;
            subnetMask = data.subnetMask;
            defaultGateway = data.defaultGateway;
            tcpPort = data.tcpPort;
        }

        /// <summary>
        /// 比較
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public int CompareTo(object obj)
        {
            NetworkInfo src = (NetworkInfo)obj;

            if (ClsDefine.StringCompareTo(ipAddress, src.ipAddress) == false) { return -1; }
            if (ClsDefine.StringCompareTo(subnetMask, src.subnetMask) == false) { return -1; }
            if (ClsDefine.StringCompareTo(defaultGateway, src.defaultGateway) == false) { return -1; }
            if (tcpPort != src.tcpPort) { return -1; }
            return 0;
        }

        /// <summary>
        /// クラスが空か判断
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool IsEmpty()
        {
            if (!(string.IsNullOrEmpty(ipAddress))) { return false; }
            if (!(string.IsNullOrEmpty(subnetMask))) { return false; }
            if (!(string.IsNullOrEmpty(defaultGateway))) { return false; }
            if (tcpPort != 0) { return false; }
            return true;
        }
    }

    /// <summary>
    /// One piece of equipment: attributes for id, type and name, a network child element, and a
    /// stationList element holding its stations in file order.
    /// </summary>
    [System.Serializable()]
    public class equipment : ClsData, System.IComparable
    {
        #region "プロパティ"
        [System.Xml.Serialization.XmlAttribute("id")]
        public int id { get; set; }

        [System.Xml.Serialization.XmlAttribute("type")]
        public string type { get; set; }

        [System.Xml.Serialization.XmlAttribute("name")]
        public string name { get; set; }

        public NetworkInfo network { get; set; }

        public List<station> stationList { get; set; }
        #endregion

        public equipment()
        {
            id = 0;
            type = string.Empty;
            name = string.Empty;
            // Both children start non-null, so callers can use them without checks after
            // construction or deserialization.
            network = new NetworkInfo();
            stationList = new List<station>();
        }
        ~equipment()
        {
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data"></param>
        /// <remarks></remarks>
        public equipment(equipment data)
        {
            id = data.id;
            type = data.type;
            name = data.name;

            // The network is cloned rather than shared, and each station is copied, so edits to
            // the copy never reach data; a null stationList in data yields an empty list.
            network = new NetworkInfo(data.network);

            stationList = new List<station>();
            if (data.stationList != null)
            {
                for (int i = 0; i < data.stationList.Count; i++)
                {
                    stationList.Add(new station(data.stationList[i]));
                }
            }
        }

        /// <summary>
        /// 比較
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public int CompareTo(object obj)
        {
            equipment src = (equipment)obj;

            // Scalars are compared first, then the network, with a one-sided null rule: a null
            // network on this side is not compared.
            if (id != src.id) { return -1; }
            if (ClsDefine.StringCompareTo(type, src.type) == false) { return -1; }
            if (ClsDefine.StringCompareTo(name, src.name) == false) { return -1; }
            if (network != null && src.network != null)
            {
                if (network.CompareTo(src.network) != 0) { return -1; }
            }
            else if (network != null && src.network == null)
            {
                return -1;
            }
            // An empty list on either side is treated like a missing one, and differs from a
            // non-empty list. The order of the stations matters.
            if (stationList != null && stationList.Count > 0 && src.stationList != null && src.stationList.Count > 0)
            {
                // Example: lists of 2 and 3 stations differ at once by count, while two lists of 2
                // are compared pairwise, stopping at the first pair whose CompareTo is nonzero.
                if (stationList.Count != src.stationList.Count) { return -1; }
                for (int i = 0; i < stationList.Count; i++)
                {
                    if (stationList[i].CompareTo(src.stationList[i]) != 0) { return -1; }
                }
            }
            else if ((stationList != null && stationList.Count > 0) != (src.stationList != null && src.stationList.Count > 0))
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
            if (id != 0) { return false; }
            if (!(string.IsNullOrEmpty(type))) { return false; }
            if (!(string.IsNullOrEmpty(name))) { return false; }
            // A null network or a null stationList counts as empty, just as an empty one does.
            if (network != null) { if (network.IsEmpty() == false) { return false; } }
            if (stationList != null) { if (stationList.Count > 0) { return false; } }

            return true;
        }

        /// <summary>
        /// 録音対象フラグ数取得
        /// </summary>
        /// <returns></returns>
        public int GetRecordingCount()
        {
            // Counts the stations whose doRecording is set, and a null list gives 0. Example:
            // three stations with flags true, false, true give 2.
            int cnt = 0;
            if (stationList == null) { return 0; }

            for (int i = 0; i < stationList.Count; i++)
            {
                if (stationList[i].doRecording) { cnt++; }
            }
            return cnt;
        }
    }
    /// <summary>
    /// Top of the system tree: name and password attributes, then the equipment list and the list
    /// of all station names.
    /// </summary>
    [System.Serializable()]
    public class SystemInfoSystemSettings : ClsData, System.IComparable
    {
        #region "プロパティ"
        [System.Xml.Serialization.XmlAttribute("name")]
        public string name { get; set; }

        [System.Xml.Serialization.XmlAttribute("password")]
        public string password { get; set; }

        public List<equipment> equipmentList { get; set; }

        public List<stationName> allStationsNameList { get; set; }

        #endregion

        public SystemInfoSystemSettings()
        {
            name = string.Empty;
            password = string.Empty;
            equipmentList = new List<equipment>();
            // The lists start empty, not null, so lookups and copy loops work on a new instance.
            allStationsNameList = new List<stationName>();
        }
        ~SystemInfoSystemSettings()
        {
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data"></param>
        /// <remarks></remarks>
        public SystemInfoSystemSettings(SystemInfoSystemSettings data)
        {
            // Deep copy: each equipment is copied through its own copy constructor, which in turn
            // copies its network and stations; null lists in data become empty lists.
            name = data.name;
            password = data.password;
            equipmentList = new List<equipment>();
            if (data.equipmentList != null)
            {
                for (int i = 0; i < data.equipmentList.Count; i++)
                {
                    equipmentList.Add(new equipment(data.equipmentList[i]));
                }
            }
            allStationsNameList = new List<stationName>();
            if (data.allStationsNameList != null)
            {
                for (int i = 0; i < data.allStationsNameList.Count; i++)
                {
                    allStationsNameList.Add(new stationName(data.allStationsNameList[i]));
                }
            }
        }

        /// <summary>
        /// 比較
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public int CompareTo(object obj)
        {
            SystemInfoSystemSettings src = (SystemInfoSystemSettings)obj;

            if (ClsDefine.StringCompareTo(name, src.name) == false) { return -1; }
            // password is compared like any other string, so a changed password alone makes the
            // settings differ.
            if (ClsDefine.StringCompareTo(password, src.password) == false) { return -1; }
            // Lists are compared in order, element by element, using the same rule for null and
            // empty lists as equipment.CompareTo.
            if (equipmentList != null && equipmentList.Count > 0 && src.equipmentList != null && src.equipmentList.Count > 0)
            {
                if (equipmentList.Count != src.equipmentList.Count) { return -1; }
                for (int i = 0; i < equipmentList.Count; i++)
                {
                    if (equipmentList[i].CompareTo(src.equipmentList[i]) != 0) { return -1; }
                }
            }
            else if ((equipmentList != null && equipmentList.Count > 0) != (src.equipmentList != null && src.equipmentList.Count > 0))
            {
                return -1;
            }
            if (allStationsNameList != null && allStationsNameList.Count > 0 && src.allStationsNameList != null && src.allStationsNameList.Count > 0)
            {
                if (allStationsNameList.Count != src.allStationsNameList.Count) { return -1; }
                for (int i = 0; i < allStationsNameList.Count; i++)
                {
                    if (allStationsNameList[i].CompareTo(src.allStationsNameList[i]) != 0) { return -1; }
                }
            }
            else if ((allStationsNameList != null && allStationsNameList.Count > 0) != (src.allStationsNameList != null && src.allStationsNameList.Count > 0))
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
            if (!(string.IsNullOrEmpty(name))) { return false; }
            if (!(string.IsNullOrEmpty(password))) { return false; }
            // A list that is null or has no items counts as empty, but a list holding only empty
            // equipment still makes the system non-empty.
            if (equipmentList != null) { if (equipmentList.Count > 0) { return false; } }
            if (allStationsNameList != null) { if (allStationsNameList.Count > 0) { return false; } }
            return true;
        }

        /// <summary>
        /// Looks up allStationsNameList by id and returns the first match's name, or an empty
        /// string if there is none.
        /// </summary>
        public string GetStationName(string id)
        {
            string ret = string.Empty;
            if (allStationsNameList == null) { return ret; }

            for (int i = 0; i < allStationsNameList.Count; i++)
            {
                // Any string compares greater than null, so a null id argument matches nothing and
                // the result is empty.
                if (allStationsNameList[i].id.CompareTo(id) == 0)
                {
                    ret = allStationsNameList[i].name;
                    break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Finds the number field of the station addressed by stnno. ClsDefine.GetEquipmentNoLineNo
        /// derives an equipment number and a line number from stnno. The first equipment whose id
        /// equals that equipment number is chosen, and within it the first station whose id equals
        /// the line number supplies the result. An empty string is returned when no equipment or
        /// station matches.
        /// </summary>
        public string GetStationNumber(string stnno)
        {
            string ret = string.Empty;
            if (equipmentList == null) { return ret; }
            int eqno, lineno;
            ClsDefine.GetEquipmentNoLineNo(stnno, out eqno, out lineno);
            for (int i = 0; i < equipmentList.Count; i++)
            {
                if (equipmentList[i].id == eqno)
                {
                    // Stations are walked in list order, so with duplicate station ids the first
                    // one wins.
                    for (int j = 0; j < equipmentList[i].stationList.Count; j++)
                    {
                        if (equipmentList[i].stationList[j].id == lineno)
                        {
                            ret = equipmentList[i].stationList[j].number;
                            return ret;
                        }
                    }
                    // Only the first equipment with a matching id is searched; if it has no
                    // matching station, later equipment with the same id is not tried.
                    break;
                }
            }
            return ret;
        }
    }

    /// <summary>
    /// Root of the system settings file. Load, Save, CompareTo, IsEmpty and Init follow the same
    /// pattern as ClsCommonSettingData, with one system section in place of two.
    /// </summary>
    [XmlRoot("SystemSettings")]
    [System.Serializable()]
    public class ClsSystemSettingData : ClsData, System.IComparable
    {
        #region "プロパティ"
        /// <summary>
        /// Not serialized. It is false after Init and after a failed Load, true after a successful
        /// one, and the copy constructor carries it over.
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
        /// システム情報
        /// </summary>
        public SystemInfoSystemSettings system { get; set; }
        #endregion

        public ClsSystemSettingData()
        {
            // XmlSerializer uses this constructor as well, so a file lacking a system element
            // still yields a non-null, empty system.
            Init();
        }
        ~ClsSystemSettingData()
        {
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data"></param>
        /// <remarks></remarks>
        public ClsSystemSettingData(ClsSystemSettingData data)
        {
            LoadSuccess = data.LoadSuccess;
            softwareName = data.softwareName;
            version = data.version;
            // data.system must be non-null, since it is passed straight to the copying
            // constructor.
            system = new SystemInfoSystemSettings(data.system);
        }

		public bool Load(string Path)
		{
			// Init runs before reading, so on any exception the object holds defaults and
			// LoadSuccess stays false.
			try
			{
				//システム情報クラスの初期化
				Init();

				//タグの属性　非表示
				XmlSerializer xmls = new XmlSerializer(typeof(ClsSystemSettingData));
				ClsSystemSettingData src;

				// Path is the string parameter and hides System.IO.Path within this method.
				using (StreamReader sr = new StreamReader(Path, System.Text.Encoding.UTF8))
				{
					//XMLファイルから読み込み、逆シリアル化する
					src = (ClsSystemSettingData)xmls.Deserialize(sr);
				}

				//値の移行
				softwareName = src.softwareName;
				version = src.version;

				if (src.system != null)
				{
					// The loaded system section is taken by reference, and a missing one is
					// replaced with an empty section, so system is never null afterwards.
					system = src.system;
				}
				else
				{
					system = new SystemInfoSystemSettings();
				}

				LoadSuccess = true;
			}
			catch (Exception ex)
			{
				// Errors are only printed to the console; callers learn of the failure from the
				// false result and from LoadSuccess.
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
                // Example: D:\data\system.xml gives parentDir D:\data, which is created if absent;
                // a bare system.xml gives an empty parentDir and no folder is created.
                if (parentDir.Length > 0 && System.IO.Directory.Exists(parentDir) == false)
                {
                    System.IO.Directory.CreateDirectory(parentDir);
                }

                //タグの属性情報設定
                string name = string.Empty;
                string version = string.Empty;
                // The current software name and version replace this object's values before
                // writing, so the file records the writer's version rather than the one it was
                // loaded with.
                ClsDefine.GetSoftwareInfo(ref name, ref version);
                this.softwareName = name;
                this.version = version;

                XmlSerializer xmls = new XmlSerializer(typeof(ClsSystemSettingData));
                // The file is replaced, not appended to, and written as UTF-8.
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
            ClsSystemSettingData src = (ClsSystemSettingData)obj;

            if (ClsDefine.StringCompareTo(softwareName, src.softwareName) == false) { return -1; }
            if (ClsDefine.StringCompareTo(version, src.version) == false) { return -1; }
            // If this.system is null, the sections are not compared and the result rests on
            // softwareName and version alone.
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
            // The name and version attributes are ignored; only content under system makes the
            // settings non-empty.
            if (system != null) { if (system.IsEmpty() == false) { return false; } }

            return true;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool Init()
        {
        	// Resets to the running software's name and version and a fresh empty system section,
        	// and sets LoadSuccess back to false.
        	LoadSuccess = false;

          string name = string.Empty;
          string version = string.Empty;

        	ClsDefine.GetSoftwareInfo(ref name, ref version);          

        	this.softwareName = name;
        	this.version = version;

			system = new SystemInfoSystemSettings();

			return true;
        }
    }
}
