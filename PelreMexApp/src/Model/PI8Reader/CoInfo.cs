/*
 * Holds an integer ID and name and access strings, which start as zero and empty.
 */
namespace PelreMex.App.Model.PI8Reader
{
    public class CoInfo
    {
        public CoInfo()
        {
            ID = 0;
            Name = "";
            Access = "";
        }

        public int ID { get; set; }

        public string Name { get; set; }

        public string Access { get; set; }
    }
}
