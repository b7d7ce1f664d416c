/*
 * Holds the drop-off window's working state and the helpers that prepare it: it builds the
 * window's controls, keeps the item, upcharge and grid lists plus a page counter pair for each
 * upcharge panel, and fills the by-item upcharge lists from the shared template list, one group at
 * a time. Two initializers blank the upcharge button labels and rebuild the wrapper lists that tie
 * each button to its name and price controls, so a slot can be reached by list index.
 * getPickupDateElite formats the due date and, as a side effect, sets the same-day flag.
 * checkEnvironmetalCharge adds or updates one environmental-charge slip line from the other lines'
 * SubtotalButAL and then redraws the invoice grid, and returnToHistory opens the customer's
 * history window. The upcharge readers read itemUpchargesTemplate, so it must be filled before
 * they run to give non-empty lists, and the button initializers need the constructor to have
 * finished.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Drop
{
    /// <summary>
    /// The state, lists and loaders of DropOffNewVer2 that its pieces use and none of them
    /// declares, in the form the sibling drop-off screens hold them (DropOffNew, DropOff2).
    /// </summary>
    public partial class DropOffNewVer2
    {
        public DropOffNewVer2()
        {
            // InitializeComponent creates the controls declared in the window's XAML. The field
            // initializers below run before this constructor body, so every list already exists
            // here, but any method that touches a control, such as the two button initializers,
            // needs this call to have completed first.
            InitializeComponent();
        }

        private string connectionString = "";
        /// <summary>
        /// The two selected-row indexes start at -1, below any index of a zero-based list, so each
        /// points at no row until it is set.
        /// </summary>
        private int Page_intCurrentGridIndex = -1;
        private int Page_intCurrentUpchargeGridIndex = -1;
        /// <summary>
        /// Grid paging counts from 1, so page 1 is the first page rather than page 0.
        /// </summary>
        private int intCurrentGridPageNo = 1;
        private int Page_IntButtonIndex = -1;
        /// <summary>
        /// Stays -1 until an invoice number is stored; returnToHistory passes it on as text, so an
        /// unset value reaches the history window as "-1".
        /// </summary>
        private int Page_invoiceNo = -1;
        private string Page_currentItemDescription = "";
        /// <summary>
        /// The same-day amount is held as formatted text, starting at "0.00", not as a number.
        /// </summary>
        private string Page_SameDayAmount = "0.00";
        private string strItemMemo = "";
        private string strInvoiceMemo = "";
        /// <summary>
        /// Every list is created when the window is constructed, so none is null. The button
        /// wrapper lists are cleared and refilled by the initializers below: the both-item upcharge
        /// and color lists with eight slots each, and itemUpchargeButtons with fifteen.
        /// </summary>
        private List<Item> items = new List<Item>();
        private List<ItemButton> itemButtons = new List<ItemButton>();
        private List<ItemUpcharge> itemUpcharges = new List<ItemUpcharge>();
        private List<UpchargeButton> itemUpchargeButtons = new List<UpchargeButton>();
        private List<UpchargeButton> itemBothItemUpchargeButtons = new List<UpchargeButton>();
        private List<UpchargeButton> itemBothItemColorButtons = new List<UpchargeButton>();
        private List<UpchargeButton> itemStarchPatternButtons = new List<UpchargeButton>();
        private List<UpchargeButton> itemColorButtons = new List<UpchargeButton>();
        private List<UpchargeButton> itemFabricButtons = new List<UpchargeButton>();
        private List<UpchargeButton> itemBrandButtons = new List<UpchargeButton>();
        private List<UpchargeButton> itemBothItemUpchargeA_Buttons = new List<UpchargeButton>();
        private List<UpchargeButton> itemBothItemColorA_Buttons = new List<UpchargeButton>();
        private string strDiscountPercentOption = "";
        private List<ItemCategory> itemCategories = new List<ItemCategory>();
        private List<InvoiceForPickup> invoicesForPickup = new List<InvoiceForPickup>();
        /// <summary>
        /// Public property with no logic, so code outside the window can set or read the charge
        /// balance text.
        /// </summary>
        public string StrChargeBalance { get; set; }
        private string PrinterName = "";
        /// <summary>
        /// ObservableCollection raises change notifications, so WPF controls bound to these grid
        /// rows refresh when rows are added or removed, without a manual reset.
        /// </summary>
        private ObservableCollection<GridItem> gridItems = new ObservableCollection<GridItem>();
        private ObservableCollection<GridItemOption> gridItemOptions = new ObservableCollection<GridItemOption>();
        /// <summary>
        /// Reads and writes the cardExpDate field directly, with no checks.
        /// </summary>
        public string CardExpDate { get => cardExpDate; set => cardExpDate = value; }
        /// <summary>
        /// PRINTER_NAME starts with a fixed printer name while PrinterName starts empty; they are
        /// two separate fields and changing one does not change the other.
        /// </summary>
        private string PRINTER_NAME = "EPSON TM-T20II Receipt";
        private List<ByPound> byPounds = new List<ByPound>();
        /// <summary>
        /// Each upcharge panel (item upcharge, color, fabric, brand, starch) keeps its own total
        /// and current page pair, both starting at 1, which means one page with the first page
        /// shown.
        /// </summary>
        int intItemUpchargeTotalPageNo = 1;
        int intItemUpchargeCurrentPageNo = 1;
        int intColorTotalPageNo = 1;
        int intColorCurrentPageNo = 1;
        int intFabricTotalPageNo = 1;
        int intFabricCurrentPageNo = 1;
        int intBrandTotalPageNo = 1;
        int intBrandCurrentPageNo = 1;
        int intStarchTotalPageNo = 1;
        int intStarchCurrentPageNo = 1;
        /// <summary>
        /// Discount category and prepay percent are kept as strings and start empty.
        /// </summary>
        string discountCategory = "";
        string discountPrepayPercent = "";

        /// <summary>
        /// Rebuilds colorUpchargesByItem from the "Color" entries of itemUpchargesTemplate, sorted
        /// by DisplayOrder, as separate copies of those entries.
        /// </summary>
        public void ReadColorUpcharges()
        {
            // The list is replaced before the try block. If an exception is raised partway through
            // the loop, the list keeps only the entries copied so far; it does not keep the old
            // contents.
            colorUpchargesByItem = new List<ItemUpchargeTemplate>();
            try
            {
                // The group test is an exact, case-sensitive string match, so an entry stored as
                // "color" is left out. OrderBy is a stable sort, so entries with the same
                // DisplayOrder keep their order from the template list.
                List<ItemUpchargeTemplate> colorOrderBy = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Color")
                                                                                .OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder)
                                                                                .ToList();
                // This is a second list over the same template objects; the loop below makes the
                // per-item copies.
                List<ItemUpchargeTemplate> colorOrderByResult = new List<ItemUpchargeTemplate>();
                colorOrderByResult = colorOrderBy.ToList();

                for (int i = 0; i < colorOrderByResult.Count; i++)
                {
                    // A new instance is made for each entry, so later changes to the by-item list
                    // leave the template entries untouched. Only the six properties set below are
                    // copied; any other property keeps the default value of a new
                    // ItemUpchargeTemplate.
                    ItemUpchargeTemplate itemUpcharge = new ItemUpchargeTemplate();

                    itemUpcharge.ID = colorOrderByResult[i].ID;
                    itemUpcharge.Description = colorOrderByResult[i].Description;
                    itemUpcharge.Price = colorOrderByResult[i].Price;
                    itemUpcharge.ExtraPieces = colorOrderByResult[i].ExtraPieces;
                    itemUpcharge.DisplayOrder = colorOrderByResult[i].DisplayOrder;
                    itemUpcharge.DropItemID = colorOrderByResult[i].DropItemID;
                    colorUpchargesByItem.Add(itemUpcharge);
                }
            }
            catch (Exception ex)
            {
                // Failures are written to the log file and shown in a message box. The method then
                // returns normally, so callers cannot tell that the list may be empty or
                // incomplete.
                GlobalModules.writeMessageToFile("Drop Off - ReadColorUpcharges() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadColorUpcharges() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Rebuilds fabricUpchargesByItem from the "Fabric" template entries in DisplayOrder order,
        /// copying them the same way ReadColorUpcharges does.
        /// </summary>
        public void ReadFabricUpcharges()
        {
            fabricUpchargesByItem = new List<ItemUpchargeTemplate>();
            try
            {
                // Exact, case-sensitive match on "Fabric"; entries with equal DisplayOrder keep
                // their template order.
                List<ItemUpchargeTemplate> orderBy = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Fabric")
                                                                                .OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder)
                                                                                .ToList();
                List<ItemUpchargeTemplate> orderByResult = new List<ItemUpchargeTemplate>();
                orderByResult = orderBy.ToList();

                for (int i = 0; i < orderByResult.Count; i++)
                {
                    // A fresh copy is made, so edits to fabric entries do not reach
                    // itemUpchargesTemplate.
                    ItemUpchargeTemplate itemUpcharge = new ItemUpchargeTemplate();

                    itemUpcharge.ID = orderByResult[i].ID;
                    itemUpcharge.Description = orderByResult[i].Description;
                    itemUpcharge.Price = orderByResult[i].Price;
                    itemUpcharge.ExtraPieces = orderByResult[i].ExtraPieces;
                    itemUpcharge.DisplayOrder = orderByResult[i].DisplayOrder;
                    itemUpcharge.DropItemID = orderByResult[i].DropItemID;
                    fabricUpchargesByItem.Add(itemUpcharge);
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and shown, and the method returns with whatever entries were
                // added before it.
                GlobalModules.writeMessageToFile("Drop Off - ReadColorUpcharges() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadColorUpcharges() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Rebuilds brandUpchargesByItem from the "Brand" template entries in DisplayOrder order,
        /// copying each one.
        /// </summary>
        public void ReadBrandUpcharges()
        {
            brandUpchargesByItem = new List<ItemUpchargeTemplate>();

            try
            {
                // Exact, case-sensitive match on "Brand".
                List<ItemUpchargeTemplate> orderBy = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Brand")
                                                                                .OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder)
                                                                                .ToList();
                List<ItemUpchargeTemplate> orderByResult = new List<ItemUpchargeTemplate>();
                orderByResult = orderBy.ToList();

                for (int i = 0; i < orderByResult.Count; i++)
                {
                    // Each brand entry is copied field by field, so the template list keeps its
                    // own objects.
                    ItemUpchargeTemplate itemUpcharge = new ItemUpchargeTemplate();

                    itemUpcharge.ID = orderByResult[i].ID;
                    itemUpcharge.Description = orderByResult[i].Description;
                    itemUpcharge.Price = orderByResult[i].Price;
                    itemUpcharge.ExtraPieces = orderByResult[i].ExtraPieces;
                    itemUpcharge.DisplayOrder = orderByResult[i].DisplayOrder;
                    itemUpcharge.DropItemID = orderByResult[i].DropItemID;
                    brandUpchargesByItem.Add(itemUpcharge);
                }
            }
            catch (Exception ex)
            {
                // Logs and shows the error, then returns normally.
                GlobalModules.writeMessageToFile("Drop Off - ReadBrandUpcharges() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadBrandUpcharges() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fills starchPatternUpchargesByItem with the "Starch" entries followed by the "Pattern"
        /// entries, each copied from the template list.
        /// </summary>
        public void ReadStarchPatternUpcharges()
        {
            starchPatternUpchargesByItem = new List<ItemUpchargeTemplate>();

            try
            {
                // The starch entries are sorted and added first.
                List<ItemUpchargeTemplate> orderByStarch = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Starch")
                                                                                .OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder)
                                                                                .ToList();
                List<ItemUpchargeTemplate> orderByStarchResult = new List<ItemUpchargeTemplate>();
                orderByStarchResult = orderByStarch.ToList();

                for (int i = 0; i < orderByStarchResult.Count; i++)
                {
                    ItemUpchargeTemplate itemUpcharge = new ItemUpchargeTemplate();

                    itemUpcharge.ID = orderByStarchResult[i].ID;
                    itemUpcharge.Description = orderByStarchResult[i].Description;
                    itemUpcharge.Price = orderByStarchResult[i].Price;
                    itemUpcharge.ExtraPieces = orderByStarchResult[i].ExtraPieces;
                    itemUpcharge.DisplayOrder = orderByStarchResult[i].DisplayOrder;
                    itemUpcharge.DropItemID = orderByStarchResult[i].DropItemID;
                    starchPatternUpchargesByItem.Add(itemUpcharge);
                }

                // Pattern entries are sorted on their own and appended after all starch entries,
                // not merged with them. For example, a pattern entry with DisplayOrder 1 still
                // comes after a starch entry with DisplayOrder 5.
                List<ItemUpchargeTemplate> orderByPattern = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Pattern")
                                                                                .OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder)
                                                                                .ToList();
                List<ItemUpchargeTemplate> orderByPatternResult = new List<ItemUpchargeTemplate>();
                orderByPatternResult = orderByPattern.ToList();

                for (int i = 0; i < orderByPatternResult.Count; i++)
                {
                    // As with starch, each pattern entry becomes a new object, so the template
                    // stays unchanged.
                    ItemUpchargeTemplate itemUpcharge = new ItemUpchargeTemplate();

                    itemUpcharge.ID = orderByPatternResult[i].ID;
                    itemUpcharge.Description = orderByPatternResult[i].Description;
                    itemUpcharge.Price = orderByPatternResult[i].Price;
                    itemUpcharge.ExtraPieces = orderByPatternResult[i].ExtraPieces;
                    itemUpcharge.DisplayOrder = orderByPatternResult[i].DisplayOrder;
                    itemUpcharge.DropItemID = orderByPatternResult[i].DropItemID;
                    starchPatternUpchargesByItem.Add(itemUpcharge);
                }
            }
            catch (Exception ex)
            {
                // If starch copying succeeds and pattern copying fails, the list keeps the starch
                // entries and only some or none of the pattern entries.
                GlobalModules.writeMessageToFile("Drop Off - ReadStarchPatternUpcharges() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadStarchPatternUpcharges() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Resets the eight both-item upcharge slots and the eight both-item color slots. It
        /// empties their labels and rebuilds the two wrapper lists so that list index i drives
        /// button i+1.
        /// </summary>
        private void initializeBothUpchargeButton()
        {
            try
            {
                // The name controls are emptied through Text and the price controls through
                // Content, so no earlier description or price stays visible.
                bothItemUpchargeName1.Text = "";
                bothItemUpchargeName2.Text = "";
                bothItemUpchargeName3.Text = "";
                bothItemUpchargeName4.Text = "";
                bothItemUpchargeName5.Text = "";
                bothItemUpchargeName6.Text = "";
                bothItemUpchargeName7.Text = "";
                bothItemUpchargeName8.Text = "";

                bothItemUpchargePrice1.Content = "";
                bothItemUpchargePrice2.Content = "";
                bothItemUpchargePrice3.Content = "";
                bothItemUpchargePrice4.Content = "";
                bothItemUpchargePrice5.Content = "";
                bothItemUpchargePrice6.Content = "";
                bothItemUpchargePrice7.Content = "";
                bothItemUpchargePrice8.Content = "";

                // The list is cleared before the slots are added, so calling this method again
                // still leaves exactly eight wrappers rather than sixteen.
                itemBothItemUpchargeButtons.Clear();
                // The wrapper links the button with its own name and price controls, so code
                // holding only the wrapper can update all three.
                UpchargeButton bothItemUpchargeButton1 = new UpchargeButton();
                bothItemUpchargeButton1.ButtonControl = btnBothItemUpcharge1;
                bothItemUpchargeButton1.LabelDescription = bothItemUpchargeName1;
                bothItemUpchargeButton1.LabelPrice = bothItemUpchargePrice1;
                // Each slot starts with UpchargeID -1 and ExtraPieces 0, so it carries no upcharge
                // id and adds no pieces until another method fills it.
                bothItemUpchargeButton1.UpchargeID = -1;
                bothItemUpchargeButton1.ExtraPieces = 0;
                itemBothItemUpchargeButtons.Add(bothItemUpchargeButton1);

                UpchargeButton bothItemUpchargeButton2 = new UpchargeButton();
                bothItemUpchargeButton2.ButtonControl = btnBothItemUpcharge2;
                bothItemUpchargeButton2.LabelDescription = bothItemUpchargeName2;
                bothItemUpchargeButton2.LabelPrice = bothItemUpchargePrice2;
                bothItemUpchargeButton2.UpchargeID = -1;
                bothItemUpchargeButton2.ExtraPieces = 0;
                itemBothItemUpchargeButtons.Add(bothItemUpchargeButton2);

                UpchargeButton bothItemUpchargeButton3 = new UpchargeButton();
                bothItemUpchargeButton3.ButtonControl = btnBothItemUpcharge3;
                bothItemUpchargeButton3.LabelDescription = bothItemUpchargeName3;
                bothItemUpchargeButton3.LabelPrice = bothItemUpchargePrice3;
                bothItemUpchargeButton3.UpchargeID = -1;
                bothItemUpchargeButton3.ExtraPieces = 0;
                itemBothItemUpchargeButtons.Add(bothItemUpchargeButton3);

                UpchargeButton bothItemUpchargeButton4 = new UpchargeButton();
                bothItemUpchargeButton4.ButtonControl = btnBothItemUpcharge4;
                bothItemUpchargeButton4.LabelDescription = bothItemUpchargeName4;
                bothItemUpchargeButton4.LabelPrice = bothItemUpchargePrice4;
                bothItemUpchargeButton4.UpchargeID = -1;
                bothItemUpchargeButton4.ExtraPieces = 0;
                itemBothItemUpchargeButtons.Add(bothItemUpchargeButton4);

                UpchargeButton bothItemUpchargeButton5 = new UpchargeButton();
                bothItemUpchargeButton5.ButtonControl = btnBothItemUpcharge5;
                bothItemUpchargeButton5.LabelDescription = bothItemUpchargeName5;
                bothItemUpchargeButton5.LabelPrice = bothItemUpchargePrice5;
                bothItemUpchargeButton5.UpchargeID = -1;
                bothItemUpchargeButton5.ExtraPieces = 0;
                itemBothItemUpchargeButtons.Add(bothItemUpchargeButton5);

                UpchargeButton bothItemUpchargeButton6 = new UpchargeButton();
                bothItemUpchargeButton6.ButtonControl = btnBothItemUpcharge6;
                bothItemUpchargeButton6.LabelDescription = bothItemUpchargeName6;
                bothItemUpchargeButton6.LabelPrice = bothItemUpchargePrice6;
                bothItemUpchargeButton6.UpchargeID = -1;
                bothItemUpchargeButton6.ExtraPieces = 0;
                itemBothItemUpchargeButtons.Add(bothItemUpchargeButton6);

                UpchargeButton bothItemUpchargeButton7 = new UpchargeButton();
                bothItemUpchargeButton7.ButtonControl = btnBothItemUpcharge7;
                bothItemUpchargeButton7.LabelDescription = bothItemUpchargeName7;
                bothItemUpchargeButton7.LabelPrice = bothItemUpchargePrice7;
                bothItemUpchargeButton7.UpchargeID = -1;
                bothItemUpchargeButton7.ExtraPieces = 0;
                itemBothItemUpchargeButtons.Add(bothItemUpchargeButton7);

                UpchargeButton bothItemUpchargeButton8 = new UpchargeButton();
                bothItemUpchargeButton8.ButtonControl = btnBothItemUpcharge8;
                bothItemUpchargeButton8.LabelDescription = bothItemUpchargeName8;
                bothItemUpchargeButton8.LabelPrice = bothItemUpchargePrice8;
                bothItemUpchargeButton8.UpchargeID = -1;
                bothItemUpchargeButton8.ExtraPieces = 0;
                itemBothItemUpchargeButtons.Add(bothItemUpchargeButton8);

                // The color slots get the same reset as the upcharge slots above.
                bothItemColorName1.Text = "";
                bothItemColorName2.Text = "";
                bothItemColorName3.Text = "";
                bothItemColorName4.Text = "";
                bothItemColorName5.Text = "";
                bothItemColorName6.Text = "";
                bothItemColorName7.Text = "";
                bothItemColorName8.Text = "";

                bothItemColorPrice1.Content = "";
                bothItemColorPrice2.Content = "";
                bothItemColorPrice3.Content = "";
                bothItemColorPrice4.Content = "";
                bothItemColorPrice5.Content = "";
                bothItemColorPrice6.Content = "";
                bothItemColorPrice7.Content = "";
                bothItemColorPrice8.Content = "";

                // The color list is cleared so that repeated calls keep exactly eight color
                // wrappers.
                itemBothItemColorButtons.Clear();
                UpchargeButton bothItemColorButton1 = new UpchargeButton();
                bothItemColorButton1.ButtonControl = btnBothItemColor1;
                bothItemColorButton1.LabelDescription = bothItemColorName1;
                // Only the color wrappers are given PanelColor, the panel for each color slot; the
                // plain upcharge wrappers do not set it.
                bothItemColorButton1.PanelColor = bothItemColorPanel1;
                bothItemColorButton1.LabelPrice = bothItemColorPrice1;

                bothItemColorButton1.UpchargeID = -1;
                bothItemColorButton1.ExtraPieces = 0;
                itemBothItemColorButtons.Add(bothItemColorButton1);

                UpchargeButton bothItemColorButton2 = new UpchargeButton();
                bothItemColorButton2.ButtonControl = btnBothItemColor2;
                bothItemColorButton2.LabelDescription = bothItemColorName2;
                bothItemColorButton2.PanelColor = bothItemColorPanel2;
                bothItemColorButton2.LabelPrice = bothItemColorPrice2;
                bothItemColorButton2.UpchargeID = -1;
                bothItemColorButton2.ExtraPieces = 0;
                itemBothItemColorButtons.Add(bothItemColorButton2);

                UpchargeButton bothItemColorButton3 = new UpchargeButton();
                bothItemColorButton3.ButtonControl = btnBothItemColor3;
                bothItemColorButton3.LabelDescription = bothItemColorName3;
                bothItemColorButton3.PanelColor = bothItemColorPanel3;
                bothItemColorButton3.LabelPrice = bothItemColorPrice3;
                bothItemColorButton3.UpchargeID = -1;
                bothItemColorButton3.ExtraPieces = 0;
                itemBothItemColorButtons.Add(bothItemColorButton3);

                UpchargeButton bothItemColorButton4 = new UpchargeButton();
                bothItemColorButton4.ButtonControl = btnBothItemColor4;
                bothItemColorButton4.LabelDescription = bothItemColorName4;
                bothItemColorButton4.PanelColor = bothItemColorPanel4;
                bothItemColorButton4.LabelPrice = bothItemColorPrice4;
                bothItemColorButton4.UpchargeID = -1;
                bothItemColorButton4.ExtraPieces = 0;
                itemBothItemColorButtons.Add(bothItemColorButton4);

                UpchargeButton bothItemColorButton5 = new UpchargeButton();
                bothItemColorButton5.ButtonControl = btnBothItemColor5;
                bothItemColorButton5.LabelDescription = bothItemColorName5;
                bothItemColorButton5.PanelColor = bothItemColorPanel5;
                bothItemColorButton5.LabelPrice = bothItemColorPrice5;
                bothItemColorButton5.UpchargeID = -1;
                bothItemColorButton5.ExtraPieces = 0;
                itemBothItemColorButtons.Add(bothItemColorButton5);

                UpchargeButton bothItemColorButton6 = new UpchargeButton();
                bothItemColorButton6.ButtonControl = btnBothItemColor6;
                bothItemColorButton6.LabelDescription = bothItemColorName6;
                bothItemColorButton6.PanelColor = bothItemColorPanel6;
                bothItemColorButton6.LabelPrice = bothItemColorPrice6;
                bothItemColorButton6.UpchargeID = -1;
                bothItemColorButton6.ExtraPieces = 0;
                itemBothItemColorButtons.Add(bothItemColorButton6);

                UpchargeButton bothItemColorButton7 = new UpchargeButton();
                bothItemColorButton7.ButtonControl = btnBothItemColor7;
                bothItemColorButton7.LabelDescription = bothItemColorName7;
                bothItemColorButton7.PanelColor = bothItemColorPanel7;
                bothItemColorButton7.LabelPrice = bothItemColorPrice7;
                bothItemColorButton7.UpchargeID = -1;
                bothItemColorButton7.ExtraPieces = 0;
                itemBothItemColorButtons.Add(bothItemColorButton7);

                UpchargeButton bothItemColorButton8 = new UpchargeButton();
                bothItemColorButton8.ButtonControl = btnBothItemColor8;
                bothItemColorButton8.LabelDescription = bothItemColorName8;
                bothItemColorButton8.PanelColor = bothItemColorPanel8;
                bothItemColorButton8.LabelPrice = bothItemColorPrice8;
                bothItemColorButton8.UpchargeID = -1;
                bothItemColorButton8.ExtraPieces = 0;
                itemBothItemColorButtons.Add(bothItemColorButton8);
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown. The lists can be left partly rebuilt, because
                // the slots added before the failure stay in place.
                GlobalModules.writeMessageToFile("Drop Off - initializeBothUpchargeButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeBothUpchargeButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Resets the fifteen single-item upcharge slots: it blanks every name and price control
        /// and rebuilds itemUpchargeButtons in slot order 1 to 15.
        /// </summary>
        private void initializeItemUpchargeButton()
        {
            try
            {

                // The labels are cleared here, separately from the list, so blank buttons show no
                // text even before any upcharges are loaded into them.
                ItemUpchargeName1.Text = "";
                ItemUpchargeName2.Text = "";
                ItemUpchargeName3.Text = "";
                ItemUpchargeName4.Text = "";
                ItemUpchargeName5.Text = "";
                ItemUpchargeName6.Text = "";
                ItemUpchargeName7.Text = "";
                ItemUpchargeName8.Text = "";
                ItemUpchargeName9.Text = "";
                ItemUpchargeName10.Text = "";
                ItemUpchargeName11.Text = "";
                ItemUpchargeName12.Text = "";
                ItemUpchargeName13.Text = "";
                ItemUpchargeName14.Text = "";
                ItemUpchargeName15.Text = "";

                ItemUpchargePrice1.Content = "";
                ItemUpchargePrice2.Content = "";
                ItemUpchargePrice3.Content = "";
                ItemUpchargePrice4.Content = "";
                ItemUpchargePrice5.Content = "";
                ItemUpchargePrice6.Content = "";
                ItemUpchargePrice7.Content = "";
                ItemUpchargePrice8.Content = "";
                ItemUpchargePrice9.Content = "";
                ItemUpchargePrice10.Content = "";
                ItemUpchargePrice11.Content = "";
                ItemUpchargePrice12.Content = "";
                ItemUpchargePrice13.Content = "";
                ItemUpchargePrice14.Content = "";
                ItemUpchargePrice15.Content = "";

                // Clearing first keeps the list at exactly fifteen wrappers however often this
                // method runs.
                itemUpchargeButtons.Clear();
                // Wrappers are added in button number order, so itemUpchargeButtons[0] is button 1
                // and itemUpchargeButtons[14] is button 15.
                UpchargeButton itemUpchargeButton1 = new UpchargeButton();
                itemUpchargeButton1.ButtonControl = btnItemUpcharge1;
                itemUpchargeButton1.LabelDescription = ItemUpchargeName1;
                itemUpchargeButton1.LabelPrice = ItemUpchargePrice1;
                itemUpchargeButton1.UpchargeID = -1;
                itemUpchargeButton1.ExtraPieces = 0;
                itemUpchargeButtons.Add(itemUpchargeButton1);

                UpchargeButton itemUpchargeButton2 = new UpchargeButton();
                itemUpchargeButton2.ButtonControl = btnItemUpcharge2;
                itemUpchargeButton2.LabelDescription = ItemUpchargeName2;
                itemUpchargeButton2.LabelPrice = ItemUpchargePrice2;
                itemUpchargeButton2.UpchargeID = -1;
                itemUpchargeButton2.ExtraPieces = 0;
                itemUpchargeButtons.Add(itemUpchargeButton2);

                UpchargeButton itemUpchargeButton3 = new UpchargeButton();
                itemUpchargeButton3.ButtonControl = btnItemUpcharge3;
                itemUpchargeButton3.LabelDescription = ItemUpchargeName3;
                itemUpchargeButton3.LabelPrice = ItemUpchargePrice3;
                itemUpchargeButton3.UpchargeID = -1;
                itemUpchargeButton3.ExtraPieces = 0;
                itemUpchargeButtons.Add(itemUpchargeButton3);

                UpchargeButton itemUpchargeButton4 = new UpchargeButton();
                itemUpchargeButton4.ButtonControl = btnItemUpcharge4;
                itemUpchargeButton4.LabelDescription = ItemUpchargeName4;
                itemUpchargeButton4.LabelPrice = ItemUpchargePrice4;
                itemUpchargeButton4.UpchargeID = -1;
                itemUpchargeButton4.ExtraPieces = 0;
                itemUpchargeButtons.Add(itemUpchargeButton4);

                UpchargeButton itemUpchargeButton5 = new UpchargeButton();
                itemUpchargeButton5.ButtonControl = btnItemUpcharge5;
                itemUpchargeButton5.LabelDescription = ItemUpchargeName5;
                itemUpchargeButton5.LabelPrice = ItemUpchargePrice5;
                itemUpchargeButton5.UpchargeID = -1;
                itemUpchargeButton5.ExtraPieces = 0;
                itemUpchargeButtons.Add(itemUpchargeButton5);

                UpchargeButton itemUpchargeButton6 = new UpchargeButton();
                itemUpchargeButton6.ButtonControl = btnItemUpcharge6;
                itemUpchargeButton6.LabelDescription = ItemUpchargeName6;
                itemUpchargeButton6.LabelPrice = ItemUpchargePrice6;
                itemUpchargeButton6.UpchargeID = -1;
                itemUpchargeButton6.ExtraPieces = 0;
                itemUpchargeButtons.Add(itemUpchargeButton6);

                UpchargeButton itemUpchargeButton7 = new UpchargeButton();
                itemUpchargeButton7.ButtonControl = btnItemUpcharge7;
                itemUpchargeButton7.LabelDescription = ItemUpchargeName7;
                itemUpchargeButton7.LabelPrice = ItemUpchargePrice7;
                itemUpchargeButton7.UpchargeID = -1;
                itemUpchargeButton7.ExtraPieces = 0;
                itemUpchargeButtons.Add(itemUpchargeButton7);

                UpchargeButton itemUpchargeButton8 = new UpchargeButton();
                itemUpchargeButton8.ButtonControl = btnItemUpcharge8;
                itemUpchargeButton8.LabelDescription = ItemUpchargeName8;
                itemUpchargeButton8.LabelPrice = ItemUpchargePrice8;
                itemUpchargeButton8.UpchargeID = -1;
                itemUpchargeButton8.ExtraPieces = 0;
                itemUpchargeButtons.Add(itemUpchargeButton8);

                UpchargeButton itemUpchargeButton9 = new UpchargeButton();
                itemUpchargeButton9.ButtonControl = btnItemUpcharge9;
                itemUpchargeButton9.LabelDescription = ItemUpchargeName9;
                itemUpchargeButton9.LabelPrice = ItemUpchargePrice9;
                itemUpchargeButton9.UpchargeID = -1;
                itemUpchargeButton9.ExtraPieces = 0;
                itemUpchargeButtons.Add(itemUpchargeButton9);

                UpchargeButton itemUpchargeButton10 = new UpchargeButton();
                itemUpchargeButton10.ButtonControl = btnItemUpcharge10;
                itemUpchargeButton10.LabelDescription = ItemUpchargeName10;
                itemUpchargeButton10.LabelPrice = ItemUpchargePrice10;
                itemUpchargeButton10.UpchargeID = -1;
                itemUpchargeButton10.ExtraPieces = 0;
                itemUpchargeButtons.Add(itemUpchargeButton10);

                UpchargeButton itemUpchargeButton11 = new UpchargeButton();
                itemUpchargeButton11.ButtonControl = btnItemUpcharge11;
                itemUpchargeButton11.LabelDescription = ItemUpchargeName11;
                itemUpchargeButton11.LabelPrice = ItemUpchargePrice11;
                itemUpchargeButton11.UpchargeID = -1;
                itemUpchargeButton11.ExtraPieces = 0;
                itemUpchargeButtons.Add(itemUpchargeButton11);

                UpchargeButton itemUpchargeButton12 = new UpchargeButton();
                itemUpchargeButton12.ButtonControl = btnItemUpcharge12;
                itemUpchargeButton12.LabelDescription = ItemUpchargeName12;
                itemUpchargeButton12.LabelPrice = ItemUpchargePrice12;
                itemUpchargeButton12.UpchargeID = -1;
                itemUpchargeButton12.ExtraPieces = 0;
                itemUpchargeButtons.Add(itemUpchargeButton12);

                UpchargeButton itemUpchargeButton13 = new UpchargeButton();
                itemUpchargeButton13.ButtonControl = btnItemUpcharge13;
                itemUpchargeButton13.LabelDescription = ItemUpchargeName13;
                itemUpchargeButton13.LabelPrice = ItemUpchargePrice13;
                itemUpchargeButton13.UpchargeID = -1;
                itemUpchargeButton13.ExtraPieces = 0;
                itemUpchargeButtons.Add(itemUpchargeButton13);

                UpchargeButton itemUpchargeButton14 = new UpchargeButton();
                itemUpchargeButton14.ButtonControl = btnItemUpcharge14;
                itemUpchargeButton14.LabelDescription = ItemUpchargeName14;
                itemUpchargeButton14.LabelPrice = ItemUpchargePrice14;
                itemUpchargeButton14.UpchargeID = -1;
                itemUpchargeButton14.ExtraPieces = 0;
                itemUpchargeButtons.Add(itemUpchargeButton14);

                UpchargeButton itemUpchargeButton15 = new UpchargeButton();
                itemUpchargeButton15.ButtonControl = btnItemUpcharge15;
                itemUpchargeButton15.LabelDescription = ItemUpchargeName15;
                itemUpchargeButton15.LabelPrice = ItemUpchargePrice15;
                itemUpchargeButton15.UpchargeID = -1;
                itemUpchargeButton15.ExtraPieces = 0;
                itemUpchargeButtons.Add(itemUpchargeButton15);
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown, and the wrappers added before it stay in the
                // list.
                GlobalModules.writeMessageToFile("Drop Off - initializeItemUpchargeButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeItemUpchargeButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Formats Page_DueDateTime as the upper-case short day name, the hour without a leading
        /// zero, the AM/PM designator and then month/day/two-digit year. As a side effect, it sets
        /// boSameDayService.
        /// </summary>
        private string getPickupDateElite()
        {
            string due = "";
            // "hh" is the 12-hour clock with two digits, so 9 in the evening gives "09".
            string dtHour = string.Format("{0:hh}", this.Page_DueDateTime);
            // Removes one leading zero, so "09" becomes "9" while "10", "11" and "12" are left
            // unchanged.
            if (dtHour.Substring(0, 1) == "0") dtHour = dtHour.Substring(1);
            // Both branches build the same text, so minutes never appear in the result. For
            // example, a due time of 9:30 in the evening gives the hour "9" followed by "PM", the
            // same as 9:00 would. The day name and the AM/PM designator both come from the current
            // culture.
            if (string.Format("{0:mm}", this.Page_DueDateTime) == "00")
                due = string.Format("{0:ddd}", this.Page_DueDateTime).ToUpper() + " " + dtHour + string.Format("{0:tt}", this.Page_DueDateTime) + " " + this.Page_DueDateTime.ToString("MM/dd/yy");
            else
                due = string.Format("{0:ddd}", this.Page_DueDateTime).ToUpper() + " " + dtHour + string.Format("{0:tt}", this.Page_DueDateTime) + " " + this.Page_DueDateTime.ToString("MM/dd/yy");

            // boSameDayService is set when the due date is today
            if (Page_DueDateTime.ToShortDateString() == DateTime.Today.ToShortDateString())
                boSameDayService = true;
            else boSameDayService = false;

            // Returns the formatted text only after boSameDayService has been updated, so callers
            // that read the flag after this call see the current due date's value.
            return due;
        }

        private void adjustAmount()
        {
        }

        /// <summary>
        /// Make due date and time
        /// </summary>
        /// <returns></returns>
        private DateTime makeDueDateTime()
        {
            // Returns the stored due date and time unchanged; nothing is combined or computed
            // here.
            return Page_DueDateTime;
        }

        /// <summary>
        /// Opens the customer's history window and passes on the customer's display details and the
        /// current invoice number.
        /// </summary>
        private void returnToHistory()
        {
            try
            {
                // History is built for customer.ID, so customer must be set before this call. If
                // it is null, the catch below shows the exception instead of switching windows.
                History history = new History(customer.ID);
                history.CustomerName = customer.LastName + "," + customer.FirstName;
                // The phone parts are joined with no separators and the name is joined as
                // "Last,First" with no space, so the history window receives those exact strings.
                history.CustomerPhoneNo = customer.PhoneArea + customer.PhoneMid + customer.PhoneLast;
                // The address is passed as street, a space, city, a comma and a space, state, a
                // space, then zip code.
                history.CustomerAddress = customer.Address + " " + customer.City + ", " + customer.State + " " + customer.Zipcode;
                history.CustomerCredit = customer.Credit;
                // The invoice number is passed as text, so an unset Page_invoiceNo arrives as
                // "-1".
                history.InvoiceNo = Page_invoiceNo.ToString();
                // JumpToWindow is handed both the current window and the new history window to
                // make the switch.
                MainModule.Common.GlobalModules.JumpToWindow(this, history);

            }
            catch (Exception exp)
            {
                // Unlike the other catch blocks in this class, this one shows the full exception
                // text and writes nothing to the log file.
                MessageBox.Show(exp.ToString());
            }
        }

        /// <summary>
        /// Keeps the slip's environmental-charge line in step with the rest of the order. When
        /// Options.EnvOption is 90, it takes a percentage of the other lines' SubtotalButAL and
        /// either updates the existing charge line or adds a new one.
        /// </summary>
        private void checkEnvironmetalCharge()
        {
            // EnvOption 0 turns the charge off. Any value other than 0 or 90 also changes nothing,
            // because only the 90 branch below does any work.
            if (Common.Options.EnvOption == 0)
                return;

            var sli = new List<Model.SlipItem>();


            if (Common.Options.EnvOption == 90)
            {
                
                // SubtotalButAL is summed over every line except the charge line itself. This way,
                // running the method again does not feed the previous charge back into the base
                // amount.
                decimal SubtotalButAL = 0;
                for (int i = 0; i < slipItems.Count; i++)
                {

                    // The match upper-cases the description and tests containment, so
                    // "Environmental charge" or any description that contains that phrase counts
                    // as a charge line and is left out of the sum.
                    if (!slipItems[i].ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE"))
                        SubtotalButAL += slipItems[i].SubtotalButAL;
                }

                // With a zero base, the method returns before anything is changed or redrawn, so
                // an existing charge line keeps its earlier amount.
                if (SubtotalButAL == 0)
                {
                    return;
                }


                // Collects every line whose description contains the phrase; only the first one
                // found is updated below.
                sli = slipItems.Where(slipItem => slipItem.ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE")).ToList<Model.SlipItem>();

                if (sli.Count > 0)
                {
                    // dEnvRate is a percent. With a base of 100.00 and dEnvRate 3, the charge is
                    // 100.00 × 0.03 = 3.00. The rate times 0.01 is worked out as a double and then
                    // converted to decimal.
                    sli[0].SubtotalButAL = SubtotalButAL * Convert.ToDecimal(Common.Options.dEnvRate * 0.01);
                    sli[0].Subtotal = sli[0].SubtotalButAL;
                    // Only FinalPrice is rounded to cents; Subtotal and UnitPrice keep the full
                    // result. For example, 3% of 33.33 gives a Subtotal of 0.9999 and a FinalPrice
                    // of 1.00.
                    sli[0].FinalPrice = Math.Round(sli[0].Subtotal - sli[0].Discount + sli[0].Tax, 2);
                    sli[0].UnitPrice = sli[0].Subtotal;
                }

                else
                {
                    // No charge line exists yet, so a new one is built with the same amount rule
                    // as above.
                    Model.SlipItem slipItem = new Model.SlipItem();
                    slipItem.ID = Guid.NewGuid();
                    // SerialNo is one more than the current line count, so the new line is
                    // numbered after every existing line.
                    slipItem.SerialNo = slipItems.Count + 1;
                    slipItem.ItemID = 9999991;
                    slipItem.ItemDescription = "Environmental Charge";
                    slipItem.listSlipItemOptions = new List<Model.SlipItemOption>();
                    // Quantity and pieces are 0, so the charge line adds nothing to piece counts.
                    slipItem.Quantity = 0;
                    slipItem.Pieces = 0;
                    slipItem.UnitPieces = 0;
                    slipItem.Subtotal = SubtotalButAL * Convert.ToDecimal(Common.Options.dEnvRate * 0.01);
                    slipItem.SubtotalButAL = slipItem.Subtotal;
                    // SubtotalAL is 0 and the whole amount sits in SubtotalButAL, so the charge is
                    // counted in the non-alteration part.
                    slipItem.SubtotalAL = 0;
                    slipItem.Discount = 0;
                    // Discount and Tax are both 0 here, so these three steps leave FinalPrice
                    // equal to Subtotal rounded to cents.
                    slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;
                    slipItem.Tax = 0;
                    slipItem.FinalPrice = slipItem.FinalPrice + slipItem.Tax;
                    slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2);
                    slipItem.UnitPrice = slipItem.Subtotal;
                    slipItem.IsFuturePrice = false;
                    slipItem.IsPictureTaken = false;
                    slipItem.IsSplit = false;
                    // Convert.ToDateTime of a null string returns DateTime.MinValue, so the pickup
                    // and edit dates start at that minimum value rather than a real date.
                    slipItem.PickupDate = Convert.ToDateTime((string)null);
                    slipItem.EditDate = Convert.ToDateTime((string)null);
                    slipItem.CreateDate = DateTime.Now;
                    slipItem.CreateEmpID = Common.SettingInfo.EmployeeID;
                    // The line takes the currently selected service group and its code, so it is
                    // filed under whichever group button is active at that moment.
                    slipItem.GroupID = Page_intCurrentGroup;
                    slipItem.ItemCode = getCurrentGroupCode(Page_intCurrentGroup);
                    slipItem.intButtonIndex = -1;
                    // IsSeperate is true only when Page_intMergeOrSeperate is 1; any other value
                    // leaves it false.
                    if (Page_intMergeOrSeperate == 1)
                        slipItem.IsSeperate = true;
                    else
                        slipItem.IsSeperate = false;

                    slipItems.Add(slipItem);
                }
                // The invoice grid is rebuilt after either the update or the add, but not after
                // the early returns above.
                reOrganizeInVoiceGrid();
            }
        }
    }
}
