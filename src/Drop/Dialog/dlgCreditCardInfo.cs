/*
 * Collects card details and sends them to Authorize.Net, either to create a customer profile or to
 * update one payment profile; on an accepted reply it records the returned keys in the CCToken
 * table. The caller sets the G properties, SaveOrUpdate and, for an update, ProfileID and
 * PaymentProfileID before showing the dialog, and Load copies the name, street and zip into the
 * boxes. btnSave_Click validates the input, calls the gateway, checks the reply and fills
 * TokenNoG, Last4G and ExpDateG. It then calls saveToken, which reads those same properties and
 * text boxes. Any failure leaves the dialog open with the reason shown in lblResult.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using AuthorizeNet.Api.Contracts.V1;
using AuthorizeNet.Api.Controllers;
using AuthorizeNet.Api.Controllers.Bases;
using MainModule.Common;

namespace MainModule.Drop
{
    /// <summary>
    /// Stores a customer's card at the card gateway (Authorize.Net customer profiles) and keeps
    /// the returned keys in CCToken. "Save" creates a customer profile with one payment profile;
    /// "Update" replaces the card of the payment profile PaymentProfileID under ProfileID.
    /// Only the keys, the last four digits and the expiry are kept here, never the card number.
    /// On success TokenNoG holds the payment profile ID and the dialog returns OK.
    /// </summary>
    public partial class dlgCreditCardInfo : Form
    {
        /// <summary>
        /// saveToken parses this with Convert.ToInt32 on both the insert and the update path, so it
        /// must hold a whole number; it is also sent as the gateway's merchant customer ID.
        /// </summary>
        public string CustomerIDG { get; set; }
        public string FirstNameG { get; set; }
        public string LastNameG { get; set; }
        public string CustomerNameG { get; set; }
        public string StreetG { get; set; }
        public string CityG { get; set; }
        public string StateG { get; set; }
        public string ZipcodeG { get; set; }
        /// <summary>
        /// Only the exact string "Update" selects the update path, here and in saveToken; any other
        /// value, including null, creates a new profile and inserts a row.
        /// </summary>
        public string SaveOrUpdate { get; set; }
        public string ProfileID { get; set; }
        public string PaymentProfileID { get; set; }
        /// <summary>
        /// These outputs stay empty unless the gateway accepts the card, so a caller should read
        /// them only after the dialog returns OK.
        /// </summary>
        public string TokenNoG { get; set; } = "";
        public string Last4G { get; set; } = "";
        public string ExpDateG { get; set; } = "";

        public dlgCreditCardInfo()
        {
            InitializeComponent();
        }

        private void dlgCreditCardInfo_Load(object sender, EventArgs e)
        {
            txtName.Text = CustomerNameG ?? "";
            txtStreet.Text = StreetG ?? "";
            txtZipcode.Text = ZipcodeG ?? "";
            // The button caption follows the same "Update" test as btnSave_Click, so the label
            // always matches the action taken.
            btnSave.Text = SaveOrUpdate == "Update" ? "Update" : "Save";
            lblResult.Text = "";
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Spaces and dashes are removed, so a number typed in groups of four becomes one
                // run of digits; other characters are kept and the digits are not checked.
                string cardNo = txtCardNo.Text.Replace(" ", "").Replace("-", "");
                string exp = txtExp.Text.Replace("/", "");
                // Only lengths are checked: at least 13 characters for the number, and exactly 4
                // for the expiry after any slash is removed, so MM/YY becomes MMYY.
                if (cardNo.Length < 13 || exp.Length != 4)
                {
                    lblResult.Text = "Enter the card number and the expiry as MMYY.";
                    return;
                }

                // RunEnvironment and MerchantAuthentication are static on ApiOperationBase, so
                // these settings apply to every controller executed afterwards in the process, not
                // only to this dialog.
                ApiOperationBase<ANetApiRequest, ANetApiResponse>.RunEnvironment = AuthorizeNet.Environment.PRODUCTION;
                ApiOperationBase<ANetApiRequest, ANetApiResponse>.MerchantAuthentication = new merchantAuthenticationType()
                {
                    name = Options.CC2Username,
                    ItemElementName = ItemChoiceType.transactionKey,
                    Item = Options.CC2Password,
                };

                // City and state come from the properties, while street and zip come from the
                // boxes, so only street and zip edits made here reach the gateway.
                customerAddressType billTo = new customerAddressType
                {
                    firstName = FirstNameG,
                    lastName = LastNameG,
                    address = txtStreet.Text,
                    city = CityG,
                    state = StateG,
                    zip = txtZipcode.Text
                };
                // The CVV is sent as typed and is not validated; saveToken writes an empty string
                // into the CVV column.
                paymentType payment = new paymentType
                {
                    Item = new creditCardType { cardNumber = cardNo, expirationDate = exp, cardCode = txtCVV.Text }
                };

                string profileID;
                string paymentProfileID;
                ANetApiResponse response;
                // For an update the keys are already known and are reused as the result; the reply
                // is used only for its status and messages.
                if (SaveOrUpdate == "Update")
                {
                    var request = new updateCustomerPaymentProfileRequest
                    {
                        customerProfileId = ProfileID,
                        paymentProfile = new customerPaymentProfileExType { customerPaymentProfileId = PaymentProfileID, billTo = billTo, payment = payment },
                        validationMode = validationModeEnum.liveMode
                    };
                    var controller = new updateCustomerPaymentProfileController(request);
                    controller.Execute();
                    response = controller.GetApiResponse();
                    profileID = ProfileID;
                    paymentProfileID = PaymentProfileID;
                }
                else
                {
                    var request = new createCustomerProfileRequest
                    {
                        profile = new customerProfileType
                        {
                            merchantCustomerId = CustomerIDG,
                            description = CustomerNameG,
                            paymentProfiles = new customerPaymentProfileType[] { new customerPaymentProfileType { billTo = billTo, payment = payment } }
                        },
                        validationMode = validationModeEnum.liveMode
                    };
                    var controller = new createCustomerProfileController(request);
                    controller.Execute();
                    createCustomerProfileResponse created = controller.GetApiResponse();
                    response = created;
                    // Null-conditional reads cover a null reply. A missing or empty payment
                    // profile list leaves paymentProfileID null, which the check below treats as a
                    // failure.
                    profileID = created?.customerProfileId;
                    paymentProfileID = (created?.customerPaymentProfileIdList != null && created.customerPaymentProfileIdList.Length > 0) ? created.customerPaymentProfileIdList[0] : null;
                }

                // Success needs an Ok result code and a payment profile ID. Otherwise the first
                // gateway message code and text are shown, or a general text when the reply has
                // none, and nothing is written to the database.
                if (response == null || response.messages == null || response.messages.resultCode != messageTypeEnum.Ok || string.IsNullOrEmpty(paymentProfileID))
                {
                    lblResult.Text = (response?.messages?.message != null && response.messages.message.Length > 0)
                        ? response.messages.message[0].code + " " + response.messages.message[0].text
                        : "The card was not accepted.";
                    return;
                }

                // The name typed in the box replaces CustomerNameG here, before saveToken cuts it
                // to 20 characters for the Name column.
                CustomerNameG = txtName.Text;
                TokenNoG = paymentProfileID;
                // cardNo has at least 13 characters by this point, so taking the last four cannot
                // run out of range.
                Last4G = cardNo.Substring(cardNo.Length - 4);
                ExpDateG = exp;
                // The database write comes after the gateway call. If it throws, the card is
                // already stored at the gateway, but the dialog stays open showing the error.
                saveToken(profileID, paymentProfileID);

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgCreditCardInfo-btnSave_Click() : " + ex.Message.ToString());
                lblResult.Text = ex.Message;
            }
        }

        /// <summary>
        /// The payment profile ID is kept as Token1 (its first 10 characters) followed by Ext01, as
        /// the customer screen reads it back.
        /// </summary>
        private void saveToken(string profileID, string paymentProfileID)
        {
            // The ID is split to fit two VarChar(10) columns. An ID of 12 characters puts its
            // first 10 in Token1 and the last 2 in Ext01; an ID of 10 or fewer goes whole into
            // Token1, and Ext01 is empty.
            string token1 = paymentProfileID.Length > 10 ? paymentProfileID.Substring(0, 10) : paymentProfileID;
            string ext01 = paymentProfileID.Length > 10 ? paymentProfileID.Substring(10) : "";
            // Only the text before the first space of the street line is kept, normally the house
            // number, and it is cut to 7 characters below.
            string streetNo = txtStreet.Text.Split(' ')[0];

            using (SqlConnection con = new SqlConnection(DBConnectionInfo.dbConnectionString))
            {
                con.Open();
                SqlCommand cmd = con.CreateCommand();
                // An update rewrites the active row matched by the profile key and the first 10
                // characters of the payment profile ID. It leaves Ext01 and CreatedDate unchanged
                // and changes nothing if no row matches.
                if (SaveOrUpdate == "Update")
                {
                    cmd.CommandText = "update CCToken set Name = @Name, Last = @Last, Exp = @Exp, Street = @Street, Zip = @Zip Where CustomerKey = @CustomerKey and Token1 = @Token1 and Active = 'True'";
                }
                else
                {
                    cmd.CommandText = "insert into CCToken (CustomerID, CustomerKey, Name, Token1, Token2, Last, Exp, CVV, Street, Zip, Ext01, Ext02, CreatedDate, Active) "
                        + "values (@CustomerID, @CustomerKey, @Name, @Token1, '', @Last, @Exp, '', @Street, @Zip, @Ext01, '', @CreatedDate, 'True')";
                }
                // All parameters are added for both statements, and each statement uses only the
                // ones it names; because of this, CustomerIDG is converted even on the update
                // path.
                cmd.Parameters.Add("@CustomerID", SqlDbType.Int).Value = Convert.ToInt32(CustomerIDG);
                cmd.Parameters.Add("@CustomerKey", SqlDbType.VarChar, 10).Value = profileID ?? "";
                // Each value is cut in code to its column size, so Name keeps at most 20
                // characters, Street 7 and Zip 5 (a ZIP+4 keeps its first five digits).
                cmd.Parameters.Add("@Name", SqlDbType.VarChar, 20).Value = CustomerNameG.Length > 20 ? CustomerNameG.Substring(0, 20) : CustomerNameG;
                cmd.Parameters.Add("@Token1", SqlDbType.VarChar, 10).Value = token1;
                cmd.Parameters.Add("@Last", SqlDbType.VarChar, 4).Value = Last4G;
                cmd.Parameters.Add("@Exp", SqlDbType.VarChar, 8).Value = ExpDateG;
                cmd.Parameters.Add("@Street", SqlDbType.VarChar, 7).Value = streetNo.Length > 7 ? streetNo.Substring(0, 7) : streetNo;
                cmd.Parameters.Add("@Zip", SqlDbType.VarChar, 5).Value = txtZipcode.Text.Length > 5 ? txtZipcode.Text.Substring(0, 5) : txtZipcode.Text;
                cmd.Parameters.Add("@Ext01", SqlDbType.VarChar, 10).Value = ext01;
                // CreatedDate uses the local clock of the machine running the dialog.
                cmd.Parameters.Add("@CreatedDate", SqlDbType.DateTime).Value = DateTime.Now;
                cmd.ExecuteNonQuery();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
