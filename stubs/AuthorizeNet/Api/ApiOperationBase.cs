// Stand-in for the Authorize.Net SDK's request controllers: no network; every request comes back declined.
using AuthorizeNet.Api.Contracts.V1;

namespace AuthorizeNet.Api.Controllers.Bases
{
    public abstract class ApiOperationBase<TQ, TS>
        where TQ : ANetApiRequest
        where TS : ANetApiResponse
    {
        private TS response;

        public static Environment RunEnvironment { get; set; }
        public static merchantAuthenticationType MerchantAuthentication { get; set; }

        /// <summary>Sends nothing: the answer is a decline.</summary>
        public void Execute()
        {
            // Unlike the SDK, which posts the request with MerchantAuthentication to
            // RunEnvironment and returns the gateway's answer, this reads none of them and every
            // call gives a fresh decline.
            response = Declined();
        }

        public TS GetApiResponse()
        {
            return response;
        }

        protected abstract TS Declined();

        protected static messagesType DeclinedMessages()
        {
            return new messagesType
            {
                resultCode = messageTypeEnum.Error,
                message = new[] { new messagesTypeMessage { code = "E00027", text = "The transaction was unsuccessful." } }
            };
        }
    }
}

namespace AuthorizeNet.Api.Controllers
{
    using AuthorizeNet.Api.Controllers.Bases;

    public class createTransactionController : ApiOperationBase<createTransactionRequest, createTransactionResponse>
    {
        /// <summary>
        /// The request is dropped, unlike the SDK controller, which keeps it to send when Execute
        /// runs.
        /// </summary>
        public createTransactionController(createTransactionRequest apiRequest)
        {
        }

        protected override createTransactionResponse Declined()
        {
            return new createTransactionResponse
            {
                messages = DeclinedMessages(),
                transactionResponse = new transactionResponse
                {
                    errors = new[] { new transactionResponseError { errorCode = "2", errorText = "This transaction has been declined." } }
                }
            };
        }
    }

    public class createCustomerProfileController : ApiOperationBase<createCustomerProfileRequest, createCustomerProfileResponse>
    {
        public createCustomerProfileController(createCustomerProfileRequest apiRequest)
        {
        }

        protected override createCustomerProfileResponse Declined()
        {
            return new createCustomerProfileResponse { messages = DeclinedMessages() };
        }
    }

    public class updateCustomerPaymentProfileController : ApiOperationBase<updateCustomerPaymentProfileRequest, updateCustomerPaymentProfileResponse>
    {
        public updateCustomerPaymentProfileController(updateCustomerPaymentProfileRequest apiRequest)
        {
        }

        protected override updateCustomerPaymentProfileResponse Declined()
        {
            return new updateCustomerPaymentProfileResponse { messages = DeclinedMessages() };
        }
    }
}
