// Stand-in for the Authorize.Net SDK's request and response contracts used to charge a stored customer profile.
namespace AuthorizeNet.Api.Contracts.V1
{
    public class ANetApiRequest
    {
    }

    public class ANetApiResponse
    {
        public messagesType messages { get; set; }
    }

    public class merchantAuthenticationType
    {
        public string name { get; set; }
        public ItemChoiceType ItemElementName { get; set; }
        public object Item { get; set; }
    }

    public enum ItemChoiceType
    {
        transactionKey
    }

    public enum messageTypeEnum
    {
        Ok,
        Error
    }

    public class messagesType
    {
        public messageTypeEnum resultCode { get; set; }
        public messagesTypeMessage[] message { get; set; }
    }

    public class messagesTypeMessage
    {
        public string code { get; set; }
        public string text { get; set; }
    }

    public enum transactionTypeEnum
    {
        authCaptureTransaction
    }

    public class paymentProfile
    {
        public string paymentProfileId { get; set; }
    }

    public class customerProfilePaymentType
    {
        public string customerProfileId { get; set; }
        public paymentProfile paymentProfile { get; set; }
    }

    public class transactionRequestType
    {
        public string transactionType { get; set; }
        public decimal amount { get; set; }
        public customerProfilePaymentType profile { get; set; }
    }

    public class createTransactionRequest : ANetApiRequest
    {
        public transactionRequestType transactionRequest { get; set; }
    }

    public class createTransactionResponse : ANetApiResponse
    {
        public transactionResponse transactionResponse { get; set; }
    }

    public class transactionResponse
    {
        public string authCode { get; set; }
        public string transId { get; set; }
        public string accountNumber { get; set; }
        public string accountType { get; set; }
        public transactionResponseMessage[] messages { get; set; }
        public transactionResponseError[] errors { get; set; }
    }

    /// <summary>
    /// Empty here, unlike the SDK's, which carries a code and a description for each message.
    /// </summary>
    public class transactionResponseMessage
    {
    }

    public class transactionResponseError
    {
        public string errorCode { get; set; }
        public string errorText { get; set; }
    }

    /// <summary>
    /// Only liveMode is declared, while the SDK also has none, testMode and oldLiveMode.
    /// </summary>
    public enum validationModeEnum
    {
        liveMode
    }

    public class customerAddressType
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string address { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string zip { get; set; }
    }

    public class creditCardType
    {
        public string cardNumber { get; set; }
        public string expirationDate { get; set; }
        public string cardCode { get; set; }
    }

    public class paymentType
    {
        public object Item { get; set; }
    }

    public class customerPaymentProfileType
    {
        public customerAddressType billTo { get; set; }
        public paymentType payment { get; set; }
    }

    public class customerPaymentProfileExType : customerPaymentProfileType
    {
        public string customerPaymentProfileId { get; set; }
    }

    public class customerProfileType
    {
        public string merchantCustomerId { get; set; }
        public string description { get; set; }
        public customerPaymentProfileType[] paymentProfiles { get; set; }
    }

    public class createCustomerProfileRequest : ANetApiRequest
    {
        public customerProfileType profile { get; set; }
        public validationModeEnum validationMode { get; set; }
    }

    public class createCustomerProfileResponse : ANetApiResponse
    {
        public string customerProfileId { get; set; }
        public string[] customerPaymentProfileIdList { get; set; }
    }

    public class updateCustomerPaymentProfileRequest : ANetApiRequest
    {
        public string customerProfileId { get; set; }
        public customerPaymentProfileExType paymentProfile { get; set; }
        public validationModeEnum validationMode { get; set; }
    }

    public class updateCustomerPaymentProfileResponse : ANetApiResponse
    {
    }
}
