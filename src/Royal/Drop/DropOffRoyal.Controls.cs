/*
 * Declares, as fields of this partial user control, the WPF controls of a drop-off order screen,
 * and builds them in code in InitializeComponent. The screen covers order commands, the invoice
 * grid, a slot grid of items, upcharge groups, a number pad, prepay and discount panels, camera
 * images and a wash-and-fold panel. Each button is made through CreateButton, which subscribes its
 * click handler as it is created. Many buttons share one handler, so that handler must tell them
 * apart by the sender. No field is usable until InitializeComponent has run.
 */
using MainModule.Spot;
using MainModule.Royal.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Drawing;
using System.Printing;
using Keyboard;
using AuthorizeNet;
using System.Data.SqlClient;
using POSLink;
using System.IO.Ports;
using System.ServiceProcess;
using System.Windows.Media;
using System.Speech.Synthesis;
using zR.Royal;
using System.Management;
using WebCam_Capture;
using System.Windows.Threading;
using Twilio;
using POSLinkSemiIntegration;
using zBrCustomerList.Domain.Contract;
using zBrCustomerList.Entity;
using zBrCustomerList;
using MainModule.Royal.Utility;
using System.Windows.Input.StylusPlugIns;
using zDeliveryService.Eps1;
using zBrCustomerList.Presentation.ViewModels;
using MainModule.Royal.Repositories;
using System.Windows.Threading;
using DevExpress.Data.PLinq.Helpers;
using DevExpress.XtraEditors.Filtering;

namespace MainModule.Royal.Drop
{
    public partial class DropOffRoyal : UserControl
    {
        /// <summary>
        /// Holds this same instance, assigned first in InitializeComponent, so the control's own
        /// Loaded and Unloaded events are subscribed through it.
        /// </summary>
        internal DropOffRoyal DropOffRoyalUI;

        /// <summary>
        /// Fully qualified type names keep references unambiguous among the many imported
        /// namespaces. For example, Image exists in both System.Drawing and
        /// System.Windows.Controls.
        /// </summary>
        internal System.Windows.Controls.Button btnQuickDrop, btnNoTag, btnOneCopy, btnType, btnLaundry, btnWashFold, btnCopy;
        internal System.Windows.Controls.Button btnUp_Copy, btnDown_Copy1, btnDelete_Copy, btnTempItem, btnMoreItems;
        /// <summary>
        /// These 21 item slots all share ItemButton_Clicked. Slot k is built together from
        /// btnItemk, imgk, itemNamek and itemPricek, so the numeric suffix is what ties a button to
        /// its picture, name and price.
        /// </summary>
        internal System.Windows.Controls.Button btnItem1, btnItem2, btnItem3, btnItem4, btnItem5, btnItem6, btnItem7,
            btnItem8, btnItem9, btnItem10, btnItem11, btnItem12, btnItem13, btnItem14,
            btnItem15, btnItem16, btnItem17, btnItem18, btnItem19, btnItem20, btnItem21;
        /// <summary>
        /// The fabric, alteration, miscellaneous, color and other rows each have five option
        /// buttons wired to the single UpchargeOption_Clicked, plus a More button with its own
        /// handler.
        /// </summary>
        internal System.Windows.Controls.Button btnFabric1, btnFabric2, btnFabric3, btnFabric4, btnFabric5, btnFabricMore;
        internal System.Windows.Controls.Button btnAlter1, btnAlter2, btnAlter3, btnAlter4, btnAlter5, btnAlterMore;
        internal System.Windows.Controls.Button btnMisce1, btnMisce2, btnMisce3, btnMisce4, btnMisce5, btnMisceMore;
        internal System.Windows.Controls.Button btnColor1, btnColor2, btnColor3, btnColor4, btnColor5, btnColorMore;
        internal System.Windows.Controls.Button btnOther1, btnOther2, btnOther3, btnOther4, btnOther5, btnOthersMore;
        /// <summary>
        /// Digits 0 to 9 and btnP all feed NumberPad_Clicked. The wash-and-fold pad at btnW* uses
        /// WNumberPad_Clicked instead, with separate Clear and Delete handlers.
        /// </summary>
        internal System.Windows.Controls.Button btn1, btn2, btn3, btn4, btn5, btn6, btn7, btn8, btn9, btn0, btnP;
        internal System.Windows.Controls.Button btnCancel, btnClear, btnHold, btnPickup, btnDueDate, btnPrint;
        internal System.Windows.Controls.Button btnChangePrice, btnAlterOnly, btnPressOnly, btnStarch, btnTotalDiscount, btnPrepay, btnOther;
        internal System.Windows.Controls.Button btnCustomerInfo, btnHistory;
        /// <summary>
        /// Fifty-four slots in the grdMoreItem panel. They share ItemButtonN_Clicked and pair with
        /// imgN, itemNameN and itemPriceN by the same number.
        /// </summary>
        internal System.Windows.Controls.Button btnItemN1, btnItemN2, btnItemN3, btnItemN4, btnItemN5, btnItemN6, btnItemN7, btnItemN8, btnItemN9,
            btnItemN10, btnItemN11, btnItemN12, btnItemN13, btnItemN14, btnItemN15, btnItemN16, btnItemN17, btnItemN18,
            btnItemN19, btnItemN20, btnItemN21, btnItemN22, btnItemN23, btnItemN24, btnItemN25, btnItemN26, btnItemN27,
            btnItemN28, btnItemN29, btnItemN30, btnItemN31, btnItemN32, btnItemN33, btnItemN34, btnItemN35, btnItemN36,
            btnItemN37, btnItemN38, btnItemN39, btnItemN40, btnItemN41, btnItemN42, btnItemN43, btnItemN44, btnItemN45,
            btnItemN46, btnItemN47, btnItemN48, btnItemN49, btnItemN50, btnItemN51, btnItemN52, btnItemN53, btnItemN54;
        internal System.Windows.Controls.Button btnMoreNext, btnMoreItemCancel;
        internal System.Windows.Controls.Button btnPPOK, btnPPCancel, btnNoPrepay, btnCancelZeropay;
        internal System.Windows.Controls.Button btnDiscountCancel, btnDiscountALClear, btnItemALDCPercent, btnItemALDCDollar;
        internal System.Windows.Controls.Button btnDiscountItemClear, btnItemDCPercent, btnItemDCDollar;
        internal System.Windows.Controls.Button btnDiscountCancelTotal, btnDiscountItemClearTotal, btnItemDCPercentTotal, btnItemDCDollarTotal;
        /// <summary>
        /// The 22 options in the grdMore panel share UpchargeMoreOption_Clicked. Each pairs with
        /// itemMoreName and itemMorePrice of the same number.
        /// </summary>
        internal System.Windows.Controls.Button btnUpchargeMore1, btnUpchargeMore2, btnUpchargeMore3, btnUpchargeMore4, btnUpchargeMore5,
            btnUpchargeMore6, btnUpchargeMore7, btnUpchargeMore8, btnUpchargeMore9, btnUpchargeMore10, btnUpchargeMore11,
            btnUpchargeMore12, btnUpchargeMore13, btnUpchargeMore14, btnUpchargeMore15, btnUpchargeMore16, btnUpchargeMore17,
            btnUpchargeMore18, btnUpchargeMore19, btnUpchargeMore20, btnUpchargeMore21, btnUpchargeMore22;
        internal System.Windows.Controls.Button btnMoreMore, btnMoreCancel;
        internal System.Windows.Controls.Button btnBFCancel, btnBFOK, btnBFDate, btnGetLBS;
        /// <summary>
        /// The W keypad belongs to the wash-and-fold panel grdWF.
        /// </summary>
        internal System.Windows.Controls.Button btnW1, btnW2, btnW3, btnW4, btnW5, btnW6, btnW7, btnW8, btnW9, btnW0, btnWP, btnWClear, btnWDelete;
        /// <summary>
        /// The 17 color buttons share WFColor_Clicked. They are created out of numeric order (6
        /// before 5, 15 before 12), which changes nothing, because each has its own field and the
        /// same handler.
        /// </summary>
        internal System.Windows.Controls.Button btnWFColor1, btnWFColor2, btnWFColor3, btnWFColor4, btnWFColor5, btnWFColor6, btnWFColor7,
            btnWFColor8, btnWFColor9, btnWFColor10, btnWFColor11, btnWFColor12, btnWFColor13, btnWFColor14, btnWFColor15,
            btnWFColor16, btnWFColor17, btnWFMoreColor;
        /// <summary>
        /// btnDueDate_Copy is wired to btnDueDate_Click, the same handler as btnDueDate, so both
        /// buttons act alike.
        /// </summary>
        internal System.Windows.Controls.Button btnDueDate_Copy, btnUpchargeUP, btnUpchargeDown, btnDefaultDate2;

