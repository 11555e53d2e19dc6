/*
 * Holds one overwrite choice: eYes, eAll, eNo or eCancel. The parameterless constructor picks eNo,
 * one constructor takes the choice directly, and the copy constructor copies it from another
 * request into a separate instance.
 */
namespace PelreMex.App.Model.Data
{
    // export parameter(from controler)
    public class ClsExportConfirmWaitRequest
    {
        public enum OverWriteKindEnum
        {
            eYes,
            eAll,
            eNo,
            eCancel,
        }
        public OverWriteKindEnum OverWriteKind { get; set; }                 // over write file

        public ClsExportConfirmWaitRequest()
        {
            this.OverWriteKind = OverWriteKindEnum.eNo;
        }

        ~ClsExportConfirmWaitRequest()
        {
        }

        public ClsExportConfirmWaitRequest(OverWriteKindEnum kind)
        {
            this.OverWriteKind = kind;
        }

        public ClsExportConfirmWaitRequest(ClsExportConfirmWaitRequest data)
        {
            this.OverWriteKind = data.OverWriteKind;
        }
    }
}
