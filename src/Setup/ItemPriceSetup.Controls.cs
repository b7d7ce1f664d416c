/*
 * Builds the control's whole visual tree in code and connects each control's events to the class's
 * handlers. The root StackPanel holds six parts, top to bottom: a row of category toggles, a wrap
 * panel of 24 item buttons plus Next, a command row, a canvas of 23 upcharge buttons with paging
 * and edit buttons, an options row with the price-group combo box, and a grid for copying
 * alterations. All item buttons share one click handler, and so do all upcharge buttons. Each slot
 * button gets a Name that carries its slot number. Every field stays null until
 * InitializeComponent runs.
 */
using System;
using MainModule.Model;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Timers;
using System.Speech.AudioFormat;
using WpfControls = System.Windows.Controls;

namespace MainModule.Setup
{
    /// <summary>
    /// Interaction logic for ItemPriceSetup.xaml
    /// </summary>
    public partial class ItemPriceSetup : System.Windows.Controls.UserControl, IItemDataSource
    {
        #region "Layout"

        /// <summary>
        /// The five category toggles make up the filter row. btnAlterationGroup's Click goes to
        /// btnAlteration_Click, while the separate btnAlteration command button further down uses
        /// btnAlterationOption_Click, so field names and handler names don't pair up one-to-one.
        /// </summary>
        internal ToggleButton btnDryClean;
        internal ToggleButton btnLaundry;
        internal ToggleButton btnAlterationGroup;
        internal ToggleButton btnPressOnly;
        internal ToggleButton btnOther;

        /// <summary>
        /// Each numbered item slot is a button plus the image, name text and price label inside it,
        /// all four made together by CreateItemButton. The slots are numbered 1 to 24 here and in
        /// their Names.
        /// </summary>
        internal WpfControls.Button btnItem1;
        internal WpfControls.Image itemImage1;
        internal WpfControls.TextBlock itemName1;
        internal WpfControls.Label itemPrice1;
        internal WpfControls.Button btnItem2;
        internal WpfControls.Image itemImage2;
        internal WpfControls.TextBlock itemName2;
        internal WpfControls.Label itemPrice2;
        internal WpfControls.Button btnItem3;
        internal WpfControls.Image itemImage3;
        internal WpfControls.TextBlock itemName3;
        internal WpfControls.Label itemPrice3;
        internal WpfControls.Button btnItem4;
        internal WpfControls.Image itemImage4;
        internal WpfControls.TextBlock itemName4;
        internal WpfControls.Label itemPrice4;
        internal WpfControls.Button btnItem5;
        internal WpfControls.Image itemImage5;
        internal WpfControls.TextBlock itemName5;
        internal WpfControls.Label itemPrice5;
        internal WpfControls.Button btnItem6;
        internal WpfControls.Image itemImage6;
        internal WpfControls.TextBlock itemName6;
        internal WpfControls.Label itemPrice6;
        internal WpfControls.Button btnItem7;
        internal WpfControls.Image itemImage7;
        internal WpfControls.TextBlock itemName7;
        internal WpfControls.Label itemPrice7;
        internal WpfControls.Button btnItem8;
        internal WpfControls.Image itemImage8;
        internal WpfControls.TextBlock itemName8;
        internal WpfControls.Label itemPrice8;
        internal WpfControls.Button btnItem9;
        internal WpfControls.Image itemImage9;
        internal WpfControls.TextBlock itemName9;
        internal WpfControls.Label itemPrice9;
        internal WpfControls.Button btnItem10;
        internal WpfControls.Image itemImage10;
        internal WpfControls.TextBlock itemName10;
        internal WpfControls.Label itemPrice10;
        internal WpfControls.Button btnItem11;
        internal WpfControls.Image itemImage11;
        internal WpfControls.TextBlock itemName11;
        internal WpfControls.Label itemPrice11;
        internal WpfControls.Button btnItem12;
        internal WpfControls.Image itemImage12;
        internal WpfControls.TextBlock itemName12;
        internal WpfControls.Label itemPrice12;
        internal WpfControls.Button btnItem13;
        internal WpfControls.Image itemImage13;
        internal WpfControls.TextBlock itemName13;
        internal WpfControls.Label itemPrice13;
        internal WpfControls.Button btnItem14;
        internal WpfControls.Image itemImage14;
        internal WpfControls.TextBlock itemName14;
        internal WpfControls.Label itemPrice14;
        internal WpfControls.Button btnItem15;
        internal WpfControls.Image itemImage15;
        internal WpfControls.TextBlock itemName15;
        internal WpfControls.Label itemPrice15;
        internal WpfControls.Button btnItem16;
        internal WpfControls.Image itemImage16;
        internal WpfControls.TextBlock itemName16;
        internal WpfControls.Label itemPrice16;
        internal WpfControls.Button btnItem17;
        internal WpfControls.Image itemImage17;
        internal WpfControls.TextBlock itemName17;
        internal WpfControls.Label itemPrice17;
        internal WpfControls.Button btnItem18;
        internal WpfControls.Image itemImage18;
        internal WpfControls.TextBlock itemName18;
        internal WpfControls.Label itemPrice18;
        internal WpfControls.Button btnItem19;
        internal WpfControls.Image itemImage19;
        internal WpfControls.TextBlock itemName19;
        internal WpfControls.Label itemPrice19;
        internal WpfControls.Button btnItem20;
        internal WpfControls.Image itemImage20;
        internal WpfControls.TextBlock itemName20;
        internal WpfControls.Label itemPrice20;
        internal WpfControls.Button btnItem21;
        internal WpfControls.Image itemImage21;
        internal WpfControls.TextBlock itemName21;
        internal WpfControls.Label itemPrice21;
        internal WpfControls.Button btnItem22;
        internal WpfControls.Image itemImage22;
        internal WpfControls.TextBlock itemName22;
        internal WpfControls.Label itemPrice22;
        internal WpfControls.Button btnItem23;
        internal WpfControls.Image itemImage23;
        internal WpfControls.TextBlock itemName23;
        internal WpfControls.Label itemPrice23;
        internal WpfControls.Button btnItem24;
        internal WpfControls.Image itemImage24;
        internal WpfControls.TextBlock itemName24;
        internal WpfControls.Label itemPrice24;