        /// <summary>
        /// Tender selectors for the prepay panel. They are ToggleButtons, not Buttons, so
        /// CreateButton cannot build them, and their Click events are subscribed by hand.
        /// </summary>
        internal System.Windows.Controls.Primitives.ToggleButton btnCash, btnCard, btnCheck, btnCredit;

        /// <summary>
        /// Text blocks, each created right after a command button, for example
        /// bothItemUpchargeName25 after btnQuickDrop. The numbers do not follow that creation
        /// order, so find a button's text block by where it is created, not by its number.
        /// </summary>
        internal System.Windows.Controls.TextBlock bothItemUpchargeName1, bothItemUpchargeName2, bothItemUpchargeName3, bothItemUpchargeName4,
            bothItemUpchargeName5, bothItemUpchargeName6, bothItemUpchargeName7, bothItemUpchargeName8, bothItemUpchargeName9,
            bothItemUpchargeName10, bothItemUpchargeName11, bothItemUpchargeName12, bothItemUpchargeName13, bothItemUpchargeName14,
            bothItemUpchargeName15, bothItemUpchargeName16, bothItemUpchargeName17, bothItemUpchargeName18, bothItemUpchargeName19,
            bothItemUpchargeName20, bothItemUpchargeName21, bothItemUpchargeName22, bothItemUpchargeName23, bothItemUpchargeName24,
            bothItemUpchargeName25, bothItemUpchargeName42, bothItemUpchargeName43, bothItemUpchargeName44, bothItemUpchargeName47,
            bothItemUpchargeName48, bothItemUpchargeName49, bothItemUpchargeName50;
        /// <summary>
        /// Paired by creation order: NOTAG with btnNoTag, Print1 with btnOneCopy, tbGroup4 with
        /// btnWashFold, changePrice1 with btnCopy, tbGroup1 with btnTempItem, changePrice with
        /// btnChangePrice, and txtDefaultDate with btnDefaultDate2.
        /// </summary>
        internal System.Windows.Controls.TextBlock NOTAG, Print1, tbGroup1, tbGroup4, changePrice, changePrice1, txtDefaultDate;
        /// <summary>
        /// itemName24 is created after btnMoreItems rather than with a numbered item slot.
        /// </summary>
        internal System.Windows.Controls.TextBlock itemName1, itemName2, itemName3, itemName4, itemName5, itemName6, itemName7,
            itemName8, itemName9, itemName10, itemName11, itemName12, itemName13, itemName14,
            itemName15, itemName16, itemName17, itemName18, itemName19, itemName20, itemName21, itemName24;
        internal System.Windows.Controls.TextBlock itemFabricName1, itemFabricName2, itemFabricName3, itemFabricName4, itemFabricName5;
        internal System.Windows.Controls.TextBlock itemAlterName1, itemAlterName2, itemAlterName3, itemAlterName4, itemAlterName5;
        internal System.Windows.Controls.TextBlock itemMisceName1, itemMisceName2, itemMisceName3, itemMisceName4, itemMisceName5;
        internal System.Windows.Controls.TextBlock itemColorName1, itemColorName2, itemColorName3, itemColorName4, itemColorName5;
        internal System.Windows.Controls.TextBlock itemOtherName1, itemOtherName2, itemOtherName3, itemOtherName4, itemOtherName5;
        internal System.Windows.Controls.TextBlock itemNameN1, itemNameN2, itemNameN3, itemNameN4, itemNameN5, itemNameN6, itemNameN7, itemNameN8, itemNameN9,
            itemNameN10, itemNameN11, itemNameN12, itemNameN13, itemNameN14, itemNameN15, itemNameN16, itemNameN17, itemNameN18,
            itemNameN19, itemNameN20, itemNameN21, itemNameN22, itemNameN23, itemNameN24, itemNameN25, itemNameN26, itemNameN27,
            itemNameN28, itemNameN29, itemNameN30, itemNameN31, itemNameN32, itemNameN33, itemNameN34, itemNameN35, itemNameN36,
            itemNameN37, itemNameN38, itemNameN39, itemNameN40, itemNameN41, itemNameN42, itemNameN43, itemNameN44, itemNameN45,
            itemNameN46, itemNameN47, itemNameN48, itemNameN49, itemNameN50, itemNameN51, itemNameN52, itemNameN53, itemNameN54;
        internal System.Windows.Controls.TextBlock itemMoreName1, itemMoreName2, itemMoreName3, itemMoreName4, itemMoreName5,
            itemMoreName6, itemMoreName7, itemMoreName8, itemMoreName9, itemMoreName10, itemMoreName11,
            itemMoreName12, itemMoreName13, itemMoreName14, itemMoreName15, itemMoreName16, itemMoreName17,
            itemMoreName18, itemMoreName19, itemMoreName20, itemMoreName21, itemMoreName22;

        /// <summary>
        /// No events are subscribed on any Label here.
        /// </summary>
        internal System.Windows.Controls.Label lblDeposit, lblTotalPcs, lblEnv, lblTax, lblDiscount, lblSubtotal, lblTotal, lblFinal, lblCustomerInfo;
        internal System.Windows.Controls.Label lblDueDay, lbla, lblDueTime, lblDueDate, lblDueDay1, lbla1, lblDueTime1, lblDueDate1;
        internal System.Windows.Controls.Label lblInputCount, lblInput, lblYTDDesc, lblChargeDelivery, lblLastVisit, lblSince, lblBalance1, lblShirtInfo, lblYTD;
        internal System.Windows.Controls.Label lblDropInfo, lblZeropay, lblAmtDue, lblPrepaid, lblBalance, lblZeropayTitle, lblOrderNote, lblBFDetails;
        /// <summary>
        /// Price labels for the 21 main item slots.
        /// </summary>
        internal System.Windows.Controls.Label itemPrice1, itemPrice2, itemPrice3, itemPrice4, itemPrice5, itemPrice6, itemPrice7,
            itemPrice8, itemPrice9, itemPrice10, itemPrice11, itemPrice12, itemPrice13, itemPrice14,
            itemPrice15, itemPrice16, itemPrice17, itemPrice18, itemPrice19, itemPrice20, itemPrice21;
        internal System.Windows.Controls.Label itemFabricPrice1, itemFabricPrice2, itemFabricPrice3, itemFabricPrice4, itemFabricPrice5;
        internal System.Windows.Controls.Label itemAlterPrice1, itemAlterPrice2, itemAlterPrice3, itemAlterPrice4, itemAlterPrice5;
        internal System.Windows.Controls.Label itemMiscePrice1, itemMiscePrice2, itemMiscePrice3, itemMiscePrice4, itemMiscePrice5;
        internal System.Windows.Controls.Label itemColorPrice1, itemColorPrice2, itemColorPrice3, itemColorPrice4, itemColorPrice5;
        internal System.Windows.Controls.Label itemOtherPrice1, itemOtherPrice2, itemOtherPrice3, itemOtherPrice4, itemOtherPrice5;
        internal System.Windows.Controls.Label itemPriceN1, itemPriceN2, itemPriceN3, itemPriceN4, itemPriceN5, itemPriceN6, itemPriceN7, itemPriceN8, itemPriceN9,
            itemPriceN10, itemPriceN11, itemPriceN12, itemPriceN13, itemPriceN14, itemPriceN15, itemPriceN16, itemPriceN17, itemPriceN18,
            itemPriceN19, itemPriceN20, itemPriceN21, itemPriceN22, itemPriceN23, itemPriceN24, itemPriceN25, itemPriceN26, itemPriceN27,
            itemPriceN28, itemPriceN29, itemPriceN30, itemPriceN31, itemPriceN32, itemPriceN33, itemPriceN34, itemPriceN35, itemPriceN36,
            itemPriceN37, itemPriceN38, itemPriceN39, itemPriceN40, itemPriceN41, itemPriceN42, itemPriceN43, itemPriceN44, itemPriceN45,
            itemPriceN46, itemPriceN47, itemPriceN48, itemPriceN49, itemPriceN50, itemPriceN51, itemPriceN52, itemPriceN53, itemPriceN54;
        internal System.Windows.Controls.Label itemMorePrice1, itemMorePrice2, itemMorePrice3, itemMorePrice4, itemMorePrice5,
            itemMorePrice6, itemMorePrice7, itemMorePrice8, itemMorePrice9, itemMorePrice10, itemMorePrice11,
            itemMorePrice12, itemMorePrice13, itemMorePrice14, itemMorePrice15, itemMorePrice16, itemMorePrice17,
            itemMorePrice18, itemMorePrice19, itemMorePrice20, itemMorePrice21, itemMorePrice22;

