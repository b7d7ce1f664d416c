/*
 * Builds the control's whole element tree in code: it creates the labels, grids and data grids,
 * wires each button to its handler, and nests image, name and price elements inside the buttons.
 * The helper factories return each button and hand back its inner elements through out parameters,
 * so the caller can fill them in later. Option and color buttons also put themselves into their
 * grid.
 */
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;


namespace MainModule.Drop
{
    public partial class zDropTest : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The naming loop has to run last, once every field is assigned. It matches only Button,
        /// so toggle buttons such as btnMerge keep no name.
        /// </summary>
        private void InitializeComponent()
        {
            Loaded += UserControl_Loaded;

            lblCustomerInfo = new Label();
            btnReturn = NewButton(btnReturn_Click);
            btnHold = NewButton(btnHold_Click);
            btnMore = new Button();
            btnClearAll = NewButton(btnClearAll_Click);
            btnMerge = NewToggleButton(btnMerge_Click, null);
            btnDC = NewToggleButton(btnDC_Click, btnDC_Checked);
            btnLD = NewToggleButton(btnLD_Click, btnLD_Checked);
            btnAL = NewToggleButton(btnAL_Click, null);
            btnPO = NewToggleButton(btnPO_Click, null);
            btnOT = NewToggleButton(btnOT_Click, null);

            btnItem1 = NewItemButton(out img1, out itemName1, out itemPrice1);
            btnItem2 = NewItemButton(out img2, out itemName2, out itemPrice2);
            btnItem3 = NewItemButton(out img3, out itemName3, out itemPrice3);
            btnItem4 = NewItemButton(out img4, out itemName4, out itemPrice4);
            btnItem5 = NewItemButton(out img5, out itemName5, out itemPrice5);
            btnItem6 = NewItemButton(out img6, out itemName6, out itemPrice6);
            btnItem7 = NewItemButton(out img7, out itemName7, out itemPrice7);
            btnItem8 = NewItemButton(out img8, out itemName8, out itemPrice8);
            btnItem9 = NewItemButton(out img9, out itemName9, out itemPrice9);
            btnItem10 = NewItemButton(out img10, out itemName10, out itemPrice10);
            btnItem11 = NewItemButton(out img11, out itemName11, out itemPrice11);
            btnItem12 = NewItemButton(out img12, out itemName12, out itemPrice12);
            btnItem13 = NewItemButton(out img13, out itemName13, out itemPrice13);
            btnItem14 = NewItemButton(out img14, out itemName14, out itemPrice14);
            btnItem15 = NewItemButton(out img15, out itemName15, out itemPrice15);
            btnItem16 = NewItemButton(out img16, out itemName16, out itemPrice16);
            btnItem17 = NewItemButton(out img17, out itemName17, out itemPrice17);
            btnItem18 = NewItemButton(out img18, out itemName18, out itemPrice18);
            btnItem19 = NewItemButton(out img19, out itemName19, out itemPrice19);
            btnItem20 = NewItemButton(out img20, out itemName20, out itemPrice20);
            btnItem21 = NewItemButton(out img21, out itemName21, out itemPrice21);
            btnItem22 = NewItemButton(out img22, out itemName22, out itemPrice22);
            btnItem23 = NewItemButton(out img23, out itemName23, out itemPrice23);
            btnItem24 = NewItemButton(out img24, out itemName24, out itemPrice24);
            btnNext = NewButton(btnNext_Click);

            btn1 = NewButton(NumberPad_Clicked);
            btn2 = NewButton(NumberPad_Clicked);
            btn3 = NewButton(NumberPad_Clicked);
            btn4 = NewButton(NumberPad_Clicked);
            btn5 = NewButton(NumberPad_Clicked);
            btn6 = NewButton(NumberPad_Clicked);
            btn7 = NewButton(NumberPad_Clicked);
            btn8 = NewButton(NumberPad_Clicked);
            btn9 = NewButton(NumberPad_Clicked);
            btn0 = NewButton(NumberPad_Clicked);
            lblCount = new Label();
            btnClear = NewButton(btnClear_Click);

            btnItemUpcharge = NewButton(btnItemUpcharge_Click);
            btnItemUpcharge.Loaded += btnItemUpcharge_Loaded;
            btnColor = NewButton(btnColor_Click);
            btnFabric = NewButton(btnFabric_Click);
            btnStarch = NewButton(btnStarch_Click);
            btnBrand = NewButton(btnBrand_Click);

            grdItemUpcharge = new Grid();
            btnItemUpcharge1 = NewOptionButton(grdItemUpcharge, out ItemUpchargeName1, out ItemUpchargePrice1);
            btnItemUpcharge2 = NewOptionButton(grdItemUpcharge, out ItemUpchargeName2, out ItemUpchargePrice2);
            btnItemUpcharge3 = NewOptionButton(grdItemUpcharge, out ItemUpchargeName3, out ItemUpchargePrice3);
            btnItemUpcharge4 = NewOptionButton(grdItemUpcharge, out ItemUpchargeName4, out ItemUpchargePrice4);
            btnItemUpcharge5 = NewOptionButton(grdItemUpcharge, out ItemUpchargeName5, out ItemUpchargePrice5);
            btnItemUpcharge6 = NewOptionButton(grdItemUpcharge, out ItemUpchargeName6, out ItemUpchargePrice6);
            btnItemUpcharge7 = NewOptionButton(grdItemUpcharge, out ItemUpchargeName7, out ItemUpchargePrice7);
            btnItemUpcharge8 = NewOptionButton(grdItemUpcharge, out ItemUpchargeName8, out ItemUpchargePrice8);
            btnItemUpcharge9 = NewOptionButton(grdItemUpcharge, out ItemUpchargeName9, out ItemUpchargePrice9);
            btnItemUpcharge10 = NewOptionButton(grdItemUpcharge, out ItemUpchargeName10, out ItemUpchargePrice10);
            btnItemUpcharge11 = NewOptionButton(grdItemUpcharge, out ItemUpchargeName11, out ItemUpchargePrice11);
            btnItemUpcharge12 = NewOptionButton(grdItemUpcharge, out ItemUpchargeName12, out ItemUpchargePrice12);
            btnItemUpcharge13 = NewOptionButton(grdItemUpcharge, out ItemUpchargeName13, out ItemUpchargePrice13);
            btnItemUpcharge14 = NewOptionButton(grdItemUpcharge, out ItemUpchargeName14, out ItemUpchargePrice14);
            btnItemUpcharge15 = NewOptionButton(grdItemUpcharge, out ItemUpchargeName15, out ItemUpchargePrice15);
            btnNext_ItemUpcharge = NewButton(btnNext_ItemUpcharge_Click);
            grdItemUpcharge.Children.Add(btnNext_ItemUpcharge);

            grdUpchargeBoth = new Grid();
            btnBothItemUpcharge1 = NewOptionButton(grdUpchargeBoth, out bothItemUpchargeName1, out bothItemUpchargePrice1);
            btnBothItemUpcharge2 = NewOptionButton(grdUpchargeBoth, out bothItemUpchargeName2, out bothItemUpchargePrice2);
            btnBothItemUpcharge3 = NewOptionButton(grdUpchargeBoth, out bothItemUpchargeName3, out bothItemUpchargePrice3);
            btnBothItemUpcharge4 = NewOptionButton(grdUpchargeBoth, out bothItemUpchargeName4, out bothItemUpchargePrice4);
            btnBothItemUpcharge5 = NewOptionButton(grdUpchargeBoth, out bothItemUpchargeName5, out bothItemUpchargePrice5);
            btnBothItemUpcharge6 = NewOptionButton(grdUpchargeBoth, out bothItemUpchargeName6, out bothItemUpchargePrice6);
            btnBothItemUpcharge7 = NewOptionButton(grdUpchargeBoth, out bothItemUpchargeName7, out bothItemUpchargePrice7);
            btnBothItemUpcharge8 = NewOptionButton(grdUpchargeBoth, out bothItemUpchargeName8, out bothItemUpchargePrice8);
            btnBothItemColor1 = NewColorButton(grdUpchargeBoth, out bothItemColorPanel1, out bothItemColorName1, out bothItemColorPrice1);
            btnBothItemColor2 = NewColorButton(grdUpchargeBoth, out bothItemColorPanel2, out bothItemColorName2, out bothItemColorPrice2);
            btnBothItemColor3 = NewColorButton(grdUpchargeBoth, out bothItemColorPanel3, out bothItemColorName3, out bothItemColorPrice3);
            btnBothItemColor4 = NewColorButton(grdUpchargeBoth, out bothItemColorPanel4, out bothItemColorName4, out bothItemColorPrice4);
            btnBothItemColor5 = NewColorButton(grdUpchargeBoth, out bothItemColorPanel5, out bothItemColorName5, out bothItemColorPrice5);
            btnBothItemColor6 = NewColorButton(grdUpchargeBoth, out bothItemColorPanel6, out bothItemColorName6, out bothItemColorPrice6);
            btnBothItemColor7 = NewColorButton(grdUpchargeBoth, out bothItemColorPanel7, out bothItemColorName7, out bothItemColorPrice7);
            btnBothItemColor8 = NewColorButton(grdUpchargeBoth, out bothItemColorPanel8, out bothItemColorName8, out bothItemColorPrice8);

            btnTemporaryItem = NewButton(btnTemporaryItem_Click);
            btnRedo = NewButton(btnRedo_Click);
            btnAlterationWithService = NewButton(btnAlterationWithService_Click);
            btnMemo = NewButton(btnMemo_Click);
            btnDiscount = NewButton(btnDiscount_Click);
            btnPrint = NewButton(btnPrint_Click);
            btnPrint.Loaded += btnPrint_Loaded;
            btnPrepay = NewButton(btnPrepay_Click);
            btnPickupFromDropOff = NewButton(btnPickupFromDropOff_Click);
            btnDueDate = NewButton(btnDueDate_Click);
            lblDueDay = new Label();
            lblDueDate = new Label();
            lblDueTime = new Label();

            grdStarch = new Grid();
            btnItemStarch1 = NewOptionButton(grdStarch, out ItemStarchName1, out ItemStarchPrice1);
            btnItemStarch2 = NewOptionButton(grdStarch, out ItemStarchName2, out ItemStarchPrice2);
            btnItemStarch3 = NewOptionButton(grdStarch, out ItemStarchName3, out ItemStarchPrice3);
            btnItemStarch4 = NewOptionButton(grdStarch, out ItemStarchName4, out ItemStarchPrice4);
            btnItemStarch5 = NewOptionButton(grdStarch, out ItemStarchName5, out ItemStarchPrice5);
            btnItemStarch6 = NewOptionButton(grdStarch, out ItemStarchName6, out ItemStarchPrice6);
            btnItemStarch7 = NewOptionButton(grdStarch, out ItemStarchName7, out ItemStarchPrice7);
            btnItemStarch8 = NewOptionButton(grdStarch, out ItemStarchName8, out ItemStarchPrice8);
            btnItemStarch9 = NewOptionButton(grdStarch, out ItemStarchName9, out ItemStarchPrice9);
            btnItemStarch10 = NewOptionButton(grdStarch, out ItemStarchName10, out ItemStarchPrice10);
            btnItemStarch11 = NewOptionButton(grdStarch, out ItemStarchName11, out ItemStarchPrice11);
            btnItemStarch12 = NewOptionButton(grdStarch, out ItemStarchName12, out ItemStarchPrice12);
            btnItemStarch13 = NewOptionButton(grdStarch, out ItemStarchName13, out ItemStarchPrice13);
            btnItemStarch14 = NewOptionButton(grdStarch, out ItemStarchName14, out ItemStarchPrice14);
            btnItemStarch15 = NewOptionButton(grdStarch, out ItemStarchName15, out ItemStarchPrice15);
            btnNext_ItemStarch = NewButton(btnNext_ItemStarch_Click);
            grdStarch.Children.Add(btnNext_ItemStarch);

            grdFabric = new Grid();
            btnItemFabric1 = NewOptionButton(grdFabric, out ItemFabricName1, out ItemFabricPrice1);
            btnItemFabric2 = NewOptionButton(grdFabric, out ItemFabricName2, out ItemFabricPrice2);
            btnItemFabric3 = NewOptionButton(grdFabric, out ItemFabricName3, out ItemFabricPrice3);
            btnItemFabric4 = NewOptionButton(grdFabric, out ItemFabricName4, out ItemFabricPrice4);
            btnItemFabric5 = NewOptionButton(grdFabric, out ItemFabricName5, out ItemFabricPrice5);
            btnItemFabric6 = NewOptionButton(grdFabric, out ItemFabricName6, out ItemFabricPrice6);
            btnItemFabric7 = NewOptionButton(grdFabric, out ItemFabricName7, out ItemFabricPrice7);
            btnItemFabric8 = NewOptionButton(grdFabric, out ItemFabricName8, out ItemFabricPrice8);
            btnItemFabric9 = NewOptionButton(grdFabric, out ItemFabricName9, out ItemFabricPrice9);
            btnItemFabric10 = NewOptionButton(grdFabric, out ItemFabricName10, out ItemFabricPrice10);
            btnItemFabric11 = NewOptionButton(grdFabric, out ItemFabricName11, out ItemFabricPrice11);
            btnItemFabric12 = NewOptionButton(grdFabric, out ItemFabricName12, out ItemFabricPrice12);
            btnItemFabric13 = NewOptionButton(grdFabric, out ItemFabricName13, out ItemFabricPrice13);
            btnItemFabric14 = NewOptionButton(grdFabric, out ItemFabricName14, out ItemFabricPrice14);
            btnItemFabric15 = NewOptionButton(grdFabric, out ItemFabricName15, out ItemFabricPrice15);
            btnNext_Fabric = NewButton(btnNext_Fabric_Click);
            grdFabric.Children.Add(btnNext_Fabric);

            grdColor = new Grid();
            btnItemColor1 = NewColorButton(grdColor, out ItemColorPanel1, out ItemColorName1, out ItemColorPrice1);
            btnItemColor2 = NewColorButton(grdColor, out ItemColorPanel2, out ItemColorName2, out ItemColorPrice2);
            btnItemColor3 = NewColorButton(grdColor, out ItemColorPanel3, out ItemColorName3, out ItemColorPrice3);
            btnItemColor4 = NewColorButton(grdColor, out ItemColorPanel4, out ItemColorName4, out ItemColorPrice4);
            btnItemColor5 = NewColorButton(grdColor, out ItemColorPanel5, out ItemColorName5, out ItemColorPrice5);
            btnItemColor6 = NewColorButton(grdColor, out ItemColorPanel6, out ItemColorName6, out ItemColorPrice6);
            btnItemColor7 = NewColorButton(grdColor, out ItemColorPanel7, out ItemColorName7, out ItemColorPrice7);
            btnItemColor8 = NewColorButton(grdColor, out ItemColorPanel8, out ItemColorName8, out ItemColorPrice8);
            btnItemColor9 = NewColorButton(grdColor, out ItemColorPanel9, out ItemColorName9, out ItemColorPrice9);
            btnItemColor10 = NewColorButton(grdColor, out ItemColorPanel10, out ItemColorName10, out ItemColorPrice10);
            btnItemColor11 = NewColorButton(grdColor, out ItemColorPanel11, out ItemColorName11, out ItemColorPrice11);
            btnItemColor12 = NewColorButton(grdColor, out ItemColorPanel12, out ItemColorName12, out ItemColorPrice12);
            btnItemColor13 = NewColorButton(grdColor, out ItemColorPanel13, out ItemColorName13, out ItemColorPrice13);
            btnItemColor14 = NewColorButton(grdColor, out ItemColorPanel14, out ItemColorName14, out ItemColorPrice14);
            btnItemColor15 = NewColorButton(grdColor, out ItemColorPanel15, out ItemColorName15, out ItemColorPrice15);
            btnNext_ItemColor = NewButton(btnNext_ItemColor_Click);
            grdColor.Children.Add(btnNext_ItemColor);

            grdBrand = new Grid();
            btnItemBrand1 = NewOptionButton(grdBrand, out ItemBrandName1, out ItemBrandPrice1);
            btnItemBrand2 = NewOptionButton(grdBrand, out ItemBrandName2, out ItemBrandPrice2);
            btnItemBrand3 = NewOptionButton(grdBrand, out ItemBrandName3, out ItemBrandPrice3);
            btnItemBrand4 = NewOptionButton(grdBrand, out ItemBrandName4, out ItemBrandPrice4);
            btnItemBrand5 = NewOptionButton(grdBrand, out ItemBrandName5, out ItemBrandPrice5);
            btnItemBrand6 = NewOptionButton(grdBrand, out ItemBrandName6, out ItemBrandPrice6);
            btnItemBrand7 = NewOptionButton(grdBrand, out ItemBrandName7, out ItemBrandPrice7);
            btnItemBrand8 = NewOptionButton(grdBrand, out ItemBrandName8, out ItemBrandPrice8);
            btnItemBrand9 = NewOptionButton(grdBrand, out ItemBrandName9, out ItemBrandPrice9);
            btnItemBrand10 = NewOptionButton(grdBrand, out ItemBrandName10, out ItemBrandPrice10);
            btnItemBrand11 = NewOptionButton(grdBrand, out ItemBrandName11, out ItemBrandPrice11);
            btnItemBrand12 = NewOptionButton(grdBrand, out ItemBrandName12, out ItemBrandPrice12);
            btnItemBrand13 = NewOptionButton(grdBrand, out ItemBrandName13, out ItemBrandPrice13);
            btnItemBrand14 = NewOptionButton(grdBrand, out ItemBrandName14, out ItemBrandPrice14);
            btnItemBrand15 = NewOptionButton(grdBrand, out ItemBrandName15, out ItemBrandPrice15);
            btnNext_ItemBrand = NewButton(btnNext_ItemBrand_Click);
            grdBrand.Children.Add(btnNext_ItemBrand);

            lblCustomerOption = new Label();

            grdInvoice = new Grid();
            dgInvoice = new DataGrid();
            dgInvoice.SelectionChanged += dgInvoice_SelectionChanged;
            dgInvoice.TouchDown += dgInvoice_TouchDown;
            dgInvoice.MouseUp += dgInvoice_MouseUp;
            grdInvoice.Children.Add(dgInvoice);
            btnExpand = NewButton(btnExpand_Click);
            btnDelete = NewButton(btnDelete_Click);
            btnChangePrice = NewButton(btnChangePrice_Click);
            btnUp = NewButton(btnUp_Click);
            btnPlus = NewButton(btnPlus_Click);
            btnMinus = NewButton(btnMinus_Click);
            btnDown = NewButton(btnDown_Click);
            btnEditDetail = NewToggleButton(btnEditDetail_Click, null);

            lblTotalAmt2 = new Label();
            lblTotalPcs2 = new Label();
            lblSubtotal2 = new Label();
            lblUpcharge2 = new Label();
            lblDiscount2 = new Label();
            lblTax2 = new Label();
            lblTotalPcs = new Label();
            lblSubtotal = new Label();
            lblDiscount = new Label();
            lblMisc = new Label();
            lblTax = new Label();
            lblTotalAmt = new Label();
            lbl02 = new Label();
            lbl01 = new Label();
            lbl03 = new Label();
            lbl04 = new Label();

            dgUpcharge = new DataGrid();
            dgUpcharge.SelectionChanged += dgUpcharge_SelectionChanged;
            btnNoTag = new ToggleButton();
            btnNoDiscount = NewToggleButton(null, btnNoDiscount_Checked);

            // Each button is named after its field, as the XAML would name it, because the
            // item, option and number pad handlers read the button number from the name.
            foreach (var field in typeof(zDropTest).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
                if (field.GetValue(this) is Button button)
                    button.Name = field.Name;
        }

        private Button NewButton(RoutedEventHandler click)
        {
            var button = new Button();
            button.Click += click;
            return button;
        }

        private ToggleButton NewToggleButton(RoutedEventHandler click, RoutedEventHandler check)
        {
            var button = new ToggleButton();
            // A null handler is skipped; btnNoDiscount, for example, has a Checked handler but no
            // Click handler.
            if (click != null)
                button.Click += click;
            if (check != null)
                button.Checked += check;
            return button;
        }

        private Button NewItemButton(out Image image, out TextBlock name, out Label price)
        {
            image = new Image();
            name = new TextBlock();
            price = new Label();

            var panel = new StackPanel();
            panel.Children.Add(image);
            panel.Children.Add(name);
            panel.Children.Add(price);

            // All 24 item buttons share one handler.
            var button = NewButton(ItemButton_Clicked);
            button.Content = panel;
            return button;
        }

        private Button NewOptionButton(Grid grid, out TextBlock name, out Label price)
        {
            name = new TextBlock();
            price = new Label();

            var panel = new StackPanel();
            panel.Children.Add(name);
            panel.Children.Add(price);

            var button = NewButton(UpchargeOption_Clicked);
            button.Content = panel;
            // Adding the button here is why callers only add the Next buttons to each grid by
            // hand.
            grid.Children.Add(button);
            return button;
        }

        /// <summary>
        /// Same as NewOptionButton, with an extra label stacked above the name.
        /// </summary>
        private Button NewColorButton(Grid grid, out Label colorPanel, out TextBlock name, out Label price)
        {
            colorPanel = new Label();
            name = new TextBlock();
            price = new Label();

            var panel = new StackPanel();
            panel.Children.Add(colorPanel);
            panel.Children.Add(name);
            panel.Children.Add(price);

            var button = NewButton(UpchargeOption_Clicked);
            button.Content = panel;
            grid.Children.Add(button);
            return button;
        }
    }
}
