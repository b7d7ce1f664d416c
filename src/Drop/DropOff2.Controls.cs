/*
 * Declares and builds every control of this UserControl in code. InitializeComponent constructs
 * each field, sets its Name to the field's own name, and attaches the instance event handlers it
 * needs. Controls come in numbered sets that share one handler. The 24 item buttons, the ten digit
 * buttons and every option button in the upcharge, both-upcharge, both-color, starch, fabric,
 * color and brand sets each go to a single method. All fields stay null until InitializeComponent
 * runs, and nothing here adds a control to a parent or to one of the grids.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MainModule;


namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOff2.xaml
    /// </summary>
    public partial class DropOff2 : UserControl
    {
        /// <summary>
        /// Refers to this same control. It is set in InitializeComponent and stays null until
        /// that method runs.
        /// </summary>
        internal DropOff2 DropOff2UI;

        internal Label lblCustomerInfo;
        /// <summary>
        /// btnMore gets no handler at construction; the other three each get their own Click
        /// handler.
        /// </summary>
        internal Button btnReturn, btnHold, btnMore, btnClearAll;
        /// <summary>
        /// btnDC and btnLD subscribe to both Click and Checked. btnMerge, btnAL, btnPO and btnOT
        /// subscribe to Click only, so setting their IsChecked from code runs none of their
        /// handlers.
        /// </summary>
        internal ToggleButton btnMerge, btnDC, btnLD, btnAL, btnPO, btnOT;

        /// <summary>
        /// Parallel sets indexed 1 to 24 are created together: btnItemN, imgN, itemNameN and
        /// itemPriceN. Every btnItemN raises the same ItemButton_Clicked, so any per-button
        /// behaviour there can only come from the sender or the event arguments.
        /// </summary>
        internal Button btnItem1, btnItem2, btnItem3, btnItem4, btnItem5, btnItem6, btnItem7, btnItem8,
            btnItem9, btnItem10, btnItem11, btnItem12, btnItem13, btnItem14, btnItem15, btnItem16,
            btnItem17, btnItem18, btnItem19, btnItem20, btnItem21, btnItem22, btnItem23, btnItem24;
        internal Image img1, img2, img3, img4, img5, img6, img7, img8,
            img9, img10, img11, img12, img13, img14, img15, img16,
            img17, img18, img19, img20, img21, img22, img23, img24;
        internal TextBlock itemName1, itemName2, itemName3, itemName4, itemName5, itemName6, itemName7, itemName8,
            itemName9, itemName10, itemName11, itemName12, itemName13, itemName14, itemName15, itemName16,
            itemName17, itemName18, itemName19, itemName20, itemName21, itemName22, itemName23, itemName24;
        internal Label itemPrice1, itemPrice2, itemPrice3, itemPrice4, itemPrice5, itemPrice6, itemPrice7, itemPrice8,
            itemPrice9, itemPrice10, itemPrice11, itemPrice12, itemPrice13, itemPrice14, itemPrice15, itemPrice16,
            itemPrice17, itemPrice18, itemPrice19, itemPrice20, itemPrice21, itemPrice22, itemPrice23, itemPrice24;

        internal Button btnNext;
        /// <summary>
        /// All ten digits share NumberPad_Clicked, so the handler tells the digits apart only
        /// through the sender.
        /// </summary>
        internal Button btn1, btn2, btn3, btn4, btn5, btn6, btn7, btn8, btn9, btn0;
        internal Label lblCount;
        /// <summary>
        /// btnItemUpcharge also subscribes to Loaded, which raises btnItemUpcharge_Loaded in
        /// addition to its Click handler.
        /// </summary>
        internal Button btnClear, btnItemUpcharge, btnColor, btnFabric, btnStarch, btnBrand;

        internal Grid grdItemUpcharge;
        /// <summary>
        /// Fifteen slots, each a button, a name TextBlock and a price Label with the same index.
        /// Every button raises UpchargeOption_Clicked, while btnNext_ItemUpcharge has its own
        /// handler.
        /// </summary>
        internal Button btnItemUpcharge1, btnItemUpcharge2, btnItemUpcharge3, btnItemUpcharge4, btnItemUpcharge5,
            btnItemUpcharge6, btnItemUpcharge7, btnItemUpcharge8, btnItemUpcharge9, btnItemUpcharge10,
            btnItemUpcharge11, btnItemUpcharge12, btnItemUpcharge13, btnItemUpcharge14, btnItemUpcharge15;
        internal TextBlock ItemUpchargeName1, ItemUpchargeName2, ItemUpchargeName3, ItemUpchargeName4, ItemUpchargeName5,
            ItemUpchargeName6, ItemUpchargeName7, ItemUpchargeName8, ItemUpchargeName9, ItemUpchargeName10,
            ItemUpchargeName11, ItemUpchargeName12, ItemUpchargeName13, ItemUpchargeName14, ItemUpchargeName15;
        internal Label ItemUpchargePrice1, ItemUpchargePrice2, ItemUpchargePrice3, ItemUpchargePrice4, ItemUpchargePrice5,
            ItemUpchargePrice6, ItemUpchargePrice7, ItemUpchargePrice8, ItemUpchargePrice9, ItemUpchargePrice10,
            ItemUpchargePrice11, ItemUpchargePrice12, ItemUpchargePrice13, ItemUpchargePrice14, ItemUpchargePrice15;
        internal Button btnNext_ItemUpcharge;

        internal Grid grdUpchargeBoth;
        internal Button btnBothItemUpcharge1, btnBothItemUpcharge2, btnBothItemUpcharge3, btnBothItemUpcharge4,
            btnBothItemUpcharge5, btnBothItemUpcharge6, btnBothItemUpcharge7, btnBothItemUpcharge8;
        /// <summary>
        /// Eleven names are declared but only eight buttons and prices. bothItemUpchargeName9 to 11
        /// are created later, between the grdWF controls, not with slots 1 to 8.
        /// </summary>
        internal TextBlock bothItemUpchargeName1, bothItemUpchargeName2, bothItemUpchargeName3, bothItemUpchargeName4,
            bothItemUpchargeName5, bothItemUpchargeName6, bothItemUpchargeName7, bothItemUpchargeName8,
            bothItemUpchargeName9, bothItemUpchargeName10, bothItemUpchargeName11;
        internal Label bothItemUpchargePrice1, bothItemUpchargePrice2, bothItemUpchargePrice3, bothItemUpchargePrice4,
            bothItemUpchargePrice5, bothItemUpchargePrice6, bothItemUpchargePrice7, bothItemUpchargePrice8;
        /// <summary>
        /// Each of the eight color slots has an extra Panel label next to its name and price. The
        /// buttons also raise UpchargeOption_Clicked, the same handler as the upcharge sets.
        /// </summary>
        internal Button btnBothItemColor1, btnBothItemColor2, btnBothItemColor3, btnBothItemColor4,
            btnBothItemColor5, btnBothItemColor6, btnBothItemColor7, btnBothItemColor8;
        internal Label bothItemColorPanel1, bothItemColorPanel2, bothItemColorPanel3, bothItemColorPanel4,
            bothItemColorPanel5, bothItemColorPanel6, bothItemColorPanel7, bothItemColorPanel8;
        internal TextBlock bothItemColorName1, bothItemColorName2, bothItemColorName3, bothItemColorName4,
            bothItemColorName5, bothItemColorName6, bothItemColorName7, bothItemColorName8;
        internal Label bothItemColorPrice1, bothItemColorPrice2, bothItemColorPrice3, bothItemColorPrice4,
            bothItemColorPrice5, bothItemColorPrice6, bothItemColorPrice7, bothItemColorPrice8;

        internal Button btnTemporaryItem, btnRedo;
        /// <summary>
        /// A toggle with only a Click handler, so a change to IsChecked made from code raises
        /// nothing here.
        /// </summary>
        internal ToggleButton btnDelivery;
        internal Button btnAlterationWithService, btnMemo, btnDiscount, btnPrint, btnPrepay, btnPickupFromDropOff, btnDueDate;
        internal Label lblDueDay, lblDueDate, lblDueTime;

        /// <summary>
        /// The starch, fabric, color and brand sets follow the same 15-slot layout. Every option
        /// button raises UpchargeOption_Clicked, and each set's Next button has its own handler.
        /// </summary>
        internal Grid grdStarch;
        internal Button btnItemStarch1, btnItemStarch2, btnItemStarch3, btnItemStarch4, btnItemStarch5,
            btnItemStarch6, btnItemStarch7, btnItemStarch8, btnItemStarch9, btnItemStarch10,
            btnItemStarch11, btnItemStarch12, btnItemStarch13, btnItemStarch14, btnItemStarch15;
        internal TextBlock ItemStarchName1, ItemStarchName2, ItemStarchName3, ItemStarchName4, ItemStarchName5,
            ItemStarchName6, ItemStarchName7, ItemStarchName8, ItemStarchName9, ItemStarchName10,
            ItemStarchName11, ItemStarchName12, ItemStarchName13, ItemStarchName14, ItemStarchName15;
        internal Label ItemStarchPrice1, ItemStarchPrice2, ItemStarchPrice3, ItemStarchPrice4, ItemStarchPrice5,
            ItemStarchPrice6, ItemStarchPrice7, ItemStarchPrice8, ItemStarchPrice9, ItemStarchPrice10,
            ItemStarchPrice11, ItemStarchPrice12, ItemStarchPrice13, ItemStarchPrice14, ItemStarchPrice15;
        internal Button btnNext_ItemStarch;

        internal Grid grdFabric;
        internal Button btnItemFabric1, btnItemFabric2, btnItemFabric3, btnItemFabric4, btnItemFabric5,
            btnItemFabric6, btnItemFabric7, btnItemFabric8, btnItemFabric9, btnItemFabric10,
            btnItemFabric11, btnItemFabric12, btnItemFabric13, btnItemFabric14, btnItemFabric15;
        internal TextBlock ItemFabricName1, ItemFabricName2, ItemFabricName3, ItemFabricName4, ItemFabricName5,
            ItemFabricName6, ItemFabricName7, ItemFabricName8, ItemFabricName9, ItemFabricName10,
            ItemFabricName11, ItemFabricName12, ItemFabricName13, ItemFabricName14, ItemFabricName15;
        internal Label ItemFabricPrice1, ItemFabricPrice2, ItemFabricPrice3, ItemFabricPrice4, ItemFabricPrice5,
            ItemFabricPrice6, ItemFabricPrice7, ItemFabricPrice8, ItemFabricPrice9, ItemFabricPrice10,
            ItemFabricPrice11, ItemFabricPrice12, ItemFabricPrice13, ItemFabricPrice14, ItemFabricPrice15;
        internal Button btnNext_Fabric;

        internal Grid grdColor;
        internal Button btnItemColor1, btnItemColor2, btnItemColor3, btnItemColor4, btnItemColor5,
            btnItemColor6, btnItemColor7, btnItemColor8, btnItemColor9, btnItemColor10,
            btnItemColor11, btnItemColor12, btnItemColor13, btnItemColor14, btnItemColor15;
        internal Label ItemColorPanel1, ItemColorPanel2, ItemColorPanel3, ItemColorPanel4, ItemColorPanel5,
            ItemColorPanel6, ItemColorPanel7, ItemColorPanel8, ItemColorPanel9, ItemColorPanel10,
            ItemColorPanel11, ItemColorPanel12, ItemColorPanel13, ItemColorPanel14, ItemColorPanel15;
        internal TextBlock ItemColorName1, ItemColorName2, ItemColorName3, ItemColorName4, ItemColorName5,
            ItemColorName6, ItemColorName7, ItemColorName8, ItemColorName9, ItemColorName10,
            ItemColorName11, ItemColorName12, ItemColorName13, ItemColorName14, ItemColorName15;
        internal Label ItemColorPrice1, ItemColorPrice2, ItemColorPrice3, ItemColorPrice4, ItemColorPrice5,
            ItemColorPrice6, ItemColorPrice7, ItemColorPrice8, ItemColorPrice9, ItemColorPrice10,
            ItemColorPrice11, ItemColorPrice12, ItemColorPrice13, ItemColorPrice14, ItemColorPrice15;
        internal Button btnNext_ItemColor;

        internal Grid grdBrand;
        internal Button btnItemBrand1, btnItemBrand2, btnItemBrand3, btnItemBrand4, btnItemBrand5,
            btnItemBrand6, btnItemBrand7, btnItemBrand8, btnItemBrand9, btnItemBrand10,
            btnItemBrand11, btnItemBrand12, btnItemBrand13, btnItemBrand14, btnItemBrand15;
        internal TextBlock ItemBrandName1, ItemBrandName2, ItemBrandName3, ItemBrandName4, ItemBrandName5,
            ItemBrandName6, ItemBrandName7, ItemBrandName8, ItemBrandName9, ItemBrandName10,
            ItemBrandName11, ItemBrandName12, ItemBrandName13, ItemBrandName14, ItemBrandName15;
        internal Label ItemBrandPrice1, ItemBrandPrice2, ItemBrandPrice3, ItemBrandPrice4, ItemBrandPrice5,
            ItemBrandPrice6, ItemBrandPrice7, ItemBrandPrice8, ItemBrandPrice9, ItemBrandPrice10,
            ItemBrandPrice11, ItemBrandPrice12, ItemBrandPrice13, ItemBrandPrice14, ItemBrandPrice15;
        internal Button btnNext_ItemBrand;

        internal Label lblCustomerOption;
        internal Grid grdInvoice;
        /// <summary>
        /// dgInvoice subscribes to SelectionChanged, TouchDown and MouseUp. It also subscribes to
        /// StatusChanged on its ItemContainerGenerator, which fires as row containers are
        /// generated, so that handler can react once rows actually exist.
        /// </summary>
        internal DataGrid dgInvoice;
        internal Button btnExpand, btnDelete, btnChangePrice, btnUp, btnPlus, btnMinus, btnDown;
        internal ToggleButton btnEditDetail;
        internal Label lblTotalAmt2, lblTotalPcs2, lblSubtotal2, lblUpcharge2, lblDiscount2, lblTax2;
        internal Label lblTotalPcs, lblSubtotal, lblDiscount, lblMisc, lblTax, lblTotalAmt;
        internal Label lbl02, lbl01, lbl03, lbl04;
        /// <summary>
        /// Only SelectionChanged is wired on this grid.
        /// </summary>
        internal DataGrid dgUpcharge;
        /// <summary>
        /// btnNoTag has no handlers. btnNoDiscount has only a Checked handler, so unchecking it
        /// raises nothing here.
        /// </summary>
        internal ToggleButton btnNoTag, btnNoDiscount;

        internal Grid grdWF;
        internal ComboBox cboByPound;
        internal Label lblBFDetails;
        internal Button btnGetLBS;
        /// <summary>
        /// Both KeyUp and TextChanged are wired, so one typed character raises both handlers.
        /// txtByPoundPrice gets no handlers.
        /// </summary>
        internal TextBox txtByPound;
        internal Button btnBFCancel, btnBFOK;
        internal TextBox txtByPoundPrice;
        /// <summary>
        /// A plain Label with no handlers.
        /// </summary>
        internal Label lblButtonRealIndex;

        /// <summary>
        /// These factories only create the control and set its Name.
        /// </summary>
        private static Label NewLabel(string name)
        {
            return new Label { Name = name };
        }

        private static TextBlock NewTextBlock(string name)
        {
            return new TextBlock { Name = name };
        }

        private static Image NewImage(string name)
        {
            return new Image { Name = name };
        }

        private static Grid NewGrid(string name)
        {
            return new Grid { Name = name };
        }

        /// <summary>
        /// When click is null no handler is attached, which is how btnMore gets a bare button.
        /// </summary>
        private static Button NewButton(string name, RoutedEventHandler click = null)
        {
            var button = new Button { Name = name };
            if (click != null)
                button.Click += click;
            return button;
        }

        /// <summary>
        /// Click fires on each user press, while Checked fires only on a change to checked,
        /// including when IsChecked is set from code. A press that checks the button raises both,
        /// with Checked first. Passing null for click, as btnNoDiscount does, attaches only the
        /// Checked handler.
        /// </summary>
        private static ToggleButton NewToggleButton(string name, RoutedEventHandler click = null, RoutedEventHandler check = null)
        {
            var button = new ToggleButton { Name = name };
            if (click != null)
                button.Click += click;
            if (check != null)
                button.Checked += check;
            return button;
        }

        /// <summary>
        /// DropOff2UI is set to this before anything else, and its Loaded event is wired to
        /// DropOffUI_Loaded. Every field below is null until this method has run, so code that
        /// reads them must run after it.
        /// </summary>
        private void InitializeComponent()
        {
            DropOff2UI = this;
            DropOff2UI.Loaded += DropOffUI_Loaded;

            lblCustomerInfo = NewLabel("lblCustomerInfo");
            btnReturn = NewButton("btnReturn", btnReturn_Click);
            btnHold = NewButton("btnHold", btnHold_Click);
            btnMore = NewButton("btnMore");
            btnClearAll = NewButton("btnClearAll", btnClearAll_Click);
            btnMerge = NewToggleButton("btnMerge", btnMerge_Click);
            btnDC = NewToggleButton("btnDC", btnDC_Click, btnDC_Checked);
            btnLD = NewToggleButton("btnLD", btnLD_Click, btnLD_Checked);
            btnAL = NewToggleButton("btnAL", btnAL_Click);
            btnPO = NewToggleButton("btnPO", btnPO_Click);
            btnOT = NewToggleButton("btnOT", btnOT_Click);

            btnItem1 = NewButton("btnItem1", ItemButton_Clicked);
            img1 = NewImage("img1");
            itemName1 = NewTextBlock("itemName1");
            itemPrice1 = NewLabel("itemPrice1");
            btnItem2 = NewButton("btnItem2", ItemButton_Clicked);
            img2 = NewImage("img2");
            itemName2 = NewTextBlock("itemName2");
            itemPrice2 = NewLabel("itemPrice2");
            btnItem3 = NewButton("btnItem3", ItemButton_Clicked);
            img3 = NewImage("img3");
            itemName3 = NewTextBlock("itemName3");
            itemPrice3 = NewLabel("itemPrice3");
            btnItem4 = NewButton("btnItem4", ItemButton_Clicked);
            img4 = NewImage("img4");
            itemName4 = NewTextBlock("itemName4");
            itemPrice4 = NewLabel("itemPrice4");
            btnItem5 = NewButton("btnItem5", ItemButton_Clicked);
            img5 = NewImage("img5");
            itemName5 = NewTextBlock("itemName5");
            itemPrice5 = NewLabel("itemPrice5");
            btnItem6 = NewButton("btnItem6", ItemButton_Clicked);
            img6 = NewImage("img6");
            itemName6 = NewTextBlock("itemName6");
            itemPrice6 = NewLabel("itemPrice6");
            btnItem7 = NewButton("btnItem7", ItemButton_Clicked);
            img7 = NewImage("img7");
            itemName7 = NewTextBlock("itemName7");
            itemPrice7 = NewLabel("itemPrice7");
            btnItem8 = NewButton("btnItem8", ItemButton_Clicked);
            img8 = NewImage("img8");
            itemName8 = NewTextBlock("itemName8");
            itemPrice8 = NewLabel("itemPrice8");
            btnItem9 = NewButton("btnItem9", ItemButton_Clicked);
            img9 = NewImage("img9");
            itemName9 = NewTextBlock("itemName9");
            itemPrice9 = NewLabel("itemPrice9");
            btnItem10 = NewButton("btnItem10", ItemButton_Clicked);
            img10 = NewImage("img10");
            itemName10 = NewTextBlock("itemName10");
            itemPrice10 = NewLabel("itemPrice10");
            btnItem11 = NewButton("btnItem11", ItemButton_Clicked);
            img11 = NewImage("img11");
            itemName11 = NewTextBlock("itemName11");
            itemPrice11 = NewLabel("itemPrice11");
            btnItem12 = NewButton("btnItem12", ItemButton_Clicked);
            img12 = NewImage("img12");
            itemName12 = NewTextBlock("itemName12");
            itemPrice12 = NewLabel("itemPrice12");
            btnItem13 = NewButton("btnItem13", ItemButton_Clicked);
            img13 = NewImage("img13");
            itemName13 = NewTextBlock("itemName13");
            itemPrice13 = NewLabel("itemPrice13");
            btnItem14 = NewButton("btnItem14", ItemButton_Clicked);
            img14 = NewImage("img14");
            itemName14 = NewTextBlock("itemName14");
            itemPrice14 = NewLabel("itemPrice14");
            btnItem15 = NewButton("btnItem15", ItemButton_Clicked);
            img15 = NewImage("img15");
            itemName15 = NewTextBlock("itemName15");
            itemPrice15 = NewLabel("itemPrice15");
            btnItem16 = NewButton("btnItem16", ItemButton_Clicked);
            img16 = NewImage("img16");
            itemName16 = NewTextBlock("itemName16");
            itemPrice16 = NewLabel("itemPrice16");
            btnItem17 = NewButton("btnItem17", ItemButton_Clicked);
            img17 = NewImage("img17");
            itemName17 = NewTextBlock("itemName17");
            itemPrice17 = NewLabel("itemPrice17");
            btnItem18 = NewButton("btnItem18", ItemButton_Clicked);
            img18 = NewImage("img18");
            itemName18 = NewTextBlock("itemName18");
            itemPrice18 = NewLabel("itemPrice18");
            btnItem19 = NewButton("btnItem19", ItemButton_Clicked);
            img19 = NewImage("img19");
            itemName19 = NewTextBlock("itemName19");
            itemPrice19 = NewLabel("itemPrice19");
            btnItem20 = NewButton("btnItem20", ItemButton_Clicked);
            img20 = NewImage("img20");
            itemName20 = NewTextBlock("itemName20");
            itemPrice20 = NewLabel("itemPrice20");
            btnItem21 = NewButton("btnItem21", ItemButton_Clicked);
            img21 = NewImage("img21");
            itemName21 = NewTextBlock("itemName21");
            itemPrice21 = NewLabel("itemPrice21");
            btnItem22 = NewButton("btnItem22", ItemButton_Clicked);
            img22 = NewImage("img22");
            itemName22 = NewTextBlock("itemName22");
            itemPrice22 = NewLabel("itemPrice22");
            btnItem23 = NewButton("btnItem23", ItemButton_Clicked);
            img23 = NewImage("img23");
            itemName23 = NewTextBlock("itemName23");
            itemPrice23 = NewLabel("itemPrice23");
            btnItem24 = NewButton("btnItem24", ItemButton_Clicked);
            img24 = NewImage("img24");
            itemName24 = NewTextBlock("itemName24");
            itemPrice24 = NewLabel("itemPrice24");

            btnNext = NewButton("btnNext", btnNext_Click);
            btn1 = NewButton("btn1", NumberPad_Clicked);
            btn2 = NewButton("btn2", NumberPad_Clicked);
            btn3 = NewButton("btn3", NumberPad_Clicked);
            btn4 = NewButton("btn4", NumberPad_Clicked);
            btn5 = NewButton("btn5", NumberPad_Clicked);
            btn6 = NewButton("btn6", NumberPad_Clicked);
            btn7 = NewButton("btn7", NumberPad_Clicked);
            btn8 = NewButton("btn8", NumberPad_Clicked);
            btn9 = NewButton("btn9", NumberPad_Clicked);
            btn0 = NewButton("btn0", NumberPad_Clicked);
            lblCount = NewLabel("lblCount");
            btnClear = NewButton("btnClear", btnClear_Click);
            btnItemUpcharge = NewButton("btnItemUpcharge", btnItemUpcharge_Click);
            btnItemUpcharge.Loaded += btnItemUpcharge_Loaded;
            btnColor = NewButton("btnColor", btnColor_Click);
            btnFabric = NewButton("btnFabric", btnFabric_Click);
            btnStarch = NewButton("btnStarch", btnStarch_Click);
            btnBrand = NewButton("btnBrand", btnBrand_Click);

            grdItemUpcharge = NewGrid("grdItemUpcharge");
            btnItemUpcharge1 = NewButton("btnItemUpcharge1", UpchargeOption_Clicked);
            ItemUpchargeName1 = NewTextBlock("ItemUpchargeName1");
            ItemUpchargePrice1 = NewLabel("ItemUpchargePrice1");
            btnItemUpcharge2 = NewButton("btnItemUpcharge2", UpchargeOption_Clicked);
            ItemUpchargeName2 = NewTextBlock("ItemUpchargeName2");
            ItemUpchargePrice2 = NewLabel("ItemUpchargePrice2");
            btnItemUpcharge3 = NewButton("btnItemUpcharge3", UpchargeOption_Clicked);
            ItemUpchargeName3 = NewTextBlock("ItemUpchargeName3");
            ItemUpchargePrice3 = NewLabel("ItemUpchargePrice3");
            btnItemUpcharge4 = NewButton("btnItemUpcharge4", UpchargeOption_Clicked);
            ItemUpchargeName4 = NewTextBlock("ItemUpchargeName4");
            ItemUpchargePrice4 = NewLabel("ItemUpchargePrice4");
            btnItemUpcharge5 = NewButton("btnItemUpcharge5", UpchargeOption_Clicked);
            ItemUpchargeName5 = NewTextBlock("ItemUpchargeName5");
            ItemUpchargePrice5 = NewLabel("ItemUpchargePrice5");
            btnItemUpcharge6 = NewButton("btnItemUpcharge6", UpchargeOption_Clicked);
            ItemUpchargeName6 = NewTextBlock("ItemUpchargeName6");
            ItemUpchargePrice6 = NewLabel("ItemUpchargePrice6");
            btnItemUpcharge7 = NewButton("btnItemUpcharge7", UpchargeOption_Clicked);
            ItemUpchargeName7 = NewTextBlock("ItemUpchargeName7");
            ItemUpchargePrice7 = NewLabel("ItemUpchargePrice7");
            btnItemUpcharge8 = NewButton("btnItemUpcharge8", UpchargeOption_Clicked);
            ItemUpchargeName8 = NewTextBlock("ItemUpchargeName8");
            ItemUpchargePrice8 = NewLabel("ItemUpchargePrice8");
            btnItemUpcharge9 = NewButton("btnItemUpcharge9", UpchargeOption_Clicked);
            ItemUpchargeName9 = NewTextBlock("ItemUpchargeName9");
            ItemUpchargePrice9 = NewLabel("ItemUpchargePrice9");
            btnItemUpcharge10 = NewButton("btnItemUpcharge10", UpchargeOption_Clicked);
            ItemUpchargeName10 = NewTextBlock("ItemUpchargeName10");
            ItemUpchargePrice10 = NewLabel("ItemUpchargePrice10");
            btnItemUpcharge11 = NewButton("btnItemUpcharge11", UpchargeOption_Clicked);
            ItemUpchargeName11 = NewTextBlock("ItemUpchargeName11");
            ItemUpchargePrice11 = NewLabel("ItemUpchargePrice11");
            btnItemUpcharge12 = NewButton("btnItemUpcharge12", UpchargeOption_Clicked);
            ItemUpchargeName12 = NewTextBlock("ItemUpchargeName12");
            ItemUpchargePrice12 = NewLabel("ItemUpchargePrice12");
            btnItemUpcharge13 = NewButton("btnItemUpcharge13", UpchargeOption_Clicked);
            ItemUpchargeName13 = NewTextBlock("ItemUpchargeName13");
            ItemUpchargePrice13 = NewLabel("ItemUpchargePrice13");
            btnItemUpcharge14 = NewButton("btnItemUpcharge14", UpchargeOption_Clicked);
            ItemUpchargeName14 = NewTextBlock("ItemUpchargeName14");
            ItemUpchargePrice14 = NewLabel("ItemUpchargePrice14");
            btnItemUpcharge15 = NewButton("btnItemUpcharge15", UpchargeOption_Clicked);
            ItemUpchargeName15 = NewTextBlock("ItemUpchargeName15");
            ItemUpchargePrice15 = NewLabel("ItemUpchargePrice15");
            btnNext_ItemUpcharge = NewButton("btnNext_ItemUpcharge", btnNext_ItemUpcharge_Click);

            grdUpchargeBoth = NewGrid("grdUpchargeBoth");
            btnBothItemUpcharge1 = NewButton("btnBothItemUpcharge1", UpchargeOption_Clicked);
            bothItemUpchargeName1 = NewTextBlock("bothItemUpchargeName1");
            bothItemUpchargePrice1 = NewLabel("bothItemUpchargePrice1");
            btnBothItemUpcharge2 = NewButton("btnBothItemUpcharge2", UpchargeOption_Clicked);
            bothItemUpchargeName2 = NewTextBlock("bothItemUpchargeName2");
            bothItemUpchargePrice2 = NewLabel("bothItemUpchargePrice2");
            btnBothItemUpcharge3 = NewButton("btnBothItemUpcharge3", UpchargeOption_Clicked);
            bothItemUpchargeName3 = NewTextBlock("bothItemUpchargeName3");
            bothItemUpchargePrice3 = NewLabel("bothItemUpchargePrice3");
            btnBothItemUpcharge4 = NewButton("btnBothItemUpcharge4", UpchargeOption_Clicked);
            bothItemUpchargeName4 = NewTextBlock("bothItemUpchargeName4");
            bothItemUpchargePrice4 = NewLabel("bothItemUpchargePrice4");
            btnBothItemUpcharge5 = NewButton("btnBothItemUpcharge5", UpchargeOption_Clicked);
            bothItemUpchargeName5 = NewTextBlock("bothItemUpchargeName5");
            bothItemUpchargePrice5 = NewLabel("bothItemUpchargePrice5");
            btnBothItemUpcharge6 = NewButton("btnBothItemUpcharge6", UpchargeOption_Clicked);
            bothItemUpchargeName6 = NewTextBlock("bothItemUpchargeName6");
            bothItemUpchargePrice6 = NewLabel("bothItemUpchargePrice6");
            btnBothItemUpcharge7 = NewButton("btnBothItemUpcharge7", UpchargeOption_Clicked);
            bothItemUpchargeName7 = NewTextBlock("bothItemUpchargeName7");
            bothItemUpchargePrice7 = NewLabel("bothItemUpchargePrice7");
            btnBothItemUpcharge8 = NewButton("btnBothItemUpcharge8", UpchargeOption_Clicked);
            bothItemUpchargeName8 = NewTextBlock("bothItemUpchargeName8");
            bothItemUpchargePrice8 = NewLabel("bothItemUpchargePrice8");
            btnBothItemColor1 = NewButton("btnBothItemColor1", UpchargeOption_Clicked);
            bothItemColorPanel1 = NewLabel("bothItemColorPanel1");
            bothItemColorName1 = NewTextBlock("bothItemColorName1");
            bothItemColorPrice1 = NewLabel("bothItemColorPrice1");
            btnBothItemColor2 = NewButton("btnBothItemColor2", UpchargeOption_Clicked);
            bothItemColorPanel2 = NewLabel("bothItemColorPanel2");
            bothItemColorName2 = NewTextBlock("bothItemColorName2");
            bothItemColorPrice2 = NewLabel("bothItemColorPrice2");
            btnBothItemColor3 = NewButton("btnBothItemColor3", UpchargeOption_Clicked);
            bothItemColorPanel3 = NewLabel("bothItemColorPanel3");
            bothItemColorName3 = NewTextBlock("bothItemColorName3");
            bothItemColorPrice3 = NewLabel("bothItemColorPrice3");
            btnBothItemColor4 = NewButton("btnBothItemColor4", UpchargeOption_Clicked);
            bothItemColorPanel4 = NewLabel("bothItemColorPanel4");
            bothItemColorName4 = NewTextBlock("bothItemColorName4");
            bothItemColorPrice4 = NewLabel("bothItemColorPrice4");
            btnBothItemColor5 = NewButton("btnBothItemColor5", UpchargeOption_Clicked);
            bothItemColorPanel5 = NewLabel("bothItemColorPanel5");
            bothItemColorName5 = NewTextBlock("bothItemColorName5");
            bothItemColorPrice5 = NewLabel("bothItemColorPrice5");
            btnBothItemColor6 = NewButton("btnBothItemColor6", UpchargeOption_Clicked);
            bothItemColorPanel6 = NewLabel("bothItemColorPanel6");
            bothItemColorName6 = NewTextBlock("bothItemColorName6");
            bothItemColorPrice6 = NewLabel("bothItemColorPrice6");
            btnBothItemColor7 = NewButton("btnBothItemColor7", UpchargeOption_Clicked);
            bothItemColorPanel7 = NewLabel("bothItemColorPanel7");
            bothItemColorName7 = NewTextBlock("bothItemColorName7");
            bothItemColorPrice7 = NewLabel("bothItemColorPrice7");
            btnBothItemColor8 = NewButton("btnBothItemColor8", UpchargeOption_Clicked);
            bothItemColorPanel8 = NewLabel("bothItemColorPanel8");
            bothItemColorName8 = NewTextBlock("bothItemColorName8");
            bothItemColorPrice8 = NewLabel("bothItemColorPrice8");

            btnTemporaryItem = NewButton("btnTemporaryItem", btnTemporaryItem_Click);
            btnRedo = NewButton("btnRedo", btnRedo_Click);
            btnDelivery = NewToggleButton("btnDelivery", btnDelivery_Click);
            btnAlterationWithService = NewButton("btnAlterationWithService", btnAlterationWithService_Click);
            btnMemo = NewButton("btnMemo", btnMemo_Click);
            btnDiscount = NewButton("btnDiscount", btnDiscount_Click);
            btnPrint = NewButton("btnPrint", btnPrint_Click);
            btnPrepay = NewButton("btnPrepay", btnPrepay_Click);
            btnPickupFromDropOff = NewButton("btnPickupFromDropOff", btnPickupFromDropOff_Click);
            btnDueDate = NewButton("btnDueDate", btnDueDate_Click);
            lblDueDay = NewLabel("lblDueDay");
            lblDueDate = NewLabel("lblDueDate");
            lblDueTime = NewLabel("lblDueTime");

            grdStarch = NewGrid("grdStarch");
            btnItemStarch1 = NewButton("btnItemStarch1", UpchargeOption_Clicked);
            ItemStarchName1 = NewTextBlock("ItemStarchName1");
            ItemStarchPrice1 = NewLabel("ItemStarchPrice1");
            btnItemStarch2 = NewButton("btnItemStarch2", UpchargeOption_Clicked);
            ItemStarchName2 = NewTextBlock("ItemStarchName2");
            ItemStarchPrice2 = NewLabel("ItemStarchPrice2");
            btnItemStarch3 = NewButton("btnItemStarch3", UpchargeOption_Clicked);
            ItemStarchName3 = NewTextBlock("ItemStarchName3");
            ItemStarchPrice3 = NewLabel("ItemStarchPrice3");
            btnItemStarch4 = NewButton("btnItemStarch4", UpchargeOption_Clicked);
            ItemStarchName4 = NewTextBlock("ItemStarchName4");
            ItemStarchPrice4 = NewLabel("ItemStarchPrice4");
            btnItemStarch5 = NewButton("btnItemStarch5", UpchargeOption_Clicked);
            ItemStarchName5 = NewTextBlock("ItemStarchName5");
            ItemStarchPrice5 = NewLabel("ItemStarchPrice5");
            btnItemStarch6 = NewButton("btnItemStarch6", UpchargeOption_Clicked);
            ItemStarchName6 = NewTextBlock("ItemStarchName6");
            ItemStarchPrice6 = NewLabel("ItemStarchPrice6");
            btnItemStarch7 = NewButton("btnItemStarch7", UpchargeOption_Clicked);
            ItemStarchName7 = NewTextBlock("ItemStarchName7");
            ItemStarchPrice7 = NewLabel("ItemStarchPrice7");
            btnItemStarch8 = NewButton("btnItemStarch8", UpchargeOption_Clicked);
            ItemStarchName8 = NewTextBlock("ItemStarchName8");
            ItemStarchPrice8 = NewLabel("ItemStarchPrice8");
            btnItemStarch9 = NewButton("btnItemStarch9", UpchargeOption_Clicked);
            ItemStarchName9 = NewTextBlock("ItemStarchName9");
            ItemStarchPrice9 = NewLabel("ItemStarchPrice9");
            btnItemStarch10 = NewButton("btnItemStarch10", UpchargeOption_Clicked);
            ItemStarchName10 = NewTextBlock("ItemStarchName10");
            ItemStarchPrice10 = NewLabel("ItemStarchPrice10");
            btnItemStarch11 = NewButton("btnItemStarch11", UpchargeOption_Clicked);
            ItemStarchName11 = NewTextBlock("ItemStarchName11");
            ItemStarchPrice11 = NewLabel("ItemStarchPrice11");
            btnItemStarch12 = NewButton("btnItemStarch12", UpchargeOption_Clicked);
            ItemStarchName12 = NewTextBlock("ItemStarchName12");
            ItemStarchPrice12 = NewLabel("ItemStarchPrice12");
            btnItemStarch13 = NewButton("btnItemStarch13", UpchargeOption_Clicked);
            ItemStarchName13 = NewTextBlock("ItemStarchName13");
            ItemStarchPrice13 = NewLabel("ItemStarchPrice13");
            btnItemStarch14 = NewButton("btnItemStarch14", UpchargeOption_Clicked);
            ItemStarchName14 = NewTextBlock("ItemStarchName14");
            ItemStarchPrice14 = NewLabel("ItemStarchPrice14");
            btnItemStarch15 = NewButton("btnItemStarch15", UpchargeOption_Clicked);
            ItemStarchName15 = NewTextBlock("ItemStarchName15");
            ItemStarchPrice15 = NewLabel("ItemStarchPrice15");
            btnNext_ItemStarch = NewButton("btnNext_ItemStarch", btnNext_ItemStarch_Click);

            grdFabric = NewGrid("grdFabric");
            btnItemFabric1 = NewButton("btnItemFabric1", UpchargeOption_Clicked);
            ItemFabricName1 = NewTextBlock("ItemFabricName1");
            ItemFabricPrice1 = NewLabel("ItemFabricPrice1");
            btnItemFabric2 = NewButton("btnItemFabric2", UpchargeOption_Clicked);
            ItemFabricName2 = NewTextBlock("ItemFabricName2");
            ItemFabricPrice2 = NewLabel("ItemFabricPrice2");
            btnItemFabric3 = NewButton("btnItemFabric3", UpchargeOption_Clicked);
            ItemFabricName3 = NewTextBlock("ItemFabricName3");
            ItemFabricPrice3 = NewLabel("ItemFabricPrice3");
            btnItemFabric4 = NewButton("btnItemFabric4", UpchargeOption_Clicked);
            ItemFabricName4 = NewTextBlock("ItemFabricName4");
            ItemFabricPrice4 = NewLabel("ItemFabricPrice4");
            btnItemFabric5 = NewButton("btnItemFabric5", UpchargeOption_Clicked);
            ItemFabricName5 = NewTextBlock("ItemFabricName5");
            ItemFabricPrice5 = NewLabel("ItemFabricPrice5");
            btnItemFabric6 = NewButton("btnItemFabric6", UpchargeOption_Clicked);
            ItemFabricName6 = NewTextBlock("ItemFabricName6");
            ItemFabricPrice6 = NewLabel("ItemFabricPrice6");
            btnItemFabric7 = NewButton("btnItemFabric7", UpchargeOption_Clicked);
            ItemFabricName7 = NewTextBlock("ItemFabricName7");
            ItemFabricPrice7 = NewLabel("ItemFabricPrice7");
            btnItemFabric8 = NewButton("btnItemFabric8", UpchargeOption_Clicked);
            ItemFabricName8 = NewTextBlock("ItemFabricName8");
            ItemFabricPrice8 = NewLabel("ItemFabricPrice8");
            btnItemFabric9 = NewButton("btnItemFabric9", UpchargeOption_Clicked);
            ItemFabricName9 = NewTextBlock("ItemFabricName9");
            ItemFabricPrice9 = NewLabel("ItemFabricPrice9");
            btnItemFabric10 = NewButton("btnItemFabric10", UpchargeOption_Clicked);
            ItemFabricName10 = NewTextBlock("ItemFabricName10");
            ItemFabricPrice10 = NewLabel("ItemFabricPrice10");
            btnItemFabric11 = NewButton("btnItemFabric11", UpchargeOption_Clicked);
            ItemFabricName11 = NewTextBlock("ItemFabricName11");
            ItemFabricPrice11 = NewLabel("ItemFabricPrice11");
            btnItemFabric12 = NewButton("btnItemFabric12", UpchargeOption_Clicked);
            ItemFabricName12 = NewTextBlock("ItemFabricName12");
            ItemFabricPrice12 = NewLabel("ItemFabricPrice12");
            btnItemFabric13 = NewButton("btnItemFabric13", UpchargeOption_Clicked);
            ItemFabricName13 = NewTextBlock("ItemFabricName13");
            ItemFabricPrice13 = NewLabel("ItemFabricPrice13");
            btnItemFabric14 = NewButton("btnItemFabric14", UpchargeOption_Clicked);
            ItemFabricName14 = NewTextBlock("ItemFabricName14");
            ItemFabricPrice14 = NewLabel("ItemFabricPrice14");
            btnItemFabric15 = NewButton("btnItemFabric15", UpchargeOption_Clicked);
            ItemFabricName15 = NewTextBlock("ItemFabricName15");
            ItemFabricPrice15 = NewLabel("ItemFabricPrice15");
            btnNext_Fabric = NewButton("btnNext_Fabric", btnNext_Fabric_Click);

            grdColor = NewGrid("grdColor");
            btnItemColor1 = NewButton("btnItemColor1", UpchargeOption_Clicked);
            ItemColorPanel1 = NewLabel("ItemColorPanel1");
            ItemColorName1 = NewTextBlock("ItemColorName1");
            ItemColorPrice1 = NewLabel("ItemColorPrice1");
            btnItemColor2 = NewButton("btnItemColor2", UpchargeOption_Clicked);
            ItemColorPanel2 = NewLabel("ItemColorPanel2");
            ItemColorName2 = NewTextBlock("ItemColorName2");
            ItemColorPrice2 = NewLabel("ItemColorPrice2");
            btnItemColor3 = NewButton("btnItemColor3", UpchargeOption_Clicked);
            ItemColorPanel3 = NewLabel("ItemColorPanel3");
            ItemColorName3 = NewTextBlock("ItemColorName3");
            ItemColorPrice3 = NewLabel("ItemColorPrice3");
            btnItemColor4 = NewButton("btnItemColor4", UpchargeOption_Clicked);
            ItemColorPanel4 = NewLabel("ItemColorPanel4");
            ItemColorName4 = NewTextBlock("ItemColorName4");
            ItemColorPrice4 = NewLabel("ItemColorPrice4");
            btnItemColor5 = NewButton("btnItemColor5", UpchargeOption_Clicked);
            ItemColorPanel5 = NewLabel("ItemColorPanel5");
            ItemColorName5 = NewTextBlock("ItemColorName5");
            ItemColorPrice5 = NewLabel("ItemColorPrice5");
            btnItemColor6 = NewButton("btnItemColor6", UpchargeOption_Clicked);
            ItemColorPanel6 = NewLabel("ItemColorPanel6");
            ItemColorName6 = NewTextBlock("ItemColorName6");
            ItemColorPrice6 = NewLabel("ItemColorPrice6");
            btnItemColor7 = NewButton("btnItemColor7", UpchargeOption_Clicked);
            ItemColorPanel7 = NewLabel("ItemColorPanel7");
            ItemColorName7 = NewTextBlock("ItemColorName7");
            ItemColorPrice7 = NewLabel("ItemColorPrice7");
            btnItemColor8 = NewButton("btnItemColor8", UpchargeOption_Clicked);
            ItemColorPanel8 = NewLabel("ItemColorPanel8");
            ItemColorName8 = NewTextBlock("ItemColorName8");
            ItemColorPrice8 = NewLabel("ItemColorPrice8");
            btnItemColor9 = NewButton("btnItemColor9", UpchargeOption_Clicked);
            ItemColorPanel9 = NewLabel("ItemColorPanel9");
            ItemColorName9 = NewTextBlock("ItemColorName9");
            ItemColorPrice9 = NewLabel("ItemColorPrice9");
            btnItemColor10 = NewButton("btnItemColor10", UpchargeOption_Clicked);
            ItemColorPanel10 = NewLabel("ItemColorPanel10");
            ItemColorName10 = NewTextBlock("ItemColorName10");
            ItemColorPrice10 = NewLabel("ItemColorPrice10");
            btnItemColor11 = NewButton("btnItemColor11", UpchargeOption_Clicked);
            ItemColorPanel11 = NewLabel("ItemColorPanel11");
            ItemColorName11 = NewTextBlock("ItemColorName11");
            ItemColorPrice11 = NewLabel("ItemColorPrice11");
            btnItemColor12 = NewButton("btnItemColor12", UpchargeOption_Clicked);
            ItemColorPanel12 = NewLabel("ItemColorPanel12");
            ItemColorName12 = NewTextBlock("ItemColorName12");
            ItemColorPrice12 = NewLabel("ItemColorPrice12");
            btnItemColor13 = NewButton("btnItemColor13", UpchargeOption_Clicked);
            ItemColorPanel13 = NewLabel("ItemColorPanel13");
            ItemColorName13 = NewTextBlock("ItemColorName13");
            ItemColorPrice13 = NewLabel("ItemColorPrice13");
            btnItemColor14 = NewButton("btnItemColor14", UpchargeOption_Clicked);
            ItemColorPanel14 = NewLabel("ItemColorPanel14");
            ItemColorName14 = NewTextBlock("ItemColorName14");
            ItemColorPrice14 = NewLabel("ItemColorPrice14");
            btnItemColor15 = NewButton("btnItemColor15", UpchargeOption_Clicked);
            ItemColorPanel15 = NewLabel("ItemColorPanel15");
            ItemColorName15 = NewTextBlock("ItemColorName15");
            ItemColorPrice15 = NewLabel("ItemColorPrice15");
            btnNext_ItemColor = NewButton("btnNext_ItemColor", btnNext_ItemColor_Click);

            grdBrand = NewGrid("grdBrand");
            btnItemBrand1 = NewButton("btnItemBrand1", UpchargeOption_Clicked);
            ItemBrandName1 = NewTextBlock("ItemBrandName1");
            ItemBrandPrice1 = NewLabel("ItemBrandPrice1");
            btnItemBrand2 = NewButton("btnItemBrand2", UpchargeOption_Clicked);
            ItemBrandName2 = NewTextBlock("ItemBrandName2");
            ItemBrandPrice2 = NewLabel("ItemBrandPrice2");
            btnItemBrand3 = NewButton("btnItemBrand3", UpchargeOption_Clicked);
            ItemBrandName3 = NewTextBlock("ItemBrandName3");
            ItemBrandPrice3 = NewLabel("ItemBrandPrice3");
            btnItemBrand4 = NewButton("btnItemBrand4", UpchargeOption_Clicked);
            ItemBrandName4 = NewTextBlock("ItemBrandName4");
            ItemBrandPrice4 = NewLabel("ItemBrandPrice4");
            btnItemBrand5 = NewButton("btnItemBrand5", UpchargeOption_Clicked);
            ItemBrandName5 = NewTextBlock("ItemBrandName5");
            ItemBrandPrice5 = NewLabel("ItemBrandPrice5");
            btnItemBrand6 = NewButton("btnItemBrand6", UpchargeOption_Clicked);
            ItemBrandName6 = NewTextBlock("ItemBrandName6");
            ItemBrandPrice6 = NewLabel("ItemBrandPrice6");
            btnItemBrand7 = NewButton("btnItemBrand7", UpchargeOption_Clicked);
            ItemBrandName7 = NewTextBlock("ItemBrandName7");
            ItemBrandPrice7 = NewLabel("ItemBrandPrice7");
            btnItemBrand8 = NewButton("btnItemBrand8", UpchargeOption_Clicked);
            ItemBrandName8 = NewTextBlock("ItemBrandName8");
            ItemBrandPrice8 = NewLabel("ItemBrandPrice8");
            btnItemBrand9 = NewButton("btnItemBrand9", UpchargeOption_Clicked);
            ItemBrandName9 = NewTextBlock("ItemBrandName9");
            ItemBrandPrice9 = NewLabel("ItemBrandPrice9");
            btnItemBrand10 = NewButton("btnItemBrand10", UpchargeOption_Clicked);
            ItemBrandName10 = NewTextBlock("ItemBrandName10");
            ItemBrandPrice10 = NewLabel("ItemBrandPrice10");
            btnItemBrand11 = NewButton("btnItemBrand11", UpchargeOption_Clicked);
            ItemBrandName11 = NewTextBlock("ItemBrandName11");
            ItemBrandPrice11 = NewLabel("ItemBrandPrice11");
            btnItemBrand12 = NewButton("btnItemBrand12", UpchargeOption_Clicked);
            ItemBrandName12 = NewTextBlock("ItemBrandName12");
            ItemBrandPrice12 = NewLabel("ItemBrandPrice12");
            btnItemBrand13 = NewButton("btnItemBrand13", UpchargeOption_Clicked);
            ItemBrandName13 = NewTextBlock("ItemBrandName13");
            ItemBrandPrice13 = NewLabel("ItemBrandPrice13");
            btnItemBrand14 = NewButton("btnItemBrand14", UpchargeOption_Clicked);
            ItemBrandName14 = NewTextBlock("ItemBrandName14");
            ItemBrandPrice14 = NewLabel("ItemBrandPrice14");
            btnItemBrand15 = NewButton("btnItemBrand15", UpchargeOption_Clicked);
            ItemBrandName15 = NewTextBlock("ItemBrandName15");
            ItemBrandPrice15 = NewLabel("ItemBrandPrice15");
            btnNext_ItemBrand = NewButton("btnNext_ItemBrand", btnNext_ItemBrand_Click);

            lblCustomerOption = NewLabel("lblCustomerOption");
            grdInvoice = NewGrid("grdInvoice");
            dgInvoice = new DataGrid { Name = "dgInvoice" };
            dgInvoice.SelectionChanged += dgInvoice_SelectionChanged;
            dgInvoice.TouchDown += dgInvoice_TouchDown;
            dgInvoice.MouseUp += dgInvoice_MouseUp;
            dgInvoice.ItemContainerGenerator.StatusChanged += dgInvoiceItemContainerGenerator_StatusChanged;
            btnExpand = NewButton("btnExpand", btnExpand_Click);
            btnDelete = NewButton("btnDelete", btnDelete_Click);
            btnChangePrice = NewButton("btnChangePrice", btnChangePrice_Click);
            btnUp = NewButton("btnUp", btnUp_Click);
            btnPlus = NewButton("btnPlus", btnPlus_Click);
            btnMinus = NewButton("btnMinus", btnMinus_Click);
            btnDown = NewButton("btnDown", btnDown_Click);
            btnEditDetail = NewToggleButton("btnEditDetail", btnEditDetail_Click);
            lblTotalAmt2 = NewLabel("lblTotalAmt2");
            lblTotalPcs2 = NewLabel("lblTotalPcs2");
            lblSubtotal2 = NewLabel("lblSubtotal2");
            lblUpcharge2 = NewLabel("lblUpcharge2");
            lblDiscount2 = NewLabel("lblDiscount2");
            lblTax2 = NewLabel("lblTax2");
            lblTotalPcs = NewLabel("lblTotalPcs");
            lblSubtotal = NewLabel("lblSubtotal");
            lblDiscount = NewLabel("lblDiscount");
            lblMisc = NewLabel("lblMisc");
            lblTax = NewLabel("lblTax");
            lblTotalAmt = NewLabel("lblTotalAmt");
            lbl02 = NewLabel("lbl02");
            lbl01 = NewLabel("lbl01");
            lbl03 = NewLabel("lbl03");
            lbl04 = NewLabel("lbl04");
            dgUpcharge = new DataGrid { Name = "dgUpcharge" };
            dgUpcharge.SelectionChanged += dgUpcharge_SelectionChanged;
            btnNoTag = NewToggleButton("btnNoTag");
            btnNoDiscount = NewToggleButton("btnNoDiscount", null, btnNoDiscount_Checked);

            grdWF = NewGrid("grdWF");
            cboByPound = new ComboBox { Name = "cboByPound" };
            cboByPound.SelectionChanged += cboByPound_SelectionChanged;
            lblBFDetails = NewLabel("lblBFDetails");
            btnGetLBS = NewButton("btnGetLBS", btnGetLBS_Click);
            bothItemUpchargeName9 = NewTextBlock("bothItemUpchargeName9");
            txtByPound = new TextBox { Name = "txtByPound" };
            txtByPound.KeyUp += txtByPound_KeyUp;
            txtByPound.TextChanged += txtByPound_TextChanged;
            btnBFCancel = NewButton("btnBFCancel", btnBFCancel_Click);
            bothItemUpchargeName10 = NewTextBlock("bothItemUpchargeName10");
            btnBFOK = NewButton("btnBFOK", btnBFOK_Click);
            bothItemUpchargeName11 = NewTextBlock("bothItemUpchargeName11");
            txtByPoundPrice = new TextBox { Name = "txtByPoundPrice" };
            lblButtonRealIndex = NewLabel("lblButtonRealIndex");
        }
    }
}
