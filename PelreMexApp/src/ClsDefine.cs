/*
 * Holds application-wide settings as static properties, plus stateless helpers for mode names,
 * durations, folder paths, recording file names and input checks. Recording files are named from
 * their start time, mode, equipment and line numbers, and GetRecordingDateFromFile later reads the
 * same time prefix back from a file name. GetRecordingDataFromFile fills a search result from a
 * metadata chunk stored inside a WAV file. The static properties are the only shared state; any
 * code may reassign them after the static constructor has set their defaults.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Data;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using PelreMex.App.Controller.ParameterLibrary;
using PelreMex.App.Model.Data;

namespace PelreMex.App
{
	/// <summary>
	/// Static holder for settings and helpers; it has no instance members, so callers use it only
	/// through the class name.
	/// </summary>
	public class ClsDefine
	{
		#region 定数値定義

		/// <summary>
		/// ソフトウェア名
		/// </summary>
		public static string APP_NAME { get; set; }

		/// <summary>
		/// 1録音最大秒数
		/// </summary>
		public static int RECORDING_MAX_SECOND { get; set; }

		/// <summary>
		/// ストレージ空き容量チェックインターバル
		/// </summary>
		public static int STORAGE_SPACE_CHECK_INTERVAL { get; set; }

		/// <summary>
		/// ストレージ参照中止空き容量
		/// </summary>
		public static int STORAGE_SPACE_NEED_FREESIZE { get; set; }

		/// <summary>
		/// Equipment番号とLine番号のスプリッタ文字列
		/// </summary>
		public static readonly char[] EQ_LINE_SPLIT_CHAR = new char[] { ':' };

		/// <summary>
		/// ページング番号のスプリッタ文字列
		/// </summary>
		public static readonly char[] PAGING_SPLIT_CHAR = new char[] { ',' };

		/// <summary>
		/// 録音状態のチェック間隔（ms）
		/// </summary>
		public static int RETRY_REQUEST_INTERVAL { get; set; }

		/// <summary>
		/// Monitor用ポート番号
		/// </summary>
		public static int MONITOR_PORT_OFFSET { get; set; }

		/// <summary>
		/// Control用ポート番号
		/// </summary>
		public static int CONTROL_PORT_OFFSET { get; set; }

		/// <summary>
		/// スタートキーファイル名
		/// </summary>
		public static string STARTKEY_FILE { get; set; }

		/// <summary>
		/// 共通設定情報ファイル名
		/// </summary>
		public static string COMMON_SETTING_FILE { get; set; }

		/// <summary>
		/// 言語設定情報ファイル名
		/// </summary>
		public static string LANGUAGE_SETTING_FILE { get; set; }

		/// <summary>
		/// システム設定情報ファイル名
		/// </summary>
		public static string SYSTEM_SETTING_FILE { get; set; }

		/// <summary>
		/// オプション設定情報ファイル名
		/// </summary>
		public static string OPTION_SETTING_FILE { get; set; }

		/// <summary>
		/// 録音データサブパス文字列
		/// </summary>
		public static string RECORDING_SUB_PATH { get; set; }

		#endregion

		/// <summary>
		/// ディレクトリチェック結果
		/// </summary>
		public enum CheckDirectoryResultEnum : int
		{
			/// <summary>
			/// Returned by CheckDirectory when the folder exists and a scratch file could be
			/// created and deleted in it.
			/// </summary>
			eSuccess = 0,
			eNotFound = 1,
			/// <summary>
			/// Returned by CheckDirectory when creating or deleting the scratch file throws.
			/// </summary>
			eWriteError = 2,
		}

		/// <summary>
		/// 接続状態
		/// </summary>
		public enum ConnectStatusEnum : int
		{
			eInitial = 0,
			eDisconnect = 1,
			eDisconnectAckTimeout = 2,
			eConnectWait = 3,
			eConnecting = 4,
		}

		/// <summary>
		/// エクスポートエラーコード
		/// </summary>
		public enum ExportErrorCodeEnum : int
		{
			eNone = 0,
			eWaitError = 1,
			eFileError = 2,
			eDiskFullError = 3,
		}

		/// <summary>
		/// モード種別
		/// </summary>
		public enum ModeKindEnum : int
		{
			/// <summary>
			/// Result of GetModeKindEnum for any unrecognised text; GetModeKindString turns it into
			/// an empty string, which then leaves the mode part of a recording file name empty.
			/// </summary>
			eNone = 0,
			eConversation = 1,
			ePaging = 2,
			eConference = 3,
			eMonitor = 4,
		}

		/// <summary>
		///  グローバル定数初期化
		/// </summary>
		static ClsDefine()
		{
			// The static constructor runs before the first access to any static member, so these
			// values are in place before any helper reads them; the public setters still let other
			// code replace them later.
			APP_NAME = "N-8000 Recording Software";
			RECORDING_MAX_SECOND = 86400;							//24h
			STORAGE_SPACE_CHECK_INTERVAL = 10000;					//10秒
			STORAGE_SPACE_NEED_FREESIZE = 214748364;				//200MB
			RETRY_REQUEST_INTERVAL = 20000;							//20秒

			MONITOR_PORT_OFFSET = 1;								//設定ポート+1
			CONTROL_PORT_OFFSET = 2;								//設定ポート+2

			STARTKEY_FILE = "StartKey.File";						//スタートキーファイル名
			COMMON_SETTING_FILE = "CommonSettings.xml";				//共通設定情報ファイル名
			// The {0} placeholder is filled in by LanguageSettingDataPath with the two-letter
			// culture code.
			LANGUAGE_SETTING_FILE = "pelremex_{0}.lng";		//言語設定情報ファイル名
			SYSTEM_SETTING_FILE = "SystemSettings.xml";				//システム設定情報ファイル名
			OPTION_SETTING_FILE = "OptionSettings.xml";				//オプション設定情報ファイル名
			RECORDING_SUB_PATH = "RecordLog";						//録音データサブパス
		}

		/// <summary>
		/// ModeKindEnum型を文字列に変換する
		/// </summary>
		/// <param name="mode"></param>
		/// <returns></returns>
		public static string GetModeKindString(ModeKindEnum mode)
		{
			// Modes without a case, eNone included, fall through and return this empty string.
			string strRet = string.Empty;

			switch (mode)
			{
				case ModeKindEnum.eConversation:
					strRet = "Conversation";
					break;
				case ModeKindEnum.ePaging:
					strRet = "Paging";
					break;
				case ModeKindEnum.eConference:
					strRet = "Conversation";	//機種によっては存在しないので
					break;
				case ModeKindEnum.eMonitor:
					strRet = "Monitor";
					break;
			}

			return strRet;
		}

		/// <summary>
		/// 文字列をModeKindEnum型に変換する
		/// </summary>
		/// <param name="mode"></param>
		/// <returns></returns>
		public static ModeKindEnum GetModeKindEnum(string mode)
		{
			ModeKindEnum retMode = ModeKindEnum.eNone;
			
			// Matching uses culture-sensitive string.CompareTo and is case-sensitive; a null mode
			// throws rather than returning eNone.
			if (mode.CompareTo("Conversation") == 0)
			{
				retMode = ModeKindEnum.eConversation;
			}
			else if (mode.CompareTo("Paging") == 0)
			{
				retMode = ModeKindEnum.ePaging;
			}
			else if (mode.CompareTo("Conference") == 0)
			{
				// Both "Conversation" and "Conference" come back as eConversation, so no string
				// maps to eConference.
				retMode = ModeKindEnum.eConversation;	//機種によっては存在しないので
			}
			else if (mode.CompareTo("Monitor") == 0)
			{
				retMode = ModeKindEnum.eMonitor;
			}

			return retMode;
		}

		/// <summary>
		/// 通話時間を文字列に変換する
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string GetDurationString(int value, string separate)
		{
			// Splits a count of seconds into hours, minutes and seconds; for example 3725 with ":"
			// gives 1 h, 2 min, 5 s and "01:02:05".
			int remaining = value;
			int seconds = remaining % 60;

			remaining /= 60;
			int minutes = remaining % 60;
			int hours = remaining / 60;

			// D2 sets only a minimum width, so 100 hours or more prints with three or more digits.
			return string.Format("{1:D2}{0}{2:D2}{0}{3:D2}", separate, hours, minutes, seconds);
		}

		/// <summary>
		/// 実行ディレクトリを取得する
		/// </summary>
		/// <returns></returns>
		public static string ApplicationRootPath()
		{
			// Folder of the running assembly, used as the base for the language file.
			return System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
		}

		/// <summary>
		/// 設定ファイル格納ディレクトリを取得する
		/// </summary>
		/// <returns></returns>
		public static string SettingDataRootPath()
		{
			// Machine-wide application data folder with a fixed subfolder appended; it is also the
			// default recording location.
			return Environment.GetFolderPath(
				Environment.SpecialFolder.CommonApplicationData) + @"\TOA Applications\N-8000\PelreMex";
		}
		/// <summary>
		/// N-8000製品用設定ソフトフォルダを取得する
		/// </summary>
		/// <returns></returns>
		public static string N8000SettingSoftware()
		{
			return Environment.GetFolderPath(
				Environment.SpecialFolder.CommonApplicationData) + @"\TOA\N-8000";
		}

		/// <summary>
		/// 言語設定ファイルのフルパスを取得する
		/// </summary>
		/// <returns></returns>
		public static string LanguageSettingDataPath()
		{
			// With a Japanese current culture the file name becomes pelremex_ja.lng beside the
			// executable.
			return ApplicationRootPath() + "\\" + string.Format(LANGUAGE_SETTING_FILE, System.Windows.Forms.Application.CurrentCulture.TwoLetterISOLanguageName);
		}

		/// <summary>
		/// 録音データの格納ディレクトリを取得する
		/// </summary>
		/// <returns></returns>
		public static string RecordingDataDefaultPath()
		{
			return SettingDataRootPath();
		}

		/// <summary>
		/// 録音データの格納ディレクトリを取得する
		/// </summary>
		/// <returns></returns>
		public static string RecordingDataPath( string path, string systemname )
		{
			// For example base "D:\Rec" and system "Sys1" give "D:\Rec\Sys1\RecordLog".
			return path + @"\" + systemname + @"\" + RECORDING_SUB_PATH;
		}

		/// <summary>
		/// 録音データファイルのフルパスを取得する(録音中を含む日付-時間-重複連番の名前を作る)
		/// </summary>
		/// <param name="audiorenderproperty"></param>
		/// <returns></returns>
		public static string GetRecordingDataFilePath(string path, ClsAudioRenderProperty audiorenderproperty, int duration, bool bTemp)
		{
			string retFilePath = string.Empty;

			string dateStr = path;
			// Builds year\month\monthday below the base path: month index 1 is used twice, so the
			// 3rd month, 7th day gives ...\03\0307.
			dateStr += string.Format(@"\{0:D4}\{1:D2}\{1:D2}{2:D2}",
										audiorenderproperty.StartDate.Year,
										audiorenderproperty.StartDate.Month,
										audiorenderproperty.StartDate.Day);

			int equipmentno = 0;
			int lineno = 0;
			// Unparsable station numbers leave equipment and line at 0 in the name, since the
			// return value is not checked.
			GetEquipmentNoLineNo(audiorenderproperty.StnNo, out equipmentno, out lineno);

			bool bComp = false;
			int nCnt = 0;
			// Tries the plain name first, then _(1), _(2) and so on until a name with the chosen
			// extension does not exist on disk.
			while (bComp == false)
			{
				if (nCnt == 0)
				{
					if (bTemp == false)
					{
						// Name pattern is date_time_mode_equipment_line_number, e.g. a start at
						// 09:05:30 in mode Paging on station 3:12 gives
						// ..._090530_Paging_3_12_....wav.
						retFilePath = dateStr + string.Format(@"\{0}_{1}_{2}_{3}_{4}_{5}.wav",
															audiorenderproperty.StartDate.ToString("yyyyMMdd"),
															audiorenderproperty.StartDate.ToString("HHmmss"),
															GetModeKindString(audiorenderproperty.Mode),
															equipmentno,
															lineno,
															audiorenderproperty.Number);
					}
					else
					{
						// The .tmp form keeps the same pattern so a temporary file can later be
						// renamed to its .wav name.
						retFilePath = dateStr + string.Format(@"\{0}_{1}_{2}_{3}_{4}_{5}.tmp",
															audiorenderproperty.StartDate.ToString("yyyyMMdd"),
															audiorenderproperty.StartDate.ToString("HHmmss"),
															GetModeKindString(audiorenderproperty.Mode),
															equipmentno,
															lineno,
															audiorenderproperty.Number);
					}
				}
				else
				{
					if (bTemp == false)
					{
						retFilePath = dateStr + string.Format(@"\{0}_{1}_{2}_{3}_{4}_{5}_({6}).wav",
															audiorenderproperty.StartDate.ToString("yyyyMMdd"),
															audiorenderproperty.StartDate.ToString("HHmmss"),
															GetModeKindString(audiorenderproperty.Mode),
															equipmentno,
															lineno,
															audiorenderproperty.Number,
															nCnt);
					}
					else
					{
						retFilePath = dateStr + string.Format(@"\{0}_{1}_{2}_{3}_{4}_{5}_({6}).tmp",
															audiorenderproperty.StartDate.ToString("yyyyMMdd"),
															audiorenderproperty.StartDate.ToString("HHmmss"),
															GetModeKindString(audiorenderproperty.Mode),
															equipmentno,
															lineno,
															audiorenderproperty.Number,
															nCnt);
					}
				}
				// Only existence is checked, so two callers racing for the same name can both
				// receive it.
				if (File.Exists(retFilePath) == false)
				{
					bComp = true;
					break;
				}
				nCnt++;
			}

			return retFilePath;
		}

		/// <summary>
		/// 録音データファイルから録音データを生成する
		/// </summary>
		/// <param name="strFileName"></param>
		/// <returns></returns>
		public static bool GetRecordingDataFromFile(string strFileName, out ClsSearchResultData data)
		{
			// data is always assigned, so callers get an empty object when false is returned.
			data = new ClsSearchResultData();
            if (!File.Exists(strFileName))
            {
                return false;
            }

			bool ret = false;

			//ファイルシステム、リーダー設定
			FileStream fs = null;
			BinaryReader br = null;
			// 1032 bytes covers the whole metadata layout: the fixed fields end at offset 184 and
			// the buffer has room for 106 eight-byte paging entries after that.
			byte[] readBuffer = new byte[1032];             //読み込みサイズ固定

			string mark = String.Empty;
			string tmp = strFileName;

			try
			{
				int seek = 0;
				// FileShare.None makes the open fail while another handle has the file open; that
				// exception is caught below and gives false.
				fs = new FileStream(strFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
				br = new BinaryReader(fs);
				// Byte 36 is where the chunk following a 16-byte PCM fmt chunk starts in a
				// RIFF/WAVE file, so the first four bytes read are that chunk's identifier.
				fs.Seek(36, System.IO.SeekOrigin.Begin);
				br.Read(readBuffer, 0, 1032);                       // データを読み込む
				mark = Encoding.GetEncoding("Shift_JIS").GetString(readBuffer, seek, 4);
				seek += 4;
				// Skips the four-byte chunk size; only the identifier is checked.
				seek += 4;
				if (mark.CompareTo("n8kr") == 0)
				{
					tmp = Encoding.GetEncoding("Shift_JIS").GetString(readBuffer, seek, 16).Replace("\0", "");
					seek += 16;
					DateTime datetime;
					// The 16-byte field holds digits yyyyMMddHHmmss; a shorter value makes
					// Substring throw, and a parse failure leaves DateTime.MinValue.
					DateTime.TryParse(string.Format("{0}/{1}/{2} {3}:{4}:{5}",
															tmp.Substring(0, 4),
															tmp.Substring(4, 2),
															tmp.Substring(6, 2),
															tmp.Substring(8, 2),
															tmp.Substring(10, 2),
															tmp.Substring(12, 2)), out datetime);
					data.StartDate = datetime;

					tmp = Encoding.GetEncoding("Shift_JIS").GetString(readBuffer, seek, 16).Replace("\0", "");
					seek += 16;
					int duration;
					int.TryParse(tmp, out duration);
					// The field holds HHMMSS as a number, e.g. "012345" is 12345 and gives 45 +
					// 23*60 + 1*3600 = 5025 seconds.
					data.Duration = duration % 100;
					duration /= 100;
					data.Duration += (duration % 100) * 60;
					duration /= 100;
					data.Duration += (duration % 100) * 60 * 60;
					tmp = Encoding.GetEncoding("Shift_JIS").GetString(readBuffer, seek, 32).Replace("\0", "");
					seek += 32;
					data.Application = GetModeKindEnum(tmp);
					// Each fixed "seek += 16" without a read skips a 16-byte field that is not
					// stored.
					seek += 16;
					tmp = Encoding.GetEncoding("Shift_JIS").GetString(readBuffer, seek, 8).Replace("\0", "");
					seek += 8;

					data.Callingno = tmp;
					tmp = Encoding.GetEncoding("Shift_JIS").GetString(readBuffer, seek, 8).Replace("\0", "");
					seek += 8;

					data.Callingname = tmp;
					seek += 16;
					tmp = Encoding.GetEncoding("Shift_JIS").GetString(readBuffer, seek, 8).Replace("\0", "");
					seek += 8;

					data.Calledno = tmp;
					tmp = Encoding.GetEncoding("Shift_JIS").GetString(readBuffer, seek, 8).Replace("\0", "");
					seek += 8;

					data.Calledname = tmp;
					seek += 16;
					tmp = Encoding.GetEncoding("Shift_JIS").GetString(readBuffer, seek, 8).Replace("\0", "");
					seek += 8;

					data.Called2no = tmp;
					tmp = Encoding.GetEncoding("Shift_JIS").GetString(readBuffer, seek, 8).Replace("\0", "");
					seek += 8;

					data.Called2name = tmp;
					tmp = Encoding.GetEncoding("Shift_JIS").GetString(readBuffer, seek, 16).Replace("\0", "");
					seek += 16;

					int pgcnt;
					int.TryParse(tmp, out pgcnt);
					data.PagingnoCnt = pgcnt;

					// Reads at most the stated count of eight-byte entries, and stops at the
					// buffer end; blank entries are not added.
					for (int i = 0; i < data.PagingnoCnt && seek < readBuffer.Length; i++)
					{
						tmp = Encoding.GetEncoding("Shift_JIS").GetString(readBuffer, seek, 8).Replace("\0", "");
						seek += 8;
						if (string.IsNullOrEmpty(tmp) == false)
						{
							data.Pagingno.Add(tmp);
						}
					}

					// Set only after every field was read; any exception on the way returns false
					// with data partly filled.
					ret = true;
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				if (br != null)
				{
					br.Close();
					br.Dispose();
					br = null;
				}
				if (fs != null)
				{
					fs.Close();
					fs.Dispose();
					fs = null;
				}
			}

			return ret;
		}

		/// <summary>
		/// ソート済み配列を取得する
		/// </summary>
		/// <param name="pagingList"></param>
		/// <returns></returns>
		private static List<string> GetSortedPagingList(List<string> pagingList)
		{
			// Output order is all "P*" entries in input order, then "P" numbers ascending, then
			// "SX" numbers ascending; for example SX3, P10, P*, P2 becomes P*, P2, P10, SX3.
			List<int> pagingGroupList = new List<int>();
			List<int> pagingZoneList = new List<int>();
			List<String> retPaginglist = new List<string>();

			foreach (string str in pagingList)
			{
				try
				{
					//「P~」から始まるページング番号
					if (str.StartsWith("P*"))
					{
						retPaginglist.Add(str);
					}
					else if (str.StartsWith("P"))
					{
						// Numeric parsing sorts P10 after P2 and drops leading zeros, so P02 comes
						// back as P2; entries that fail to parse or match no prefix are dropped.
						string numstr = str.Replace("P", "");
						pagingGroupList.Add(Int32.Parse(numstr));
					}
					else if (str.StartsWith("SX"))
					{
						string numstr = str.Replace("SX", "");
						pagingZoneList.Add(Int32.Parse(numstr));
					}
				}
				catch
				{
				}
			}

			pagingGroupList.Sort();
			pagingZoneList.Sort();

			foreach (int num in pagingGroupList)
			{
				retPaginglist.Add("P" + num.ToString());
			}

			foreach (int num in pagingZoneList)
			{
				retPaginglist.Add("SX" + num.ToString());
			}

			return retPaginglist;
		}

		/// <summary>
		/// 録音データファイルから日付を生成する
		/// </summary>
		/// <param name="strFileName"></param>
		/// <returns></returns>
		public static bool GetRecordingDateFromFile(string strFileName, out DateTime dtDate)
		{
			bool ret = false;
			// Expects a bare file name starting yyyyMMdd_HHmmss as built by
			// GetRecordingDataFilePath; fewer than 15 characters returns false.
			if (strFileName.Length < (14 + 1))
			{
				dtDate = DateTime.FromBinary(0);
				return ret;
			}

			// Index 8 is the separator between date and time and is skipped.
			ret = DateTime.TryParse(string.Format("{0}/{1}/{2} {3}:{4}:{5}", strFileName.Substring(0, 4)
																			, strFileName.Substring(4, 2)
																			, strFileName.Substring(6, 2)
																			, strFileName.Substring(9, 2)
																			, strFileName.Substring(11, 2)
																			, strFileName.Substring(13, 2)), out dtDate);

			return ret;
		}

		/// <summary>
		/// N-8000製品専用セットアップツール("他社製品用"ではない)のインストールチェック
		/// </summary>
		/// <returns></returns>
		public static bool CheckExistN8000SettingSoftware()
		{
			bool bret = false;

			// パスが無い場合は終了
			if (!Directory.Exists(N8000SettingSoftware()))
			{
				return false;
			}
			// Succeeds when any subfolder X holds a file named X.pi8; the loop stops at the first
			// match.
			string[] foldlist = Directory.GetDirectories(N8000SettingSoftware());

			foreach (String fold in foldlist)
			{
				string[] foldname = fold.Split('\\');
				bret = File.Exists(fold + "\\" + foldname[foldname.Length - 1] + ".pi8");
				if (bret == true)
				{
					break;
				}
			}

			return bret;
		}

		/// <summary>
		/// ソフトのバージョンを取得する(ツールバー)
		/// </summary>
		/// <returns></returns>
		public static bool GetSoftwareVersion(ref string version)
		{
			string[] buf = System.Windows.Forms.Application.ProductVersion.Split('.');
			if (buf.Length > 3)
			{
				version = string.Format("{0}.{1}.{2}", buf[0], buf[1], buf[2]);
			}
			else
			{
				version = System.Windows.Forms.Application.ProductVersion;
			}

			return true;
		}

		/// <summary>
		/// ソフトのバージョンを取得する
		/// </summary>
		/// <returns></returns>
		public static bool GetSoftwareInfo(ref string name, ref string version)
		{
			name = System.IO.Path.GetFileName(System.Windows.Forms.Application.ExecutablePath);

			string[] buf = System.Windows.Forms.Application.ProductVersion.Split('.');
			if (buf.Length > 3)
			{
				// Keeps only the first four parts, so extra parts beyond the fourth are dropped.
				version = string.Format("{0}.{1}.{2}.{3}", buf[0], buf[1], buf[2], buf[3]);
			}
			else
			{
				version = System.Windows.Forms.Application.ProductVersion;
			}

			return true;
		}

		/// <summary>
		/// Equipment番号とLine番号を取得する
		/// </summary>
		/// <param name="stnno"></param>
		/// <returns></returns>
		public static bool GetEquipmentNoLineNo(string stnno, out int equipmentno, out int lineno)
		{
			bool bret = true;
			equipmentno = 0;
			lineno = 0;
			
			// Exactly one colon is required: "3:12" gives 3 and 12, while "3" or "3:12:1" returns
			// false with both values 0.
			string[] buf = stnno.Split(EQ_LINE_SPLIT_CHAR);
			if (buf.Length != (1 + 1))
			{
				return false;
			}

			// Both parses always run; the result is true only if both succeed.
			bret &= Int32.TryParse(buf[0], out equipmentno);
			bret &= Int32.TryParse(buf[1], out lineno);

			return bret;
		}

		/// <summary>
		/// 文字列を比較する
		/// </summary>
		/// <param name="objA"></param>
		/// <param name="objB"></param>
		/// <returns></returns>
		public static bool StringCompareTo(string objA, string objB)
		{
			// Culture-sensitive comparison; null and empty strings are treated as equal, so null
			// against "" returns true.
			if ((objA != null) && (objB != null) && (objA.CompareTo(objB) == 0))
			{
				return true;
			}

			if (string.IsNullOrEmpty(objA) && string.IsNullOrEmpty(objB))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Statusから録音可能状態を判定する
		/// </summary>
		/// <param name="status">Status 情報</param>
		public static bool GetRecordingManagStatus(Status status)
		{
			bool bret = false;

			// Every listed state, including errors, counts as managed; None, Pausing and any
			// unlisted value give false.
			switch ( status )
			{
				case Status.Recording:				//録音中
				case Status.FailingToRecord:		//録音失敗
				case Status.Ready:					//準備完了
				case Status.Conflict:				//話中
				case Status.OverRequest:			//録音要求数オーバー
				case Status.Busy:					//他の機能動作中
				case Status.StationUnconnected:		//局線未接続
				case Status.NotRecordable:			//録音不可
				case Status.ProtocolError:			//プロトコル不定
					bret = true;
					break;
				case Status.None:					//初期値
				case Status.Pausing:				//一時停止
				default:
					bret = false;
					break;
			}

			return bret;
		}


		/// <summary>
		/// 機種名に応じた最大録音数を取得する
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static int GetRecordCountFromType( string type )
		{
			int iRecordCount = 0;

			// Six model strings give one recording, one gives two, and any other string gives 0; a
			// null type throws.
			if ( type.CompareTo( "N-8000AL" ) == 0 || type.CompareTo( "N-8000CO" ) == 0
				|| type.CompareTo( "N-8600MS" ) == 0 || type.CompareTo( "N-8610MS" ) == 0
				|| type.CompareTo( "N-8610RM" ) == 0 || type.CompareTo( "N-8640DS" ) == 0 )
			{
				iRecordCount = 1;
			}
			else if ( type.CompareTo( "N-8000EX" ) == 0 )
			{
				iRecordCount = 2;
			}
			return iRecordCount;
		}

		/// <summary>
		/// Checks that a folder exists and can be written by creating and deleting a scratch file
		/// in it.
		/// </summary>
		public static CheckDirectoryResultEnum CheckDirectory(string path)
		{
			// パスが無い場合は終了
			if (!Directory.Exists(path))
			{
				// ディレクトリが無い
				return CheckDirectoryResultEnum.eNotFound;
			}

			try
			{
				// ディレクトリ内に空きチェックがかからない用のファイルを作成
				string dummyFile;
				int i = 0;
				while (true)
				{
					// Picks the first DummyN name not already present, so existing files are never
					// overwritten or deleted.
					dummyFile = path + "\\Dummy" + i.ToString();
					if (!File.Exists(dummyFile))
					{
						using (FileStream fs = new FileStream(dummyFile, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None))
						{
							fs.Close();
							fs.Dispose();
						}
						File.Delete(dummyFile);
						break;
					}
					i++;
				}
			}
			catch (System.Exception)
			{
				// write/deleteがロックで出来ない
				return CheckDirectoryResultEnum.eWriteError;
			}

			return CheckDirectoryResultEnum.eSuccess;
		}

		/// <summary>
		/// 文字列が数字かをチェックする
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static bool IsNumeric(string value)
		{
			// Empty or null input counts as valid, so an optional field may be left blank.
			if (string.IsNullOrEmpty(value))
			{
				return true;
			}

			int i;
			// Int32.TryParse with default styles also accepts surrounding spaces and a sign, such
			// as " -5"; values beyond the int range fail.
			if (!(Int32.TryParse(value, out i)))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 文字列が局線番号の書式か確認する
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static bool IsStationNo(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return true;
			}

			// Each character is tested on its own, so only digits, spaces and colons are allowed,
			// in any order.
			Regex r = new Regex("[0-9 :]");
			for (int i = 0; i < value.Length; i++)
			{
				if (!r.IsMatch(value.Substring(i, 1)))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 文字列がページング番号の書式か確認する
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static bool IsPagingNo(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return true;
			}

			// Allows only digits, spaces, P, p and *, each checked per character.
			Regex r = new Regex("[0-9 Pp*]");
			for (int i = 0; i < value.Length; i++)
			{
				if (!r.IsMatch(value.Substring(i, 1)))
				{
					return false;
				}
			}

			return true;
		}
	}
}
