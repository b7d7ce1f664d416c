namespace MainModule.Drop
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Management;
    using System.Printing;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    using MainModule.Common;
    using MainModule.Model;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using POSLink;
    using Spire.Pdf;
    using zRCustomerList;
    using zBrCustomerList;

    public partial class DropOffNewVer2 : UserControl, IComponentConnector
    {
        /// <summary>
        /// Explicitly starts at zero, so the amount is 0 (not unset) before anything is picked up
        /// from this screen.
        /// </summary>
        private decimal pickupAmount = 0;

        private int Page_intCurrentUpchargePanel;
        private int Page_intCurrentGroup;

        private int Page_intMergeOrSeperate;

        private bool Page_boEditDetailMode;
        private bool Page_boGridInvoiceTouched;

        private bool Page_keyPadClickStarted;


        private int Page_intDryCleaningPcs;
        private int Page_intAlterationPcs;
        private int Page_intHouseHoldPcs;
        private int Page_intOthersPcs;
        private int Page_customerID;

        /// <summary>
        /// Kept apart from Page_DueDateTime and dtDue, so the three due-date fields can hold
        /// different values.
        /// </summary>
        private int Page_DueYear;

        private bool Page_boEditMode;

        private bool Page_boHoldMode;
        private bool Page_boQuickMode;
        private bool Page_boReprint;
        private int Page_intQuickTotalPcs;

        private int Page_intInvoicePID;

        private decimal Page_currentItemTaxRate;

        /// <summary>
        /// These prepayment fields start at the decimal and int default of zero. Zero has to be
        /// read as "no prepayment" until a value is assigned.
        /// </summary>
        private decimal Page_PrepaidAmount;
        private decimal Page_PrepaidDiscountAmt;
        private int Page_PrepaidPayType;
        private decimal Page_PrepaidCredit;
        private bool Page_Alteration;

        private string Page_BusinessHour1;
        private string Page_BusinessHour2;
        private string Page_BusinessHour3;
        private string Page_BusinessHour4;
        private DateTime Page_DueDateTime;

        /// <summary>
        /// Kept separate from the new due date, so an edited ticket can still carry the drop time
        /// it was first written with.
        /// </summary>
        private System.DateTime Page_OriginalDropDateTime;
        private decimal Page_ShirtDicPrice;
        private decimal Page_ShirtBoxUpcharge;
        private decimal Page_ShirtNoStarchUp;
        private decimal Page_ShirtLIStarchUp;
        private decimal Page_ShirtMDStarchUp;
        private decimal Page_ShirtHVStarchUp;
        private decimal Page_ShirtEHStarchUp;

        /// <summary>
        /// Defaults to false, so the ticket is not limited to one copy unless something turns this
        /// on.
        /// </summary>
        private bool Page_OneCopyFlag = false;

        /// <summary>
        /// Same-day service starts off for every new instance of the screen.
        /// </summary>
        private bool boSameDayService = false;

        /// <summary>
        /// Prepay discount starts off. Any discount has to be turned on explicitly.
        /// </summary>
        private bool boPrepayDiscount = false;

        private decimal Page_EnvChargeFee;

        private DateTime dtDue;

        #region Private members

        private System.Windows.Controls.ScrollViewer _scrollViewer;
        /// <summary>
        /// Each Guid field defaults to Guid.Empty until it is assigned. The OLD pair and
        /// OLDEditVersion are held beside the current ids, so a loaded ticket's identity stays
        /// available while a new one is built.
        /// </summary>
        private System.Guid slipGuid;
        private System.Guid slipItemGuid;
        private System.Guid currentSLipItemGUid;
        private System.Guid OLDSlipGuid;
        private System.Guid OLDSlipItemGuid;
        private int OLDEditVersion;
        /// <summary>
        /// These lists start out null, not empty. They must be created or assigned before any Count
        /// or loop over them.
        /// </summary>
        private List<Model.Item> _itemsByGroup;
        private int intCurrentItemMaxNum;
        private int intCurrentItemPageNo;
        private List<ItemUpcharge> itemUpchargesByItem;
        private List<ItemUpchargeTemplate> itemUpchargesTemplate;
        private List<ItemUpchargeTemplate> colorUpchargesByItem;
        private List<ItemUpchargeTemplate> brandUpchargesByItem;
        private List<ItemUpchargeTemplate> starchPatternUpchargesByItem;
        private List<ItemUpchargeTemplate> fabricUpchargesByItem;

        private CustomerSimply customer;

        private List<Model.SlipItemOption> slipItemOptions;

        private string customerProfileId;
        private string customerPaymentProfileId;
        private string customerShippingProfileID;
        private string cardExpDate;
        private DateTime dtt;

        private DateTime dtt2;

        private DateTime dtt3;
        private DateTime dtt4;

        /// <summary>
        /// A SqlConnection held as a field stays open or closed according to whatever last touched
        /// it. Every user of it has to open and dispose it themselves.
        /// </summary>
        private System.Data.SqlClient.SqlConnection conNew;
        private decimal decStarchPrice;
        private int intCurrentItemUpchargeMaxNum;
        private int intCurrentColorMaxNum;
        private int intCurrentFabricMaxNum;
        private int intCurrentBrandMaxNum;
        private int intCurrentStarchMaxNum;
        /// <summary>
        /// The values from here through decCurrentDiscountAmt are initialised to zero or false, so
        /// totals and tag counters begin clean on each new instance.
        /// </summary>
        private decimal DryCleanTotalAmtForDiscount = 0;
        private int EditCopies = 0;
        private int PrintAlterPriceMessage = 0;
        private int EditedNoDCTag = 0;
        private int EditedNoShirtTag = 0;
        /// <summary>
        /// A second set of piece counters, separate from the Page_int...Pcs fields above. Updating
        /// one set does not change the other.
        /// </summary>
        /// <summary>
        /// Starch counts and box counts are kept in parallel, one counter per level, for each of
        /// the five levels.
        /// </summary>
        /// <summary>
        /// Null until assigned, like the other lists.
        /// </summary>
        private List<string> InvoiceNosList;
        private bool boExceptDiscount = false;
        private decimal decCurrentDiscountAmt = 0;

        #endregion Private members

        #region UI Variables

        /// <summary>
        /// Each internal field below is a named element from the control's XAML. The
        /// IComponentConnector connection step assigns them when the component is initialised, so a
        /// rename must match the x:Name in the XAML. Until that step runs, every one of these
        /// fields is null.
        /// </summary>
        internal DropOffNewVer2 DropOffUI;
        internal System.Windows.Controls.Label lblCustomerInfo;
        internal System.Windows.Controls.Button btnReturn;
        internal System.Windows.Controls.Button btnHold;
        internal System.Windows.Controls.Button btnMore;
        internal System.Windows.Controls.Button btnClearAll;
        internal System.Windows.Controls.Primitives.ToggleButton btnMerge;
        internal System.Windows.Controls.Primitives.ToggleButton btnDC;
        internal System.Windows.Controls.Primitives.ToggleButton btnLD;
        internal System.Windows.Controls.Primitives.ToggleButton btnAL;

        /// <summary>
        /// Grouped with btnDC, btnLD and btnAL. All are ToggleButtons, so each keeps its own
        /// checked state rather than acting as a one-shot click.
        /// </summary>
        internal System.Windows.Controls.Primitives.ToggleButton btnPO;
        internal System.Windows.Controls.Primitives.ToggleButton btnOT;
        /// <summary>
        /// Twenty-four item slots. Each slot is a button, an image, a name and a price, and the
        /// slot number in every name must stay aligned across all four.
        /// </summary>
        internal System.Windows.Controls.Button btnItem1;
        internal System.Windows.Controls.Image img1;
        internal System.Windows.Controls.TextBlock itemName1;
        internal System.Windows.Controls.Label itemPrice1;
        internal System.Windows.Controls.Button btnItem2;
        internal System.Windows.Controls.Image img2;

        internal System.Windows.Controls.TextBlock itemName2;
        internal System.Windows.Controls.Label itemPrice2;
        internal System.Windows.Controls.Button btnItem3;
        internal System.Windows.Controls.Image img3;

        internal System.Windows.Controls.TextBlock itemName3;
        internal System.Windows.Controls.Label itemPrice3;
        internal System.Windows.Controls.Button btnItem4;
        internal System.Windows.Controls.Image img4;

        internal System.Windows.Controls.TextBlock itemName4;
        internal System.Windows.Controls.Label itemPrice4;
        internal System.Windows.Controls.Button btnItem5;
        internal System.Windows.Controls.Image img5;

        internal System.Windows.Controls.TextBlock itemName5;
        internal System.Windows.Controls.Label itemPrice5;
        internal System.Windows.Controls.Button btnItem6;
        internal System.Windows.Controls.Image img6;

        internal System.Windows.Controls.TextBlock itemName6;
        internal System.Windows.Controls.Label itemPrice6;
        internal System.Windows.Controls.Button btnItem7;
        internal System.Windows.Controls.Image img7;

        internal System.Windows.Controls.TextBlock itemName7;
        internal System.Windows.Controls.Label itemPrice7;
        internal System.Windows.Controls.Button btnItem8;
        internal System.Windows.Controls.Image img8;

        internal System.Windows.Controls.TextBlock itemName8;
        internal System.Windows.Controls.Label itemPrice8;
        internal System.Windows.Controls.Button btnItem9;
        internal System.Windows.Controls.Image img9;

        internal System.Windows.Controls.TextBlock itemName9;
        internal System.Windows.Controls.Label itemPrice9;
        internal System.Windows.Controls.Button btnItem10;
        internal System.Windows.Controls.Image img10;

        internal System.Windows.Controls.TextBlock itemName10;
        internal System.Windows.Controls.Label itemPrice10;
        internal System.Windows.Controls.Button btnItem11;
        internal System.Windows.Controls.Image img11;

        internal System.Windows.Controls.TextBlock itemName11;
        internal System.Windows.Controls.Label itemPrice11;
        internal System.Windows.Controls.Button btnItem12;
        internal System.Windows.Controls.Image img12;

        internal System.Windows.Controls.TextBlock itemName12;
        internal System.Windows.Controls.Label itemPrice12;
        internal System.Windows.Controls.Button btnItem13;
        internal System.Windows.Controls.Image img13;

        internal System.Windows.Controls.TextBlock itemName13;
        internal System.Windows.Controls.Label itemPrice13;
        internal System.Windows.Controls.Button btnItem14;
        internal System.Windows.Controls.Image img14;
        internal System.Windows.Controls.TextBlock itemName14;
        internal System.Windows.Controls.Label itemPrice14;
        internal System.Windows.Controls.Button btnItem15;
        internal System.Windows.Controls.Image img15;
        internal System.Windows.Controls.TextBlock itemName15;
        internal System.Windows.Controls.Label itemPrice15;
        internal System.Windows.Controls.Button btnItem16;
        internal System.Windows.Controls.Image img16;
        internal System.Windows.Controls.TextBlock itemName16;
        internal System.Windows.Controls.Label itemPrice16;
        internal System.Windows.Controls.Button btnItem17;
        internal System.Windows.Controls.Image img17;
        internal System.Windows.Controls.TextBlock itemName17;
        internal System.Windows.Controls.Label itemPrice17;
        internal System.Windows.Controls.Button btnItem18;
        internal System.Windows.Controls.Image img18;
        internal System.Windows.Controls.TextBlock itemName18;
        internal System.Windows.Controls.Label itemPrice18;
        internal System.Windows.Controls.Button btnItem19;

        internal System.Windows.Controls.Image img19;

        internal System.Windows.Controls.TextBlock itemName19;
        internal System.Windows.Controls.Label itemPrice19;
        internal System.Windows.Controls.Button btnItem20;
        internal System.Windows.Controls.Image img20;

        internal System.Windows.Controls.TextBlock itemName20;
        internal System.Windows.Controls.Label itemPrice20;
        internal System.Windows.Controls.Button btnItem21;
        internal System.Windows.Controls.Image img21;

        internal System.Windows.Controls.TextBlock itemName21;
        internal System.Windows.Controls.Label itemPrice21;
        internal System.Windows.Controls.Button btnItem22;
        internal System.Windows.Controls.Image img22;

        internal System.Windows.Controls.TextBlock itemName22;
        internal System.Windows.Controls.Label itemPrice22;
        internal System.Windows.Controls.Button btnItem23;
        internal System.Windows.Controls.Image img23;

        internal System.Windows.Controls.TextBlock itemName23;
        internal System.Windows.Controls.Label itemPrice23;
        internal System.Windows.Controls.Button btnItem24;
        internal System.Windows.Controls.Image img24;

        internal System.Windows.Controls.TextBlock itemName24;
        internal System.Windows.Controls.Label itemPrice24;
        internal System.Windows.Controls.Button btnNext;
        /// <summary>
        /// Digit keys 0 to 9, with lblCount beside them.
        /// </summary>
        internal System.Windows.Controls.Button btn1;
        internal System.Windows.Controls.Button btn2;

        internal System.Windows.Controls.Button btn3;
        internal System.Windows.Controls.Button btn4;
        internal System.Windows.Controls.Button btn5;

        internal System.Windows.Controls.Button btn6;
        internal System.Windows.Controls.Button btn7;
        internal System.Windows.Controls.Button btn8;

        internal System.Windows.Controls.Button btn9;
        internal System.Windows.Controls.Button btn0;
        internal System.Windows.Controls.Label lblCount;
        internal System.Windows.Controls.Button btnClear;
        internal System.Windows.Controls.Button btnItemUpcharge;

        internal System.Windows.Controls.Button btnColor;
        internal System.Windows.Controls.Button btnFabric;
        internal System.Windows.Controls.Button btnStarch;
        internal System.Windows.Controls.Button btnBrand;
        internal System.Windows.Controls.Grid grdItemUpcharge;
        /// <summary>
        /// Fifteen slots each for upcharge, starch, fabric, colour and brand, each set with its own
        /// Next button. The name and price labels share the button's number.
        /// </summary>
        internal System.Windows.Controls.Button btnItemUpcharge1;
        internal System.Windows.Controls.TextBlock ItemUpchargeName1;
        internal System.Windows.Controls.Label ItemUpchargePrice1;
        internal System.Windows.Controls.Button btnItemUpcharge2;
        internal System.Windows.Controls.TextBlock ItemUpchargeName2;
        internal System.Windows.Controls.Label ItemUpchargePrice2;
        internal System.Windows.Controls.Button btnItemUpcharge3;

        internal System.Windows.Controls.TextBlock ItemUpchargeName3;
        internal System.Windows.Controls.Label ItemUpchargePrice3;
        internal System.Windows.Controls.Button btnItemUpcharge4;

        internal System.Windows.Controls.TextBlock ItemUpchargeName4;
        internal System.Windows.Controls.Label ItemUpchargePrice4;
        internal System.Windows.Controls.Button btnItemUpcharge5;

        internal System.Windows.Controls.TextBlock ItemUpchargeName5;
        internal System.Windows.Controls.Label ItemUpchargePrice5;
        internal System.Windows.Controls.Button btnItemUpcharge6;

        internal System.Windows.Controls.TextBlock ItemUpchargeName6;
        internal System.Windows.Controls.Label ItemUpchargePrice6;
        internal System.Windows.Controls.Button btnItemUpcharge7;

        internal System.Windows.Controls.TextBlock ItemUpchargeName7;
        internal System.Windows.Controls.Label ItemUpchargePrice7;
        internal System.Windows.Controls.Button btnItemUpcharge8;

        internal System.Windows.Controls.TextBlock ItemUpchargeName8;
        internal System.Windows.Controls.Label ItemUpchargePrice8;
        internal System.Windows.Controls.Button btnItemUpcharge9;

        internal System.Windows.Controls.TextBlock ItemUpchargeName9;
        internal System.Windows.Controls.Label ItemUpchargePrice9;
        internal System.Windows.Controls.Button btnItemUpcharge10;

        internal System.Windows.Controls.TextBlock ItemUpchargeName10;
        internal System.Windows.Controls.Label ItemUpchargePrice10;
        internal System.Windows.Controls.Button btnItemUpcharge11;

        internal System.Windows.Controls.TextBlock ItemUpchargeName11;
        internal System.Windows.Controls.Label ItemUpchargePrice11;
        internal System.Windows.Controls.Button btnItemUpcharge12;

        internal System.Windows.Controls.TextBlock ItemUpchargeName12;
        internal System.Windows.Controls.Label ItemUpchargePrice12;
        internal System.Windows.Controls.Button btnItemUpcharge13;

        internal System.Windows.Controls.TextBlock ItemUpchargeName13;
        internal System.Windows.Controls.Label ItemUpchargePrice13;
        internal System.Windows.Controls.Button btnItemUpcharge14;

        internal System.Windows.Controls.TextBlock ItemUpchargeName14;
        internal System.Windows.Controls.Label ItemUpchargePrice14;
        internal System.Windows.Controls.Button btnItemUpcharge15;

        internal System.Windows.Controls.TextBlock ItemUpchargeName15;
        internal System.Windows.Controls.Label ItemUpchargePrice15;
        internal System.Windows.Controls.Button btnNext_ItemUpcharge;
        internal System.Windows.Controls.Grid grdUpchargeBoth;
        /// <summary>
        /// The "both" panel holds eight upcharge slots and eight colour slots. Only the colour
        /// slots carry a Panel label, matching the plain colour grid.
        /// </summary>
        internal System.Windows.Controls.Button btnBothItemUpcharge1;
        internal System.Windows.Controls.TextBlock bothItemUpchargeName1;
        internal System.Windows.Controls.Label bothItemUpchargePrice1;
        internal System.Windows.Controls.Button btnBothItemUpcharge2;
        internal System.Windows.Controls.TextBlock bothItemUpchargeName2;
        internal System.Windows.Controls.Label bothItemUpchargePrice2;

        internal System.Windows.Controls.Button btnBothItemUpcharge3;

        internal System.Windows.Controls.TextBlock bothItemUpchargeName3;
        internal System.Windows.Controls.Label bothItemUpchargePrice3;
        internal System.Windows.Controls.Button btnBothItemUpcharge4;

        internal System.Windows.Controls.TextBlock bothItemUpchargeName4;
        internal System.Windows.Controls.Label bothItemUpchargePrice4;

        internal System.Windows.Controls.Button btnBothItemUpcharge5;

        internal System.Windows.Controls.TextBlock bothItemUpchargeName5;
        internal System.Windows.Controls.Label bothItemUpchargePrice5;
        internal System.Windows.Controls.Button btnBothItemUpcharge6;

        internal System.Windows.Controls.TextBlock bothItemUpchargeName6;
        internal System.Windows.Controls.Label bothItemUpchargePrice6;

        internal System.Windows.Controls.Button btnBothItemUpcharge7;

        internal System.Windows.Controls.TextBlock bothItemUpchargeName7;
        internal System.Windows.Controls.Label bothItemUpchargePrice7;

        internal System.Windows.Controls.Button btnBothItemUpcharge8;

        internal System.Windows.Controls.TextBlock bothItemUpchargeName8;
        internal System.Windows.Controls.Label bothItemUpchargePrice8;

        internal System.Windows.Controls.Button btnBothItemColor1;

        internal System.Windows.Controls.Label bothItemColorPanel1;

        internal System.Windows.Controls.TextBlock bothItemColorName1;
        internal System.Windows.Controls.Label bothItemColorPrice1;
        internal System.Windows.Controls.Button btnBothItemColor2;

        internal System.Windows.Controls.Label bothItemColorPanel2;

        internal System.Windows.Controls.TextBlock bothItemColorName2;
        internal System.Windows.Controls.Label bothItemColorPrice2;
        internal System.Windows.Controls.Button btnBothItemColor3;

        internal System.Windows.Controls.Label bothItemColorPanel3;

        internal System.Windows.Controls.TextBlock bothItemColorName3;
        internal System.Windows.Controls.Label bothItemColorPrice3;
        internal System.Windows.Controls.Button btnBothItemColor4;

        internal System.Windows.Controls.Label bothItemColorPanel4;

        internal System.Windows.Controls.TextBlock bothItemColorName4;
        internal System.Windows.Controls.Label bothItemColorPrice4;
        internal System.Windows.Controls.Button btnBothItemColor5;

        internal System.Windows.Controls.Label bothItemColorPanel5;

        internal System.Windows.Controls.TextBlock bothItemColorName5;
        internal System.Windows.Controls.Label bothItemColorPrice5;
        internal System.Windows.Controls.Button btnBothItemColor6;

        internal System.Windows.Controls.Label bothItemColorPanel6;

        internal System.Windows.Controls.TextBlock bothItemColorName6;
        internal System.Windows.Controls.Label bothItemColorPrice6;
        internal System.Windows.Controls.Button btnBothItemColor7;

        internal System.Windows.Controls.Label bothItemColorPanel7;

        internal System.Windows.Controls.TextBlock bothItemColorName7;
        internal System.Windows.Controls.Label bothItemColorPrice7;
        internal System.Windows.Controls.Button btnBothItemColor8;

        internal System.Windows.Controls.Label bothItemColorPanel8;

        internal System.Windows.Controls.TextBlock bothItemColorName8;
        internal System.Windows.Controls.Label bothItemColorPrice8;

        internal System.Windows.Controls.Button btnTemporaryItem;

        internal System.Windows.Controls.Button btnRedo;

        internal System.Windows.Controls.Primitives.ToggleButton btnDelivery;
        internal System.Windows.Controls.Button btnAlterationWithService;

        internal System.Windows.Controls.Button btnMemo;
        internal System.Windows.Controls.Button btnDiscount;
        internal System.Windows.Controls.Button btnPrint;
        internal System.Windows.Controls.Button btnPrepay;

        internal System.Windows.Controls.Button btnPickupFromDropOff;

        internal System.Windows.Controls.Button btnDueDate;
        internal System.Windows.Controls.Label lblDueDay;
        internal System.Windows.Controls.Label lblDueDate;
        internal System.Windows.Controls.Label lblDueTime;

        internal System.Windows.Controls.Grid grdStarch;
        internal System.Windows.Controls.Button btnItemStarch1;

        internal System.Windows.Controls.TextBlock ItemStarchName1;
        internal System.Windows.Controls.Label ItemStarchPrice1;
        internal System.Windows.Controls.Button btnItemStarch2;

        internal System.Windows.Controls.TextBlock ItemStarchName2;
        internal System.Windows.Controls.Label ItemStarchPrice2;
        internal System.Windows.Controls.Button btnItemStarch3;

        internal System.Windows.Controls.TextBlock ItemStarchName3;
        internal System.Windows.Controls.Label ItemStarchPrice3;
        internal System.Windows.Controls.Button btnItemStarch4;

        internal System.Windows.Controls.TextBlock ItemStarchName4;
        internal System.Windows.Controls.Label ItemStarchPrice4;
        internal System.Windows.Controls.Button btnItemStarch5;

        internal System.Windows.Controls.TextBlock ItemStarchName5;
        internal System.Windows.Controls.Label ItemStarchPrice5;
        internal System.Windows.Controls.Button btnItemStarch6;

        internal System.Windows.Controls.TextBlock ItemStarchName6;
        internal System.Windows.Controls.Label ItemStarchPrice6;
        internal System.Windows.Controls.Button btnItemStarch7;

        internal System.Windows.Controls.TextBlock ItemStarchName7;
        internal System.Windows.Controls.Label ItemStarchPrice7;
        internal System.Windows.Controls.Button btnItemStarch8;

        internal System.Windows.Controls.TextBlock ItemStarchName8;
        internal System.Windows.Controls.Label ItemStarchPrice8;
        internal System.Windows.Controls.Button btnItemStarch9;

        internal System.Windows.Controls.TextBlock ItemStarchName9;
        internal System.Windows.Controls.Label ItemStarchPrice9;
        internal System.Windows.Controls.Button btnItemStarch10;

        internal System.Windows.Controls.TextBlock ItemStarchName10;
        internal System.Windows.Controls.Label ItemStarchPrice10;
        internal System.Windows.Controls.Button btnItemStarch11;

        internal System.Windows.Controls.TextBlock ItemStarchName11;
        internal System.Windows.Controls.Label ItemStarchPrice11;
        internal System.Windows.Controls.Button btnItemStarch12;

        internal System.Windows.Controls.TextBlock ItemStarchName12;
        internal System.Windows.Controls.Label ItemStarchPrice12;
        internal System.Windows.Controls.Button btnItemStarch13;

        internal System.Windows.Controls.TextBlock ItemStarchName13;
        internal System.Windows.Controls.Label ItemStarchPrice13;
        internal System.Windows.Controls.Button btnItemStarch14;

        internal System.Windows.Controls.TextBlock ItemStarchName14;
        internal System.Windows.Controls.Label ItemStarchPrice14;
        internal System.Windows.Controls.Button btnItemStarch15;

        internal System.Windows.Controls.TextBlock ItemStarchName15;
        internal System.Windows.Controls.Label ItemStarchPrice15;
        internal System.Windows.Controls.Button btnNext_ItemStarch;
        internal System.Windows.Controls.Grid grdFabric;
        internal System.Windows.Controls.Button btnItemFabric1;
        internal System.Windows.Controls.TextBlock ItemFabricName1;
        internal System.Windows.Controls.Label ItemFabricPrice1;
        internal System.Windows.Controls.Button btnItemFabric2;
        internal System.Windows.Controls.TextBlock ItemFabricName2;
        internal System.Windows.Controls.Label ItemFabricPrice2;
        internal System.Windows.Controls.Button btnItemFabric3;
        internal System.Windows.Controls.TextBlock ItemFabricName3;
        internal System.Windows.Controls.Label ItemFabricPrice3;
        internal System.Windows.Controls.Button btnItemFabric4;
        internal System.Windows.Controls.TextBlock ItemFabricName4;
        internal System.Windows.Controls.Label ItemFabricPrice4;
        internal System.Windows.Controls.Button btnItemFabric5;
        internal System.Windows.Controls.TextBlock ItemFabricName5;
        internal System.Windows.Controls.Label ItemFabricPrice5;
        internal System.Windows.Controls.Button btnItemFabric6;
        internal System.Windows.Controls.TextBlock ItemFabricName6;
        internal System.Windows.Controls.Label ItemFabricPrice6;
        internal System.Windows.Controls.Button btnItemFabric7;
        internal System.Windows.Controls.TextBlock ItemFabricName7;
        internal System.Windows.Controls.Label ItemFabricPrice7;
        internal System.Windows.Controls.Button btnItemFabric8;
        internal System.Windows.Controls.TextBlock ItemFabricName8;
        internal System.Windows.Controls.Label ItemFabricPrice8;
        internal System.Windows.Controls.Button btnItemFabric9;
        internal System.Windows.Controls.TextBlock ItemFabricName9;
        internal System.Windows.Controls.Label ItemFabricPrice9;
        internal System.Windows.Controls.Button btnItemFabric10;
        internal System.Windows.Controls.TextBlock ItemFabricName10;
        internal System.Windows.Controls.Label ItemFabricPrice10;
        internal System.Windows.Controls.Button btnItemFabric11;
        internal System.Windows.Controls.TextBlock ItemFabricName11;
        internal System.Windows.Controls.Label ItemFabricPrice11;
        internal System.Windows.Controls.Button btnItemFabric12;
        internal System.Windows.Controls.TextBlock ItemFabricName12;
        internal System.Windows.Controls.Label ItemFabricPrice12;
        internal System.Windows.Controls.Button btnItemFabric13;
        internal System.Windows.Controls.TextBlock ItemFabricName13;
        internal System.Windows.Controls.Label ItemFabricPrice13;
        internal System.Windows.Controls.Button btnItemFabric14;
        internal System.Windows.Controls.TextBlock ItemFabricName14;
        internal System.Windows.Controls.Label ItemFabricPrice14;
        internal System.Windows.Controls.Button btnItemFabric15;
        internal System.Windows.Controls.TextBlock ItemFabricName15;
        internal System.Windows.Controls.Label ItemFabricPrice15;
        internal System.Windows.Controls.Button btnNext_Fabric;
        internal System.Windows.Controls.Grid grdColor;
        internal System.Windows.Controls.Button btnItemColor1;
        internal System.Windows.Controls.Label ItemColorPanel1;
        internal System.Windows.Controls.TextBlock ItemColorName1;
        internal System.Windows.Controls.Label ItemColorPrice1;
        internal System.Windows.Controls.Button btnItemColor2;
        internal System.Windows.Controls.Label ItemColorPanel2;
        internal System.Windows.Controls.TextBlock ItemColorName2;
        internal System.Windows.Controls.Label ItemColorPrice2;
        internal System.Windows.Controls.Button btnItemColor3;
        internal System.Windows.Controls.Label ItemColorPanel3;
        internal System.Windows.Controls.TextBlock ItemColorName3;
        internal System.Windows.Controls.Label ItemColorPrice3;
        internal System.Windows.Controls.Button btnItemColor4;
        internal System.Windows.Controls.Label ItemColorPanel4;
        internal System.Windows.Controls.TextBlock ItemColorName4;
        internal System.Windows.Controls.Label ItemColorPrice4;
        internal System.Windows.Controls.Button btnItemColor5;
        internal System.Windows.Controls.Label ItemColorPanel5;
        internal System.Windows.Controls.TextBlock ItemColorName5;
        internal System.Windows.Controls.Label ItemColorPrice5;
        internal System.Windows.Controls.Button btnItemColor6;
        internal System.Windows.Controls.Label ItemColorPanel6;
        internal System.Windows.Controls.TextBlock ItemColorName6;
        internal System.Windows.Controls.Label ItemColorPrice6;
        internal System.Windows.Controls.Button btnItemColor7;
        internal System.Windows.Controls.Label ItemColorPanel7;
        internal System.Windows.Controls.TextBlock ItemColorName7;
        internal System.Windows.Controls.Label ItemColorPrice7;
        internal System.Windows.Controls.Button btnItemColor8;
        internal System.Windows.Controls.Label ItemColorPanel8;
        internal System.Windows.Controls.TextBlock ItemColorName8;
        internal System.Windows.Controls.Label ItemColorPrice8;
        internal System.Windows.Controls.Button btnItemColor9;
        internal System.Windows.Controls.Label ItemColorPanel9;
        internal System.Windows.Controls.TextBlock ItemColorName9;
        internal System.Windows.Controls.Label ItemColorPrice9;
        internal System.Windows.Controls.Button btnItemColor10;

        internal System.Windows.Controls.Label ItemColorPanel10;

        internal System.Windows.Controls.TextBlock ItemColorName10;
        internal System.Windows.Controls.Label ItemColorPrice10;
        internal System.Windows.Controls.Button btnItemColor11;

        internal System.Windows.Controls.Label ItemColorPanel11;

        internal System.Windows.Controls.TextBlock ItemColorName11;
        internal System.Windows.Controls.Label ItemColorPrice11;
        internal System.Windows.Controls.Button btnItemColor12;

        internal System.Windows.Controls.Label ItemColorPanel12;

        internal System.Windows.Controls.TextBlock ItemColorName12;
        internal System.Windows.Controls.Label ItemColorPrice12;
        internal System.Windows.Controls.Button btnItemColor13;

        internal System.Windows.Controls.Label ItemColorPanel13;

        internal System.Windows.Controls.TextBlock ItemColorName13;
        internal System.Windows.Controls.Label ItemColorPrice13;
        internal System.Windows.Controls.Button btnItemColor14;

        internal System.Windows.Controls.Label ItemColorPanel14;

        internal System.Windows.Controls.TextBlock ItemColorName14;
        internal System.Windows.Controls.Label ItemColorPrice14;
        internal System.Windows.Controls.Button btnItemColor15;

        internal System.Windows.Controls.Label ItemColorPanel15;

        internal System.Windows.Controls.TextBlock ItemColorName15;
        internal System.Windows.Controls.Label ItemColorPrice15;
        internal System.Windows.Controls.Button btnNext_ItemColor;
        internal System.Windows.Controls.Grid grdBrand;
        internal System.Windows.Controls.Button btnItemBrand1;
        internal System.Windows.Controls.TextBlock ItemBrandName1;
        internal System.Windows.Controls.Label ItemBrandPrice1;
        internal System.Windows.Controls.Button btnItemBrand2;
        internal System.Windows.Controls.TextBlock ItemBrandName2;
        internal System.Windows.Controls.Label ItemBrandPrice2;
        internal System.Windows.Controls.Button btnItemBrand3;
        internal System.Windows.Controls.TextBlock ItemBrandName3;
        internal System.Windows.Controls.Label ItemBrandPrice3;
        internal System.Windows.Controls.Button btnItemBrand4;
        internal System.Windows.Controls.TextBlock ItemBrandName4;
        internal System.Windows.Controls.Label ItemBrandPrice4;
        internal System.Windows.Controls.Button btnItemBrand5;
        internal System.Windows.Controls.TextBlock ItemBrandName5;
        internal System.Windows.Controls.Label ItemBrandPrice5;
        internal System.Windows.Controls.Button btnItemBrand6;
        internal System.Windows.Controls.TextBlock ItemBrandName6;
        internal System.Windows.Controls.Label ItemBrandPrice6;
        internal System.Windows.Controls.Button btnItemBrand7;
        internal System.Windows.Controls.TextBlock ItemBrandName7;
        internal System.Windows.Controls.Label ItemBrandPrice7;
        internal System.Windows.Controls.Button btnItemBrand8;
        internal System.Windows.Controls.TextBlock ItemBrandName8;
        internal System.Windows.Controls.Label ItemBrandPrice8;
        internal System.Windows.Controls.Button btnItemBrand9;
        internal System.Windows.Controls.TextBlock ItemBrandName9;
        internal System.Windows.Controls.Label ItemBrandPrice9;
        internal System.Windows.Controls.Button btnItemBrand10;
        internal System.Windows.Controls.TextBlock ItemBrandName10;
        internal System.Windows.Controls.Label ItemBrandPrice10;
        internal System.Windows.Controls.Button btnItemBrand11;
        internal System.Windows.Controls.TextBlock ItemBrandName11;
        internal System.Windows.Controls.Label ItemBrandPrice11;
        internal System.Windows.Controls.Button btnItemBrand12;
        internal System.Windows.Controls.TextBlock ItemBrandName12;
        internal System.Windows.Controls.Label ItemBrandPrice12;
        internal System.Windows.Controls.Button btnItemBrand13;
        internal System.Windows.Controls.TextBlock ItemBrandName13;
        internal System.Windows.Controls.Label ItemBrandPrice13;
        internal System.Windows.Controls.Button btnItemBrand14;
        internal System.Windows.Controls.TextBlock ItemBrandName14;
        internal System.Windows.Controls.Label ItemBrandPrice14;
        internal System.Windows.Controls.Button btnItemBrand15;
        internal System.Windows.Controls.TextBlock ItemBrandName15;
        internal System.Windows.Controls.Label ItemBrandPrice15;
        internal System.Windows.Controls.Button btnNext_ItemBrand;
        internal System.Windows.Controls.Label lblCustomerOption;
        internal System.Windows.Controls.Grid grdInvoice;
        internal System.Windows.Controls.DataGrid dgInvoice;
        internal System.Windows.Controls.Button btnExpand;
        internal System.Windows.Controls.Button btnDelete;
        internal System.Windows.Controls.Button btnChangePrice;
        internal System.Windows.Controls.Button btnUp;
        internal System.Windows.Controls.Button btnPlus;
        internal System.Windows.Controls.Button btnMinus;
        internal System.Windows.Controls.Button btnDown;
        internal System.Windows.Controls.Primitives.ToggleButton btnEditDetail;
        internal System.Windows.Controls.Label lblTotalAmt2;
        internal System.Windows.Controls.Label lblTotalPcs2;
        internal System.Windows.Controls.Label lblSubtotal2;
        internal System.Windows.Controls.Label lblUpcharge2;
        internal System.Windows.Controls.Label lblDiscount2;
        internal System.Windows.Controls.Label lblTax2;
        internal System.Windows.Controls.Label lblTotalPcs;
        internal System.Windows.Controls.Label lblSubtotal;
        internal System.Windows.Controls.Label lblDiscount;
        internal System.Windows.Controls.Label lblMisc;
        internal System.Windows.Controls.Label lblTax;
        internal System.Windows.Controls.Label lblTotalAmt;
        internal System.Windows.Controls.Label lbl02;
        internal System.Windows.Controls.Label lbl01;
        internal System.Windows.Controls.Label lbl03;
        internal System.Windows.Controls.Label lbl04;
        internal System.Windows.Controls.DataGrid dgUpcharge;
        internal System.Windows.Controls.Primitives.ToggleButton btnNoTag;
        internal System.Windows.Controls.Primitives.ToggleButton btnNoDiscount;
        internal System.Windows.Controls.Grid grdWF;
        internal System.Windows.Controls.ComboBox cboByPound;
        internal System.Windows.Controls.Label lblBFDetails;
        internal System.Windows.Controls.Button btnGetLBS;
        /// <summary>
        /// Extra "both" name text blocks, numbered 9 to 11. They have no matching button or price
        /// label.
        /// </summary>
        internal System.Windows.Controls.TextBlock bothItemUpchargeName9;
        internal System.Windows.Controls.TextBox txtByPound;
        internal System.Windows.Controls.Button btnBFCancel;
        internal System.Windows.Controls.TextBlock bothItemUpchargeName10;
        internal System.Windows.Controls.Button btnBFOK;
        internal System.Windows.Controls.TextBlock bothItemUpchargeName11;
        internal System.Windows.Controls.TextBox txtByPoundPrice;
        internal System.Windows.Controls.Label lblButtonRealIndex;

        #endregion UI Variables
    }
}