        /// <summary>
        /// btnCancel is shown as "Return" and is wired to btnReturn_Click.
        /// </summary>
        internal WpfControls.Button btnNext;
        internal WpfControls.Button btnAddItem;
        internal WpfControls.Button btnChangeItem;
        internal WpfControls.Button btnDeleteItem;
        /// <summary>
        /// btnMoveItem is a ToggleButton with both Click and Checked handlers. When a click turns
        /// it on, WPF raises Checked before Click, so both handlers run in that order. A click that
        /// turns it off raises only Click among these two.
        /// </summary>
        internal ToggleButton btnMoveItem;
        internal WpfControls.Button btnSave;
        internal WpfControls.Button btnCancel;
        internal WpfControls.Button btnItemUpcharge;
        internal WpfControls.Button btnFabric;
        internal WpfControls.Button btnColor;
        internal WpfControls.Button btnAlteration;
        internal WpfControls.Button btnBrand;
        internal WpfControls.Button btnPattern;

        /// <summary>
        /// Upcharge slots are numbered from 0 to 22, unlike item slots, which start at 1. They have
        /// no image, only a name and a price.
        /// </summary>
        internal WpfControls.Canvas canItemUpcharge;
        internal WpfControls.Button btnItemUpcharge0;
        internal WpfControls.TextBlock itemUpchargeName0;
        internal WpfControls.Label itemUpchargePrice0;
        internal WpfControls.Button btnItemUpcharge1;
        internal WpfControls.TextBlock itemUpchargeName1;
        internal WpfControls.Label itemUpchargePrice1;
        internal WpfControls.Button btnItemUpcharge2;
        internal WpfControls.TextBlock itemUpchargeName2;
        internal WpfControls.Label itemUpchargePrice2;
        internal WpfControls.Button btnItemUpcharge3;
        internal WpfControls.TextBlock itemUpchargeName3;
        internal WpfControls.Label itemUpchargePrice3;
        internal WpfControls.Button btnItemUpcharge4;
        internal WpfControls.TextBlock itemUpchargeName4;
        internal WpfControls.Label itemUpchargePrice4;
        internal WpfControls.Button btnItemUpcharge5;
        internal WpfControls.TextBlock itemUpchargeName5;
        internal WpfControls.Label itemUpchargePrice5;
        internal WpfControls.Button btnItemUpcharge6;
        internal WpfControls.TextBlock itemUpchargeName6;
        internal WpfControls.Label itemUpchargePrice6;
        internal WpfControls.Button btnItemUpcharge7;
        internal WpfControls.TextBlock itemUpchargeName7;
        internal WpfControls.Label itemUpchargePrice7;
        internal WpfControls.Button btnItemUpcharge8;
        internal WpfControls.TextBlock itemUpchargeName8;
        internal WpfControls.Label itemUpchargePrice8;
        internal WpfControls.Button btnItemUpcharge9;
        internal WpfControls.TextBlock itemUpchargeName9;
        internal WpfControls.Label itemUpchargePrice9;
        internal WpfControls.Button btnItemUpcharge10;
        internal WpfControls.TextBlock itemUpchargeName10;
        internal WpfControls.Label itemUpchargePrice10;
        internal WpfControls.Button btnItemUpcharge11;
        internal WpfControls.TextBlock itemUpchargeName11;
        internal WpfControls.Label itemUpchargePrice11;
        internal WpfControls.Button btnItemUpcharge12;
        internal WpfControls.TextBlock itemUpchargeName12;
        internal WpfControls.Label itemUpchargePrice12;
        internal WpfControls.Button btnItemUpcharge13;
        internal WpfControls.TextBlock itemUpchargeName13;
        internal WpfControls.Label itemUpchargePrice13;
        internal WpfControls.Button btnItemUpcharge14;
        internal WpfControls.TextBlock itemUpchargeName14;
        internal WpfControls.Label itemUpchargePrice14;
        internal WpfControls.Button btnItemUpcharge15;
        internal WpfControls.TextBlock itemUpchargeName15;
        internal WpfControls.Label itemUpchargePrice15;
        internal WpfControls.Button btnItemUpcharge16;
        internal WpfControls.TextBlock itemUpchargeName16;
        internal WpfControls.Label itemUpchargePrice16;
        internal WpfControls.Button btnItemUpcharge17;
        internal WpfControls.TextBlock itemUpchargeName17;
        internal WpfControls.Label itemUpchargePrice17;
        internal WpfControls.Button btnItemUpcharge18;
        internal WpfControls.TextBlock itemUpchargeName18;
        internal WpfControls.Label itemUpchargePrice18;
        internal WpfControls.Button btnItemUpcharge19;
        internal WpfControls.TextBlock itemUpchargeName19;
        internal WpfControls.Label itemUpchargePrice19;
        internal WpfControls.Button btnItemUpcharge20;
        internal WpfControls.TextBlock itemUpchargeName20;
        internal WpfControls.Label itemUpchargePrice20;
        internal WpfControls.Button btnItemUpcharge21;
        internal WpfControls.TextBlock itemUpchargeName21;
        internal WpfControls.Label itemUpchargePrice21;
        internal WpfControls.Button btnItemUpcharge22;
        internal WpfControls.TextBlock itemUpchargeName22;
        internal WpfControls.Label itemUpchargePrice22;
        /// <summary>
        /// The Prev and Next buttons take Labels as their content, named itemUpchargeName23 and
        /// itemUpchargeName24. They are added to the upcharge panel after the naming loop has run,
        /// so they keep their default empty Name and are not treated as slots.
        /// </summary>
        internal WpfControls.Button btnUpchargePrev;
        internal WpfControls.Label itemUpchargeName23;
        internal WpfControls.Button btnUpchargeNext;
        internal WpfControls.Label itemUpchargeName24;
        internal WpfControls.Button btnUpchargeQuickPrice;
        internal WpfControls.Button btnAddUpcharge;
        internal WpfControls.Button btnChangeUpcharge;
        internal WpfControls.Button btnDeleteUpcharge;
        internal ToggleButton btnMoveUpcharge;