        /// <summary>
        /// lOther1 to lOther5 give only the Other upcharge row an image per option; the other
        /// upcharge rows have name and price only.
        /// </summary>
        internal System.Windows.Controls.Image img1, img2, img3, img4, img5, img6, img7,
            img8, img9, img10, img11, img12, img13, img14,
            img15, img16, img17, img18, img19, img20, img21;
        internal System.Windows.Controls.Image lOther1, lOther2, lOther3, lOther4, lOther5;
        internal System.Windows.Controls.Image imgN1, imgN2, imgN3, imgN4, imgN5, imgN6, imgN7, imgN8, imgN9,
            imgN10, imgN11, imgN12, imgN13, imgN14, imgN15, imgN16, imgN17, imgN18,
            imgN19, imgN20, imgN21, imgN22, imgN23, imgN24, imgN25, imgN26, imgN27,
            imgN28, imgN29, imgN30, imgN31, imgN32, imgN33, imgN34, imgN35, imgN36,
            imgN37, imgN38, imgN39, imgN40, imgN41, imgN42, imgN43, imgN44, imgN45,
            imgN46, imgN47, imgN48, imgN49, imgN50, imgN51, imgN52, imgN53, imgN54;
        /// <summary>
        /// Camera images, created beside lblOrderNote with no events wired here.
        /// </summary>
        internal System.Windows.Controls.Image imgVideo, imgCapture;

        /// <summary>
        /// Subscribes SelectionChanged and MouseLeftButtonUp. btnUp_Copy, btnDown_Copy1 and
        /// btnDelete_Copy are wired to btnUp_Click, btnDown_Click and btnDelete_Click.
        /// </summary>
        internal System.Windows.Controls.DataGrid dgInvoice;

        /// <summary>
        /// txtCash, txtCard, txtCheck and txtCredit share txtPrepay_SelectionChanged but each has
        /// its own PreviewMouseDown handler. txtCurrentCredit gets no handler here.
        /// </summary>
        internal System.Windows.Controls.TextBox txtInvoiceComment, txtCash, txtCard, txtCheck, txtCredit, txtCurrentCredit;
        /// <summary>
        /// Each discount box has its own SelectionChanged and PreviewMouseDown handler.
        /// btnDiscountItemClear is wired to btnDiscountClear_Click.
        /// </summary>
        internal System.Windows.Controls.TextBox txtItemALDC, txtItemDC, txtItemDCTotal;
        /// <summary>
        /// txtByPound handles LostKeyboardFocus, KeyUp and TextChanged. txtByPoundPrice handles
        /// TextChanged, PreviewMouseLeftButtonUp and LostKeyboardFocus. txtByPoundTotal and
        /// txtWFComment get none.
        /// </summary>
        internal System.Windows.Controls.TextBox txtByPound, txtByPoundPrice, txtByPoundTotal, txtWFComment;

        /// <summary>
        /// Overlay panels that each hold a group of the controls above: more items, prepay, item
        /// discount, total discount, more upcharges and wash-and-fold.
        /// </summary>
        internal System.Windows.Controls.Grid grdMoreItem, grdPrePay, grdDiscount, grdTotalDiscount, grdMore, grdWF;
        internal System.Windows.Controls.GroupBox grdAlteration, grdItem, grdItem1;

        /// <summary>
        /// Only cbAllDC gets a Click handler here; the other six checkboxes have no events wired.
        /// </summary>
        internal System.Windows.Controls.CheckBox cbAllDC, cbDCDC, cbLDDC, cbALDC, cbPODC, cbOTDC, cbWFDC;
        /// <summary>
        /// cboByPound handles SelectionChanged. lbByPoundUpcharges and lvByPound each handle
        /// PreviewMouseDown.
        /// </summary>
        internal System.Windows.Controls.ComboBox cboByPound;
        internal System.Windows.Controls.ListBox lbByPoundUpcharges;
        internal System.Windows.Controls.ListView lvByPound;

