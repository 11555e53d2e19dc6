
/*
 * Base message type for the terminal-monitor send and receive parameters. Each derived class sets
 * Parameter to its own ParameterKindEnum value and adds its own payload properties. EquipmentNo is
 * shared by all of them and names the target device. Every class offers a default constructor, a
 * field-by-field constructor and a copy constructor, which chains to the base copy constructor for
 * Parameter and EquipmentNo. Copy reads Parameter to choose which derived copy constructor to
 * call, so the enum value and the runtime type have to stay paired for Copy to work.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    /// <summary>
    /// 送受信用共通パラメータクラス
    /// </summary>
    public class ClsTerminalMonitorParameter
    {
        #region 送受信パラメータ列挙型
		/// <summary>
        /// 送受信パラメータ列挙型クラス
		/// </summary>
		/// <remarks></remarks>
        public enum ParameterKindEnum
        {
            /// <summary>
            /// eNothing (0) is what the base default constructor stores, and Copy maps it to a
            /// plain base-class copy.
            /// </summary>
            eNothing = 0,
            /// <summary>
            /// Each value from eConnectStatus to eRecEndReq has exactly one derived class whose
            /// constructors set it, and exactly one case in Copy, so adding a kind means adding
            /// both.
            /// </summary>
            eConnectStatus = 1,
            eRemoteStartReq = 2,
            eRemoteEndReq = 3,
            eActiveReq = 4,
            eRecReq = 5,
            eRecEnd = 6,
            eRecStartAck = 7,
            eRemoteStartResult = 8,
            eRemoteEndResult = 9,
            eActiveResult = 10,
            eRecReqResult = 11,
            eRecEndResult = 12,
            eRecStartReq = 13,
            eRecStartAckResult = 14,
            eRecStopReq = 15,
            eRecEndReq = 16,
        };
        #endregion

        #region Get/Setプロパティ
        /// <summary>
        /// パラメータ
        /// </summary>
		/// <remarks>送受信パラメータ列挙型登録</remarks>
        public ParameterKindEnum Parameter { get; set; }

        /// <summary>
        /// 監視先装置番号
        /// </summary>
		/// <remarks>送受信先装置番号を登録</remarks>
        public int EquipmentNo { get; set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
		/// <remarks>送受信先装置番号が０、送受信パラメータが"eNothing"を初期化値として登録</remarks>
        public ClsTerminalMonitorParameter()
        {
            // These defaults give a message with no kind and device 0. Every derived constructor
            // runs this through the implicit base() call and then writes its own kind over
            // eNothing.
            Parameter = ParameterKindEnum.eNothing;
            EquipmentNo = 0;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsTerminalMonitorParameter()
        {
        }

        /// <summary>
        /// 引数付きコンストラクタ
        /// </summary>
        /// <param name="parameter">送受信パラメータ</param>
        /// <param name="equipmentno">装置番号</param>
        public ClsTerminalMonitorParameter(ParameterKindEnum parameter, int equipmentno)
        {
            // The kind is stored as given. Copy casts according to this value, so a base-class
            // instance built here with any kind other than eNothing makes Copy throw
            // InvalidCastException.
            Parameter = parameter;
            EquipmentNo = equipmentno;
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data">コピー元</param>
        public ClsTerminalMonitorParameter(ClsTerminalMonitorParameter data)
        {
            // Every derived copy constructor reaches this through base(data). data must be
            // non-null, because its properties are read directly.
            Parameter = data.Parameter;
            EquipmentNo = data.EquipmentNo;
        }

		/// <summary>
        /// 送受信パラメータ列挙型クラス処理
		/// </summary>
		/// <param name="data">コピー元</param>
		/// <remarks>送受信パラメータ列挙型に応じた派生クラスのコピーを返す</remarks>
        public static ClsTerminalMonitorParameter Copy(ClsTerminalMonitorParameter data)
        {
            // Starts as null, so a kind matched by no case falls through the switch, which has no
            // default branch, and the method returns null.
            ClsTerminalMonitorParameter copyData = null;
            // A message built with its default constructor holds no parameter; nor does its copy.
            if (data == null)
            {
                return copyData;
            }
            // Dispatches on the stored kind rather than on the runtime type. Each case casts data
            // to the matching derived class and calls its copy constructor, which yields a new
            // object of that same class.
            switch (data.Parameter)
            {
                case ParameterKindEnum.eNothing:
                    {
                        copyData = new ClsTerminalMonitorParameter(data);
                        break;
                    }
                case ParameterKindEnum.eConnectStatus:
                    {
                        // Example: a ClsTerminalMonitorParameterConnectStatus with eConnectStatus
                        // and EquipmentNo 3 comes back as a new
                        // ClsTerminalMonitorParameterConnectStatus carrying the same ConnectStatus
                        // and 3.
                        copyData = new ClsTerminalMonitorParameterConnectStatus((ClsTerminalMonitorParameterConnectStatus)data);
                        break;
                    }
                case ParameterKindEnum.eRemoteStartReq:
                    {
                        copyData = new ClsTerminalMonitorParameterRemoteStartReq((ClsTerminalMonitorParameterRemoteStartReq)data);
                        break;
                    }
                case ParameterKindEnum.eRemoteEndReq:
                    {
                        copyData = new ClsTerminalMonitorParameterRemoteEndReq((ClsTerminalMonitorParameterRemoteEndReq)data);
                        break;
                    }
                case ParameterKindEnum.eActiveReq:
                    {
                        copyData = new ClsTerminalMonitorParameterActiveReq((ClsTerminalMonitorParameterActiveReq)data);
                        break;
                    }
                case ParameterKindEnum.eRecReq:
                    {
                        copyData = new ClsTerminalMonitorParameterRecReq((ClsTerminalMonitorParameterRecReq)data);
                        break;
                    }
                case ParameterKindEnum.eRecEnd:
                    {
                        copyData = new ClsTerminalMonitorParameterRecEnd((ClsTerminalMonitorParameterRecEnd)data);
                        break;
                    }
                case ParameterKindEnum.eRecStartAck:
                    {
                        copyData = new ClsTerminalMonitorParameterRecStartAck((ClsTerminalMonitorParameterRecStartAck)data);
                        break;
                    }
                case ParameterKindEnum.eRemoteStartResult:
                    {
                        copyData = new ClsTerminalMonitorParameterRemoteStartResult((ClsTerminalMonitorParameterRemoteStartResult)data);
                        break;
                    }
                case ParameterKindEnum.eRemoteEndResult:
                    {
                        copyData = new ClsTerminalMonitorParameterRemoteEndResult((ClsTerminalMonitorParameterRemoteEndResult)data);
                        break;
                    }
                case ParameterKindEnum.eActiveResult:
                    {
                        copyData = new ClsTerminalMonitorParameterActiveResult((ClsTerminalMonitorParameterActiveResult)data);
                        break;
                    }
                case ParameterKindEnum.eRecReqResult:
                    {
                        copyData = new ClsTerminalMonitorParameterRecReqResult((ClsTerminalMonitorParameterRecReqResult)data);
                        break;
                    }
                case ParameterKindEnum.eRecEndResult:
                    {
                        copyData = new ClsTerminalMonitorParameterRecEndResult((ClsTerminalMonitorParameterRecEndResult)data);
                        break;
                    }
                case ParameterKindEnum.eRecStartReq:
                    {
                        copyData = new ClsTerminalMonitorParameterRecStartReq((ClsTerminalMonitorParameterRecStartReq)data);
                        break;
                    }
                case ParameterKindEnum.eRecStartAckResult:
                    {
                        copyData = new ClsTerminalMonitorParameterRecStartAckResult((ClsTerminalMonitorParameterRecStartAckResult)data);
                        break;
                    }
                case ParameterKindEnum.eRecStopReq:
                    {
                        copyData = new ClsTerminalMonitorParameterRecStopReq((ClsTerminalMonitorParameterRecStopReq)data);
                        break;
                    }
                case ParameterKindEnum.eRecEndReq:
                    {
                        copyData = new ClsTerminalMonitorParameterRecEndReq((ClsTerminalMonitorParameterRecEndReq)data);
                        break;
                    }
            }
            // Although the declared return type is the base class, the result has the same runtime
            // type as data. It can therefore be downcast by its Parameter exactly like the
            // original.
            return copyData;
        }
		#endregion
    };
}