        /// <summary>
        /// Options row controls. The "Price Group" label beside the combo box has no field; only
        /// its PreviewMouseDoubleClick handler reaches it.
        /// </summary>
        internal WpfControls.Button btnItemQuickPrice;
        internal WpfControls.Button btnCreateAltOptions;
        /// <summary>
        /// cboxPriceGroup lists twelve entries: Price, Price Group 1 through 10, then Price Group
        /// PO, and starts at index 0. SelectedIndex is set in the object initializer before
        /// SelectionChanged is subscribed, so that first selection does not call
        /// cboxPriceGroup_SelectionChanged.
        /// </summary>
        internal WpfControls.ComboBox cboxPriceGroup;
        internal WpfControls.Button btnByPound;
        internal WpfControls.Button btnCopyAlterations;
        /// <summary>
        /// Both labels are created with no content.
        /// </summary>
        internal WpfControls.Label label1;
        internal WpfControls.Label lblDropItemID;

        /// <summary>
        /// gridAlterCopyQ stacks the item combo box, an empty label, and the Cancel and Copy
        /// buttons. Those two buttons hold the TextBlocks bothItemUpchargeName6 and
        /// bothItemUpchargeName5 as their content.
        /// </summary>
        internal WpfControls.Grid gridAlterCopyQ;
        internal WpfControls.ComboBox cboItemsCopyForAlter;
        internal WpfControls.Label label;
        internal WpfControls.Button btnPPCancel;
        internal WpfControls.TextBlock bothItemUpchargeName6;
        internal WpfControls.Button btnCopyAlter;
        internal WpfControls.TextBlock bothItemUpchargeName5;

