/*
 * Holds a system name, a password and a station-number digit count, which start as empty strings
 * and zero so that no property is null.
 */
namespace PelreMex.App.Model.PI8Reader
{
    public class SystemInfo
    {
        public SystemInfo()
        {
            SystemName           = string.Empty;
            Password             = string.Empty;
            DigitsOfStationNumber = 0;
        }

        public string SystemName { get; set; }

        public string Password { get; set; }

        public int DigitsOfStationNumber { get; set; }

    }
}
