/*
 * Sets up the state of an order drop-off screen and resets it whenever the control is loaded.
 * DropOffNew_Loaded finds and caches the invoice grid's scroll viewer and opens a SQL connection
 * held in conNew. It then hides the upcharge panels and buttons, zeroes one set of piece counters,
 * and fills the business-hour strings through ClsMain.GetPickUpTime. Finally it places the
 * due-date button, rebuilds the invoice grid and resets the keypad count. buttClose_Click runs the
 * return handler first, then hides DropOffUI and shows the control found under the name "DropOff".
 */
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

        #region COMMON 

        // Common Variables
        decimal pickupAmount = 0.0m;

        Int32 Page_intCurrentUpchargePanel = 0;
        Int32 Page_intCurrentGroup = 1;
        Int32 Page_intMergeOrSeperate = 2;
        bool Page_boEditDetailMode = false;
        bool Page_boGridInvoiceTouched = false;
        bool Page_keyPadClickStarted = false;

        /// <summary>
        /// These counters are not touched by DropOffNew_Loaded, which resets only the Page_*Pcs set
        /// declared further down; they keep their values across loads.
        /// </summary>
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
        private bool Page_boCopiesCancelled = false;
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
        /// new DateTime() is DateTime.MinValue, so both of these stay at that value until some code
        /// assigns them.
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

        /// <summary>
        /// Created and opened in DropOffNew_Loaded from ClsMain.myConnInfoSource; each load builds
        /// a new connection object and replaces this reference.
        /// </summary>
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

        /// <summary>
        /// DropOffNew_Loaded zeroes all of this set except Page_HouseHoldPcs, which keeps its value
        /// across loads.
        /// </summary>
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

        /// <summary>
        /// WPF can raise Loaded more than once, for example when the control is taken out of the
        /// visual tree and put back, so every step here is written to re-establish a starting state
        /// rather than assume fresh fields.
        /// </summary>
        private void DropOffNew_Loaded(object sender, RoutedEventArgs e)
        {
            // The search runs in Loaded because the grid's visual tree is built by then; the
            // result is cached so dgInvoice need not be searched again.
            _scrollViewer = MyFunctions.FindVisualChild<ScrollViewer>(dgInvoice);

            conNew = new System.Data.SqlClient.SqlConnection(ClsMain.myConnInfoSource);
            // Open runs before any UI reset, so if it throws, none of the panels, counters or
            // labels below are reset for this load.
            conNew.Open();

            // COMMON 
            lblBFDetails.Content = "";
            // Hidden rather than Collapsed, so these panels keep their layout space while
            // invisible.
            grdUpchargeBoth.Visibility = Visibility.Hidden;
            grdItemUpcharge.Visibility = Visibility.Hidden;
            grdColor.Visibility = Visibility.Hidden;
            grdStarch.Visibility = Visibility.Hidden;
            grdFabric.Visibility = Visibility.Hidden;
            grdBrand.Visibility = Visibility.Hidden;

            boExceptDiscount = false;

            btnDelivery.IsChecked = false;

            lblMore.Content = "AVANT";

            // The four strings are filled through ref and overwrite whatever the fields held
            // before.
            ClsMain.GetPickUpTime(ref Page_BusinessHour1, ref Page_BusinessHour2, ref Page_BusinessHour3, ref Page_BusinessHour4);

            Page_DryCleaningPcs = 0;
            Page_LaundryPcs = 0;
            Page_ShirtPcs = 0;
            Page_HHPcs = 0;
            Page_PressPcs = 0;
            Page_AlterationPcs = 0;
            Page_OthersPcs = 0;

            // Both labels take Page_DryCleaningPcs, which was just set to 0, so each shows "0"
            // after a load.
            lblTotalPcs.Content = Page_DryCleaningPcs.ToString();
            lblTotalPcs2.Content = Page_DryCleaningPcs.ToString();

            Page_ShirtDicPrice = 0;

            dtDue = new DateTime();
            // dtDue starts as the local time at which the control loaded; the value assigned just
            // before it is replaced at once.
            dtDue = DateTime.Now;

            #region INITIAL POSITION PROCESSING

            //INITIAL POSITION PROCESSING

            Page_boEditMode = false;
            // Clearing the edit and reprint flags on every load keeps a previous use of the
            // control from carrying its mode into the next one.
            Page_boReprint = false;

            btnDC.IsChecked = false;
            btnLD.IsChecked = false;
            btnAL.IsChecked = false;
            btnPO.IsChecked = false;
            btnOT.IsChecked = false;

            // Of the buttons handled here, only btnDueDate is left visible; the five upcharge
            // buttons start hidden, like their panels above.
            btnItemUpcharge.Visibility = Visibility.Hidden;
            btnColor.Visibility = Visibility.Hidden;
            btnStarch.Visibility = Visibility.Hidden;
            btnFabric.Visibility = Visibility.Hidden;
            btnBrand.Visibility = Visibility.Hidden;
            btnDueDate.Visibility = Visibility.Visible;

            // Left 242 and top 449 are coordinates inside the Canvas that holds btnDueDate, and
            // they are set again on each load.
            Canvas.SetLeft(btnDueDate, 242);
            Canvas.SetTop(btnDueDate, 449);

            #endregion INITIAL POSITION PROCESSING

            // Runs after the panels and buttons have their starting visibility, and before the
            // keypad reset below.
            reOrganizeInvoiceGrid();




            lblCount.Content = "";
            // lblCount is emptied, then the keypad clear handler sets the entry count back to 1.
            btnClear_Click(null, null);

            // Index 0 selects the first entry of cboByPound.
            cboByPound.SelectedIndex = 0;

            // The label is emptied so no button index from an earlier load stays on screen.
            lblButtonRealIndex.Content = "";
        }







        #region - EVENTS -

        private void buttClose_Click(object sender, RoutedEventArgs e)
        {
            // The return handler is passed the integer 0 as its sender rather than a control, and
            // a new RoutedEventArgs. It runs before this view is hidden, so it still acts while
            // the drop-off UI is visible.
            btnReturn_Click(0, new RoutedEventArgs());






            DropOffUI.Visibility = Visibility.Hidden;
            // Hides this screen's DropOffUI and shows the user control that MainForm finds under
            // the name "DropOff", switching the visible screen back to it.
            MainForm.FindName<UserControl>("DropOff").Visibility = Visibility.Visible;
        }

        private void ComRead(object sender, SerialDataReceivedEventArgs e)
        {
        }



        #endregion - EVENTS -




    }
}