        /// <summary>
        /// Creates every control, attaches handlers, then assigns Content = root last, so nothing
        /// is shown while the tree is still being built. After the 24 item buttons are added, a
        /// loop names child i as "btnItem" + (i + 1); for example, the fifth child becomes
        /// btnItem5. The upcharge loop uses i directly, giving btnItemUpcharge0 to
        /// btnItemUpcharge22. Calling this method a second time would subscribe UserControl_Loaded
        /// again and replace every field with fresh controls.
        /// </summary>
        public void InitializeComponent()
        {
            Loaded += UserControl_Loaded;

            var root = new WpfControls.StackPanel();

            var filterPanel = new WpfControls.StackPanel { Orientation = WpfControls.Orientation.Horizontal };
            btnDryClean = new ToggleButton { Content = "Dry Clean" };
            btnDryClean.Click += btnDryClean_Click;
            btnLaundry = new ToggleButton { Content = "Laundry" };
            btnLaundry.Click += btnLaundry_Click;
            btnAlterationGroup = new ToggleButton { Content = "Alteration" };
            btnAlterationGroup.Click += btnAlteration_Click;
            btnPressOnly = new ToggleButton { Content = "Press Only" };
            btnPressOnly.Click += btnPressOnly_Click;
            btnOther = new ToggleButton { Content = "Other" };
            btnOther.Click += btnOther_Click;
            filterPanel.Children.Add(btnDryClean);
            filterPanel.Children.Add(btnLaundry);
            filterPanel.Children.Add(btnAlterationGroup);
            filterPanel.Children.Add(btnPressOnly);
            filterPanel.Children.Add(btnOther);
            root.Children.Add(filterPanel);

            var itemPanel = new WpfControls.WrapPanel();
            btnItem1 = CreateItemButton(out itemImage1, out itemName1, out itemPrice1);
            btnItem2 = CreateItemButton(out itemImage2, out itemName2, out itemPrice2);
            btnItem3 = CreateItemButton(out itemImage3, out itemName3, out itemPrice3);
            btnItem4 = CreateItemButton(out itemImage4, out itemName4, out itemPrice4);
            btnItem5 = CreateItemButton(out itemImage5, out itemName5, out itemPrice5);
            btnItem6 = CreateItemButton(out itemImage6, out itemName6, out itemPrice6);
            btnItem7 = CreateItemButton(out itemImage7, out itemName7, out itemPrice7);
            btnItem8 = CreateItemButton(out itemImage8, out itemName8, out itemPrice8);
            btnItem9 = CreateItemButton(out itemImage9, out itemName9, out itemPrice9);
            btnItem10 = CreateItemButton(out itemImage10, out itemName10, out itemPrice10);
            btnItem11 = CreateItemButton(out itemImage11, out itemName11, out itemPrice11);
            btnItem12 = CreateItemButton(out itemImage12, out itemName12, out itemPrice12);
            btnItem13 = CreateItemButton(out itemImage13, out itemName13, out itemPrice13);
            btnItem14 = CreateItemButton(out itemImage14, out itemName14, out itemPrice14);
            btnItem15 = CreateItemButton(out itemImage15, out itemName15, out itemPrice15);
            btnItem16 = CreateItemButton(out itemImage16, out itemName16, out itemPrice16);
            btnItem17 = CreateItemButton(out itemImage17, out itemName17, out itemPrice17);
            btnItem18 = CreateItemButton(out itemImage18, out itemName18, out itemPrice18);
            btnItem19 = CreateItemButton(out itemImage19, out itemName19, out itemPrice19);
            btnItem20 = CreateItemButton(out itemImage20, out itemName20, out itemPrice20);
            btnItem21 = CreateItemButton(out itemImage21, out itemName21, out itemPrice21);
            btnItem22 = CreateItemButton(out itemImage22, out itemName22, out itemPrice22);
            btnItem23 = CreateItemButton(out itemImage23, out itemName23, out itemPrice23);
            btnItem24 = CreateItemButton(out itemImage24, out itemName24, out itemPrice24);
            itemPanel.Children.Add(btnItem1);
            itemPanel.Children.Add(btnItem2);
            itemPanel.Children.Add(btnItem3);
            itemPanel.Children.Add(btnItem4);
            itemPanel.Children.Add(btnItem5);
            itemPanel.Children.Add(btnItem6);
            itemPanel.Children.Add(btnItem7);
            itemPanel.Children.Add(btnItem8);
            itemPanel.Children.Add(btnItem9);
            itemPanel.Children.Add(btnItem10);
            itemPanel.Children.Add(btnItem11);
            itemPanel.Children.Add(btnItem12);
            itemPanel.Children.Add(btnItem13);
            itemPanel.Children.Add(btnItem14);
            itemPanel.Children.Add(btnItem15);
            itemPanel.Children.Add(btnItem16);
            itemPanel.Children.Add(btnItem17);
            itemPanel.Children.Add(btnItem18);
            itemPanel.Children.Add(btnItem19);
            itemPanel.Children.Add(btnItem20);
            itemPanel.Children.Add(btnItem21);
            itemPanel.Children.Add(btnItem22);
            itemPanel.Children.Add(btnItem23);
            itemPanel.Children.Add(btnItem24);
            for (int i = 0; i < itemPanel.Children.Count; i++) ((WpfControls.Button)itemPanel.Children[i]).Name = "btnItem" + (i + 1);
            btnNext = new WpfControls.Button { Content = "Next" };
            btnNext.Click += btnNext_Click;
            itemPanel.Children.Add(btnNext);
            root.Children.Add(itemPanel);

            var commandPanel = new WpfControls.WrapPanel();
            btnAddItem = new WpfControls.Button { Content = "Add Item" };
            btnAddItem.Click += btnAddItem_Click;
            btnChangeItem = new WpfControls.Button { Content = "Change Item" };
            btnChangeItem.Click += btnChangeItem_Click;
            btnDeleteItem = new WpfControls.Button { Content = "Delete Item" };
            btnDeleteItem.Click += btnDeleteItem_Click;
            btnMoveItem = new ToggleButton { Content = "Move Item" };
            btnMoveItem.Click += btnMoveItem_Click;
            btnMoveItem.Checked += btnMoveItem_Checked;
            btnSave = new WpfControls.Button { Content = "Save" };
            btnSave.Click += btnSave_Click;
            btnCancel = new WpfControls.Button { Content = "Return" };
            btnCancel.Click += btnReturn_Click;
            btnItemUpcharge = new WpfControls.Button { Content = "Upcharge" };
            btnItemUpcharge.Click += btnItemUpcharge_Click;
            btnFabric = new WpfControls.Button { Content = "Fabric" };
            btnFabric.Click += btnFabric_Click;
            btnColor = new WpfControls.Button { Content = "Color" };
            btnColor.Click += btnColor_Click;
            btnAlteration = new WpfControls.Button { Content = "Alteration" };
            btnAlteration.Click += btnAlterationOption_Click;
            btnBrand = new WpfControls.Button { Content = "Brand" };
            btnBrand.Click += btnBrand_Click;
            btnPattern = new WpfControls.Button { Content = "Pattern" };
            btnPattern.Click += btnPattern_Click;
            commandPanel.Children.Add(btnAddItem);
            commandPanel.Children.Add(btnChangeItem);
            commandPanel.Children.Add(btnDeleteItem);
            commandPanel.Children.Add(btnMoveItem);
            commandPanel.Children.Add(btnSave);
            commandPanel.Children.Add(btnCancel);
            commandPanel.Children.Add(btnItemUpcharge);
            commandPanel.Children.Add(btnFabric);
            commandPanel.Children.Add(btnColor);
            commandPanel.Children.Add(btnAlteration);
            commandPanel.Children.Add(btnBrand);
            commandPanel.Children.Add(btnPattern);
            root.Children.Add(commandPanel);

            canItemUpcharge = new WpfControls.Canvas();
            var upchargePanel = new WpfControls.WrapPanel();
            btnItemUpcharge0 = CreateUpchargeButton(out itemUpchargeName0, out itemUpchargePrice0);
            btnItemUpcharge1 = CreateUpchargeButton(out itemUpchargeName1, out itemUpchargePrice1);
            btnItemUpcharge2 = CreateUpchargeButton(out itemUpchargeName2, out itemUpchargePrice2);
            btnItemUpcharge3 = CreateUpchargeButton(out itemUpchargeName3, out itemUpchargePrice3);
            btnItemUpcharge4 = CreateUpchargeButton(out itemUpchargeName4, out itemUpchargePrice4);
            btnItemUpcharge5 = CreateUpchargeButton(out itemUpchargeName5, out itemUpchargePrice5);
            btnItemUpcharge6 = CreateUpchargeButton(out itemUpchargeName6, out itemUpchargePrice6);
            btnItemUpcharge7 = CreateUpchargeButton(out itemUpchargeName7, out itemUpchargePrice7);
            btnItemUpcharge8 = CreateUpchargeButton(out itemUpchargeName8, out itemUpchargePrice8);
            btnItemUpcharge9 = CreateUpchargeButton(out itemUpchargeName9, out itemUpchargePrice9);
            btnItemUpcharge10 = CreateUpchargeButton(out itemUpchargeName10, out itemUpchargePrice10);
            btnItemUpcharge11 = CreateUpchargeButton(out itemUpchargeName11, out itemUpchargePrice11);
            btnItemUpcharge12 = CreateUpchargeButton(out itemUpchargeName12, out itemUpchargePrice12);
            btnItemUpcharge13 = CreateUpchargeButton(out itemUpchargeName13, out itemUpchargePrice13);
            btnItemUpcharge14 = CreateUpchargeButton(out itemUpchargeName14, out itemUpchargePrice14);
            btnItemUpcharge15 = CreateUpchargeButton(out itemUpchargeName15, out itemUpchargePrice15);
            btnItemUpcharge16 = CreateUpchargeButton(out itemUpchargeName16, out itemUpchargePrice16);
            btnItemUpcharge17 = CreateUpchargeButton(out itemUpchargeName17, out itemUpchargePrice17);
            btnItemUpcharge18 = CreateUpchargeButton(out itemUpchargeName18, out itemUpchargePrice18);
            btnItemUpcharge19 = CreateUpchargeButton(out itemUpchargeName19, out itemUpchargePrice19);
            btnItemUpcharge20 = CreateUpchargeButton(out itemUpchargeName20, out itemUpchargePrice20);
            btnItemUpcharge21 = CreateUpchargeButton(out itemUpchargeName21, out itemUpchargePrice21);
            btnItemUpcharge22 = CreateUpchargeButton(out itemUpchargeName22, out itemUpchargePrice22);
            upchargePanel.Children.Add(btnItemUpcharge0);
            upchargePanel.Children.Add(btnItemUpcharge1);
            upchargePanel.Children.Add(btnItemUpcharge2);
            upchargePanel.Children.Add(btnItemUpcharge3);
            upchargePanel.Children.Add(btnItemUpcharge4);
            upchargePanel.Children.Add(btnItemUpcharge5);
            upchargePanel.Children.Add(btnItemUpcharge6);
            upchargePanel.Children.Add(btnItemUpcharge7);
            upchargePanel.Children.Add(btnItemUpcharge8);
            upchargePanel.Children.Add(btnItemUpcharge9);
            upchargePanel.Children.Add(btnItemUpcharge10);
            upchargePanel.Children.Add(btnItemUpcharge11);
            upchargePanel.Children.Add(btnItemUpcharge12);
            upchargePanel.Children.Add(btnItemUpcharge13);
            upchargePanel.Children.Add(btnItemUpcharge14);
            upchargePanel.Children.Add(btnItemUpcharge15);
            upchargePanel.Children.Add(btnItemUpcharge16);
            upchargePanel.Children.Add(btnItemUpcharge17);
            upchargePanel.Children.Add(btnItemUpcharge18);
            upchargePanel.Children.Add(btnItemUpcharge19);
            upchargePanel.Children.Add(btnItemUpcharge20);
            upchargePanel.Children.Add(btnItemUpcharge21);
            upchargePanel.Children.Add(btnItemUpcharge22);
            for (int i = 0; i < upchargePanel.Children.Count; i++) ((WpfControls.Button)upchargePanel.Children[i]).Name = "btnItemUpcharge" + i;

            itemUpchargeName23 = new WpfControls.Label { Content = "Prev" };
            btnUpchargePrev = new WpfControls.Button { Content = itemUpchargeName23 };
            btnUpchargePrev.Click += btnUpchargePrev_Click;
            itemUpchargeName24 = new WpfControls.Label { Content = "Next" };
            btnUpchargeNext = new WpfControls.Button { Content = itemUpchargeName24 };
            btnUpchargeNext.Click += btnUpchargeNext_Click;
            btnUpchargeQuickPrice = new WpfControls.Button { Content = "Quick Price" };
            btnUpchargeQuickPrice.Click += btnUpchargeQuickPrice_Click;
            btnAddUpcharge = new WpfControls.Button { Content = "Add" };
            btnAddUpcharge.Click += btnAddUpcharge_Click;
            btnChangeUpcharge = new WpfControls.Button { Content = "Change" };
            btnChangeUpcharge.Click += btnChangeUpcharge_Click;
            btnDeleteUpcharge = new WpfControls.Button { Content = "Delete" };
            btnDeleteUpcharge.Click += btnDeleteUpcharge_Click;
            btnMoveUpcharge = new ToggleButton { Content = "Move" };
            btnMoveUpcharge.Click += btnMoveUpcharge_Click;
            upchargePanel.Children.Add(btnUpchargePrev);
            upchargePanel.Children.Add(btnUpchargeNext);
            upchargePanel.Children.Add(btnUpchargeQuickPrice);
            upchargePanel.Children.Add(btnAddUpcharge);
            upchargePanel.Children.Add(btnChangeUpcharge);
            upchargePanel.Children.Add(btnDeleteUpcharge);
            upchargePanel.Children.Add(btnMoveUpcharge);
            canItemUpcharge.Children.Add(upchargePanel);
            root.Children.Add(canItemUpcharge);

            var optionPanel = new WpfControls.WrapPanel();
            btnItemQuickPrice = new WpfControls.Button { Content = "Item Quick Price" };
            btnItemQuickPrice.Click += btnItemQuickPrice_Click;
            btnCreateAltOptions = new WpfControls.Button { Content = "Copy Alteration Prices" };
            btnCreateAltOptions.Click += btnCreateAltOptions_Click;
            var priceGroupLabel = new WpfControls.Label { Content = "Price Group" };
            priceGroupLabel.PreviewMouseDoubleClick += Label_PreviewMouseDoubleClick;
            cboxPriceGroup = new WpfControls.ComboBox { ItemsSource = new[] { "Price", "Price Group 1", "Price Group 2", "Price Group 3", "Price Group 4", "Price Group 5", "Price Group 6", "Price Group 7", "Price Group 8", "Price Group 9", "Price Group 10", "Price Group PO" }, SelectedIndex = 0 };
            cboxPriceGroup.SelectionChanged += cboxPriceGroup_SelectionChanged;
            btnByPound = new WpfControls.Button { Content = "By Pound" };
            btnByPound.Click += btnByPound_Click;
            btnCopyAlterations = new WpfControls.Button { Content = "Copy Alterations" };
            btnCopyAlterations.Click += btnCopyAlterations_Click;
            label1 = new WpfControls.Label();
            lblDropItemID = new WpfControls.Label();
            optionPanel.Children.Add(btnItemQuickPrice);
            optionPanel.Children.Add(btnCreateAltOptions);
            optionPanel.Children.Add(priceGroupLabel);
            optionPanel.Children.Add(cboxPriceGroup);
            optionPanel.Children.Add(btnByPound);
            optionPanel.Children.Add(btnCopyAlterations);
            optionPanel.Children.Add(label1);
            optionPanel.Children.Add(lblDropItemID);
            root.Children.Add(optionPanel);

            gridAlterCopyQ = new WpfControls.Grid();
            var copyPanel = new WpfControls.StackPanel();
            cboItemsCopyForAlter = new WpfControls.ComboBox();
            label = new WpfControls.Label();
            bothItemUpchargeName6 = new WpfControls.TextBlock { Text = "Cancel" };
            btnPPCancel = new WpfControls.Button { Content = bothItemUpchargeName6 };
            btnPPCancel.Click += btnPPCancel_Click;
            bothItemUpchargeName5 = new WpfControls.TextBlock { Text = "Copy" };
            btnCopyAlter = new WpfControls.Button { Content = bothItemUpchargeName5 };
            btnCopyAlter.Click += btnCopyAlter_Click;
            copyPanel.Children.Add(cboItemsCopyForAlter);
            copyPanel.Children.Add(label);
            copyPanel.Children.Add(btnPPCancel);
            copyPanel.Children.Add(btnCopyAlter);
            gridAlterCopyQ.Children.Add(copyPanel);
            root.Children.Add(gridAlterCopyQ);

            Content = root;
        }