        /// <summary>
        /// Returns a new Button with the given handler already on Click, so each field holds its
        /// own instance and never shares a button with another field.
        /// </summary>
        private static System.Windows.Controls.Button CreateButton(RoutedEventHandler click)
        {
            var button = new System.Windows.Controls.Button();
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Builds each declared control and wires its events, starting with DropOffRoyalUI and its
        /// Loaded and Unloaded handlers. It only assigns fields and subscribes handlers; it adds
        /// nothing to any parent panel. Calling it twice would replace every field with new
        /// controls.
        /// </summary>
        private void InitializeComponent()
        {
            DropOffRoyalUI = this;
            DropOffRoyalUI.Loaded += DropOffRoyalUI_Loaded;
            DropOffRoyalUI.Unloaded += DropOffRoyalUI_Unloaded;

            // Order commands
            btnQuickDrop = CreateButton(btnQuickDrop_Click);
            bothItemUpchargeName25 = new System.Windows.Controls.TextBlock();
            btnNoTag = CreateButton(btnNoTag_Click);
            NOTAG = new System.Windows.Controls.TextBlock();
            btnOneCopy = CreateButton(btnOneCopy_Click);
            Print1 = new System.Windows.Controls.TextBlock();
            btnType = CreateButton(btnType_Click);
            bothItemUpchargeName23 = new System.Windows.Controls.TextBlock();
            btnLaundry = CreateButton(btnLaundry_Click);
            bothItemUpchargeName10 = new System.Windows.Controls.TextBlock();
            btnWashFold = CreateButton(btnWashFold_Click);
            tbGroup4 = new System.Windows.Controls.TextBlock();
            btnCopy = CreateButton(btnCopy_Click);
            changePrice1 = new System.Windows.Controls.TextBlock();

            // Totals
            lblDeposit = new System.Windows.Controls.Label();
            lblTotalPcs = new System.Windows.Controls.Label();
            lblEnv = new System.Windows.Controls.Label();
            lblTax = new System.Windows.Controls.Label();
            lblDiscount = new System.Windows.Controls.Label();
            lblSubtotal = new System.Windows.Controls.Label();
            lblTotal = new System.Windows.Controls.Label();
            lblFinal = new System.Windows.Controls.Label();
            lblCustomerInfo = new System.Windows.Controls.Label();

            // Invoice grid
            dgInvoice = new System.Windows.Controls.DataGrid();
            dgInvoice.SelectionChanged += dgInvoice_SelectionChanged;
            dgInvoice.MouseLeftButtonUp += dgInvoice_MouseLeftButtonUp;
            txtInvoiceComment = new System.Windows.Controls.TextBox();
            txtInvoiceComment.LostFocus += txtInvoiceComment_LostFocus;
            txtInvoiceComment.TextChanged += txtInvoiceComment_TextChanged;
            btnUp_Copy = CreateButton(btnUp_Click);
            btnDown_Copy1 = CreateButton(btnDown_Click);
            btnDelete_Copy = CreateButton(btnDelete_Click);

            // Item buttons
            btnItem1 = CreateButton(ItemButton_Clicked);
            img1 = new System.Windows.Controls.Image();
            itemName1 = new System.Windows.Controls.TextBlock();
            itemPrice1 = new System.Windows.Controls.Label();
            btnItem2 = CreateButton(ItemButton_Clicked);
            img2 = new System.Windows.Controls.Image();
            itemName2 = new System.Windows.Controls.TextBlock();
            itemPrice2 = new System.Windows.Controls.Label();
            btnItem3 = CreateButton(ItemButton_Clicked);
            img3 = new System.Windows.Controls.Image();
            itemName3 = new System.Windows.Controls.TextBlock();
            itemPrice3 = new System.Windows.Controls.Label();
            btnItem4 = CreateButton(ItemButton_Clicked);
            img4 = new System.Windows.Controls.Image();
            itemName4 = new System.Windows.Controls.TextBlock();
            itemPrice4 = new System.Windows.Controls.Label();
            btnItem5 = CreateButton(ItemButton_Clicked);
            img5 = new System.Windows.Controls.Image();
            itemName5 = new System.Windows.Controls.TextBlock();
            itemPrice5 = new System.Windows.Controls.Label();
            btnItem6 = CreateButton(ItemButton_Clicked);
            img6 = new System.Windows.Controls.Image();
            itemName6 = new System.Windows.Controls.TextBlock();
            itemPrice6 = new System.Windows.Controls.Label();
            btnItem7 = CreateButton(ItemButton_Clicked);
            img7 = new System.Windows.Controls.Image();
            itemName7 = new System.Windows.Controls.TextBlock();
            itemPrice7 = new System.Windows.Controls.Label();
            btnTempItem = CreateButton(btnTempItem_Click);
            tbGroup1 = new System.Windows.Controls.TextBlock();
            btnItem8 = CreateButton(ItemButton_Clicked);
            img8 = new System.Windows.Controls.Image();
            itemName8 = new System.Windows.Controls.TextBlock();
            itemPrice8 = new System.Windows.Controls.Label();
            btnItem9 = CreateButton(ItemButton_Clicked);
            img9 = new System.Windows.Controls.Image();
            itemName9 = new System.Windows.Controls.TextBlock();
            itemPrice9 = new System.Windows.Controls.Label();
            btnItem10 = CreateButton(ItemButton_Clicked);
            img10 = new System.Windows.Controls.Image();
            itemName10 = new System.Windows.Controls.TextBlock();
            itemPrice10 = new System.Windows.Controls.Label();
            btnItem11 = CreateButton(ItemButton_Clicked);
            img11 = new System.Windows.Controls.Image();
            itemName11 = new System.Windows.Controls.TextBlock();
            itemPrice11 = new System.Windows.Controls.Label();
            btnItem12 = CreateButton(ItemButton_Clicked);
            img12 = new System.Windows.Controls.Image();
            itemName12 = new System.Windows.Controls.TextBlock();
            itemPrice12 = new System.Windows.Controls.Label();
            btnItem13 = CreateButton(ItemButton_Clicked);
            img13 = new System.Windows.Controls.Image();
            itemName13 = new System.Windows.Controls.TextBlock();
            itemPrice13 = new System.Windows.Controls.Label();
            btnItem14 = CreateButton(ItemButton_Clicked);
            img14 = new System.Windows.Controls.Image();
            itemName14 = new System.Windows.Controls.TextBlock();
            itemPrice14 = new System.Windows.Controls.Label();
            btnItem15 = CreateButton(ItemButton_Clicked);
            img15 = new System.Windows.Controls.Image();
            itemName15 = new System.Windows.Controls.TextBlock();
            itemPrice15 = new System.Windows.Controls.Label();
            btnItem16 = CreateButton(ItemButton_Clicked);
            img16 = new System.Windows.Controls.Image();
            itemName16 = new System.Windows.Controls.TextBlock();
            itemPrice16 = new System.Windows.Controls.Label();
            btnItem17 = CreateButton(ItemButton_Clicked);
            img17 = new System.Windows.Controls.Image();
            itemName17 = new System.Windows.Controls.TextBlock();
            itemPrice17 = new System.Windows.Controls.Label();
            btnItem18 = CreateButton(ItemButton_Clicked);
            img18 = new System.Windows.Controls.Image();
            itemName18 = new System.Windows.Controls.TextBlock();
            itemPrice18 = new System.Windows.Controls.Label();
            btnItem19 = CreateButton(ItemButton_Clicked);
            img19 = new System.Windows.Controls.Image();
            itemName19 = new System.Windows.Controls.TextBlock();
            itemPrice19 = new System.Windows.Controls.Label();
            btnItem20 = CreateButton(ItemButton_Clicked);
            img20 = new System.Windows.Controls.Image();
            itemName20 = new System.Windows.Controls.TextBlock();
            itemPrice20 = new System.Windows.Controls.Label();
            btnItem21 = CreateButton(ItemButton_Clicked);
            img21 = new System.Windows.Controls.Image();
            itemName21 = new System.Windows.Controls.TextBlock();
            itemPrice21 = new System.Windows.Controls.Label();
            btnMoreItems = CreateButton(btnMoreItems_Click);
            itemName24 = new System.Windows.Controls.TextBlock();

            // Fabric upcharges
            btnFabric1 = CreateButton(UpchargeOption_Clicked);
            itemFabricName1 = new System.Windows.Controls.TextBlock();
            itemFabricPrice1 = new System.Windows.Controls.Label();
            btnFabric2 = CreateButton(UpchargeOption_Clicked);
            itemFabricName2 = new System.Windows.Controls.TextBlock();
            itemFabricPrice2 = new System.Windows.Controls.Label();
            btnFabric3 = CreateButton(UpchargeOption_Clicked);
            itemFabricName3 = new System.Windows.Controls.TextBlock();
            itemFabricPrice3 = new System.Windows.Controls.Label();
            btnFabric4 = CreateButton(UpchargeOption_Clicked);
            itemFabricName4 = new System.Windows.Controls.TextBlock();
            itemFabricPrice4 = new System.Windows.Controls.Label();
            btnFabric5 = CreateButton(UpchargeOption_Clicked);
            itemFabricName5 = new System.Windows.Controls.TextBlock();
            itemFabricPrice5 = new System.Windows.Controls.Label();
            btnFabricMore = CreateButton(btnFabricMore_Click);
            bothItemUpchargeName4 = new System.Windows.Controls.TextBlock();

            // Alteration upcharges
            btnAlter1 = CreateButton(UpchargeOption_Clicked);
            itemAlterName1 = new System.Windows.Controls.TextBlock();
            itemAlterPrice1 = new System.Windows.Controls.Label();
            btnAlter2 = CreateButton(UpchargeOption_Clicked);
            itemAlterName2 = new System.Windows.Controls.TextBlock();
            itemAlterPrice2 = new System.Windows.Controls.Label();
            btnAlter3 = CreateButton(UpchargeOption_Clicked);
            itemAlterName3 = new System.Windows.Controls.TextBlock();
            itemAlterPrice3 = new System.Windows.Controls.Label();
            btnAlter4 = CreateButton(UpchargeOption_Clicked);
            itemAlterName4 = new System.Windows.Controls.TextBlock();
            itemAlterPrice4 = new System.Windows.Controls.Label();
            btnAlter5 = CreateButton(UpchargeOption_Clicked);
            itemAlterName5 = new System.Windows.Controls.TextBlock();
            itemAlterPrice5 = new System.Windows.Controls.Label();
            btnAlterMore = CreateButton(btnAlterMore_Click);
            bothItemUpchargeName11 = new System.Windows.Controls.TextBlock();
            btnCancel = CreateButton(btnCancel_Click);

            // Miscellaneous upcharges
            btnMisce1 = CreateButton(UpchargeOption_Clicked);
            itemMisceName1 = new System.Windows.Controls.TextBlock();
            itemMiscePrice1 = new System.Windows.Controls.Label();
            btnMisce2 = CreateButton(UpchargeOption_Clicked);
            itemMisceName2 = new System.Windows.Controls.TextBlock();
            itemMiscePrice2 = new System.Windows.Controls.Label();
            btnMisce3 = CreateButton(UpchargeOption_Clicked);
            itemMisceName3 = new System.Windows.Controls.TextBlock();
            itemMiscePrice3 = new System.Windows.Controls.Label();
            btnMisce4 = CreateButton(UpchargeOption_Clicked);
            itemMisceName4 = new System.Windows.Controls.TextBlock();
            itemMiscePrice4 = new System.Windows.Controls.Label();
            btnMisce5 = CreateButton(UpchargeOption_Clicked);
            itemMisceName5 = new System.Windows.Controls.TextBlock();
            itemMiscePrice5 = new System.Windows.Controls.Label();
            btnMisceMore = CreateButton(btnMisceMore_Click);
            bothItemUpchargeName18 = new System.Windows.Controls.TextBlock();

            // Color upcharges
            btnColor1 = CreateButton(UpchargeOption_Clicked);
            itemColorName1 = new System.Windows.Controls.TextBlock();
            itemColorPrice1 = new System.Windows.Controls.Label();
            btnColor2 = CreateButton(UpchargeOption_Clicked);
            itemColorName2 = new System.Windows.Controls.TextBlock();
            itemColorPrice2 = new System.Windows.Controls.Label();
            btnColor3 = CreateButton(UpchargeOption_Clicked);
            itemColorName3 = new System.Windows.Controls.TextBlock();
            itemColorPrice3 = new System.Windows.Controls.Label();
            btnColor4 = CreateButton(UpchargeOption_Clicked);
            itemColorName4 = new System.Windows.Controls.TextBlock();
            itemColorPrice4 = new System.Windows.Controls.Label();
            btnColor5 = CreateButton(UpchargeOption_Clicked);
            itemColorName5 = new System.Windows.Controls.TextBlock();
            itemColorPrice5 = new System.Windows.Controls.Label();
            btnColorMore = CreateButton(btnColorMore_Click);
            bothItemUpchargeName24 = new System.Windows.Controls.TextBlock();

            // Number pad
            btn1 = CreateButton(NumberPad_Clicked);
            btn2 = CreateButton(NumberPad_Clicked);
            btn3 = CreateButton(NumberPad_Clicked);
            btn4 = CreateButton(NumberPad_Clicked);
            btn5 = CreateButton(NumberPad_Clicked);
            btn6 = CreateButton(NumberPad_Clicked);
            btn7 = CreateButton(NumberPad_Clicked);
            btn8 = CreateButton(NumberPad_Clicked);
            btn9 = CreateButton(NumberPad_Clicked);
            btn0 = CreateButton(NumberPad_Clicked);
            btnP = CreateButton(NumberPad_Clicked);
            btnClear = CreateButton(btnClear_Click);
            btnHold = CreateButton(btnHold_Click);
            btnPickup = CreateButton(btnPickup_Click);

            // Due date
            btnDueDate = CreateButton(btnDueDate_Click);
            lblDueDay = new System.Windows.Controls.Label();
            lbla = new System.Windows.Controls.Label();
            lblDueTime = new System.Windows.Controls.Label();
            lblDueDate = new System.Windows.Controls.Label();
            btnPrint = CreateButton(btnPrint_Click);

            // Other upcharges
            btnOther1 = CreateButton(UpchargeOption_Clicked);
            lOther1 = new System.Windows.Controls.Image();
            itemOtherName1 = new System.Windows.Controls.TextBlock();
            itemOtherPrice1 = new System.Windows.Controls.Label();
            btnOther2 = CreateButton(UpchargeOption_Clicked);
            lOther2 = new System.Windows.Controls.Image();
            itemOtherName2 = new System.Windows.Controls.TextBlock();
            itemOtherPrice2 = new System.Windows.Controls.Label();
            btnOther3 = CreateButton(UpchargeOption_Clicked);
            lOther3 = new System.Windows.Controls.Image();
            itemOtherName3 = new System.Windows.Controls.TextBlock();
            itemOtherPrice3 = new System.Windows.Controls.Label();
            btnOther4 = CreateButton(UpchargeOption_Clicked);
            lOther4 = new System.Windows.Controls.Image();
            itemOtherName4 = new System.Windows.Controls.TextBlock();
            itemOtherPrice4 = new System.Windows.Controls.Label();
            btnOther5 = CreateButton(UpchargeOption_Clicked);
            lOther5 = new System.Windows.Controls.Image();
            itemOtherName5 = new System.Windows.Controls.TextBlock();
            itemOtherPrice5 = new System.Windows.Controls.Label();
            btnOthersMore = CreateButton(btnOthersMore_Click);
            bothItemUpchargeName42 = new System.Windows.Controls.TextBlock();

            // Item actions
            btnChangePrice = CreateButton(btnChangePrice_Click);
            changePrice = new System.Windows.Controls.TextBlock();
            btnAlterOnly = CreateButton(btnAlterOnly_Click);
            bothItemUpchargeName43 = new System.Windows.Controls.TextBlock();
            btnPressOnly = CreateButton(btnPressOnly_Click);
            bothItemUpchargeName44 = new System.Windows.Controls.TextBlock();
            btnStarch = CreateButton(btnStarch_Click);
            bothItemUpchargeName47 = new System.Windows.Controls.TextBlock();
            btnTotalDiscount = CreateButton(btnTotalDiscount_Click);
            bothItemUpchargeName48 = new System.Windows.Controls.TextBlock();
            btnPrepay = CreateButton(btnPrepay_Click);
            bothItemUpchargeName49 = new System.Windows.Controls.TextBlock();
            btnOther = CreateButton(btnOther_Click);
            bothItemUpchargeName50 = new System.Windows.Controls.TextBlock();
            lblInputCount = new System.Windows.Controls.Label();

            // Customer info
            btnCustomerInfo = CreateButton(btnCustomerInfo_Click);
            bothItemUpchargeName9 = new System.Windows.Controls.TextBlock();
            lblYTDDesc = new System.Windows.Controls.Label();
            lblChargeDelivery = new System.Windows.Controls.Label();
            lblLastVisit = new System.Windows.Controls.Label();
            lblSince = new System.Windows.Controls.Label();
            lblBalance1 = new System.Windows.Controls.Label();
            lblShirtInfo = new System.Windows.Controls.Label();
            lblYTD = new System.Windows.Controls.Label();
            btnHistory = CreateButton(btnHistory_Click);

            // More items panel
            grdMoreItem = new System.Windows.Controls.Grid();
            btnItemN1 = CreateButton(ItemButtonN_Clicked);
            imgN1 = new System.Windows.Controls.Image();
            itemNameN1 = new System.Windows.Controls.TextBlock();
            itemPriceN1 = new System.Windows.Controls.Label();
            btnItemN2 = CreateButton(ItemButtonN_Clicked);
            imgN2 = new System.Windows.Controls.Image();
            itemNameN2 = new System.Windows.Controls.TextBlock();
            itemPriceN2 = new System.Windows.Controls.Label();
            btnItemN3 = CreateButton(ItemButtonN_Clicked);
            imgN3 = new System.Windows.Controls.Image();
            itemNameN3 = new System.Windows.Controls.TextBlock();
            itemPriceN3 = new System.Windows.Controls.Label();
            btnItemN4 = CreateButton(ItemButtonN_Clicked);
            imgN4 = new System.Windows.Controls.Image();
            itemNameN4 = new System.Windows.Controls.TextBlock();
            itemPriceN4 = new System.Windows.Controls.Label();
            btnItemN5 = CreateButton(ItemButtonN_Clicked);
            imgN5 = new System.Windows.Controls.Image();
            itemNameN5 = new System.Windows.Controls.TextBlock();
            itemPriceN5 = new System.Windows.Controls.Label();
            btnItemN6 = CreateButton(ItemButtonN_Clicked);
            imgN6 = new System.Windows.Controls.Image();
            itemNameN6 = new System.Windows.Controls.TextBlock();
            itemPriceN6 = new System.Windows.Controls.Label();
            btnItemN7 = CreateButton(ItemButtonN_Clicked);
            imgN7 = new System.Windows.Controls.Image();
            itemNameN7 = new System.Windows.Controls.TextBlock();
            itemPriceN7 = new System.Windows.Controls.Label();
            btnItemN8 = CreateButton(ItemButtonN_Clicked);
            imgN8 = new System.Windows.Controls.Image();
            itemNameN8 = new System.Windows.Controls.TextBlock();
            itemPriceN8 = new System.Windows.Controls.Label();
            btnItemN9 = CreateButton(ItemButtonN_Clicked);
            imgN9 = new System.Windows.Controls.Image();
            itemNameN9 = new System.Windows.Controls.TextBlock();
            itemPriceN9 = new System.Windows.Controls.Label();
            btnItemN10 = CreateButton(ItemButtonN_Clicked);
            imgN10 = new System.Windows.Controls.Image();
            itemNameN10 = new System.Windows.Controls.TextBlock();
            itemPriceN10 = new System.Windows.Controls.Label();
            btnItemN11 = CreateButton(ItemButtonN_Clicked);
            imgN11 = new System.Windows.Controls.Image();
            itemNameN11 = new System.Windows.Controls.TextBlock();
            itemPriceN11 = new System.Windows.Controls.Label();
            btnItemN12 = CreateButton(ItemButtonN_Clicked);
            imgN12 = new System.Windows.Controls.Image();
            itemNameN12 = new System.Windows.Controls.TextBlock();
            itemPriceN12 = new System.Windows.Controls.Label();
            btnItemN13 = CreateButton(ItemButtonN_Clicked);
            imgN13 = new System.Windows.Controls.Image();
            itemNameN13 = new System.Windows.Controls.TextBlock();
            itemPriceN13 = new System.Windows.Controls.Label();
            btnItemN14 = CreateButton(ItemButtonN_Clicked);
            imgN14 = new System.Windows.Controls.Image();
            itemNameN14 = new System.Windows.Controls.TextBlock();
            itemPriceN14 = new System.Windows.Controls.Label();
            btnItemN15 = CreateButton(ItemButtonN_Clicked);
            imgN15 = new System.Windows.Controls.Image();
            itemNameN15 = new System.Windows.Controls.TextBlock();
            itemPriceN15 = new System.Windows.Controls.Label();
            btnItemN16 = CreateButton(ItemButtonN_Clicked);
            imgN16 = new System.Windows.Controls.Image();
            itemNameN16 = new System.Windows.Controls.TextBlock();
            itemPriceN16 = new System.Windows.Controls.Label();
            btnItemN17 = CreateButton(ItemButtonN_Clicked);
            imgN17 = new System.Windows.Controls.Image();
            itemNameN17 = new System.Windows.Controls.TextBlock();
            itemPriceN17 = new System.Windows.Controls.Label();
            btnItemN18 = CreateButton(ItemButtonN_Clicked);
            imgN18 = new System.Windows.Controls.Image();
            itemNameN18 = new System.Windows.Controls.TextBlock();
            itemPriceN18 = new System.Windows.Controls.Label();
            btnItemN19 = CreateButton(ItemButtonN_Clicked);
            imgN19 = new System.Windows.Controls.Image();
            itemNameN19 = new System.Windows.Controls.TextBlock();
            itemPriceN19 = new System.Windows.Controls.Label();
            btnItemN20 = CreateButton(ItemButtonN_Clicked);
            imgN20 = new System.Windows.Controls.Image();
            itemNameN20 = new System.Windows.Controls.TextBlock();
            itemPriceN20 = new System.Windows.Controls.Label();
            btnItemN21 = CreateButton(ItemButtonN_Clicked);
            imgN21 = new System.Windows.Controls.Image();
            itemNameN21 = new System.Windows.Controls.TextBlock();
            itemPriceN21 = new System.Windows.Controls.Label();
            btnItemN22 = CreateButton(ItemButtonN_Clicked);
            imgN22 = new System.Windows.Controls.Image();
            itemNameN22 = new System.Windows.Controls.TextBlock();
            itemPriceN22 = new System.Windows.Controls.Label();
            btnItemN23 = CreateButton(ItemButtonN_Clicked);
            imgN23 = new System.Windows.Controls.Image();
            itemNameN23 = new System.Windows.Controls.TextBlock();
            itemPriceN23 = new System.Windows.Controls.Label();
            btnItemN24 = CreateButton(ItemButtonN_Clicked);
            imgN24 = new System.Windows.Controls.Image();
            itemNameN24 = new System.Windows.Controls.TextBlock();
            itemPriceN24 = new System.Windows.Controls.Label();
            btnItemN25 = CreateButton(ItemButtonN_Clicked);
            imgN25 = new System.Windows.Controls.Image();
            itemNameN25 = new System.Windows.Controls.TextBlock();
            itemPriceN25 = new System.Windows.Controls.Label();
            btnItemN26 = CreateButton(ItemButtonN_Clicked);
            imgN26 = new System.Windows.Controls.Image();
            itemNameN26 = new System.Windows.Controls.TextBlock();
            itemPriceN26 = new System.Windows.Controls.Label();
            btnItemN27 = CreateButton(ItemButtonN_Clicked);
            imgN27 = new System.Windows.Controls.Image();
            itemNameN27 = new System.Windows.Controls.TextBlock();
            itemPriceN27 = new System.Windows.Controls.Label();
            btnItemN28 = CreateButton(ItemButtonN_Clicked);
            imgN28 = new System.Windows.Controls.Image();
            itemNameN28 = new System.Windows.Controls.TextBlock();
            itemPriceN28 = new System.Windows.Controls.Label();
            btnItemN29 = CreateButton(ItemButtonN_Clicked);
            imgN29 = new System.Windows.Controls.Image();
            itemNameN29 = new System.Windows.Controls.TextBlock();
            itemPriceN29 = new System.Windows.Controls.Label();
            btnItemN30 = CreateButton(ItemButtonN_Clicked);
            imgN30 = new System.Windows.Controls.Image();
            itemNameN30 = new System.Windows.Controls.TextBlock();
            itemPriceN30 = new System.Windows.Controls.Label();
            btnItemN31 = CreateButton(ItemButtonN_Clicked);
            imgN31 = new System.Windows.Controls.Image();
            itemNameN31 = new System.Windows.Controls.TextBlock();
            itemPriceN31 = new System.Windows.Controls.Label();
            btnItemN32 = CreateButton(ItemButtonN_Clicked);
            imgN32 = new System.Windows.Controls.Image();
            itemNameN32 = new System.Windows.Controls.TextBlock();
            itemPriceN32 = new System.Windows.Controls.Label();
            btnItemN33 = CreateButton(ItemButtonN_Clicked);
            imgN33 = new System.Windows.Controls.Image();
            itemNameN33 = new System.Windows.Controls.TextBlock();
            itemPriceN33 = new System.Windows.Controls.Label();
            btnItemN34 = CreateButton(ItemButtonN_Clicked);
            imgN34 = new System.Windows.Controls.Image();
            itemNameN34 = new System.Windows.Controls.TextBlock();
            itemPriceN34 = new System.Windows.Controls.Label();
            btnItemN35 = CreateButton(ItemButtonN_Clicked);
            imgN35 = new System.Windows.Controls.Image();
            itemNameN35 = new System.Windows.Controls.TextBlock();
            itemPriceN35 = new System.Windows.Controls.Label();
            btnItemN36 = CreateButton(ItemButtonN_Clicked);
            imgN36 = new System.Windows.Controls.Image();
            itemNameN36 = new System.Windows.Controls.TextBlock();
            itemPriceN36 = new System.Windows.Controls.Label();
            btnItemN37 = CreateButton(ItemButtonN_Clicked);
            imgN37 = new System.Windows.Controls.Image();
            itemNameN37 = new System.Windows.Controls.TextBlock();
            itemPriceN37 = new System.Windows.Controls.Label();
            btnItemN38 = CreateButton(ItemButtonN_Clicked);
            imgN38 = new System.Windows.Controls.Image();
            itemNameN38 = new System.Windows.Controls.TextBlock();
            itemPriceN38 = new System.Windows.Controls.Label();
            btnItemN39 = CreateButton(ItemButtonN_Clicked);
            imgN39 = new System.Windows.Controls.Image();
            itemNameN39 = new System.Windows.Controls.TextBlock();
            itemPriceN39 = new System.Windows.Controls.Label();
            btnItemN40 = CreateButton(ItemButtonN_Clicked);
            imgN40 = new System.Windows.Controls.Image();
            itemNameN40 = new System.Windows.Controls.TextBlock();
            itemPriceN40 = new System.Windows.Controls.Label();
            btnItemN41 = CreateButton(ItemButtonN_Clicked);
            imgN41 = new System.Windows.Controls.Image();
            itemNameN41 = new System.Windows.Controls.TextBlock();
            itemPriceN41 = new System.Windows.Controls.Label();
            btnItemN42 = CreateButton(ItemButtonN_Clicked);
            imgN42 = new System.Windows.Controls.Image();
            itemNameN42 = new System.Windows.Controls.TextBlock();
            itemPriceN42 = new System.Windows.Controls.Label();
            btnItemN43 = CreateButton(ItemButtonN_Clicked);
            imgN43 = new System.Windows.Controls.Image();
            itemNameN43 = new System.Windows.Controls.TextBlock();
            itemPriceN43 = new System.Windows.Controls.Label();
            btnItemN44 = CreateButton(ItemButtonN_Clicked);
            imgN44 = new System.Windows.Controls.Image();
            itemNameN44 = new System.Windows.Controls.TextBlock();
            itemPriceN44 = new System.Windows.Controls.Label();
            btnItemN45 = CreateButton(ItemButtonN_Clicked);
            imgN45 = new System.Windows.Controls.Image();
            itemNameN45 = new System.Windows.Controls.TextBlock();
            itemPriceN45 = new System.Windows.Controls.Label();
            btnItemN46 = CreateButton(ItemButtonN_Clicked);
            imgN46 = new System.Windows.Controls.Image();
            itemNameN46 = new System.Windows.Controls.TextBlock();
            itemPriceN46 = new System.Windows.Controls.Label();
            btnItemN47 = CreateButton(ItemButtonN_Clicked);
            imgN47 = new System.Windows.Controls.Image();
            itemNameN47 = new System.Windows.Controls.TextBlock();
            itemPriceN47 = new System.Windows.Controls.Label();
            btnItemN48 = CreateButton(ItemButtonN_Clicked);
            imgN48 = new System.Windows.Controls.Image();
            itemNameN48 = new System.Windows.Controls.TextBlock();
            itemPriceN48 = new System.Windows.Controls.Label();
            btnItemN49 = CreateButton(ItemButtonN_Clicked);
            imgN49 = new System.Windows.Controls.Image();
            itemNameN49 = new System.Windows.Controls.TextBlock();
            itemPriceN49 = new System.Windows.Controls.Label();
            btnItemN50 = CreateButton(ItemButtonN_Clicked);
            imgN50 = new System.Windows.Controls.Image();
            itemNameN50 = new System.Windows.Controls.TextBlock();
            itemPriceN50 = new System.Windows.Controls.Label();
            btnItemN51 = CreateButton(ItemButtonN_Clicked);
            imgN51 = new System.Windows.Controls.Image();
            itemNameN51 = new System.Windows.Controls.TextBlock();
            itemPriceN51 = new System.Windows.Controls.Label();
            btnItemN52 = CreateButton(ItemButtonN_Clicked);
            imgN52 = new System.Windows.Controls.Image();
            itemNameN52 = new System.Windows.Controls.TextBlock();
            itemPriceN52 = new System.Windows.Controls.Label();
            btnItemN53 = CreateButton(ItemButtonN_Clicked);
            imgN53 = new System.Windows.Controls.Image();
            itemNameN53 = new System.Windows.Controls.TextBlock();
            itemPriceN53 = new System.Windows.Controls.Label();
            btnItemN54 = CreateButton(ItemButtonN_Clicked);
            imgN54 = new System.Windows.Controls.Image();
            itemNameN54 = new System.Windows.Controls.TextBlock();
            itemPriceN54 = new System.Windows.Controls.Label();
            btnMoreNext = CreateButton(btnMoreNext_Click);
            btnMoreItemCancel = CreateButton(btnMoreItemCancel_Click);

            // Prepayment panel
            grdPrePay = new System.Windows.Controls.Grid();
            lblDropInfo = new System.Windows.Controls.Label();
            btnCash = new System.Windows.Controls.Primitives.ToggleButton();
            btnCash.Click += btnCash_Click;
            btnCard = new System.Windows.Controls.Primitives.ToggleButton();
            btnCard.Click += btnCard_Click;
            btnCheck = new System.Windows.Controls.Primitives.ToggleButton();
            btnCheck.Click += btnCheck_Click;
            btnCredit = new System.Windows.Controls.Primitives.ToggleButton();
            btnCredit.Click += btnCredit_Click;
            txtCash = new System.Windows.Controls.TextBox();
            txtCash.SelectionChanged += txtPrepay_SelectionChanged;
            txtCash.PreviewMouseDown += txtCash_PreviewMouseDown;
            txtCard = new System.Windows.Controls.TextBox();
            txtCard.SelectionChanged += txtPrepay_SelectionChanged;
            txtCard.PreviewMouseDown += txtCard_PreviewMouseDown;
            txtCheck = new System.Windows.Controls.TextBox();
            txtCheck.SelectionChanged += txtPrepay_SelectionChanged;
            txtCheck.PreviewMouseDown += txtCheck_PreviewMouseDown;
            txtCredit = new System.Windows.Controls.TextBox();
            txtCredit.SelectionChanged += txtPrepay_SelectionChanged;
            txtCredit.PreviewMouseDown += txtCredit_PreviewMouseDown;
            lblZeropay = new System.Windows.Controls.Label();
            lblAmtDue = new System.Windows.Controls.Label();
            lblPrepaid = new System.Windows.Controls.Label();
            lblBalance = new System.Windows.Controls.Label();
            txtCurrentCredit = new System.Windows.Controls.TextBox();
            btnPPOK = CreateButton(btnPPOK_Click);
            bothItemUpchargeName5 = new System.Windows.Controls.TextBlock();
            btnPPCancel = CreateButton(btnPPCancel_Click);
            bothItemUpchargeName6 = new System.Windows.Controls.TextBlock();
            btnNoPrepay = CreateButton(btnNoPrepay_Click);
            bothItemUpchargeName8 = new System.Windows.Controls.TextBlock();
            lblZeropayTitle = new System.Windows.Controls.Label();
            btnCancelZeropay = CreateButton(btnCancelZeropay_Click);

            // Item discount panel
            grdDiscount = new System.Windows.Controls.Grid();
            btnDiscountCancel = CreateButton(btnDiscountCancel_Click);
            bothItemUpchargeName12 = new System.Windows.Controls.TextBlock();
            grdAlteration = new System.Windows.Controls.GroupBox();
            btnDiscountALClear = CreateButton(btnDiscountALClear_Click);
            bothItemUpchargeName13 = new System.Windows.Controls.TextBlock();
            txtItemALDC = new System.Windows.Controls.TextBox();
            txtItemALDC.SelectionChanged += txtItemALDC_SelectionChanged;
            txtItemALDC.PreviewMouseDown += txtItemALDC_PreviewMouseDown;
            btnItemALDCPercent = CreateButton(btnItemALDCPercent_Click);
            bothItemUpchargeName14 = new System.Windows.Controls.TextBlock();
            btnItemALDCDollar = CreateButton(btnItemALDCDollar_Click);
            bothItemUpchargeName15 = new System.Windows.Controls.TextBlock();
            grdItem = new System.Windows.Controls.GroupBox();
            btnDiscountItemClear = CreateButton(btnDiscountClear_Click);
            bothItemUpchargeName16 = new System.Windows.Controls.TextBlock();
            txtItemDC = new System.Windows.Controls.TextBox();
            txtItemDC.SelectionChanged += txtItemDC_SelectionChanged;
            txtItemDC.PreviewMouseDown += txtItemDC_PreviewMouseDown;
            btnItemDCPercent = CreateButton(btnItemDCPercent_Click);
            bothItemUpchargeName17 = new System.Windows.Controls.TextBlock();
            btnItemDCDollar = CreateButton(btnItemDCDollar_Click);
            bothItemUpchargeName19 = new System.Windows.Controls.TextBlock();

            // Total discount panel
            grdTotalDiscount = new System.Windows.Controls.Grid();
            btnDiscountCancelTotal = CreateButton(btnDiscountCancelTotal_Click);
            bothItemUpchargeName7 = new System.Windows.Controls.TextBlock();
            grdItem1 = new System.Windows.Controls.GroupBox();
            btnDiscountItemClearTotal = CreateButton(btnDiscountItemClearTotal_Click);
            bothItemUpchargeName20 = new System.Windows.Controls.TextBlock();
            txtItemDCTotal = new System.Windows.Controls.TextBox();
            txtItemDCTotal.SelectionChanged += txtItemDCTotal_SelectionChanged;
            txtItemDCTotal.PreviewMouseDown += txtItemDCTotal_PreviewMouseDown;
            btnItemDCPercentTotal = CreateButton(btnItemDCPercentTotal_Click);
            bothItemUpchargeName21 = new System.Windows.Controls.TextBlock();
            btnItemDCDollarTotal = CreateButton(btnItemDCDollarTotal_Click);
            bothItemUpchargeName22 = new System.Windows.Controls.TextBlock();
            cbAllDC = new System.Windows.Controls.CheckBox();
            cbAllDC.Click += cbAllDC_Click;
            cbDCDC = new System.Windows.Controls.CheckBox();
            cbLDDC = new System.Windows.Controls.CheckBox();
            cbALDC = new System.Windows.Controls.CheckBox();
            cbPODC = new System.Windows.Controls.CheckBox();
            cbOTDC = new System.Windows.Controls.CheckBox();
            cbWFDC = new System.Windows.Controls.CheckBox();

            // Camera
            imgVideo = new System.Windows.Controls.Image();
            imgCapture = new System.Windows.Controls.Image();
            lblOrderNote = new System.Windows.Controls.Label();

            // More upcharges panel
            grdMore = new System.Windows.Controls.Grid();
            btnUpchargeMore1 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName1 = new System.Windows.Controls.TextBlock();
            itemMorePrice1 = new System.Windows.Controls.Label();
            btnUpchargeMore2 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName2 = new System.Windows.Controls.TextBlock();
            itemMorePrice2 = new System.Windows.Controls.Label();
            btnUpchargeMore3 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName3 = new System.Windows.Controls.TextBlock();
            itemMorePrice3 = new System.Windows.Controls.Label();
            btnUpchargeMore4 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName4 = new System.Windows.Controls.TextBlock();
            itemMorePrice4 = new System.Windows.Controls.Label();
            btnUpchargeMore5 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName5 = new System.Windows.Controls.TextBlock();
            itemMorePrice5 = new System.Windows.Controls.Label();
            btnUpchargeMore6 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName6 = new System.Windows.Controls.TextBlock();
            itemMorePrice6 = new System.Windows.Controls.Label();
            btnUpchargeMore7 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName7 = new System.Windows.Controls.TextBlock();
            itemMorePrice7 = new System.Windows.Controls.Label();
            btnUpchargeMore8 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName8 = new System.Windows.Controls.TextBlock();
            itemMorePrice8 = new System.Windows.Controls.Label();
            btnUpchargeMore9 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName9 = new System.Windows.Controls.TextBlock();
            itemMorePrice9 = new System.Windows.Controls.Label();
            btnUpchargeMore10 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName10 = new System.Windows.Controls.TextBlock();
            itemMorePrice10 = new System.Windows.Controls.Label();
            btnUpchargeMore11 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName11 = new System.Windows.Controls.TextBlock();
            itemMorePrice11 = new System.Windows.Controls.Label();
            btnUpchargeMore12 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName12 = new System.Windows.Controls.TextBlock();
            itemMorePrice12 = new System.Windows.Controls.Label();
            btnUpchargeMore13 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName13 = new System.Windows.Controls.TextBlock();
            itemMorePrice13 = new System.Windows.Controls.Label();
            btnUpchargeMore14 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName14 = new System.Windows.Controls.TextBlock();
            itemMorePrice14 = new System.Windows.Controls.Label();
            btnUpchargeMore15 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName15 = new System.Windows.Controls.TextBlock();
            itemMorePrice15 = new System.Windows.Controls.Label();
            btnUpchargeMore16 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName16 = new System.Windows.Controls.TextBlock();
            itemMorePrice16 = new System.Windows.Controls.Label();
            btnUpchargeMore17 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName17 = new System.Windows.Controls.TextBlock();
            itemMorePrice17 = new System.Windows.Controls.Label();
            btnUpchargeMore18 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName18 = new System.Windows.Controls.TextBlock();
            itemMorePrice18 = new System.Windows.Controls.Label();
            btnUpchargeMore19 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName19 = new System.Windows.Controls.TextBlock();
            itemMorePrice19 = new System.Windows.Controls.Label();
            btnUpchargeMore20 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName20 = new System.Windows.Controls.TextBlock();
            itemMorePrice20 = new System.Windows.Controls.Label();
            btnUpchargeMore21 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName21 = new System.Windows.Controls.TextBlock();
            itemMorePrice21 = new System.Windows.Controls.Label();
            btnUpchargeMore22 = CreateButton(UpchargeMoreOption_Clicked);
            itemMoreName22 = new System.Windows.Controls.TextBlock();
            itemMorePrice22 = new System.Windows.Controls.Label();
            btnMoreMore = CreateButton(btnMoreMore_Click);
            btnMoreCancel = CreateButton(btnMoreCancel_Click);

            // Wash and fold panel
            grdWF = new System.Windows.Controls.Grid();
            lblBFDetails = new System.Windows.Controls.Label();
            txtByPound = new System.Windows.Controls.TextBox();
            txtByPound.LostKeyboardFocus += txtByPound_LostKeyboardFocus;
            txtByPound.KeyUp += txtByPound_KeyUp;
            txtByPound.TextChanged += txtByPound_TextChanged;
            btnBFCancel = CreateButton(btnBFCancel_Click);
            bothItemUpchargeName2 = new System.Windows.Controls.TextBlock();
            btnBFOK = CreateButton(btnBFOK_Click);
            bothItemUpchargeName3 = new System.Windows.Controls.TextBlock();
            cboByPound = new System.Windows.Controls.ComboBox();
            cboByPound.SelectionChanged += cboByPound_SelectionChanged;
            txtByPoundPrice = new System.Windows.Controls.TextBox();
            txtByPoundPrice.TextChanged += txtByPoundPrice_TextChanged;
            txtByPoundPrice.PreviewMouseLeftButtonUp += txtByPoundPrice_PreviewMouseLeftButtonUp;
            txtByPoundPrice.LostKeyboardFocus += txtByPoundPrice_LostKeyboardFocus;
            lbByPoundUpcharges = new System.Windows.Controls.ListBox();
            lbByPoundUpcharges.PreviewMouseDown += lbByPoundUpcharges_PreviewMouseDown;
            btnW1 = CreateButton(WNumberPad_Clicked);
            btnW2 = CreateButton(WNumberPad_Clicked);
            btnW3 = CreateButton(WNumberPad_Clicked);
            btnW4 = CreateButton(WNumberPad_Clicked);
            btnW5 = CreateButton(WNumberPad_Clicked);
            btnW6 = CreateButton(WNumberPad_Clicked);
            btnW7 = CreateButton(WNumberPad_Clicked);
            btnW8 = CreateButton(WNumberPad_Clicked);
            btnW9 = CreateButton(WNumberPad_Clicked);
            btnW0 = CreateButton(WNumberPad_Clicked);
            btnWP = CreateButton(WNumberPad_Clicked);
            btnWClear = CreateButton(btnWClear_Click);
            lvByPound = new System.Windows.Controls.ListView();
            lvByPound.PreviewMouseDown += lvByPound_PreviewMouseDown;
            txtByPoundTotal = new System.Windows.Controls.TextBox();
            btnWDelete = CreateButton(btnWDelete_Click);
            btnWFColor1 = CreateButton(WFColor_Clicked);
            btnWFColor2 = CreateButton(WFColor_Clicked);
            btnWFColor6 = CreateButton(WFColor_Clicked);
            btnWFColor5 = CreateButton(WFColor_Clicked);
            btnWFColor4 = CreateButton(WFColor_Clicked);
            btnWFColor3 = CreateButton(WFColor_Clicked);
            txtWFComment = new System.Windows.Controls.TextBox();
            btnWFColor7 = CreateButton(WFColor_Clicked);
            btnWFColor8 = CreateButton(WFColor_Clicked);
            btnWFColor9 = CreateButton(WFColor_Clicked);
            btnWFColor10 = CreateButton(WFColor_Clicked);
            btnWFColor11 = CreateButton(WFColor_Clicked);
            btnWFColor15 = CreateButton(WFColor_Clicked);
            btnWFColor14 = CreateButton(WFColor_Clicked);
            btnWFColor13 = CreateButton(WFColor_Clicked);
            btnWFColor12 = CreateButton(WFColor_Clicked);
            btnWFColor16 = CreateButton(WFColor_Clicked);
            btnWFColor17 = CreateButton(WFColor_Clicked);
            btnWFMoreColor = CreateButton(btnWFMoreColor_Click);
            btnBFDate = CreateButton(btnBFDate_Click);
            btnGetLBS = CreateButton(btnGetLBS_Click);
            bothItemUpchargeName1 = new System.Windows.Controls.TextBlock();
            btnDueDate_Copy = CreateButton(btnDueDate_Click);
            lblDueDay1 = new System.Windows.Controls.Label();
            lbla1 = new System.Windows.Controls.Label();
            lblDueTime1 = new System.Windows.Controls.Label();
            lblDueDate1 = new System.Windows.Controls.Label();

            // Upcharge paging and input
            btnUpchargeUP = CreateButton(btnUpchargeUP_Click);
            btnUpchargeDown = CreateButton(btnUpchargeDown_Click);
            lblInput = new System.Windows.Controls.Label();
            btnDefaultDate2 = CreateButton(btnDefaultDate2_Click);
            txtDefaultDate = new System.Windows.Controls.TextBlock();
        }
    }
}
