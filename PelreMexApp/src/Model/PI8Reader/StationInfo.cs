/*
 * Carries one station's id, line number, type, station number and name as plain settable
 * properties with no logic.
 */
using System;

namespace PelreMex.App.Model.PI8Reader
{
    public class StationInfo
    {
        public int ID { get; set; }
        public int LineNumber { get; set; }
        public string Type { get; set; }
        public string StationNumber { get; set; }
        public string Name { get; set; }

        public StationInfo()
        {

        }
    }
}