        /// <summary>
        /// Returns a button whose content is a vertical StackPanel holding an image, a wrapping
        /// name and a price label. The three inner controls are handed back through out parameters
        /// so the caller can keep them as fields and update a slot without searching the tree. No
        /// Name is set here; the loop in InitializeComponent assigns one after all 24 buttons have
        /// been added.
        /// </summary>
        private WpfControls.Button CreateItemButton(out WpfControls.Image image, out WpfControls.TextBlock name, out WpfControls.Label price)
        {
            // The image has no Source, so it stays blank until one is assigned.
            image = new WpfControls.Image();
            name = new WpfControls.TextBlock { TextWrapping = TextWrapping.Wrap };
            price = new WpfControls.Label();
            var panel = new WpfControls.StackPanel();
            panel.Children.Add(image);
            panel.Children.Add(name);
            panel.Children.Add(price);
            var button = new WpfControls.Button { Content = panel };
            // Every item button is routed to the same btnItem_Click. The button's Name, such as
            // btnItem5, is what differs between slots.
            button.Click += btnItem_Click;
            return button;
        }

        /// <summary>
        /// Same layout as CreateItemButton but without an image. The name and price controls are
        /// returned through out parameters for the caller to store.
        /// </summary>
        private WpfControls.Button CreateUpchargeButton(out WpfControls.TextBlock name, out WpfControls.Label price)
        {
            name = new WpfControls.TextBlock { TextWrapping = TextWrapping.Wrap };
            price = new WpfControls.Label();
            var panel = new WpfControls.StackPanel();
            panel.Children.Add(name);
            panel.Children.Add(price);
            var button = new WpfControls.Button { Content = panel };
            // All 23 upcharge buttons share btnUpcharge_Click. Their Names run from
            // btnItemUpcharge0 to btnItemUpcharge22, matching their fields.
            button.Click += btnUpcharge_Click;
            return button;
        }

        #endregion

        #region "Filter"
        
        /// <summary>
        /// By Pound sits in the options row as a plain Button, not among the category toggles, so
        /// it has no checked state of its own.
        /// </summary>
        void btnByPound_Click(object sender, RoutedEventArgs e)
        {
            FilterGarments(ItemFilter.Type.ByPound);
        }

        #endregion
    }
}
