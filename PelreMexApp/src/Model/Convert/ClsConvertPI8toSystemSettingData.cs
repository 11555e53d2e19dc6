/*
 * Converts a parsed settings tree into a new system setting object in two passes. The first pass
 * copies only equipment whose type is on a fixed list, or N-8000EX units with at least one station
 * whose type contains "MS", together with the qualifying stations. The second pass records a name
 * for every station with a non-empty type on all equipment, with ids formed as "equipment:line".
 * For N-8000CO equipment, station names and numbers come from CoList, looked up by the equipment's
 * ID.
 */
using System;
using System.Collections.Generic;
using PelreMex.App.Model.PI8Reader;
using PelreMex.App.Model.Setting;

namespace PelreMex.App.Model.Convert
{
    public class ClsConvertPI8toSystemSettingData
    {
        public static PelreMex.App.Model.Setting.ClsSystemSettingData Convert(PelreMex.App.Model.PI8Reader.SystemSettings srcData)
        {
            ClsSystemSettingData dstData = new ClsSystemSettingData();
            // int.TryParse writes 0 when parsing fails, so a non-numeric EquipmentID such as "A1"
            // gives id 0.
            int nEqId = 0;
            int nTempEqId = 0;
            int nStnId = 0; 

            dstData.system.name = srcData.System.SystemName;
            dstData.system.password = srcData.System.Password;

            for (int i = 0; i < srcData.EquipmentList.Count; i++)
            {
                //登録できるものだけを対象にします。
                if (CheckRegistrationEquipment(srcData.EquipmentList[i]))
                {
                    equipment equip = new equipment();
                    int.TryParse(srcData.EquipmentList[i].EquipmentID , out nEqId);
                    equip.id   = nEqId;
                    equip.type = srcData.EquipmentList[i].Type;
                    equip.name = srcData.EquipmentList[i].Name ;
                    equip.network.ipAddress      = srcData.EquipmentList[i].IPAddress;
                    equip.network.subnetMask     = srcData.EquipmentList[i].SubnetMask;
                    equip.network.defaultGateway = srcData.EquipmentList[i].DefaultGateway;
                    equip.network.tcpPort        = srcData.EquipmentList[i].TcpPort;
                    for (int j = 0; j < srcData.EquipmentList[i].StationList.Count; j++)
                    {
                        // On equipment from the fixed list every station is kept. On N-8000EX
                        // equipment only stations whose type contains "MS" are kept.
                        if (CheckRegistrationEquipment(srcData.EquipmentList[i].Type) ||
                            CheckRegistrationEquipmentFromN8000EX(srcData.EquipmentList[i].StationList[j].Type))
                        {
                            station stn = new station();
                            stn.id = srcData.EquipmentList[i].StationList[j].LineNumber;
                            stn.type = srcData.EquipmentList[i].StationList[j].Type;
                            // For N-8000CO equipment the station's own name and number are
                            // replaced by the CoList entry matching the equipment's ID; with no
                            // matching entry both become empty strings.
                            if (!CheckN8000CO(equip.type))
                            {
                                stn.name   = srcData.EquipmentList[i].StationList[j].Name;
                                stn.number = srcData.EquipmentList[i].StationList[j].StationNumber;
                            }
                            else 
                            {
                                stn.name   = GetCoName(srcData.EquipmentList[i].ID , srcData.CoList);
                                stn.number = GetCoAccess(srcData.EquipmentList[i].ID, srcData.CoList);
                            }
                            // Recording and recorded paging start switched off for every converted
                            // station.
                            stn.doRecording = false;
                            stn.enableRecordingPaging = false;
                            equip.stationList.Add(stn);
                        }
                    }

                    dstData.system.equipmentList.Add(equip);
                }
            }

            //すべての収録対象機器を扱うリスト
            for (int i = 0; i < srcData.EquipmentList.Count; i++)
            {
                int.TryParse(srcData.EquipmentList[i].EquipmentID, out nEqId);
                nTempEqId = nEqId;

                for (int j = 0; j < srcData.EquipmentList[i].StationList.Count; j++)
                {
                    // This pass is not limited to registered equipment, so stations on
                    // unregistered units still get a name entry.
                    if (!string.IsNullOrEmpty(srcData.EquipmentList[i].StationList[j].Type))
                    {
                        stationName stnName = new stationName();
                        nStnId = srcData.EquipmentList[i].StationList[j].LineNumber;
                        stnName.id = string.Format("{0}:{1}", nTempEqId, nStnId);
                        if ( !CheckN8000CO(srcData.EquipmentList[i].Type) )
                        {
                            stnName.name = srcData.EquipmentList[i].StationList[j].Name;
                        }
                        else 
                        {
                            // The name comes from the CoList entry for the whole unit, so every
                            // station on the same N-8000CO gets the same name.
                            stnName.name = GetCoName(srcData.EquipmentList[i].ID, srcData.CoList);
                            
                        }
                        dstData.system.allStationsNameList.Add(stnName);
                    }
                }
            }
            return dstData;
        }
        
