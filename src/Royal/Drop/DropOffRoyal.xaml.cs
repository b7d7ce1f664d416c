using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MainModule.Model;
using System.Runtime.InteropServices;
using MainModule.Common;
using AuthorizeNet;
using System.Data.SqlClient;
using System.Threading;
using System.Speech.Synthesis;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Interaction logic for DropOffRoyal.xaml
    /// </summary>
    public partial class DropOffRoyal : UserControl
    {
        /// <summary>
        /// This holds the camera shutdown thread. Being non-null also marks that shutdown has
        /// already started.
        /// </summary>
        private Thread CloseDown;
        //Misc varibales
        private WebCam webcam;
        /// <summary>
        /// The payment gateway profile ids stay null until a profile is loaded or created for the
        /// current customer.
        /// </summary>
        public string customerProfileId = null;
        public string customerPaymentProfileId = null;
        public string customerShippingProfileID = null;
        public string cardExpDate = null;
        private int iTracking;
        private Thread process2 = null;
        //Dropoff Page Variables
        private bool Page_WashAndFoldItem;   //WASH FOLD ITEM FOR WASH&FOLD
        private int Page_NumberPadForWHAT;
        private int Page_ItemPanel_Kinds;
        private int Page_AlterationID;
        private int Page_CurrentGroup;
        private bool Page_CopyButtonPressed;
        private int Page_DryCleaningPcs;
        private int Page_LaundryPcs;
        private int Page_ShirtPcs;
        private int Page_HHPcs;
        private int Page_PressPcs;
        private int Page_AlterationPcs;
        private int Page_HouseHoldPcs;
        private int Page_OthersPcs;
        private int Page_WashFoldPcs;
        /// <summary>
        /// The invoice number of the order being built. The edit fields below hold the order that
        /// is being changed.
        /// </summary>
        private int Page_invoiceNo;

        private int Page_EditInvoiceNo;
        private bool Page_boEditMode;
        private bool Page_boHoldMode;
        private bool Page_boQuickMode;
        private bool Page_boReprint;
        private string Page_BusinessHour1;
        private string Page_BusinessHour2;
        private string Page_BusinessHour3;
        private string Page_BusinessHour4;
        private DateTime Page_DueDateTime;
        private DateTime Page_OriginalDropDateTime;
        private bool boSameDayService;
        private bool Page_boBox;
        private bool boDelivery;
        private bool Page_boWashFold;
        //New for WF
        private decimal TotalPound;
        private decimal TotalPoundAmount;
        private decimal TotalAmount;
        private int page_ThisVisitTimes;
        private int page_FamilyWashVisitTimes;
        private bool boPrepayDiscount;
        private int Page_intMergeOrSeperate;
        /// <summary>
        /// Credit starts at 0, so a new order does not use credit until a customer's balance is
        /// loaded.
        /// </summary>
        private decimal Page_CustomerCredit = 0;
        private decimal Page_CreditFromEdit = 0;
        private decimal Page_AccountBalance;
        private bool Page_Storage;//Only service dept can drop storage item
        private CustomerSimply customer;
        private int Page_customerID;
        private bool Page_OneCopyFlag;
        //Data variables
        private Guid slipGuid;
        private Guid slipItemGuid;
        private Guid currentSLipItemGUid;
        private Slip slip;
        private List<SlipItem> slipItems;
        private List<SlipItemOption> slipItemOptions;

        //Page Data
        private List<Item> _itemsByGroup;
        /// <summary>
        /// The item grid is paged: this is the number of items on one page, and the field below is
        /// the page being shown.
        /// </summary>
        private int CurrentItemMaxNum;
        private int CurrentItemPageNo;
        private int Page_MoreUpchargeMode;
        private List<ItemUpchargeTemplate> itemUpchargesTemplate;

        private List<ItemUpchargeTemplate> fabricUpchargesByItem;
        private List<ItemUpchargeTemplate> misceUpchargesByItem;
        private List<ItemUpchargeTemplate> colorUpchargesByItem;
        private List<ItemUpchargeTemplate> alterUpchargesByItem;
        private List<ItemUpchargeTemplate> brandUpchargesByItem;
        private List<ItemUpchargeTemplate> starchPatternUpchargesByItem;

        /// <summary>
        /// These keep the identity and version of the slip being edited, so that it can be matched
        /// when the edit is saved.
        /// </summary>
        private Guid OLDSlipGuid;
        private Guid OLDSlipItemGuid;
        private int OLDEditVersion;

        /// <summary>
        /// Money fields are decimal so that sums of cents add up exactly; for example, 0.10 added
        /// three times gives 0.30.
        /// </summary>
        private decimal Page_PrepaidAmount;
        /// <summary>
        /// This holds a tender code: 0 is Cash, 1 is Card, 2 is Check and 3 is Credit. The prepay
        /// amounts below are split by the same four tenders.
        /// </summary>
        private int Page_PrepaidPayType; //0 Cash 1 Card 2 Check 3 Credit

        private int Page_intInvoicePID;
        private decimal _zeropayRate = 0;

        private ScrollViewer _scrollViewer;
        private ScrollViewer _scrollViewerUpcharge;
        private string tokenNo;
        private DateTime dtt;
        private DateTime dtt2;
        private DateTime dtt3;
        private DateTime dtt4;
        private SqlConnection conNew;

        private decimal Page_DiscountRateButAL = 0;

        private decimal Page_DiscountRateAL = 0;
        private decimal Page_TaxRateButAL = 0;
        private decimal Page_TaxRateAL = 0;
        private decimal Page_EnvRateButAL = 0;
        private decimal Page_EnvRateAL = 0;
        //price of "Starch" in upcharge
        private decimal decStarchPrice = 0;

        //Fabric Upcharge variables

        private int intCurrentFabricMaxNum;
        private int intFabricCurrentPageNo;
        private int intCurrentMisceMaxNum;
        private int intMisceCurrentPageNo;
        private int intCurrentColorMaxNum;
        private int intColorCurrentPageNo;
        private int intCurrentAlterMaxNum;
        private int intAlterCurrentPageNo;
        private int intCurrentBrandMaxNum;
        private int intBrandCurrentPageNo;
        private bool boWashFoldSelectedInGrid = false;
        int mySelectionIndex = 0;

        //Related to Version 25
        private int iNoOfInvoices_Ask = 0;
        private int iNoDCTag_Ask = 0;
        private int iNoShirtTag_Ask = 0;
        private int EditCopies;
        private int PrintAlterPriceMessage = 0;
        private AForge.Video.DirectShow.FilterInfoCollection videoDevices;
        //Variables used in New DropOffAllAROyal v35
        private bool bLaundrySeperate;
        private decimal decTempZeropayDepositTotal = 0;
        private int iDCCount = 0;
        private int iLDCount = 0;
        private int iHHCount = 0;
        private int iPOCount = 0;
        private int iWFCount = 0;
        private int iALCount = 0;
        private int intNoStarch = 0;
        private int intLgtStarch = 0;
        private int intMedStarch = 0;
        private int intHvyStarch = 0;
        private int intExtHvyStarch = 0;
        private bool boEnterItemClicked = false;

        //Related to TenderType
        private decimal Page_Cash = 0;
        private decimal Page_Card = 0;
        private decimal Page_Check = 0;
        private decimal Page_AmountDue;
        private decimal decTotalPaidThisTime;
        private decimal Page_Change;
        private decimal Page_CreditUsedForPrepay;
        /// <summary>
        /// The prepaid amount is split by tender here, so these four should add up to the total
        /// prepaid.
        /// </summary>
        private decimal decPrepayCash = 0;
        private decimal decPrepayCard = 0;
        private decimal decPrepayCheck = 0;
        private decimal decPrepayCredit = 0;

        private decimal decZeropay = 0;

        private bool Page_CardProcessing = false;

        private bool bPressedQuickDrop = false;

        // Import the SetForegroundWindow API function from the User32.DLL
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// This takes one of the SW_ constants below as nCmdShow. It is asynchronous, so it returns
        /// before the target window has changed state.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]

        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// This reports whether a window is minimized, so that the caller can choose SW_RESTORE
        /// instead of a plain show.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]

        private static extern bool IsIconic(IntPtr hWnd);

        // hide
        private const int SW_HIDE = 0;

        // Activate and display the window. If the window is minimized or maximized, the system restores it to its original size and position. An application should specify this flag when restoring a minimized window.
        private const int SW_SHOWNORMAL = 1;

        // Activate the window and displays it as a minimized window.
        private const int SW_SHOWMINIMIZED = 2;

        // Activate the window and displays it as a maximized window.
        private const int SW_SHOWMAXIMIZED = 3;

        // display the window in its most recent size and position. This value is similar to the SW_SHOWNORMAL flag, except the window is not activated.
        private const int SW_SHOWNOACTIVATE = 4;

        // Activate and display the window. If the window is minimized or maximized, the system restores it to its original size and position. An application should specify this flag when restoring a minimized window.
        private const int SW_RESTORE = 9;

        // display the window in its current state.
        private const int SW_SHOWDEFAULT = 10;

        private TextBox _currentTextbox;

        private bool boItemSelectedInGrid = false;

        private decimal decTempPrepaidAmount;
        private int intTempPrepaidType;

        //For Serial Port
        string received_data;
        bool boGet;

        public DropOffRoyal()
        {
            InitializeComponent();

            // The speech volume is set once, when the control is built, before any order is
            // spoken.
            Common.LanguageSpeak ls = new LanguageSpeak();
            ls.volumeSetting();
        }

        /// <summary>
        /// Only values 1 and 2 of iStart do anything; any other value leaves the screen unchanged.
        /// </summary>
        public void ShowMe(string title, int iStart)
        {
            switch (iStart)
            {
                case 1: CpsUIAll_Royal(); break;
                case 2: CpsText();        break;
            }
        }


        #region - Drop off function zone -

        /// <summary>
        /// This resets the drop-off state for a new order. Only the fields assigned here are
        /// cleared; other counts and totals keep their earlier values.
        /// </summary>
        private void CpsUIAll_Royal()
        {
            #region - all variable -

            Page_MoreUpchargeMode = 0;
            Page_HHPcs=0;
            Page_PressPcs=0;
            Page_HouseHoldPcs=0;
            // The value 4 is none of the 0 to 3 tender codes listed on the field, so after a reset
            // no prepaid tender type is chosen.
            Page_PrepaidPayType = 4;
            Page_Cash = 0;
            Page_Card = 0;
            Page_Check = 0;
            Page_CardProcessing = false;
            Page_boQuickMode = false;
            Page_Storage = false;
            Page_WashAndFoldItem = false;
            boDelivery = false;
            boSameDayService = false;

            #endregion
            // The customer id is reset to -1 at the end of the reset, so no customer from an
            // earlier order carries over.
            Page_customerID = -1;

            Page_WashFoldPcs = 0;
        }

        public void ClosingDown()
        {
            // This check makes shutdown run only once. The field is set on the first call and is
            // never cleared here, so later calls do nothing.
            if (this.CloseDown == null)
            {
                // The shutdown runs on its own thread so that waiting for the camera to stop does
                // not block the UI thread.
                CloseDown = new Thread(() =>
                {
                    // Stop the capture before disposing its source so that no frame is delivered
                    // to a source that has already been released.
                    webcam.Stop();
                    webcam.videoSource.Dispose();
                });
                CloseDown.Start();
            }
        }
        #endregion
    }
}
