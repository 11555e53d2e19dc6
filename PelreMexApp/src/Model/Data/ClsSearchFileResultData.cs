/*
 * Holds one file name string, which starts empty rather than null.
 */
namespace PelreMex.App.Model.Data
{
    internal class ClsSearchFileResultData
    {
        public string Filename { get; set; }

        public ClsSearchFileResultData()
        {
            Filename = string.Empty;
        }

        ~ClsSearchFileResultData()
        {
        }
    }
}
