/*
 * Declares the controls of the DropOffNew user control as internal fields, each created with its
 * own instance, and connects their events in InitializeComponent. Controls that come in numbered
 * families share one handler per family. The 24 item buttons share ItemButton_Clicked, the 10
 * digit buttons share NumberPad_Clicked, and the 91 option buttons across the upcharge, starch,
 * fabric, color and brand panels share UpchargeOption_Clicked, which learns which button was
 * pressed only from its sender. The five group toggles also share GroupButton_Checked and
 * GroupButton_UnChecked. None of these handlers receive events until InitializeComponent has run.
 */
using Keypad;
using System.Speech.Synthesis;
using System.Timers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using static MainModule.Common;
using static MainModule.MostUsedClass;
using static MainModule.StartupWindow;
using MessageBox = System.Windows.MessageBox;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>
    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Set to this as the first step of InitializeComponent, before the Loaded subscription, so
        /// it refers to the current instance by the time any handler wired there can run; before
        /// InitializeComponent it is null.
        /// </summary>
        internal DropOffNew DropOffUI;

        /// <summary>
        /// Top-bar controls. btnMerge is the only one with two subscriptions:
        /// PreviewMouseLeftButtonDown tunnels on the mouse press, while Click on a Button with the
        /// default release click mode comes on the release, so for a mouse press the preview
        /// handler runs first.
        /// </summary>
        internal Label lblCustomerInfo = new Label();
        internal Button btnReturn = new Button();
        internal Button btnHold = new Button();
        internal Button btnMore = new Button();
        internal Image imgMore = new Image();
        internal Label lblMore = new Label();
        internal Button btnClearAll = new Button();
        internal Button btnMerge = new Button();
        /// <summary>
        /// Five toggles wired as a group: each has its own Click handler plus the shared
        /// GroupButton_Checked and GroupButton_UnChecked. A user click toggles IsChecked first,
        /// raising Checked or Unchecked, and only then raises Click, so the shared handler sees the
        /// new state before the per-button handler runs; setting IsChecked in code raises Checked
        /// or Unchecked but never Click.
        /// </summary>
        internal ToggleButton btnDC = new ToggleButton();
        internal ToggleButton btnLD = new ToggleButton();
        internal ToggleButton btnAL = new ToggleButton();
        internal ToggleButton btnPO = new ToggleButton();
        internal ToggleButton btnOT = new ToggleButton();
        internal Label lblOthers = new Label();

        /// <summary>
        /// Item grid of 24 slots, each made of a button, an image, a name text and a price label
        /// that share one number. Only the buttons are wired, all to ItemButton_Clicked through the
        /// itemButtons array in InitializeComponent, where btnItemN sits at index N-1, so btnItem7
        /// is element 6. A new slot needs its button added to that array, or its clicks reach no
        /// handler.
        /// </summary>
        internal Button btnItem1 = new Button();
        internal Image img1 = new Image();
        internal TextBlock itemName1 = new TextBlock();
        internal Label itemPrice1 = new Label();
        internal Button btnItem2 = new Button();
        internal Image img2 = new Image();
        internal TextBlock itemName2 = new TextBlock();
        internal Label itemPrice2 = new Label();
        internal Button btnItem3 = new Button();
        internal Image img3 = new Image();
        internal TextBlock itemName3 = new TextBlock();
        internal Label itemPrice3 = new Label();
        internal Button btnItem4 = new Button();
        internal Image img4 = new Image();
        internal TextBlock itemName4 = new TextBlock();
        internal Label itemPrice4 = new Label();
        internal Button btnItem5 = new Button();
        internal Image img5 = new Image();
        internal TextBlock itemName5 = new TextBlock();
        internal Label itemPrice5 = new Label();
        internal Button btnItem6 = new Button();
        internal Image img6 = new Image();
        internal TextBlock itemName6 = new TextBlock();
        internal Label itemPrice6 = new Label();
        internal Button btnItem7 = new Button();
        internal Image img7 = new Image();
        internal TextBlock itemName7 = new TextBlock();
        internal Label itemPrice7 = new Label();
        internal Button btnItem8 = new Button();
        internal Image img8 = new Image();
        internal TextBlock itemName8 = new TextBlock();
        internal Label itemPrice8 = new Label();
        internal Button btnItem9 = new Button();
        internal Image img9 = new Image();
        internal TextBlock itemName9 = new TextBlock();
        internal Label itemPrice9 = new Label();
        internal Button btnItem10 = new Button();
        internal Image img10 = new Image();
        internal TextBlock itemName10 = new TextBlock();
        internal Label itemPrice10 = new Label();
        internal Button btnItem11 = new Button();
        internal Image img11 = new Image();
        internal TextBlock itemName11 = new TextBlock();
        internal Label itemPrice11 = new Label();
        internal Button btnItem12 = new Button();
        internal Image img12 = new Image();
        internal TextBlock itemName12 = new TextBlock();
        internal Label itemPrice12 = new Label();
        internal Button btnItem13 = new Button();
        internal Image img13 = new Image();
        internal TextBlock itemName13 = new TextBlock();
        internal Label itemPrice13 = new Label();
        internal Button btnItem14 = new Button();
        internal Image img14 = new Image();
        internal TextBlock itemName14 = new TextBlock();
        internal Label itemPrice14 = new Label();
        internal Button btnItem15 = new Button();
        internal Image img15 = new Image();
        internal TextBlock itemName15 = new TextBlock();
        internal Label itemPrice15 = new Label();
        internal Button btnItem16 = new Button();
        internal Image img16 = new Image();
        internal TextBlock itemName16 = new TextBlock();
        internal Label itemPrice16 = new Label();
        internal Button btnItem17 = new Button();
        internal Image img17 = new Image();
        internal TextBlock itemName17 = new TextBlock();
        internal Label itemPrice17 = new Label();
        internal Button btnItem18 = new Button();
        internal Image img18 = new Image();
        internal TextBlock itemName18 = new TextBlock();
        internal Label itemPrice18 = new Label();
        internal Button btnItem19 = new Button();
        internal Image img19 = new Image();
        internal TextBlock itemName19 = new TextBlock();
        internal Label itemPrice19 = new Label();
        internal Button btnItem20 = new Button();
        internal Image img20 = new Image();
        internal TextBlock itemName20 = new TextBlock();
        internal Label itemPrice20 = new Label();
        internal Button btnItem21 = new Button();
        internal Image img21 = new Image();
        internal TextBlock itemName21 = new TextBlock();
        internal Label itemPrice21 = new Label();
        internal Button btnItem22 = new Button();
        internal Image img22 = new Image();
        internal TextBlock itemName22 = new TextBlock();
        internal Label itemPrice22 = new Label();
        internal Button btnItem23 = new Button();
        internal Image img23 = new Image();
        internal TextBlock itemName23 = new TextBlock();
        internal Label itemPrice23 = new Label();
        /// <summary>
        /// Last slot of the grid; the itemButtons literal ends with btnItem24, so it holds exactly
        /// 24 buttons, four rows of six as written.
        /// </summary>
        internal Button btnItem24 = new Button();
        internal Image img24 = new Image();
        internal TextBlock itemName24 = new TextBlock();
        internal Label itemPrice24 = new Label();

        /// <summary>
        /// btnNext has its own handler and is not in the itemButtons array, so ItemButton_Clicked
        /// never receives it as a sender.
        /// </summary>
        internal Button btnNext = new Button();
        /// <summary>
        /// Digit buttons, subscribed to NumberPad_Clicked in the order 1 through 9 then 0; the
        /// order does not change behavior because every element gets the same handler, which must
        /// read the digit from the sender.
        /// </summary>
        internal Button btn1 = new Button();
        internal Button btn2 = new Button();
        internal Button btn3 = new Button();
        internal Button btn4 = new Button();
        internal Button btn5 = new Button();
        internal Button btn6 = new Button();
        internal Button btn7 = new Button();
        internal Button btn8 = new Button();
        internal Button btn9 = new Button();
        internal Button btn0 = new Button();
        internal Label lblCount = new Label();
        internal Button btnClear = new Button();
        /// <summary>
        /// Five buttons, each with a separate Click handler. btnItemUpcharge alone also subscribes
        /// to Loaded, which WPF can raise again each time the button re-enters a loaded visual
        /// tree, so btnItemUpcharge_Loaded may run more than once in the life of this control.
        /// </summary>
        internal Button btnItemUpcharge = new Button();
        internal Button btnColor = new Button();
        internal Button btnFabric = new Button();
        internal Button btnStarch = new Button();
        internal Button btnBrand = new Button();

        /// <summary>
        /// Upcharge panel of 15 numbered slots, each a button, a name text and a price label. Its
        /// 15 buttons are the first entries of the shared optionButtons array, so
        /// UpchargeOption_Clicked serves this panel; btnNext_ItemUpcharge is kept out of that array
        /// and has a handler of its own.
        /// </summary>
        internal Grid grdItemUpcharge = new Grid();
        internal Button btnItemUpcharge1 = new Button();
        internal TextBlock ItemUpchargeName1 = new TextBlock();
        internal Label ItemUpchargePrice1 = new Label();
        internal Button btnItemUpcharge2 = new Button();
        internal TextBlock ItemUpchargeName2 = new TextBlock();
        internal Label ItemUpchargePrice2 = new Label();
        internal Button btnItemUpcharge3 = new Button();
        internal TextBlock ItemUpchargeName3 = new TextBlock();
        internal Label ItemUpchargePrice3 = new Label();
        internal Button btnItemUpcharge4 = new Button();
        internal TextBlock ItemUpchargeName4 = new TextBlock();
        internal Label ItemUpchargePrice4 = new Label();
        internal Button btnItemUpcharge5 = new Button();
        internal TextBlock ItemUpchargeName5 = new TextBlock();
        internal Label ItemUpchargePrice5 = new Label();
        internal Button btnItemUpcharge6 = new Button();
        internal TextBlock ItemUpchargeName6 = new TextBlock();
        internal Label ItemUpchargePrice6 = new Label();
        internal Button btnItemUpcharge7 = new Button();
        internal TextBlock ItemUpchargeName7 = new TextBlock();
        internal Label ItemUpchargePrice7 = new Label();
        internal Button btnItemUpcharge8 = new Button();
        internal TextBlock ItemUpchargeName8 = new TextBlock();
        internal Label ItemUpchargePrice8 = new Label();
        internal Button btnItemUpcharge9 = new Button();
        internal TextBlock ItemUpchargeName9 = new TextBlock();
        internal Label ItemUpchargePrice9 = new Label();
        internal Button btnItemUpcharge10 = new Button();
        internal TextBlock ItemUpchargeName10 = new TextBlock();
        internal Label ItemUpchargePrice10 = new Label();
        internal Button btnItemUpcharge11 = new Button();
        internal TextBlock ItemUpchargeName11 = new TextBlock();
        internal Label ItemUpchargePrice11 = new Label();
        internal Button btnItemUpcharge12 = new Button();
        internal TextBlock ItemUpchargeName12 = new TextBlock();
        internal Label ItemUpchargePrice12 = new Label();
        internal Button btnItemUpcharge13 = new Button();
        internal TextBlock ItemUpchargeName13 = new TextBlock();
        internal Label ItemUpchargePrice13 = new Label();
        internal Button btnItemUpcharge14 = new Button();
        internal TextBlock ItemUpchargeName14 = new TextBlock();
        internal Label ItemUpchargePrice14 = new Label();
        internal Button btnItemUpcharge15 = new Button();
        internal TextBlock ItemUpchargeName15 = new TextBlock();
        internal Label ItemUpchargePrice15 = new Label();
        internal Button btnNext_ItemUpcharge = new Button();

        /// <summary>
        /// Panel with 8 upcharge slots and 8 color slots. Both sets of buttons also go into
        /// optionButtons, so a press on btnBothItemColor3 and a press on btnItemUpcharge3 reach the
        /// same method and differ only by sender.
        /// </summary>
        internal Grid grdUpchargeBoth = new Grid();
        internal Button btnBothItemUpcharge1 = new Button();
        internal TextBlock bothItemUpchargeName1 = new TextBlock();
        internal Label bothItemUpchargePrice1 = new Label();
        internal Button btnBothItemUpcharge2 = new Button();
        internal TextBlock bothItemUpchargeName2 = new TextBlock();
        internal Label bothItemUpchargePrice2 = new Label();
        internal Button btnBothItemUpcharge3 = new Button();
        internal TextBlock bothItemUpchargeName3 = new TextBlock();
        internal Label bothItemUpchargePrice3 = new Label();
        internal Button btnBothItemUpcharge4 = new Button();
        internal TextBlock bothItemUpchargeName4 = new TextBlock();
        internal Label bothItemUpchargePrice4 = new Label();
        internal Button btnBothItemUpcharge5 = new Button();
        internal TextBlock bothItemUpchargeName5 = new TextBlock();
        internal Label bothItemUpchargePrice5 = new Label();
        internal Button btnBothItemUpcharge6 = new Button();
        internal TextBlock bothItemUpchargeName6 = new TextBlock();
        internal Label bothItemUpchargePrice6 = new Label();
        internal Button btnBothItemUpcharge7 = new Button();
        internal TextBlock bothItemUpchargeName7 = new TextBlock();
        internal Label bothItemUpchargePrice7 = new Label();
        internal Button btnBothItemUpcharge8 = new Button();
        internal TextBlock bothItemUpchargeName8 = new TextBlock();
        internal Label bothItemUpchargePrice8 = new Label();
        /// <summary>
        /// Color slots carry an extra panel label beside the name and price; as in every other
        /// panel, only the button of a slot is wired.
        /// </summary>
        internal Button btnBothItemColor1 = new Button();
        internal Label bothItemColorPanel1 = new Label();
        internal TextBlock bothItemColorName1 = new TextBlock();
        internal Label bothItemColorPrice1 = new Label();
        internal Button btnBothItemColor2 = new Button();
        internal Label bothItemColorPanel2 = new Label();
        internal TextBlock bothItemColorName2 = new TextBlock();
        internal Label bothItemColorPrice2 = new Label();
        internal Button btnBothItemColor3 = new Button();
        internal Label bothItemColorPanel3 = new Label();
        internal TextBlock bothItemColorName3 = new TextBlock();
        internal Label bothItemColorPrice3 = new Label();
        internal Button btnBothItemColor4 = new Button();
        internal Label bothItemColorPanel4 = new Label();
        internal TextBlock bothItemColorName4 = new TextBlock();
        internal Label bothItemColorPrice4 = new Label();
        internal Button btnBothItemColor5 = new Button();
        internal Label bothItemColorPanel5 = new Label();
        internal TextBlock bothItemColorName5 = new TextBlock();
        internal Label bothItemColorPrice5 = new Label();
        internal Button btnBothItemColor6 = new Button();
        internal Label bothItemColorPanel6 = new Label();
        internal TextBlock bothItemColorName6 = new TextBlock();
        internal Label bothItemColorPrice6 = new Label();
        internal Button btnBothItemColor7 = new Button();
        internal Label bothItemColorPanel7 = new Label();
        internal TextBlock bothItemColorName7 = new TextBlock();
        internal Label bothItemColorPrice7 = new Label();
        internal Button btnBothItemColor8 = new Button();
        internal Label bothItemColorPanel8 = new Label();
        internal TextBlock bothItemColorName8 = new TextBlock();
        internal Label bothItemColorPrice8 = new Label();

        /// <summary>
        /// Buttons that each get a handler named after them, except btnDelivery. btnDelivery is a
        /// ToggleButton, so its checked state stays between presses, and InitializeComponent
        /// attaches no handler to it.
        /// </summary>
        internal Button btnTemporaryItem = new Button();
        internal Button btnRedo = new Button();
        internal ToggleButton btnDelivery = new ToggleButton();
        internal Button btnAlterationWithService = new Button();
        internal Button btnMemo = new Button();
        internal Button btnDiscount = new Button();
        internal Button btnPrint = new Button();
        internal Button btnPrepay = new Button();
        internal Button btnPickupFromDropOff = new Button();
        /// <summary>
        /// btnDueDate is wired to btnDueDate_Click; the three labels that follow it receive no
        /// handlers here.
        /// </summary>
        internal Button btnDueDate = new Button();
        internal Label lblDueDay = new Label();
        internal Label lblDueDate = new Label();
        internal Label lblDueTime = new Label();

        /// <summary>
        /// Starch panel with the same 15-slot layout. Its buttons are entries 32 to 46 of
        /// optionButtons, because 15 upcharge, 8 both-upcharge and 8 both-color buttons come before
        /// them (15 + 8 + 8 = 31).
        /// </summary>
        internal Grid grdStarch = new Grid();
        internal Button btnItemStarch1 = new Button();
        internal TextBlock ItemStarchName1 = new TextBlock();
        internal Label ItemStarchPrice1 = new Label();
        internal Button btnItemStarch2 = new Button();
        internal TextBlock ItemStarchName2 = new TextBlock();
        internal Label ItemStarchPrice2 = new Label();
        internal Button btnItemStarch3 = new Button();
        internal TextBlock ItemStarchName3 = new TextBlock();
        internal Label ItemStarchPrice3 = new Label();
        internal Button btnItemStarch4 = new Button();
        internal TextBlock ItemStarchName4 = new TextBlock();
        internal Label ItemStarchPrice4 = new Label();
        internal Button btnItemStarch5 = new Button();
        internal TextBlock ItemStarchName5 = new TextBlock();
        internal Label ItemStarchPrice5 = new Label();
        internal Button btnItemStarch6 = new Button();
        internal TextBlock ItemStarchName6 = new TextBlock();
        internal Label ItemStarchPrice6 = new Label();
        internal Button btnItemStarch7 = new Button();
        internal TextBlock ItemStarchName7 = new TextBlock();
        internal Label ItemStarchPrice7 = new Label();
        internal Button btnItemStarch8 = new Button();
        internal TextBlock ItemStarchName8 = new TextBlock();
        internal Label ItemStarchPrice8 = new Label();
        internal Button btnItemStarch9 = new Button();
        internal TextBlock ItemStarchName9 = new TextBlock();
        internal Label ItemStarchPrice9 = new Label();
        internal Button btnItemStarch10 = new Button();
        internal TextBlock ItemStarchName10 = new TextBlock();
        internal Label ItemStarchPrice10 = new Label();
        internal Button btnItemStarch11 = new Button();
        internal TextBlock ItemStarchName11 = new TextBlock();
        internal Label ItemStarchPrice11 = new Label();
        internal Button btnItemStarch12 = new Button();
        internal TextBlock ItemStarchName12 = new TextBlock();
        internal Label ItemStarchPrice12 = new Label();
        internal Button btnItemStarch13 = new Button();
        internal TextBlock ItemStarchName13 = new TextBlock();
        internal Label ItemStarchPrice13 = new Label();
        internal Button btnItemStarch14 = new Button();
        internal TextBlock ItemStarchName14 = new TextBlock();
        internal Label ItemStarchPrice14 = new Label();
        internal Button btnItemStarch15 = new Button();
        internal TextBlock ItemStarchName15 = new TextBlock();
        internal Label ItemStarchPrice15 = new Label();
        /// <summary>
        /// Like the other panel Next buttons, it is wired separately and never reaches
        /// UpchargeOption_Clicked.
        /// </summary>
        internal Button btnNext_ItemStarch = new Button();

        /// <summary>
        /// Fabric panel, entries 47 to 61 of optionButtons, right after the 15 starch buttons.
        /// </summary>
        internal Grid grdFabric = new Grid();
        internal Button btnItemFabric1 = new Button();
        internal TextBlock ItemFabricName1 = new TextBlock();
        internal Label ItemFabricPrice1 = new Label();
        internal Button btnItemFabric2 = new Button();
        internal TextBlock ItemFabricName2 = new TextBlock();
        internal Label ItemFabricPrice2 = new Label();
        internal Button btnItemFabric3 = new Button();
        internal TextBlock ItemFabricName3 = new TextBlock();
        internal Label ItemFabricPrice3 = new Label();
        internal Button btnItemFabric4 = new Button();
        internal TextBlock ItemFabricName4 = new TextBlock();
        internal Label ItemFabricPrice4 = new Label();
        internal Button btnItemFabric5 = new Button();
        internal TextBlock ItemFabricName5 = new TextBlock();
        internal Label ItemFabricPrice5 = new Label();
        internal Button btnItemFabric6 = new Button();
        internal TextBlock ItemFabricName6 = new TextBlock();
        internal Label ItemFabricPrice6 = new Label();
        internal Button btnItemFabric7 = new Button();
        internal TextBlock ItemFabricName7 = new TextBlock();
        internal Label ItemFabricPrice7 = new Label();
        internal Button btnItemFabric8 = new Button();
        internal TextBlock ItemFabricName8 = new TextBlock();
        internal Label ItemFabricPrice8 = new Label();
        internal Button btnItemFabric9 = new Button();
        internal TextBlock ItemFabricName9 = new TextBlock();
        internal Label ItemFabricPrice9 = new Label();
        internal Button btnItemFabric10 = new Button();
        internal TextBlock ItemFabricName10 = new TextBlock();
        internal Label ItemFabricPrice10 = new Label();
        internal Button btnItemFabric11 = new Button();
        internal TextBlock ItemFabricName11 = new TextBlock();
        internal Label ItemFabricPrice11 = new Label();
        internal Button btnItemFabric12 = new Button();
        internal TextBlock ItemFabricName12 = new TextBlock();
        internal Label ItemFabricPrice12 = new Label();
        internal Button btnItemFabric13 = new Button();
        internal TextBlock ItemFabricName13 = new TextBlock();
        internal Label ItemFabricPrice13 = new Label();
        internal Button btnItemFabric14 = new Button();
        internal TextBlock ItemFabricName14 = new TextBlock();
        internal Label ItemFabricPrice14 = new Label();
        internal Button btnItemFabric15 = new Button();
        internal TextBlock ItemFabricName15 = new TextBlock();
        internal Label ItemFabricPrice15 = new Label();
        internal Button btnNext_Fabric = new Button();

        /// <summary>
        /// Color panel, entries 62 to 76 of optionButtons; like the color slots in the shared
        /// panel, each slot adds a panel label that is not wired.
        /// </summary>
        internal Grid grdColor = new Grid();
        internal Button btnItemColor1 = new Button();
        internal Label ItemColorPanel1 = new Label();
        internal TextBlock ItemColorName1 = new TextBlock();
        internal Label ItemColorPrice1 = new Label();
        internal Button btnItemColor2 = new Button();
        internal Label ItemColorPanel2 = new Label();
        internal TextBlock ItemColorName2 = new TextBlock();
        internal Label ItemColorPrice2 = new Label();
        internal Button btnItemColor3 = new Button();
        internal Label ItemColorPanel3 = new Label();
        internal TextBlock ItemColorName3 = new TextBlock();
        internal Label ItemColorPrice3 = new Label();
        internal Button btnItemColor4 = new Button();
        internal Label ItemColorPanel4 = new Label();
        internal TextBlock ItemColorName4 = new TextBlock();
        internal Label ItemColorPrice4 = new Label();
        internal Button btnItemColor5 = new Button();
        internal Label ItemColorPanel5 = new Label();
        internal TextBlock ItemColorName5 = new TextBlock();
        internal Label ItemColorPrice5 = new Label();
        internal Button btnItemColor6 = new Button();
        internal Label ItemColorPanel6 = new Label();
        internal TextBlock ItemColorName6 = new TextBlock();
        internal Label ItemColorPrice6 = new Label();
        internal Button btnItemColor7 = new Button();
        internal Label ItemColorPanel7 = new Label();
        internal TextBlock ItemColorName7 = new TextBlock();
        internal Label ItemColorPrice7 = new Label();
        internal Button btnItemColor8 = new Button();
        internal Label ItemColorPanel8 = new Label();
        internal TextBlock ItemColorName8 = new TextBlock();
        internal Label ItemColorPrice8 = new Label();
        internal Button btnItemColor9 = new Button();
        internal Label ItemColorPanel9 = new Label();
        internal TextBlock ItemColorName9 = new TextBlock();
        internal Label ItemColorPrice9 = new Label();
        internal Button btnItemColor10 = new Button();
        internal Label ItemColorPanel10 = new Label();
        internal TextBlock ItemColorName10 = new TextBlock();
        internal Label ItemColorPrice10 = new Label();
        internal Button btnItemColor11 = new Button();
        internal Label ItemColorPanel11 = new Label();
        internal TextBlock ItemColorName11 = new TextBlock();
        internal Label ItemColorPrice11 = new Label();
        internal Button btnItemColor12 = new Button();
        internal Label ItemColorPanel12 = new Label();
        internal TextBlock ItemColorName12 = new TextBlock();
        internal Label ItemColorPrice12 = new Label();
        internal Button btnItemColor13 = new Button();
        internal Label ItemColorPanel13 = new Label();
        internal TextBlock ItemColorName13 = new TextBlock();
        internal Label ItemColorPrice13 = new Label();
        internal Button btnItemColor14 = new Button();
        internal Label ItemColorPanel14 = new Label();
        internal TextBlock ItemColorName14 = new TextBlock();
        internal Label ItemColorPrice14 = new Label();
        internal Button btnItemColor15 = new Button();
        internal Label ItemColorPanel15 = new Label();
        internal TextBlock ItemColorName15 = new TextBlock();
        internal Label ItemColorPrice15 = new Label();
        internal Button btnNext_ItemColor = new Button();

        /// <summary>
        /// Brand panel, entries 77 to 91, the last in optionButtons, which gives 91 option buttons
        /// in total: 15 + 8 + 8 + 15 + 15 + 15 + 15.
        /// </summary>
        internal Grid grdBrand = new Grid();
        internal Button btnItemBrand1 = new Button();
        internal TextBlock ItemBrandName1 = new TextBlock();
        internal Label ItemBrandPrice1 = new Label();
        internal Button btnItemBrand2 = new Button();
        internal TextBlock ItemBrandName2 = new TextBlock();
        internal Label ItemBrandPrice2 = new Label();
        internal Button btnItemBrand3 = new Button();
        internal TextBlock ItemBrandName3 = new TextBlock();
        internal Label ItemBrandPrice3 = new Label();
        internal Button btnItemBrand4 = new Button();
        internal TextBlock ItemBrandName4 = new TextBlock();
        internal Label ItemBrandPrice4 = new Label();
        internal Button btnItemBrand5 = new Button();
        internal TextBlock ItemBrandName5 = new TextBlock();
        internal Label ItemBrandPrice5 = new Label();
        internal Button btnItemBrand6 = new Button();
        internal TextBlock ItemBrandName6 = new TextBlock();
        internal Label ItemBrandPrice6 = new Label();
        internal Button btnItemBrand7 = new Button();
        internal TextBlock ItemBrandName7 = new TextBlock();
        internal Label ItemBrandPrice7 = new Label();
        internal Button btnItemBrand8 = new Button();
        internal TextBlock ItemBrandName8 = new TextBlock();
        internal Label ItemBrandPrice8 = new Label();
        internal Button btnItemBrand9 = new Button();
        internal TextBlock ItemBrandName9 = new TextBlock();
        internal Label ItemBrandPrice9 = new Label();
        internal Button btnItemBrand10 = new Button();
        internal TextBlock ItemBrandName10 = new TextBlock();
        internal Label ItemBrandPrice10 = new Label();
        internal Button btnItemBrand11 = new Button();
        internal TextBlock ItemBrandName11 = new TextBlock();
        internal Label ItemBrandPrice11 = new Label();
        internal Button btnItemBrand12 = new Button();
        internal TextBlock ItemBrandName12 = new TextBlock();
        internal Label ItemBrandPrice12 = new Label();
        internal Button btnItemBrand13 = new Button();
        internal TextBlock ItemBrandName13 = new TextBlock();
        internal Label ItemBrandPrice13 = new Label();
        internal Button btnItemBrand14 = new Button();
        internal TextBlock ItemBrandName14 = new TextBlock();
        internal Label ItemBrandPrice14 = new Label();
        internal Button btnItemBrand15 = new Button();
        internal TextBlock ItemBrandName15 = new TextBlock();
        internal Label ItemBrandPrice15 = new Label();
        internal Button btnNext_ItemBrand = new Button();

        internal Label lblCustomerOption = new Label();
        internal Grid grdInvoice = new Grid();
        /// <summary>
        /// Invoice grid with three subscriptions: SelectionChanged, TouchDown and MouseUp. WPF
        /// promotes unhandled touch input to mouse events, so one touch can reach
        /// dgInvoice_TouchDown and later dgInvoice_MouseUp unless the touch handler marks the event
        /// handled. SelectionChanged fires for selection changes made in code as well as by the
        /// user.
        /// </summary>
        internal DataGrid dgInvoice = new DataGrid();
        internal Button btnExpand = new Button();
        internal Button btnDelete = new Button();
        internal Button btnChangePrice = new Button();
        /// <summary>
        /// Up, plus, minus and down buttons, each wired to a handler of its own rather than a
        /// shared one, so each handler knows its action without looking at the sender.
        /// </summary>
        internal Button btnUp = new Button();
        internal Button btnPlus = new Button();
        internal Button btnMinus = new Button();
        internal Button btnDown = new Button();
        /// <summary>
        /// A ToggleButton wired on Click only, so btnEditDetail_Click runs for user presses but not
        /// when IsChecked is set in code.
        /// </summary>
        internal ToggleButton btnEditDetail = new ToggleButton();
        /// <summary>
        /// Totals labels, one set with the suffix 2 and one without; InitializeComponent attaches
        /// no handler to any of them.
        /// </summary>
        internal Label lblTotalAmt2 = new Label();
        internal Label lblTotalPcs2 = new Label();
        internal Label lblSubtotal2 = new Label();
        internal Label lblUpcharge2 = new Label();
        internal Label lblDiscount2 = new Label();
        internal Label lblTax2 = new Label();
        internal Label lblTotalPcs = new Label();
        internal Label lblSubtotal = new Label();
        internal Label lblDiscount = new Label();
        internal Label lblMisc = new Label();
        internal Label lblTax = new Label();
        internal Label lblTotalAmt = new Label();
        internal Label lbl02 = new Label();
        internal Label lbl01 = new Label();
        internal Label lbl03 = new Label();
        internal Label lbl04 = new Label();
        /// <summary>
        /// Second grid, wired only on SelectionChanged, which also fires when its selection changes
        /// through code.
        /// </summary>
        internal DataGrid dgUpcharge = new DataGrid();
        /// <summary>
        /// btnNoTag gets no handler in InitializeComponent. btnNoDiscount is wired only on Checked,
        /// so its handler runs when the toggle turns on, by a click or by code, and nothing
        /// subscribed here reacts when it turns off.
        /// </summary>
        internal ToggleButton btnNoTag = new ToggleButton();
        internal ToggleButton btnNoDiscount = new ToggleButton();

        /// <summary>
        /// Grid holding the by-pound controls. The combo box, btnGetLBS, txtByPound and the two BF
        /// buttons are wired. The TextBlocks numbered 9 to 11 continue the bothItemUpchargeName
        /// series declared above but receive no handler.
        /// </summary>
        internal Grid grdWF = new Grid();
        /// <summary>
        /// SelectionChanged on a ComboBox also fires when SelectedIndex or SelectedItem is set in
        /// code, so cboByPound_SelectionChanged can run without user input.
        /// </summary>
        internal ComboBox cboByPound = new ComboBox();
        internal Label lblBFDetails = new Label();
        internal Button btnGetLBS = new Button();
        internal TextBlock bothItemUpchargeName9 = new TextBlock();
        /// <summary>
        /// TextChanged is raised on every edit and also when Text is assigned in code, so a handler
        /// that writes back to txtByPound can re-enter itself.
        /// </summary>
        internal TextBox txtByPound = new TextBox();
        internal Button btnBFCancel = new Button();
        internal TextBlock bothItemUpchargeName10 = new TextBlock();
        /// <summary>
        /// btnBFOK and btnBFCancel each have their own handler; the price text box between them is
        /// not wired.
        /// </summary>
        internal Button btnBFOK = new Button();
        internal TextBlock bothItemUpchargeName11 = new TextBlock();
        internal TextBox txtByPoundPrice = new TextBox();
        internal Label lblButtonRealIndex = new Label();
        /// <summary>
        /// btnPOSimple has its own Click handler, separate from the Click and group handlers of the
        /// btnPO toggle.
        /// </summary>
        internal Button btnPOSimple = new Button();
        internal Label lblCustomerDiscount = new Label();
        /// <summary>
        /// btnNoTax is a plain Button, unlike the btnNoTag and btnNoDiscount toggles, so it keeps
        /// no checked state of its own.
        /// </summary>
        internal Button btnNoTax = new Button();

        /// <summary>
        /// Attaches every handler with +=, so each call adds another subscription; calling this
        /// twice would make each handler run twice per event. It has to run once, before the
        /// control is used, for any of the wiring to take effect. DropOffUI is assigned first so it
        /// is already set when any handler wired below can fire. The handlers attach to the exact
        /// instances held in the fields, so a control put into a field after this call has no
        /// handlers.
        /// </summary>
        public void InitializeComponent()
        {
            DropOffUI = this;
            DropOffUI.Loaded += DropOffUI_Loaded;

            btnReturn.Click += btnReturn_Click;
            btnHold.Click += btnHold_Click;
            btnMore.Click += btnMore_Click;
            btnClearAll.Click += btnClearAll_Click;
            btnMerge.Click += btnMerge_Click;
            btnMerge.PreviewMouseLeftButtonDown += btnMerge_PreviewMouseLeftButtonDown;

            btnDC.Click += btnDC_Click;
            btnLD.Click += btnLD_Click;
            btnAL.Click += btnAL_Click;
            btnPO.Click += btnPO_Click;
            btnOT.Click += btnOT_Click;
            foreach (ToggleButton groupButton in new[] { btnDC, btnLD, btnAL, btnPO, btnOT })
            {
                groupButton.Checked += GroupButton_Checked;
                groupButton.Unchecked += GroupButton_UnChecked;
            }

            Button[] itemButtons =
            {
                btnItem1, btnItem2, btnItem3, btnItem4, btnItem5, btnItem6,
                btnItem7, btnItem8, btnItem9, btnItem10, btnItem11, btnItem12,
                btnItem13, btnItem14, btnItem15, btnItem16, btnItem17, btnItem18,
                btnItem19, btnItem20, btnItem21, btnItem22, btnItem23, btnItem24
            };
            foreach (Button itemButton in itemButtons)
                itemButton.Click += ItemButton_Clicked;

            btnNext.Click += btnNext_Click;

            foreach (Button numberButton in new[] { btn1, btn2, btn3, btn4, btn5, btn6, btn7, btn8, btn9, btn0 })
                numberButton.Click += NumberPad_Clicked;

            btnClear.Click += btnClear_Click;
            btnItemUpcharge.Click += btnItemUpcharge_Click;
            btnItemUpcharge.Loaded += btnItemUpcharge_Loaded;
            btnColor.Click += btnColor_Click;
            btnFabric.Click += btnFabric_Click;
            btnStarch.Click += btnStarch_Click;
            btnBrand.Click += btnBrand_Click;

            Button[] optionButtons =
            {
                btnItemUpcharge1, btnItemUpcharge2, btnItemUpcharge3, btnItemUpcharge4, btnItemUpcharge5,
                btnItemUpcharge6, btnItemUpcharge7, btnItemUpcharge8, btnItemUpcharge9, btnItemUpcharge10,
                btnItemUpcharge11, btnItemUpcharge12, btnItemUpcharge13, btnItemUpcharge14, btnItemUpcharge15,
                btnBothItemUpcharge1, btnBothItemUpcharge2, btnBothItemUpcharge3, btnBothItemUpcharge4,
                btnBothItemUpcharge5, btnBothItemUpcharge6, btnBothItemUpcharge7, btnBothItemUpcharge8,
                btnBothItemColor1, btnBothItemColor2, btnBothItemColor3, btnBothItemColor4,
                btnBothItemColor5, btnBothItemColor6, btnBothItemColor7, btnBothItemColor8,
                btnItemStarch1, btnItemStarch2, btnItemStarch3, btnItemStarch4, btnItemStarch5,
                btnItemStarch6, btnItemStarch7, btnItemStarch8, btnItemStarch9, btnItemStarch10,
                btnItemStarch11, btnItemStarch12, btnItemStarch13, btnItemStarch14, btnItemStarch15,
                btnItemFabric1, btnItemFabric2, btnItemFabric3, btnItemFabric4, btnItemFabric5,
                btnItemFabric6, btnItemFabric7, btnItemFabric8, btnItemFabric9, btnItemFabric10,
                btnItemFabric11, btnItemFabric12, btnItemFabric13, btnItemFabric14, btnItemFabric15,
                btnItemColor1, btnItemColor2, btnItemColor3, btnItemColor4, btnItemColor5,
                btnItemColor6, btnItemColor7, btnItemColor8, btnItemColor9, btnItemColor10,
                btnItemColor11, btnItemColor12, btnItemColor13, btnItemColor14, btnItemColor15,
                btnItemBrand1, btnItemBrand2, btnItemBrand3, btnItemBrand4, btnItemBrand5,
                btnItemBrand6, btnItemBrand7, btnItemBrand8, btnItemBrand9, btnItemBrand10,
                btnItemBrand11, btnItemBrand12, btnItemBrand13, btnItemBrand14, btnItemBrand15
            };
            foreach (Button optionButton in optionButtons)
                optionButton.Click += UpchargeOption_Clicked;

            btnNext_ItemUpcharge.Click += btnNext_ItemUpcharge_Click;
            btnTemporaryItem.Click += btnTemporaryItem_Click;
            btnRedo.Click += btnRedo_Click;
            btnAlterationWithService.Click += btnAlterationWithService_Click;
            btnMemo.Click += btnMemo_Click;
            btnDiscount.Click += btnDiscount_Click;
            btnPrint.Click += btnPrint_Click;
            btnPrepay.Click += btnPrepay_Click;
            btnPickupFromDropOff.Click += btnPickupFromDropOff_Click;
            btnDueDate.Click += btnDueDate_Click;
            btnNext_ItemStarch.Click += btnNext_ItemStarch_Click;
            btnNext_Fabric.Click += btnNext_Fabric_Click;
            btnNext_ItemColor.Click += btnNext_ItemColor_Click;
            btnNext_ItemBrand.Click += btnNext_ItemBrand_Click;

            dgInvoice.SelectionChanged += dgInvoice_SelectionChanged;
            dgInvoice.TouchDown += dgInvoice_TouchDown;
            dgInvoice.MouseUp += dgInvoice_MouseUp;
            btnExpand.Click += btnExpand_Click;
            btnDelete.Click += btnDelete_Click;
            btnChangePrice.Click += btnChangePrice_Click;
            btnUp.Click += btnUp_Click;
            btnPlus.Click += btnPlus_Click;
            btnMinus.Click += btnMinus_Click;
            btnDown.Click += btnDown_Click;
            btnEditDetail.Click += btnEditDetail_Click;
            dgUpcharge.SelectionChanged += dgUpcharge_SelectionChanged;
            btnNoDiscount.Checked += btnNoDiscount_Checked;

            cboByPound.SelectionChanged += cboByPound_SelectionChanged;
            btnGetLBS.Click += btnGetLBS_Click;
            txtByPound.TextChanged += txtByPound_TextChanged;
            btnBFCancel.Click += btnBFCancel_Click;
            btnBFOK.Click += btnBFOK_Click;
            btnPOSimple.Click += btnPOSimple_Click;
            btnNoTax.Click += btnNoTax_Click;
        }
    }
}
