using daLib;
using MainModule.Model;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MainModule.Drop
{
    /// <summary>
    /// DropOffNew.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DropOffNew : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML and fills the named control fields. No control may be
        /// touched before it runs.
        /// </summary>
        public DropOffNew()
        {
            InitializeComponent();
        }


        #region COMMON 

        // Common Variables
        decimal pickupAmount = 0.0m;

        Int32 Page_intCurrentUpchargePanel = 0;
        Int32 Page_intCurrentGroup = 1;
        Int32 Page_intMergeOrSeperate = 2;
        bool Page_boEditDetailMode = false;
        bool Page_boGridInvoiceTouched = false;
        bool Page_keyPadClickStarted = false;

        private Int32 Page_intLaundryPcs = 0;
        private Int32 Page_intShirtPcs = 0;
        private Int32 Page_intBoxPcs = 0;
        private Int32 Page_intHHPcs = 0;
        private Int32 Page_intDryCleaningPcs = 0;
        private Int32 Page_intAlterationPcs = 0;
        private Int32 Page_intHouseHoldPcs = 0;
        private Int32 Page_intOthersPcs = 0;
        private Int32 Page_customerID = 0;
        private Int32 Page_DueYear = 0;
        private bool Page_boEditMode = false;
        private bool Page_boHoldMode = false;
        private bool Page_boQuickMode = false;
        private bool Page_boReprint = false;
        private Int32 Page_intQuickTotalPcs = 0;
        private Int32 Page_intInvoicePID = 0;
        private decimal Page_currentItemTaxRate = 0;
        private decimal Page_PrepaidAmount = 0;
        private decimal Page_PrepaidDiscountAmt = 0;
        private Int32 Page_PrepaidPayType = 0;
        private decimal Page_PrepaidCredit = 0;
        private bool Page_Alteration = false;
        private bool Page_boBox = false;
        private string Page_BusinessHour1 = "";
        private string Page_BusinessHour2 = "";
        private string Page_BusinessHour3 = "";
        private string Page_BusinessHour4 = "";
        /// <summary>
        /// new DateTime() is DateTime.MinValue. These two fields hold that value until a real due
        /// or drop time is assigned.
        /// </summary>
        private DateTime Page_DueDateTime = new DateTime();
        private DateTime Page_OriginalDropDateTime = new DateTime();
        private decimal Page_ShirtDicPrice = 0;
        private decimal Page_ShirtBoxUpcharge = 0;
        private decimal Page_ShirtNoStarchUp = 0;
        private decimal Page_ShirtLIStarchUp = 0;
        private decimal Page_ShirtMDStarchUp = 0;
        private decimal Page_ShirtHVStarchUp = 0;
        private decimal Page_ShirtEHStarchUp = 0;

        private bool Page_OneCopyFlag = false;
        private bool boSameDayService = false;
        private bool boPrepayDiscount = false;
        private decimal Page_EnvChargeFee = 0;

        private bool Page_NoTax = false;

        DateTime dtDue;

        ScrollViewer _scrollViewer;

        Guid slipGuid = new Guid();
        Guid slipItemGuid = new Guid();
        Guid currentSLipItemGUid = new Guid();
        Guid OLDSlipGuid = new Guid();
        Guid OLDSlipItemGuid = new Guid();
        int OLDEditVersion = 0;

        List<Item> _itemsByGroup;
        int intCurrentItemMaxNum;
        int intCurrentItemPageNo;

        List<ItemUpcharge> itemUpchargesByItem;
        List<ItemUpchargeTemplate> colorUpchargesByItem;
        List<ItemUpchargeTemplate> brandUpchargesByItem;
        List<ItemUpchargeTemplate> starchPatternUpchargesByItem;
        List<ItemUpchargeTemplate> fabricUpchargesByItem;

        CustomerSimply customer;
        CustomerSimply customerClonedBackup;

        Slip slip;

        List<SlipItem> slipItems;
        List<SlipItemOption> slipItemOptions;

        string tokenNo = "";
        string customerProfileId = "";
        string customerPaymentProfileId = "";
        string customerShippingProfileID = "";
        string cardExpDate = "";

        #endregion COMMON 

        #region DISCOUNT 

        int Page_DiscountDC = 0;
        int Page_DiscountLD = 0;
        int Page_DiscountAL = 0;
        int Page_DiscountPO = 0;
        int Page_DiscountOT = 0;

        int Page_DiscountShirt = 0;

        decimal Page_DiscountShirtAmt = 0;

        decimal Page_DiscountDCAmt = 0;
        decimal Page_DiscountLDAmt = 0;
        decimal Page_DiscountALAmt = 0;
        decimal Page_DiscountPOAmt = 0;
        decimal Page_DiscountOTAmt = 0;

        decimal Page_DiscountDollarAmount = 0;

        #endregion DISCOUNT 

        bool boEdit_InitialProcessing = false;

        System.Data.SqlClient.SqlConnection conNew;

        decimal decStarchPrice = 0;
        #region 아이템 UPCHARGE LOAD 하기 

        int intCurrentItemUpchargeMaxNum = 0;
        int intCurrentColorMaxNum = 0;
        int intCurrentFabricMaxNum = 0;
        int intCurrentBrandMaxNum = 0;
        int intCurrentStarchMaxNum = 0;

        #endregion 아이템 UPCHARGE LOAD 하기 

        decimal DryCleanTotalAmtForDiscount = 0;
        decimal LaundryTotalAmtForDiscount = 0;
        decimal ShirtTotalAmtForDiscount = 0;
        decimal AlterationAmtForDiscount = 0;
        decimal HouseholdAmtForDiscount = 0;
        decimal PressOnlyAmtForDiscount = 0;
        decimal LeatherAmtForDiscount = 0;

        int EditCopies = 0;
        int PrintAlterPriceMessage = 0;
        int EditedNoDCTag = 0;
        int EditedNoShirtTag = 0;

        private Int32 Page_DryCleaningPcs = 0;
        private Int32 Page_LaundryPcs = 0;
        private Int32 Page_ShirtPcs = 0;
        private Int32 Page_HHPcs = 0;
        private Int32 Page_PressPcs = 0;
        private Int32 Page_AlterationPcs = 0;
        private Int32 Page_HouseHoldPcs = 0;
        private Int32 Page_OthersPcs = 0;

        private int intNoStarch = 0;
        private int intLgtStarch = 0;
        private int intMedStarch = 0;
        private int intHvyStarch = 0;
        private int intExtHvyStarch = 0;

        private int intNoBox = 0;
        private int intLgtBox = 0;
        private int intMedBox = 0;
        private int intHvyBox = 0;
        private int intExtHvyBox = 0;

        List<string> InvoiceNosList = new List<string>();

        bool boExceptDiscount = false;
        decimal decCurrentDiscountAmt = 0;

        #region CONTROLS

        /// <summary>
        /// This field refers to this control itself through its XAML name. The close handler uses
        /// it to hide the screen.
        /// </summary>
        internal DropOffNew DropOffUI;
        internal Label lblCustomerInfo;
        internal Button btnReturn;
        internal Button btnHold;
        internal Button btnMore;
        internal Image imgMore;
        internal Label lblMore;
        internal Button btnClearAll;
        internal Button btnMerge;
        internal ToggleButton btnDC;
        internal ToggleButton btnLD;
        internal ToggleButton btnAL;
        internal ToggleButton btnPO;
        internal ToggleButton btnOT;
        internal Label lblOthers;
        internal Button btnItem1;
        internal Image img1;
        internal TextBlock itemName1;
        internal Label itemPrice1;
        internal Button btnItem2;
        internal Image img2;
        internal TextBlock itemName2;
        internal Label itemPrice2;
        internal Button btnItem3;
        internal Image img3;
        internal TextBlock itemName3;
        internal Label itemPrice3;
        internal Button btnItem4;
        internal Image img4;
        internal TextBlock itemName4;
        internal Label itemPrice4;
        internal Button btnItem5;
        internal Image img5;
        internal TextBlock itemName5;
        internal Label itemPrice5;
        internal Button btnItem6;
        internal Image img6;
        internal TextBlock itemName6;
        internal Label itemPrice6;
        internal Button btnItem7;
        internal Image img7;
        internal TextBlock itemName7;
        internal Label itemPrice7;
        internal Button btnItem8;
        internal Image img8;
        internal TextBlock itemName8;
        internal Label itemPrice8;
        internal Button btnItem9;
        internal Image img9;
        internal TextBlock itemName9;
        internal Label itemPrice9;
        internal Button btnItem10;
        internal Image img10;
        internal TextBlock itemName10;
        internal Label itemPrice10;
        internal Button btnItem11;
        internal Image img11;
        internal TextBlock itemName11;
        internal Label itemPrice11;
        internal Button btnItem12;
        internal Image img12;
        internal TextBlock itemName12;
        internal Label itemPrice12;
        internal Button btnItem13;
        internal Image img13;
        internal TextBlock itemName13;
        internal Label itemPrice13;
        internal Button btnItem14;
        internal Image img14;
        internal TextBlock itemName14;
        internal Label itemPrice14;
        internal Button btnItem15;
        internal Image img15;
        internal TextBlock itemName15;
        internal Label itemPrice15;
        internal Button btnItem16;
        internal Image img16;
        internal TextBlock itemName16;
        internal Label itemPrice16;
        internal Button btnItem17;
        internal Image img17;
        internal TextBlock itemName17;
        internal Label itemPrice17;
        internal Button btnItem18;
        internal Image img18;
        internal TextBlock itemName18;
        internal Label itemPrice18;
        internal Button btnItem19;
        internal Image img19;
        internal TextBlock itemName19;
        internal Label itemPrice19;
        internal Button btnItem20;
        internal Image img20;
        internal TextBlock itemName20;
        internal Label itemPrice20;
        internal Button btnItem21;
        internal Image img21;
        internal TextBlock itemName21;
        internal Label itemPrice21;
        internal Button btnItem22;
        internal Image img22;
        internal TextBlock itemName22;
        internal Label itemPrice22;
        internal Button btnItem23;
        internal Image img23;
        internal TextBlock itemName23;
        internal Label itemPrice23;
        internal Button btnItem24;
        internal Image img24;
        internal TextBlock itemName24;
        internal Label itemPrice24;
        internal Button btnNext;
        internal Button btn1;
        internal Button btn2;
        internal Button btn3;
        internal Button btn4;
        internal Button btn5;
        internal Button btn6;
        internal Button btn7;
        internal Button btn8;
        internal Button btn9;
        internal Button btn0;
        internal Label lblCount;
        internal Button btnClear;
        internal Button btnItemUpcharge;
        internal Button btnColor;
        internal Button btnFabric;
        internal Button btnStarch;
        internal Button btnBrand;
        internal Grid grdItemUpcharge;
        internal Button btnItemUpcharge1;
        internal TextBlock ItemUpchargeName1;
        internal Label ItemUpchargePrice1;
        internal Button btnItemUpcharge2;
        internal TextBlock ItemUpchargeName2;
        internal Label ItemUpchargePrice2;
        internal Button btnItemUpcharge3;
        internal TextBlock ItemUpchargeName3;
        internal Label ItemUpchargePrice3;
        internal Button btnItemUpcharge4;
        internal TextBlock ItemUpchargeName4;
        internal Label ItemUpchargePrice4;
        internal Button btnItemUpcharge5;
        internal TextBlock ItemUpchargeName5;
        internal Label ItemUpchargePrice5;
        internal Button btnItemUpcharge6;
        internal TextBlock ItemUpchargeName6;
        internal Label ItemUpchargePrice6;
        internal Button btnItemUpcharge7;
        internal TextBlock ItemUpchargeName7;
        internal Label ItemUpchargePrice7;
        internal Button btnItemUpcharge8;
        internal TextBlock ItemUpchargeName8;
        internal Label ItemUpchargePrice8;
        internal Button btnItemUpcharge9;
        internal TextBlock ItemUpchargeName9;
        internal Label ItemUpchargePrice9;
        internal Button btnItemUpcharge10;
        internal TextBlock ItemUpchargeName10;
        internal Label ItemUpchargePrice10;
        internal Button btnItemUpcharge11;
        internal TextBlock ItemUpchargeName11;
        internal Label ItemUpchargePrice11;
        internal Button btnItemUpcharge12;
        internal TextBlock ItemUpchargeName12;
        internal Label ItemUpchargePrice12;
        internal Button btnItemUpcharge13;
        internal TextBlock ItemUpchargeName13;
        internal Label ItemUpchargePrice13;
        internal Button btnItemUpcharge14;
        internal TextBlock ItemUpchargeName14;
        internal Label ItemUpchargePrice14;
        internal Button btnItemUpcharge15;
        internal TextBlock ItemUpchargeName15;
        internal Label ItemUpchargePrice15;
        internal Button btnNext_ItemUpcharge;
        internal Grid grdUpchargeBoth;
        internal Button btnBothItemUpcharge1;
        internal TextBlock bothItemUpchargeName1;
        internal Label bothItemUpchargePrice1;
        internal Button btnBothItemUpcharge2;
        internal TextBlock bothItemUpchargeName2;
        internal Label bothItemUpchargePrice2;
        internal Button btnBothItemUpcharge3;
        internal TextBlock bothItemUpchargeName3;
        internal Label bothItemUpchargePrice3;
        internal Button btnBothItemUpcharge4;
        internal TextBlock bothItemUpchargeName4;
        internal Label bothItemUpchargePrice4;
        internal Button btnBothItemUpcharge5;
        internal TextBlock bothItemUpchargeName5;
        internal Label bothItemUpchargePrice5;
        internal Button btnBothItemUpcharge6;
        internal TextBlock bothItemUpchargeName6;
        internal Label bothItemUpchargePrice6;
        internal Button btnBothItemUpcharge7;
        internal TextBlock bothItemUpchargeName7;
        internal Label bothItemUpchargePrice7;
        internal Button btnBothItemUpcharge8;
        internal TextBlock bothItemUpchargeName8;
        internal Label bothItemUpchargePrice8;
        internal Button btnBothItemColor1;
        internal Label bothItemColorPanel1;
        internal TextBlock bothItemColorName1;
        internal Label bothItemColorPrice1;
        internal Button btnBothItemColor2;
        internal Label bothItemColorPanel2;
        internal TextBlock bothItemColorName2;
        internal Label bothItemColorPrice2;
        internal Button btnBothItemColor3;
        internal Label bothItemColorPanel3;
        internal TextBlock bothItemColorName3;
        internal Label bothItemColorPrice3;
        internal Button btnBothItemColor4;
        internal Label bothItemColorPanel4;
        internal TextBlock bothItemColorName4;
        internal Label bothItemColorPrice4;
        internal Button btnBothItemColor5;
        internal Label bothItemColorPanel5;
        internal TextBlock bothItemColorName5;
        internal Label bothItemColorPrice5;
        internal Button btnBothItemColor6;
        internal Label bothItemColorPanel6;
        internal TextBlock bothItemColorName6;
        internal Label bothItemColorPrice6;
        internal Button btnBothItemColor7;
        internal Label bothItemColorPanel7;
        internal TextBlock bothItemColorName7;
        internal Label bothItemColorPrice7;
        internal Button btnBothItemColor8;
        internal Label bothItemColorPanel8;
        internal TextBlock bothItemColorName8;
        internal Label bothItemColorPrice8;
        internal Button btnTemporaryItem;
        internal Button btnRedo;
        internal ToggleButton btnDelivery;
        internal Button btnAlterationWithService;
        internal Button btnMemo;
        internal Button btnDiscount;
        internal Button btnPrint;
        internal Button btnPrepay;
        internal Button btnPickupFromDropOff;
        internal Button btnDueDate;
        internal Label lblDueDay;
        internal Label lblDueDate;
        internal Label lblDueTime;
        internal Grid grdStarch;
        internal Button btnItemStarch1;
        internal TextBlock ItemStarchName1;
        internal Label ItemStarchPrice1;
        internal Button btnItemStarch2;
        internal TextBlock ItemStarchName2;
        internal Label ItemStarchPrice2;
        internal Button btnItemStarch3;
        internal TextBlock ItemStarchName3;
        internal Label ItemStarchPrice3;
        internal Button btnItemStarch4;
        internal TextBlock ItemStarchName4;
        internal Label ItemStarchPrice4;
        internal Button btnItemStarch5;
        internal TextBlock ItemStarchName5;
        internal Label ItemStarchPrice5;
        internal Button btnItemStarch6;
        internal TextBlock ItemStarchName6;
        internal Label ItemStarchPrice6;
        internal Button btnItemStarch7;
        internal TextBlock ItemStarchName7;
        internal Label ItemStarchPrice7;
        internal Button btnItemStarch8;
        internal TextBlock ItemStarchName8;
        internal Label ItemStarchPrice8;
        internal Button btnItemStarch9;
        internal TextBlock ItemStarchName9;
        internal Label ItemStarchPrice9;
        internal Button btnItemStarch10;
        internal TextBlock ItemStarchName10;
        internal Label ItemStarchPrice10;
        internal Button btnItemStarch11;
        internal TextBlock ItemStarchName11;
        internal Label ItemStarchPrice11;
        internal Button btnItemStarch12;
        internal TextBlock ItemStarchName12;
        internal Label ItemStarchPrice12;
        internal Button btnItemStarch13;
        internal TextBlock ItemStarchName13;
        internal Label ItemStarchPrice13;
        internal Button btnItemStarch14;
        internal TextBlock ItemStarchName14;
        internal Label ItemStarchPrice14;
        internal Button btnItemStarch15;
        internal TextBlock ItemStarchName15;
        internal Label ItemStarchPrice15;
        internal Button btnNext_ItemStarch;
        internal Grid grdFabric;
        internal Button btnItemFabric1;
        internal TextBlock ItemFabricName1;
        internal Label ItemFabricPrice1;
        internal Button btnItemFabric2;
        internal TextBlock ItemFabricName2;
        internal Label ItemFabricPrice2;
        internal Button btnItemFabric3;
        internal TextBlock ItemFabricName3;
        internal Label ItemFabricPrice3;
        internal Button btnItemFabric4;
        internal TextBlock ItemFabricName4;
        internal Label ItemFabricPrice4;
        internal Button btnItemFabric5;
        internal TextBlock ItemFabricName5;
        internal Label ItemFabricPrice5;
        internal Button btnItemFabric6;
        internal TextBlock ItemFabricName6;
        internal Label ItemFabricPrice6;
        internal Button btnItemFabric7;
        internal TextBlock ItemFabricName7;
        internal Label ItemFabricPrice7;
        internal Button btnItemFabric8;
        internal TextBlock ItemFabricName8;
        internal Label ItemFabricPrice8;
        internal Button btnItemFabric9;
        internal TextBlock ItemFabricName9;
        internal Label ItemFabricPrice9;
        internal Button btnItemFabric10;
        internal TextBlock ItemFabricName10;
        internal Label ItemFabricPrice10;
        internal Button btnItemFabric11;
        internal TextBlock ItemFabricName11;
        internal Label ItemFabricPrice11;
        internal Button btnItemFabric12;
        internal TextBlock ItemFabricName12;
        internal Label ItemFabricPrice12;
        internal Button btnItemFabric13;
        internal TextBlock ItemFabricName13;
        internal Label ItemFabricPrice13;
        internal Button btnItemFabric14;
        internal TextBlock ItemFabricName14;
        internal Label ItemFabricPrice14;
        internal Button btnItemFabric15;
        internal TextBlock ItemFabricName15;
        internal Label ItemFabricPrice15;
        internal Button btnNext_Fabric;
        internal Grid grdColor;
        internal Button btnItemColor1;
        internal Label ItemColorPanel1;
        internal TextBlock ItemColorName1;
        internal Label ItemColorPrice1;
        internal Button btnItemColor2;
        internal Label ItemColorPanel2;
        internal TextBlock ItemColorName2;
        internal Label ItemColorPrice2;
        internal Button btnItemColor3;
        internal Label ItemColorPanel3;
        internal TextBlock ItemColorName3;
        internal Label ItemColorPrice3;
        internal Button btnItemColor4;
        internal Label ItemColorPanel4;
        internal TextBlock ItemColorName4;
        internal Label ItemColorPrice4;
        internal Button btnItemColor5;
        internal Label ItemColorPanel5;
        internal TextBlock ItemColorName5;
        internal Label ItemColorPrice5;
        internal Button btnItemColor6;
        internal Label ItemColorPanel6;
        internal TextBlock ItemColorName6;
        internal Label ItemColorPrice6;
        internal Button btnItemColor7;
        internal Label ItemColorPanel7;
        internal TextBlock ItemColorName7;
        internal Label ItemColorPrice7;
        internal Button btnItemColor8;
        internal Label ItemColorPanel8;
        internal TextBlock ItemColorName8;
        internal Label ItemColorPrice8;
        internal Button btnItemColor9;
        internal Label ItemColorPanel9;
        internal TextBlock ItemColorName9;
        internal Label ItemColorPrice9;
        internal Button btnItemColor10;
        internal Label ItemColorPanel10;
        internal TextBlock ItemColorName10;
        internal Label ItemColorPrice10;
        internal Button btnItemColor11;
        internal Label ItemColorPanel11;
        internal TextBlock ItemColorName11;
        internal Label ItemColorPrice11;
        internal Button btnItemColor12;
        internal Label ItemColorPanel12;
        internal TextBlock ItemColorName12;
        internal Label ItemColorPrice12;
        internal Button btnItemColor13;
        internal Label ItemColorPanel13;
        internal TextBlock ItemColorName13;
        internal Label ItemColorPrice13;
        internal Button btnItemColor14;
        internal Label ItemColorPanel14;
        internal TextBlock ItemColorName14;
        internal Label ItemColorPrice14;
        internal Button btnItemColor15;
        internal Label ItemColorPanel15;
        internal TextBlock ItemColorName15;
        internal Label ItemColorPrice15;
        internal Button btnNext_ItemColor;
        internal Grid grdBrand;
        internal Button btnItemBrand1;
        internal TextBlock ItemBrandName1;
        internal Label ItemBrandPrice1;
        internal Button btnItemBrand2;
        internal TextBlock ItemBrandName2;
        internal Label ItemBrandPrice2;
        internal Button btnItemBrand3;
        internal TextBlock ItemBrandName3;
        internal Label ItemBrandPrice3;
        internal Button btnItemBrand4;
        internal TextBlock ItemBrandName4;
        internal Label ItemBrandPrice4;
        internal Button btnItemBrand5;
        internal TextBlock ItemBrandName5;
        internal Label ItemBrandPrice5;
        internal Button btnItemBrand6;
        internal TextBlock ItemBrandName6;
        internal Label ItemBrandPrice6;
        internal Button btnItemBrand7;
        internal TextBlock ItemBrandName7;
        internal Label ItemBrandPrice7;
        internal Button btnItemBrand8;
        internal TextBlock ItemBrandName8;
        internal Label ItemBrandPrice8;
        internal Button btnItemBrand9;
        internal TextBlock ItemBrandName9;
        internal Label ItemBrandPrice9;
        internal Button btnItemBrand10;
        internal TextBlock ItemBrandName10;
        internal Label ItemBrandPrice10;
        internal Button btnItemBrand11;
        internal TextBlock ItemBrandName11;
        internal Label ItemBrandPrice11;
        internal Button btnItemBrand12;
        internal TextBlock ItemBrandName12;
        internal Label ItemBrandPrice12;
        internal Button btnItemBrand13;
        internal TextBlock ItemBrandName13;
        internal Label ItemBrandPrice13;
        internal Button btnItemBrand14;
        internal TextBlock ItemBrandName14;
        internal Label ItemBrandPrice14;
        internal Button btnItemBrand15;
        internal TextBlock ItemBrandName15;
        internal Label ItemBrandPrice15;
        internal Button btnNext_ItemBrand;
        internal Label lblCustomerOption;
        internal Grid grdInvoice;
        internal DataGrid dgInvoice;
        internal Button btnExpand;
        internal Button btnDelete;
        internal Button btnChangePrice;
        internal Button btnUp;
        internal Button btnPlus;
        internal Button btnMinus;
        internal Button btnDown;
        internal ToggleButton btnEditDetail;
        internal Label lblTotalAmt2;
        internal Label lblTotalPcs2;
        internal Label lblSubtotal2;
        internal Label lblUpcharge2;
        internal Label lblDiscount2;
        internal Label lblTax2;
        internal Label lblTotalPcs;
        internal Label lblSubtotal;
        internal Label lblDiscount;
        internal Label lblMisc;
        internal Label lblTax;
        internal Label lblTotalAmt;
        internal Label lbl02;
        internal Label lbl01;
        internal Label lbl03;
        internal Label lbl04;
        internal DataGrid dgUpcharge;
        internal ToggleButton btnNoTag;
        internal ToggleButton btnNoDiscount;
        internal Grid grdWF;
        internal ComboBox cboByPound;
        internal Label lblBFDetails;
        internal Button btnGetLBS;
        internal TextBlock bothItemUpchargeName9;
        internal TextBox txtByPound;
        internal Button btnBFCancel;
        internal TextBlock bothItemUpchargeName10;
        internal Button btnBFOK;
        internal TextBlock bothItemUpchargeName11;
        internal TextBox txtByPoundPrice;
        internal Label lblButtonRealIndex;
        internal Button btnPOSimple;
        internal Label lblCustomerDiscount;
        internal Button btnNoTax;

        #endregion CONTROLS

        /// <summary>
        /// Resets the screen to a blank ticket each time it loads: panels hidden, service toggles
        /// off, piece counts zeroed, due date set to now, the keypad cleared and the invoice grid
        /// bound.
        /// </summary>
        private void DropOffNew_Loaded(object sender, RoutedEventArgs e)
        {
            // The visual tree of dgInvoice exists only once the control is loaded, so the
            // ScrollViewer inside it is looked up here and not in the constructor.
            _scrollViewer = MyFunctions.FindVisualChild<ScrollViewer>(dgInvoice);

            // This connection is opened here and kept open in conNew after the method returns, so
            // later handlers on this page can use it. If Loaded runs again, a new connection
            // replaces the one held in the field.
            conNew = new System.Data.SqlClient.SqlConnection(ClsMain.myConnInfoSource);
            conNew.Open();

            // COMMON 
            lblBFDetails.Content = "";
            // All five upcharge panels start hidden, as do their selector buttons further down, so
            // none shows until it is opened.
            grdUpchargeBoth.Visibility = Visibility.Hidden;
            grdItemUpcharge.Visibility = Visibility.Hidden;
            grdColor.Visibility = Visibility.Hidden;
            grdStarch.Visibility = Visibility.Hidden;
            grdFabric.Visibility = Visibility.Hidden;
            grdBrand.Visibility = Visibility.Hidden;

            boExceptDiscount = false;

            btnDelivery.IsChecked = false;

            lblMore.Content = "AVANT";

            // Fills the four business-hour strings through ref parameters. This must run before
            // anything that reads Page_BusinessHour1 to Page_BusinessHour4.
            ClsMain.GetPickUpTime(ref Page_BusinessHour1, ref Page_BusinessHour2, ref Page_BusinessHour3, ref Page_BusinessHour4);

            Page_DryCleaningPcs = 0;
            Page_LaundryPcs = 0;
            Page_ShirtPcs = 0;
            Page_HHPcs = 0;
            Page_PressPcs = 0;
            Page_AlterationPcs = 0;
            Page_OthersPcs = 0;

            // Both piece labels show the dry-cleaning count, which was zeroed just above, so each
            // starts at "0".
            lblTotalPcs.Content = Page_DryCleaningPcs.ToString();
            lblTotalPcs2.Content = Page_DryCleaningPcs.ToString();

            Page_ShirtDicPrice = 0;

            // The due date defaults to the current moment until staff pick one. The first
            // assignment is overwritten at once.
            dtDue = new DateTime();
            dtDue = DateTime.Now;

            #region INITIAL POSITION PROCESSING

            //INITIAL POSITION PROCESSING

            Page_boEditMode = false;
            // Edit and reprint modes are cleared so that a reload always starts a new ticket.
            Page_boReprint = false;

            btnDC.IsChecked = false;
            btnLD.IsChecked = false;
            btnAL.IsChecked = false;
            btnPO.IsChecked = false;
            btnOT.IsChecked = false;

            // These selector buttons start hidden. Only the due-date button is visible when the
            // screen opens.
            btnItemUpcharge.Visibility = Visibility.Hidden;
            btnColor.Visibility = Visibility.Hidden;
            btnStarch.Visibility = Visibility.Hidden;
            btnFabric.Visibility = Visibility.Hidden;
            btnBrand.Visibility = Visibility.Hidden;
            btnDueDate.Visibility = Visibility.Visible;

            // Canvas.SetLeft and Canvas.SetTop take effect only while btnDueDate sits directly
            // inside a Canvas. The button is placed at 242, 449 on that Canvas.
            Canvas.SetLeft(btnDueDate, 242);
            Canvas.SetTop(btnDueDate, 449);

            #endregion INITIAL POSITION PROCESSING

            // The grid is bound only after the mode flags and group toggles above have been reset.
            BindGridDropOffLoad();




            lblCount.Content = "";
            // lblCount is emptied before the keypad clear handler runs, so the entry count starts
            // blank.
            buttNumPadC_Click("");

            cboByPound.SelectedIndex = 0;

            lblButtonRealIndex.Content = "";
        }







        #region - EVENTS -

        /// <summary>
        /// Closes the drop-off screen. It first runs the return logic, then swaps visibility back
        /// to the DropOff control.
        /// </summary>
        private void buttClose_Click(object sender, RoutedEventArgs e)
        {
            // The return handler is called directly with 0 as its sender, so it must not cast or
            // inspect the sender.
            btnReturn_Click(0, new RoutedEventArgs());






            // This screen is hidden and the control registered under the name "DropOff" is shown.
            // That lookup goes through MainForm.FindName, so the name must match the one in the
            // main window.
            DropOffUI.Visibility = Visibility.Hidden;
            MainForm.FindName<UserControl>("DropOff").Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Serial DataReceived events arrive on a worker thread, not the UI thread. Any code added
        /// here that touches controls must marshal through the Dispatcher.
        /// </summary>
        private void ComRead(object sender, SerialDataReceivedEventArgs e)
        {
        }



        #endregion - EVENTS -




    }
}
