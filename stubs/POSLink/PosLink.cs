// Stand-in for the POSLink card-terminal library: no terminal is connected, so no transaction goes through.
namespace POSLink
{
    public class PosLink
    {
        public CommSetting CommSetting { get; set; }
        public PaymentRequest PaymentRequest { get; set; }
        public PaymentResponse PaymentResponse { get; private set; }

        /// <summary>No terminal answers: the transaction fails and no response is left.</summary>
        public ProcessTransResult ProcessTrans()
        {
            // CommSetting and PaymentRequest are never read, while the library sends the request
            // to the terminal they name and fills PaymentResponse from its answer.
            PaymentResponse = null;
            ProcessTransResult result = new ProcessTransResult();
            result.Code = ProcessTransResultCode.ERROR;
            result.Msg = "No terminal answered.";
            return result;
        }

        /// <summary>No terminal reports a status.</summary>
        public int GetReportedStatus()
        {
            return -1;
        }
    }

    public class CommSetting
    {
        public string CommType { get; set; }
        public string TimeOut { get; set; }
        public string SerialPort { get; set; }
        public string BaudRate { get; set; }
        public string DestIP { get; set; }
        public string DestPort { get; set; }
    }

    public class PaymentRequest
    {
        public int TenderType { get; set; }
        public int TransType { get; set; }
        public string Amount { get; set; }
        public string OrigRefNum { get; set; }
        public string InvNum { get; set; }
        public string UserID { get; set; }
        public string PassWord { get; set; }
        public string ClerkID { get; set; }
        public string ServerID { get; set; }
        public string ECRRefNum { get; set; }
        public string PONum { get; set; }
        public string Street { get; set; }
        public string Zip { get; set; }
        public string CssPath { get; set; }
        public string ExtData { get; set; }
        public string AuthCode { get; set; }
    }

    public class PaymentResponse
    {
        public string ResultCode { get; set; }
        public string ResultTxt { get; set; }
        public string AuthCode { get; set; }
        public string RefNum { get; set; }
        public string ApprovedAmount { get; set; }
    }

    public class ProcessTransResult
    {
        public ProcessTransResultCode Code { get; set; }
        public string Msg { get; set; }
    }

    public enum ProcessTransResultCode
    {
        OK,
        TimeOut,
        ERROR
    }

    public enum EDCType
    {
        CREDIT
    }

    public enum TransType
    {
        SALE,
        VOID
    }

    public enum ReportStatus
    {
        SwipeCard,
        PIN,
        Signature,
        OnLine,
        ReedCard
    }
}