        /// <summary>
        /// 登録できる収録対象機器かを調べるメソッド
        /// </summary>
        /// <param name="eqinfo"></param>
        /// <returns></returns>
        private static bool CheckRegistrationEquipment(EquipmentInfo eqinfo)
        {
            bool result = false;
            // Types on the fixed list qualify outright. An N-8000EX qualifies if at least one of
            // its stations has a type containing "MS", and the loop stops at the first such
            // station.
            if (CheckRegistrationEquipment(eqinfo.Type))
            {
                result = true;
            }
            else if (eqinfo.Type.CompareTo("N-8000EX") == 0)
            {
                for (int i = 0; i < eqinfo.StationList.Count; i++)
                {
                    if (CheckRegistrationEquipmentFromN8000EX(eqinfo.StationList[i].Type))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// 登録できる収録対象機器かを調べるメソッド
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static bool CheckRegistrationEquipment(string type)
        {
            bool result = false;
            // The type must equal one of these six names exactly; a null type throws
            // NullReferenceException.
            if (type.CompareTo("N-8000AL" ) == 0 ||
                type.CompareTo("N-8000CO" ) == 0 ||
                type.CompareTo("N-8600MS") == 0 ||
                type.CompareTo("N-8610MS") == 0 ||
                type.CompareTo("N-8610RM") == 0 ||
                type.CompareTo("N-8640DS") == 0) 
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 登録できる収録対象から出てくる機種かどうかを調べるメソッド
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static bool CheckRegistrationEquipmentFromN8000EX(string type)
        {
            // A type qualifies if it contains "MS" anywhere: "N-8610MS" does, while "N-8000AL" and
            // a null type do not.
            bool result = false;
            //MSが入っているかどうかで調べる
            // An unused line has no type and is not recordable.
            if (type != null && type.IndexOf("MS") >= 0)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 渡された「機種名」が「N-8000CO」かどうかを調べるメソッド
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static bool CheckN8000CO(string type)
        {
            bool result = false;
            // The type must not be null, because CompareTo is called on it.
            if (type.CompareTo("N-8000CO") == 0)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 渡された「CoInfo」ListDataから「EquipmentID」に対応した
        /// 「Name」を返すメソッド
        /// </summary>
        /// <param name="id">ClsSystemSettingDataの「equipment.id」に対応したId</param>
        /// <returns></returns>
        private static string GetCoName(int id, List<PelreMex.App.Model.PI8Reader.CoInfo> list )
        {
            string coname = string.Empty;
            // Linear search that returns the first matching entry; with no match, the result is an
            // empty string.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].ID == id)
                {
                    coname = list[i].Name;
                    break;
                }
            }
            return coname;
        }

        /// <summary>
        /// 渡された「CoInfo」ListDataから「EquipmentID」に対応した
        /// 「Access」を返すメソッド
        /// </summary>
        /// <param name="id">ClsSystemSettingDataの「equipment.id」に対応したId</param>
        /// <returns></returns>
        private static string GetCoAccess(int id, List<PelreMex.App.Model.PI8Reader.CoInfo> list)
        {
            // Uses the same first-match lookup as GetCoName, returning the Access field, or an
            // empty string when the ID is not found.
            string coaccess = string.Empty;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].ID == id)
                {
                    coaccess = list[i].Access;
                    break;
                }
            }
            return coaccess;
        }
    }
}
