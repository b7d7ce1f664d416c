/*
 * A WPF sales screen that loads active categories and items from SQL Server, shows them on 7
 * category buttons and 26 item buttons, builds the current sale from button clicks or scanned
 * UPCs, and takes payment through a pop-up pay panel. The list slipItems holds the sale lines and
 * is the one source for the invoice grid; reOrganizeInVoiceGrid turns it into grid rows, total
 * labels and the slip header. The field Page_NumberPadForWHAT records which field the number pad
 * is editing: the quantity of the selected line, a payment amount or a discount percent. At
 * checkout, btnFinish_Click opens the pay panel, the cash, card and check toggles split the amount
 * due, and txtPrepay_TextChanged works out the zero-pay surcharge, the amount tendered and the
 * change. btnPPOK_Click then validates the payment and calls printReceipt, which saves the
 * invoice, lowers stock and prints. It then records the payment in the Income table and reloads
 * the items for the next sale.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MainModule.Common;
using MainModule.Drop;
using MainModule.Model;
using Microsoft.VisualBasic;
using System.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace MainModule.Royal.SaleItemsFolder
{
    /// <summary>
    /// Interaction logic for SaleItems.xaml
    /// </summary>
    public partial class SaleItemsMain : UserControl
    {

        /// <summary>
        /// Public wrapper over gridItems, the collection that reOrganizeInVoiceGrid clears and
        /// refills. The setter swaps the instance, so code holding the old collection stops seeing
        /// later rebuilds.
        /// </summary>
        public ObservableCollection<GridItem> GridItems
        {
            get { return gridItems; }
            set { gridItems = value; }
        }

        /// <summary>
        /// Active categories in DisplayOrder, filled by readCategories. They are looked up by ID
        /// for a button colour (getBrush) and for the tax rate of a new sale line (Item_Clicked,
        /// txtUPC_KeyDown).
        /// </summary>
        List<SalesItemCategory> salesItemCategories = new List<SalesItemCategory>();
        /// <summary>
        /// Seven wrappers built by initCategoriesControls; index i wraps btnCat(i+1), and
        /// btnCategory_Clicked relies on that mapping.
        /// </summary>
        List<CategoryButton> categoryButtons = new List<CategoryButton>();

        /// <summary>
        /// Every active item as read by readItems. salesItems below is the filtered, ordered view
        /// that the item buttons page through, 26 items to a page.
        /// </summary>
        List<SalesItem> salesItemsEvery = new List<SalesItem>();
        List<SalesItem> salesItems = new List<SalesItem>();
        /// <summary>
        /// Twenty-six wrappers built by initItemsControls; index i wraps btnItem(i+1), and
        /// Item_Clicked maps a button name back to its index.
        /// </summary>
        List<SalesItemButton> itemButtons = new List<SalesItemButton>();

        /// <summary>
        /// Database ID of the category last chosen with a category button; it stays -1 until one is
        /// clicked.
        /// </summary>
        int Page_CurrentCatogoryID = -1;

        /// <summary>
        /// Zero-based page of categories, 7 per page, read by setCategoriesToButton; it starts at
        /// 0.
        /// </summary>
        private int Page_CurrentCategoryPage;
        /// <summary>
        /// Zero-based page within salesItems, 26 items per page; the category and All handlers
        /// reset it to 0.
        /// </summary>
        private int Page_CurrentItemPage;
        private string Page_CategoryColorCode = "#EFEFEF";
        /// <summary>
        /// Mode code that routes number pad input: 1 sets the selected line's quantity, 10 means
        /// the pay panel has just opened, 11 to 14 are the cash, card, check and credit fields, 30
        /// is the discount percent, and -1 is set when the discount panel closes.
        /// </summary>
        private int Page_NumberPadForWHAT = 0;
        /// <summary>
        /// Receipt number set by getInvoiceNo while printing; saveInvoice, the history log line and
        /// the Income row reuse it.
        /// </summary>
        private int Page_invoiceNo = 0;
        /// <summary>
        /// Lines of the current sale. Their order matches the rows of dgInvoice, because
        /// reOrganizeInVoiceGrid adds one grid row per line in list order; delete, price change and
        /// quantity edits index this list with dgInvoice.SelectedIndex.
        /// </summary>
        List<SalesSlipItem> slipItems = new List<SalesSlipItem>();

        /// <summary>
        /// Header totals of the current sale. reOrganizeInVoiceGrid writes them, and saveInvoice
        /// and the receipt printers read them.
        /// </summary>
        Slip slip;

        /// <summary>
        /// ID of the invoice row and the InvoiceID of every item row saved for this sale;
        /// initializeSlipInfo creates a new one for each sale.
        /// </summary>
        Guid slipGuid;
        Guid slipItemGuid;
        Guid currentSLipItemGUid;

        /// <summary>
        /// Percent rate parsed from Options.ZeroPayRate in txtPrepay_TextChanged; decZeropay holds
        /// the resulting surcharge on the card amount.
        /// </summary>
        decimal _zeropayRate = 0.0m;
        decimal decZeropay = 0.0m;
        /// <summary>
        /// Amounts split across the payment methods. The toggle handlers and txtPrepay_TextChanged
        /// refresh them from the text fields, and btnPPOK_Click reads the card amount to choose the
        /// card-terminal path.
        /// </summary>
        decimal decPrepayCash = 0.0m;
        decimal decPrepayCard = 0.0m;
        decimal decPrepayCheck = 0.0m;
        decimal decPrepayCredit = 0.0m;
        decimal Page_Credit = 0.0m;
        bool bCancelZeropayClicked = false;       // True when the zero-pay charge was cancelled on the payment grid

        /// <summary>
        /// Invoice printer name, copied from SettingInfo when the control loads and used for
        /// receipt copies.
        /// </summary>
        string PrinterName = "";
        ObservableCollection<GridItem> gridItems = new ObservableCollection<GridItem>();
        /// <summary>
        /// Text of lblFinal saved when the pay panel opens. txtPrepay_TextChanged overwrites
        /// lblFinal with a total that includes the surcharge, and btnPPCancel_Click puts this text
        /// back.
        /// </summary>
        string sFinalBackup = "";
        bool bInvoiceSaveFailed = false;          // True when saveInvoice could not write the invoice

        /// <summary>
        /// Reads the data and prepares the controls in this order. The item buttons stay blank
        /// here; the Loaded handler fills them by raising the All button's click.
        /// </summary>
        public SaleItemsMain()
        {
            InitializeComponent();

            // Categories go first, because setCategoriesToButton colours the buttons from
            // salesItemCategories, and later item colours and tax lookups search that list.
            readCategories();
            initCategoriesControls();
            setCategoriesToButton();

            readItems();
            initItemsControls();

            // Starts an empty sale: a new slip and invoice ID, no lines and zeroed total labels.
            initializeSlipInfo();
        }

        /// <summary>
        /// Runs once the control is in the visual tree: it hides the controls used only in some
        /// modes, hooks row focusing on the invoice grid, wakes the printer, puts focus on the UPC
        /// box, fills the item buttons and hides the zero-pay controls when no rate is set.
        /// </summary>
        private void SaleItemsMainUI_Loaded(object sender, RoutedEventArgs e)
        {
            btnItemDCDollar.Visibility = Visibility.Hidden;
            lblInputCount.Content = "";
            lblInputCount.Visibility = Visibility.Hidden;
            // Each time the grid regenerates its rows, the handler moves focus past the last row
            // and back to the UPC box, so a barcode scan always lands in txtUPC.
            dgInvoice.ItemContainerGenerator.StatusChanged += dgInvoiceItemContainerGenerator_StatusChanged;
            PrinterName = SettingInfo.InvoicePrinterName;
            RawPrinterHelper.WakeUpPrinter(PrinterName, RawPrinterHelper.escClear);

            grdPrePay.Visibility = Visibility.Hidden;
            grdDiscount.Visibility = Visibility.Hidden;
            txtUPC.Text = "";
            txtUPC.Focus();

            // Raising Click on btnAll runs btnAll_Click, which builds salesItems from every
            // category and fills the first page; this needs the itemButtons list the constructor
            // built.
            btnAll.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            organazeStoreOptions();
        }

        /// <summary>
        /// Hides the zero-pay cancel button and its labels when the store's rate is an empty string
        /// or exactly "0"; any other text, such as "0.0", leaves them visible.
        /// </summary>
        private void organazeStoreOptions()
        {
            if (Options.ZeroPayRate == "" || Options.ZeroPayRate == "0")
            {
                btnCancelZeropay.Visibility = Visibility.Hidden;
                lblZeropay.Visibility = Visibility.Hidden;
                lblZeropayTitle.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Appends one SalesItemCategory per active SalesCategory row to salesItemCategories,
        /// ordered by DisplayOrder. It does not clear the list first, so every caller that reloads
        /// clears it beforehand.
        /// </summary>
        public void readCategories()
        {
            try
            {
                SqlConnection connection = new SqlConnection(DBConnectionInfo.dbConnectionString);

                string strSql = "Select * From SalesCategory where ( Active = 'True' ) order by DisplayOrder;";
                SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(strSql, connection) { CommandType = CommandType.Text });
                DataSet ds = new DataSet();

                // SqlDataAdapter.Fill opens the closed connection itself and closes it again after
                // the query.
                da.Fill(ds);

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    SalesItemCategory category = new SalesItemCategory();
                    category.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                    category.Description = Convert.ToString(ds.Tables[0].Rows[i]["Description"]);
                    category.TaxRate = Convert.ToDouble(ds.Tables[0].Rows[i]["TaxRate"]);
                    category.ColorCode = Convert.ToString(ds.Tables[0].Rows[i]["ColorCode"]);
                    // A NULL colour converts to an empty string through Convert.ToString, so both
                    // NULL and blank get the default light grey, the same colour as FromArgb(255,
                    // 239, 239, 239).
                    if (category.ColorCode == "")
                    {
                        category.ColorCode = category.ColorCode = "#EFEFEF";
                    }

                    salesItemCategories.Add(category);
                }
                connection.Close();
            }
            catch (Exception ex)
            {
                // On any failure the error is only shown; categories added before the failing row
                // stay in the list.
                System.Windows.MessageBox.Show("salesItem - readCategories() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Resets the seven category buttons to blank labels and the default grey, and rebuilds
        /// categoryButtons so that index i wraps btnCat(i+1). Every wrapper starts with CategoryID
        /// -1 and tax rate 0 until setCategoriesToButton assigns a category.
        /// </summary>
        public void initCategoriesControls()
        {
            // The list is rebuilt from scratch, so calling this twice does not leave 14 wrappers
            // behind.
            categoryButtons.Clear();

            CategoryName1.Content = "";
            CategoryName2.Content = "";
            CategoryName3.Content = "";
            CategoryName4.Content = "";
            CategoryName5.Content = "";
            CategoryName6.Content = "";
            CategoryName7.Content = "";


            CategoryButton btnCate1 = new CategoryButton();

            btnCat1.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 239, 239, 239));

            btnCate1.ButtonControl = btnCat1;
            btnCate1.Description = CategoryName1;
            btnCate1.TaxRate = 0;
            btnCate1.CategoryID = -1;

            categoryButtons.Add(btnCate1);

            CategoryButton btnCate2 = new CategoryButton();

            btnCat2.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 239, 239, 239));

            btnCate2.ButtonControl = btnCat2;
            btnCate2.Description = CategoryName2;
            btnCate2.TaxRate = 0;
            btnCate2.CategoryID = -1;

            categoryButtons.Add(btnCate2);

            CategoryButton btnCate3 = new CategoryButton();

            btnCat3.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 239, 239, 239));

            btnCate3.ButtonControl = btnCat3;
            btnCate3.Description = CategoryName3;
            btnCate3.TaxRate = 0;
            btnCate3.CategoryID = -1;

            categoryButtons.Add(btnCate3);

            CategoryButton btnCate4 = new CategoryButton();

            btnCat4.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 239, 239, 239));

            btnCate4.ButtonControl = btnCat4;
            btnCate4.Description = CategoryName4;
            btnCate4.TaxRate = 0;
            btnCate4.CategoryID = -1;

            categoryButtons.Add(btnCate4);

            CategoryButton btnCate5 = new CategoryButton();

            btnCat5.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 239, 239, 239));

            btnCate5.ButtonControl = btnCat5;
            btnCate5.Description = CategoryName5;
            btnCate5.TaxRate = 0;
            btnCate5.CategoryID = -1;

            categoryButtons.Add(btnCate5);

            CategoryButton btnCate6 = new CategoryButton();

            btnCat6.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 239, 239, 239));

            btnCate6.ButtonControl = btnCat6;
            btnCate6.Description = CategoryName6;
            btnCate6.TaxRate = 0;
            btnCate6.CategoryID = -1;

            categoryButtons.Add(btnCate6);

            CategoryButton btnCate7 = new CategoryButton();

            btnCat7.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 239, 239, 239));

            btnCate7.ButtonControl = btnCat7;
            btnCate7.Description = CategoryName7;
            btnCate7.TaxRate = 0;
            btnCate7.CategoryID = -1;

            categoryButtons.Add(btnCate7);
        }

        /// <summary>
        /// Copies up to seven categories of the current page onto the buttons: the name into the
        /// label, the ID into the wrapper and the colour into the background. With page 0 and four
        /// categories, the loop fills buttons 1 to 4 and stops at i = 3, because i + 1 equals the
        /// count; buttons 5 to 7 keep the blank label and ID -1.
        /// </summary>
        public void setCategoriesToButton()
        {
            // With no categories there is nothing to show, and the loop below would index an empty
            // list.
            if (salesItemCategories.Count < 1)
            {
                return;
            }

            int cnt = 0;

            cnt = (Page_CurrentCategoryPage) * 7;

            for (int i = cnt; i < cnt + 7; i++)
            {
                categoryButtons[(i + cnt)].Description.Content = salesItemCategories[i].Description;
                categoryButtons[(i + cnt)].CategoryID = salesItemCategories[i].ID;
                // ColorCode must be a string ColorConverter can parse, such as "#EFEFEF";
                // readCategories supplies that default when the column is blank.
                SolidColorBrush brushColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(salesItemCategories[i].ColorCode));
                categoryButtons[(i + cnt)].ButtonControl.Background = brushColor;
                if ((i + 1) == salesItemCategories.Count)
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Appends every active SalesItem row to salesItemsEvery in DisplayOrder. The SalesPrice
        /// column becomes Price, SalesCategory becomes CategoryID, and the tax rate is rounded to 5
        /// decimal places. A NULL in any of the integer or decimal columns makes its Convert call
        /// throw, which ends the load with a message box.
        /// </summary>
        public void readItems()
        {
            try
            {
                SqlConnection connection = new SqlConnection(DBConnectionInfo.dbConnectionString);

                string strSql = "Select * From SalesItem where ( Active = 'True' ) order by DisplayOrder;";
                SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(strSql, connection) { CommandType = CommandType.Text });
                DataSet ds = new DataSet();

                da.Fill(ds);

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    SalesItem item = new SalesItem();
                    item.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                    item.Description = Convert.ToString(ds.Tables[0].Rows[i]["Description"]);
                    // A stored rate of 0.0825 stays 0.0825; a value with more than 5 decimals,
                    // such as 0.0825004, becomes 0.0825.
                    item.TaxRate = Math.Round(Convert.ToDouble(ds.Tables[0].Rows[i]["TaxRate"]), 5);
                    item.DisplayOrder = Convert.ToInt32(ds.Tables[0].Rows[i]["DisplayOrder"]);
                    item.Price = Convert.ToDecimal(ds.Tables[0].Rows[i]["SalesPrice"]);
                    item.CategoryID = Convert.ToInt32(ds.Tables[0].Rows[i]["SalesCategory"]);
                    item.UPC = Convert.ToString(ds.Tables[0].Rows[i]["UPC"]);
                    item.StockLevel = Convert.ToInt32(ds.Tables[0].Rows[i]["StockLevel"]);
                    // Callers clear salesItemsEvery before reloading, because the list is only
                    // appended to here.
                    salesItemsEvery.Add(item);
                }
                connection.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("salesItem - readCategories() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Blanks the name, price and stock labels of all 26 item buttons and rebuilds itemButtons
        /// in order, so that index i wraps btnItem(i+1). The new wrappers have default ID,
        /// CategoryID and tax rate until a page is drawn. Every paging and filter handler calls
        /// this before drawing, so buttons past the end of a short page stay empty.
        /// </summary>
        public void initItemsControls()
        {
            itemButtons.Clear();
            itemName1.Text = "";
            itemName2.Text = "";
            itemName3.Text = "";
            itemName4.Text = "";
            itemName5.Text = "";
            itemName6.Text = "";
            itemName7.Text = "";
            itemName8.Text = "";
            itemName9.Text = "";
            itemName10.Text = "";
            itemName11.Text = "";
            itemName12.Text = "";
            itemName13.Text = "";
            itemName14.Text = "";
            itemName15.Text = "";
            itemName16.Text = "";
            itemName17.Text = "";
            itemName18.Text = "";
            itemName19.Text = "";
            itemName20.Text = "";
            itemName21.Text = "";
            itemName22.Text = "";
            itemName23.Text = "";
            itemName24.Text = "";
            itemName25.Text = "";
            itemName26.Text = "";
            itemPrice1.Content = "";
            itemPrice2.Content = "";
            itemPrice3.Content = "";
            itemPrice4.Content = "";
            itemPrice5.Content = "";
            itemPrice6.Content = "";
            itemPrice7.Content = "";
            itemPrice8.Content = "";
            itemPrice9.Content = "";
            itemPrice10.Content = "";
            itemPrice11.Content = "";
            itemPrice12.Content = "";
            itemPrice13.Content = "";
            itemPrice14.Content = "";
            itemPrice15.Content = "";
            itemPrice16.Content = "";
            itemPrice17.Content = "";
            itemPrice18.Content = "";
            itemPrice19.Content = "";
            itemPrice20.Content = "";
            itemPrice21.Content = "";
            itemPrice22.Content = "";
            itemPrice23.Content = "";
            itemPrice24.Content = "";
            itemPrice25.Content = "";
            itemPrice26.Content = "";
            itemStock1.Content = "";
            itemStock2.Content = "";
            itemStock3.Content = "";
            itemStock4.Content = "";
            itemStock5.Content = "";
            itemStock6.Content = "";
            itemStock7.Content = "";
            itemStock8.Content = "";
            itemStock9.Content = "";
            itemStock10.Content = "";
            itemStock11.Content = "";
            itemStock12.Content = "";
            itemStock13.Content = "";
            itemStock14.Content = "";
            itemStock15.Content = "";
            itemStock16.Content = "";
            itemStock17.Content = "";
            itemStock18.Content = "";
            itemStock19.Content = "";
            itemStock20.Content = "";
            itemStock21.Content = "";
            itemStock22.Content = "";
            itemStock23.Content = "";
            itemStock24.Content = "";
            itemStock25.Content = "";
            itemStock26.Content = "";


            SalesItemButton itembtn1 = new SalesItemButton();
            itembtn1.ButtonControl = btnItem1;
            itembtn1.Description = itemName1;
            itembtn1.Price = itemPrice1;
            itembtn1.Stock = itemStock1;
            // Each button sells a unit of one piece; Item_Clicked copies this into UnitPiece of a
            // new sale line.
            itembtn1.Pieces = 1;
            itemButtons.Add(itembtn1);

            SalesItemButton itembtn2 = new SalesItemButton();
            itembtn2.ButtonControl = btnItem2;
            itembtn2.Description = itemName2;
            itembtn2.Price = itemPrice2;
            itembtn2.Stock = itemStock2;
            itembtn2.Pieces = 1;
            itemButtons.Add(itembtn2);

            SalesItemButton itembtn3 = new SalesItemButton();
            itembtn3.ButtonControl = btnItem3;
            itembtn3.Description = itemName3;
            itembtn3.Price = itemPrice3;
            itembtn3.Stock = itemStock3;
            itembtn3.Pieces = 1;
            itemButtons.Add(itembtn3);

            SalesItemButton itembtn4 = new SalesItemButton();
            itembtn4.ButtonControl = btnItem4;
            itembtn4.Description = itemName4;
            itembtn4.Price = itemPrice4;
            itembtn4.Stock = itemStock4;
            itembtn4.Pieces = 1;
            itemButtons.Add(itembtn4);

            SalesItemButton itembtn5 = new SalesItemButton();
            itembtn5.ButtonControl = btnItem5;
            itembtn5.Description = itemName5;
            itembtn5.Price = itemPrice5;
            itembtn5.Stock = itemStock5;
            itembtn5.Pieces = 1;
            itemButtons.Add(itembtn5);

            SalesItemButton itembtn6 = new SalesItemButton();
            itembtn6.ButtonControl = btnItem6;
            itembtn6.Description = itemName6;
            itembtn6.Price = itemPrice6;
            itembtn6.Stock = itemStock6;
            itembtn6.Pieces = 1;
            itemButtons.Add(itembtn6);

            SalesItemButton itembtn7 = new SalesItemButton();
            itembtn7.ButtonControl = btnItem7;
            itembtn7.Description = itemName7;
            itembtn7.Price = itemPrice7;
            itembtn7.Stock = itemStock7;
            itembtn7.Pieces = 1;
            itemButtons.Add(itembtn7);

            SalesItemButton itembtn8 = new SalesItemButton();
            itembtn8.ButtonControl = btnItem8;
            itembtn8.Description = itemName8;
            itembtn8.Price = itemPrice8;
            itembtn8.Stock = itemStock8;
            itembtn8.Pieces = 1;
            itemButtons.Add(itembtn8);

            SalesItemButton itembtn9 = new SalesItemButton();
            itembtn9.ButtonControl = btnItem9;
            itembtn9.Description = itemName9;
            itembtn9.Price = itemPrice9;
            itembtn9.Stock = itemStock9;
            itembtn9.Pieces = 1;
            itemButtons.Add(itembtn9);

            SalesItemButton itembtn10 = new SalesItemButton();
            itembtn10.ButtonControl = btnItem10;
            itembtn10.Description = itemName10;
            itembtn10.Price = itemPrice10;
            itembtn10.Stock = itemStock10;
            itembtn10.Pieces = 1;
            itemButtons.Add(itembtn10);
            
            SalesItemButton itembtn11 = new SalesItemButton();
            itembtn11.ButtonControl = btnItem11;
            itembtn11.Description = itemName11;
            itembtn11.Price = itemPrice11;
            itembtn11.Stock = itemStock11;
            itembtn11.Pieces = 1;
            itemButtons.Add(itembtn11);

            SalesItemButton itembtn12 = new SalesItemButton();
            itembtn12.ButtonControl = btnItem12;
            itembtn12.Description = itemName12;
            itembtn12.Price = itemPrice12;
            itembtn12.Stock = itemStock12;
            itembtn12.Pieces = 1;
            itemButtons.Add(itembtn12);

            SalesItemButton itembtn13 = new SalesItemButton();
            itembtn13.ButtonControl = btnItem13;
            itembtn13.Description = itemName13;
            itembtn13.Price = itemPrice13;
            itembtn13.Stock = itemStock13;
            itembtn13.Pieces = 1;
            itemButtons.Add(itembtn13);

            SalesItemButton itembtn14 = new SalesItemButton();
            itembtn14.ButtonControl = btnItem14;
            itembtn14.Description = itemName14;
            itembtn14.Price = itemPrice14;
            itembtn14.Stock = itemStock14;
            itembtn14.Pieces = 1;
            itemButtons.Add(itembtn14);

            SalesItemButton itembtn15 = new SalesItemButton();
            itembtn15.ButtonControl = btnItem15;
            itembtn15.Description = itemName15;
            itembtn15.Price = itemPrice15;
            itembtn15.Stock = itemStock15;
            itembtn15.Pieces = 1;
            itemButtons.Add(itembtn15);

            SalesItemButton itembtn16 = new SalesItemButton();
            itembtn16.ButtonControl = btnItem16;
            itembtn16.Description = itemName16;
            itembtn16.Price = itemPrice16;
            itembtn16.Stock = itemStock16;
            itembtn16.Pieces = 1;
            itemButtons.Add(itembtn16);

            SalesItemButton itembtn17 = new SalesItemButton();
            itembtn17.ButtonControl = btnItem17;
            itembtn17.Description = itemName17;
            itembtn17.Price = itemPrice17;
            itembtn17.Stock = itemStock17;
            itembtn17.Pieces = 1;
            itemButtons.Add(itembtn17);

            SalesItemButton itembtn18 = new SalesItemButton();
            itembtn18.ButtonControl = btnItem18;
            itembtn18.Description = itemName18;
            itembtn18.Price = itemPrice18;
            itembtn18.Stock = itemStock18;
            itembtn18.Pieces = 1;
            itemButtons.Add(itembtn18);

            SalesItemButton itembtn19 = new SalesItemButton();
            itembtn19.ButtonControl = btnItem19;
            itembtn19.Description = itemName19;
            itembtn19.Price = itemPrice19;
            itembtn19.Stock = itemStock19;
            itembtn19.Pieces = 1;
            itemButtons.Add(itembtn19);

            SalesItemButton itembtn20 = new SalesItemButton();
            itembtn20.ButtonControl = btnItem20;
            itembtn20.Description = itemName20;
            itembtn20.Price = itemPrice20;
            itembtn20.Stock = itemStock20;
            itembtn20.Pieces = 1;
            itemButtons.Add(itembtn20);
            
            SalesItemButton itembtn21 = new SalesItemButton();
            itembtn21.ButtonControl = btnItem21;
            itembtn21.Description = itemName21;
            itembtn21.Price = itemPrice21;
            itembtn21.Stock = itemStock21;
            itembtn21.Pieces = 1;
            itemButtons.Add(itembtn21);

            SalesItemButton itembtn22 = new SalesItemButton();
            itembtn22.ButtonControl = btnItem22;
            itembtn22.Description = itemName22;
            itembtn22.Price = itemPrice22;
            itembtn22.Stock = itemStock22;
            itembtn22.Pieces = 1;
            itemButtons.Add(itembtn22);

            SalesItemButton itembtn23 = new SalesItemButton();
            itembtn23.ButtonControl = btnItem23;
            itembtn23.Description = itemName23;
            itembtn23.Price = itemPrice23;
            itembtn23.Stock = itemStock23;
            itembtn23.Pieces = 1;
            itemButtons.Add(itembtn23);

            SalesItemButton itembtn24 = new SalesItemButton();
            itembtn24.ButtonControl = btnItem24;
            itembtn24.Description = itemName24;
            itembtn24.Price = itemPrice24;
            itembtn24.Stock = itemStock24;
            itembtn24.Pieces = 1;
            itemButtons.Add(itembtn24);

            SalesItemButton itembtn25 = new SalesItemButton();
            itembtn25.ButtonControl = btnItem25;
            itembtn25.Description = itemName25;
            itembtn25.Price = itemPrice25;
            itembtn25.Stock = itemStock25;
            itembtn25.Pieces = 1;
            itemButtons.Add(itembtn25);

            SalesItemButton itembtn26 = new SalesItemButton();
            itembtn26.ButtonControl = btnItem26;
            itembtn26.Description = itemName26;
            itembtn26.Price = itemPrice26;
            itembtn26.Stock = itemStock26;
            itembtn26.Pieces = 1;
            itemButtons.Add(itembtn26);
        }

        /// <summary>
        /// Starts a new sale: a new invoice GUID, a fresh slip with all payment fields at 0, and no
        /// lines. The grid and labels are then redrawn, so they show zero totals.
        /// </summary>
        private void initializeSlipInfo()
        {
            slipGuid = Guid.NewGuid();
            slip = new Slip();

            slip.PaymentType = 0;
            slip.PaymentCash = 0;
            slip.PaymentCheck = 0;
            slip.PaymentCredit = 0;

            slipItems.Clear();
            // With slipItems empty, the loop in reOrganizeInVoiceGrid does not run, so the labels
            // keep the zeros that resetTotalLabels writes.
            reOrganizeInVoiceGrid();
        }
        /// <summary>
        /// Rebuilds the invoice grid from slipItems and keeps running sums of pieces, subtotal,
        /// discount and tax. The final amount is subtotal minus discount plus tax. For example,
        /// lines (10.00, discount 1.00, tax 0.63) and (5.00, discount 0, tax 0.31) give subtotal
        /// 15.00, discount 1.00, tax 0.94 and final $14.94. The labels and the slip fields are
        /// written inside the loop, so after the last line they hold the full totals.
        /// </summary>
        public void reOrganizeInVoiceGrid()
        {
            try
            {
                int totalPcs = 0;
                decimal decSubtotal = 0.0M;
                decimal decDiscount = 0.0M;
                decimal decTax = 0.0M;
                decimal decAmount = 0.0M;
                // Clearing the rows also clears the grid selection, so callers set SelectedIndex
                // again after calling this.
                gridItems.Clear();
                resetTotalLabels();

                foreach (SalesSlipItem item in slipItems)
                {
                    GridItem gridItem = new GridItem();

                    gridItem.Quantity = item.Quantity.ToString();
                    gridItem.Description = item.ItemDescription;
                    // The grid column uses the current culture's currency format, padded to at
                    // least 6 characters; the total labels below use invariant "0.00".
                    gridItem.Price = String.Format("{0:C}", item.TotalAmount).PadLeft(6);

                    totalPcs = totalPcs + item.Quantity;
                    decSubtotal += item.TotalAmount;
                    decDiscount += item.Discount;
                    decTax = decTax + item.Tax;
                    decAmount = decSubtotal - decDiscount + decTax;
                    gridItems.Add(gridItem);

                    lblTotalPcs.Content = totalPcs;
                    lblSubtotal.Content = decSubtotal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    lblDiscount.Content = decDiscount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    lblTax.Content = decTax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    // The "$" prefix matters: btnDiscount_Click and the pay panel parse this text
                    // by dropping its first character.
                    lblFinal.Content = "$" + decAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                    slip.Pieces = totalPcs;
                    slip.Subtotal = decSubtotal;
                    slip.Discount = decDiscount;
                    slip.Tax = decTax;
                    slip.Amount = decAmount;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Drop Off - reOrganizeInVoiceGrid() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Writes zero totals into the five labels before a rebuild; on an empty sale these zeros
        /// are what stays on screen.
        /// </summary>
        private void resetTotalLabels()
        {
            try
            {
                lblTotalPcs.Content = "0";
                lblTax.Content = "0.00";
                lblDiscount.Content = "0.00";
                lblSubtotal.Content = "0.00";
                lblFinal.Content = "$0.00";
            }
            catch (Exception ex)
            {
                MessageBox.Show("R - Drop Off-resetTotalLabels() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Shows the next 26 items when any item lies past the end of the current page. With 30
        /// items on page 0, index is 26, and 30 &gt; 26 moves to page 1; the loop fills buttons 1
        /// to 4 with items 26 to 29 and stops when it reaches item 29, the last one.
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            int index = (Page_CurrentItemPage + 1) * 26;

            if (salesItems.Count > index)
            {
                Page_CurrentItemPage = Page_CurrentItemPage + 1;
                // Backgrounds go back to the All button colour first, so buttons left empty on a
                // short page do not keep the previous page's category colours.
                setDefaultColor();
                initItemsControls();
                for (int i = 0; i < 26; i++)
                {
                    itemButtons[i].Description.Text = salesItems[(Page_CurrentItemPage * 26) + i].Description;
                    itemButtons[i].Price.Content = "$" + salesItems[(Page_CurrentItemPage * 26) + i].Price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    itemButtons[i].ID = salesItems[(Page_CurrentItemPage * 26) + i].ID;
                    itemButtons[i].CategoryID = salesItems[(Page_CurrentItemPage * 26) + i].CategoryID;
                    itemButtons[i].TaxRate = salesItems[(Page_CurrentItemPage * 26) + i].TaxRate;
                    itemButtons[i].Stock.Content = "(" + salesItems[(Page_CurrentItemPage * 26) + i].StockLevel.ToString() + ")";

                    itemButtons[i].ButtonControl.Background = getBrush(salesItems[(Page_CurrentItemPage * 26) + i].CategoryID);

                    // Stops on the last item, so the loop never reads past the end of salesItems
                    // on a partial page.
                    if ((Page_CurrentItemPage * 26) + i == salesItems.Count - 1)
                    {
                        break;
                    }

                }
            }
        }

        /// <summary>
        /// Shows the previous page when the current page is not the first. The fill works like
        /// btnNext_Click, with the same stop at the last item.
        /// </summary>
        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            if (Page_CurrentItemPage > 0)
            {
                Page_CurrentItemPage = Page_CurrentItemPage - 1;
                setDefaultColor();
                initItemsControls();
                for (int i = 0; i < 26; i++)
                {
                    itemButtons[i].Description.Text = salesItems[(Page_CurrentItemPage * 26) + i].Description;
                    itemButtons[i].Price.Content = "$" + salesItems[(Page_CurrentItemPage * 26) + i].Price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    itemButtons[i].ID = salesItems[(Page_CurrentItemPage * 26) + i].ID;
                    itemButtons[i].CategoryID = salesItems[(Page_CurrentItemPage * 26) + i].CategoryID;
                    itemButtons[i].TaxRate = salesItems[(Page_CurrentItemPage * 26) + i].TaxRate;
                    itemButtons[i].Stock.Content = "(" + salesItems[(Page_CurrentItemPage * 26) + i].StockLevel.ToString() + ")";


                    itemButtons[i].ButtonControl.Background = getBrush(salesItems[(Page_CurrentItemPage * 26) + i].CategoryID);

                    if ((Page_CurrentItemPage * 26) + i == salesItems.Count - 1)
                    {
                        break;
                    }

                }
            }
        }

        /// <summary>
        /// Asks for employee credentials first; a dialog result of "Cancel" ends the handler. After
        /// the category dialog returns OK, it reloads categories and items from the database and
        /// starts a new sale, which discards any lines already entered. The item buttons stay blank
        /// until All or a category is clicked.
        /// </summary>
        private void miAddCate_Click(object sender, RoutedEventArgs e)
        {
            CheckEmployee ce = new CheckEmployee();
            ce.ShowDialog();

            if (ce.DialogResult == "Cancel")
            {
                return;
            }

            dlgAddCategory dlg = new dlgAddCategory();
            dlg.ShowDialog();
            if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                salesItemCategories.Clear();
                categoryButtons.Clear();
                salesItemsEvery.Clear();
                salesItems.Clear();
                Page_CurrentItemPage = 0;
                itemButtons.Clear();
                salesItemCategories.Clear();

                // Reload order: categories, then their buttons, then items, because drawing items
                // looks up category colours and tax rates.
                readCategories();
                initCategoriesControls();
                setCategoriesToButton();

                salesItems.Clear();
                salesItemsEvery.Clear();
                readItems();
                initItemsControls();
                initializeSlipInfo();
            }

        }

        /// <summary>
        /// Same flow as miAddCate_Click, guarded by the employee check: after the add-item dialog
        /// returns OK, it reloads categories and items and starts a new sale, so the current lines
        /// are lost.
        /// </summary>
        private void miAddItem_Click(object sender, RoutedEventArgs e)
        {
            CheckEmployee ce = new CheckEmployee();
            ce.ShowDialog();

            if (ce.DialogResult == "Cancel")
            {
                return;
            }
            dlgAddItem dlg = new dlgAddItem();
            dlg.ShowDialog();
            if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
            {

                salesItemCategories.Clear();
                readCategories();
                initCategoriesControls();
                setCategoriesToButton();
                salesItems.Clear();
                salesItemsEvery.Clear();
                readItems();
                initItemsControls();
                initializeSlipInfo();
            }
        }

        private void miExit_Click(object sender, RoutedEventArgs e)
        {
        }

        private void dgInvoice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Builds salesItems by taking each category in its DisplayOrder and appending that
        /// category's items sorted by item DisplayOrder. With categories A then B and items B1, A2,
        /// A1, the list becomes A1, A2, B1. Items whose category is not active are left out. It
        /// then fills the first page in category colours and marks All as the selected filter.
        /// </summary>
        private void btnAll_Click(object sender, RoutedEventArgs e)
        {
            salesItems.Clear();
            initItemsControls();
            for (int k = 0; k < salesItemCategories.Count; k++)
            {
                List<SalesItem> list = salesItemsEvery
                    .Where(item => item.CategoryID == salesItemCategories[k].ID)
                    .OrderBy(item => item.DisplayOrder)
                    .ToList();

                salesItems = salesItems.Concat(list)
                     .ToList();
            }

            if (salesItems.Count > 0)
            {
                // Fills at most 26 buttons and stops at the last item, so a list of 10 items fills
                // buttons 1 to 10 only.
                for (int i = 0; i < 26; i++)
                {
                    itemButtons[i].Description.Text = salesItems[i].Description;
                    itemButtons[i].Price.Content = "$" + salesItems[i].Price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    itemButtons[i].ID = salesItems[i].ID;
                    itemButtons[i].CategoryID = salesItems[i].CategoryID;
                    itemButtons[i].TaxRate = salesItems[i].TaxRate;
                    itemButtons[i].Stock.Content = "(" + salesItems[i].StockLevel.ToString() + ")";

                    itemButtons[i].ButtonControl.Background = getBrush(salesItems[i].CategoryID);

                    if (i == salesItems.Count - 1)
                    {
                        break;
                    }
                }
                // The page resets only when items exist; with an empty list the previous page
                // number is kept.
                Page_CurrentItemPage = 0;

            }
            // All seven category buttons go back to a thin grey border, so refreshItems finds no
            // selected category while All is active.
            btnCat1.BorderThickness = new Thickness(1, 1, 1, 1);
            btnCat2.BorderThickness = new Thickness(1, 1, 1, 1);
            btnCat3.BorderThickness = new Thickness(1, 1, 1, 1);
            btnCat4.BorderThickness = new Thickness(1, 1, 1, 1);
            btnCat5.BorderThickness = new Thickness(1, 1, 1, 1);
            btnCat6.BorderThickness = new Thickness(1, 1, 1, 1);
            btnCat7.BorderThickness = new Thickness(1, 1, 1, 1);

            btnCat1.BorderBrush = Brushes.Gray;
            btnCat2.BorderBrush = Brushes.Gray;
            btnCat3.BorderBrush = Brushes.Gray;
            btnCat4.BorderBrush = Brushes.Gray;
            btnCat5.BorderBrush = Brushes.Gray;
            btnCat6.BorderBrush = Brushes.Gray;
            btnCat7.BorderBrush = Brushes.Gray;

            btnAll.BorderThickness = new Thickness(5, 5, 5, 5);
            btnAll.BorderBrush = Brushes.Black;
        }

        /// <summary>
        /// Returns a brush in the colour of the category with the given ID. The ID must match an
        /// entry in salesItemCategories, or indexing the empty result throws. The items shown come
        /// only from listed categories, because btnAll_Click and btnCategory_Clicked filter by
        /// category ID.
        /// </summary>
        private Brush getBrush(int parCategoryID)
        {
            Brush brush = btnAll.Background;
            var catList = salesItemCategories.Where(category => category.ID == parCategoryID);
            List<SalesItemCategory> list = new List<SalesItemCategory>();

            list = catList.ToList<SalesItemCategory>();
            return brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(list[0].ColorCode));
        }

        /// <summary>
        /// Shows the items of one category. It reads the button number from the name ("btnCat3"
        /// gives 3), takes the category ID from wrapper 3 - 1 = 2, filters salesItemsEvery by that
        /// ID in DisplayOrder, fills the first page, paints the filled buttons in the category
        /// button's colour and gives the clicked button a thick black border.
        /// </summary>
        private void btnCategory_Clicked(object sender, RoutedEventArgs e)
        {
            // Button names must be "btnCat" followed by a number from 1 to 7; any other name makes
            // the parse or the list index below throw.
            int CategoryId = Convert.ToInt32((sender as Button).Name.ToString().Substring(6));

            setDefaultColor();

            Page_CurrentItemPage = 0;

            // A button with no category keeps ID -1, so no items match and all 26 item buttons
            // stay blank.
            Page_CurrentCatogoryID = categoryButtons[CategoryId - 1].CategoryID;
            salesItems.Clear();
            initItemsControls();
            var list = salesItemsEvery
                .Where(item => item.CategoryID == Page_CurrentCatogoryID)
                .OrderBy(item => item.DisplayOrder);
            salesItems = list.ToList();

            // j ends at the index of the last filled button: with 3 items, i runs 0 to 2, breaks
            // at 2 with j = 2, and buttons 1 to 3 get the colour.
            if (salesItems.Count > 0)
            {
                int j = 0;
                for (int i = 0; i < 26; i++)
                {
                    itemButtons[i].Description.Text = salesItems[i].Description;
                    itemButtons[i].Price.Content = "$" + salesItems[i].Price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    itemButtons[i].ID = salesItems[i].ID;
                    itemButtons[i].CategoryID = salesItems[i].CategoryID;
                    itemButtons[i].TaxRate = salesItems[i].TaxRate;
                    itemButtons[i].Stock.Content = "(" + salesItems[i].StockLevel.ToString() + ")";

                    if (i == salesItems.Count - 1)
                    {
                        j = i;
                        break;
                    }
                    j = i;
                }
                for (int k = 0; k <= j; k++)
                {
                    itemButtons[k].ButtonControl.Background = categoryButtons[CategoryId - 1].ButtonControl.Background;
                }
            }

            btnAll.BorderThickness = new Thickness(1, 1, 1, 1);
            btnAll.BorderBrush = Brushes.Gray;

            // Only the clicked button gets thickness 5 and a black border. refreshItems finds the
            // selected category by testing for that thickness of 5, so the two must stay in step.
            switch (CategoryId)
            {
                case 1:
                    btnCat2.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat3.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat4.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat5.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat6.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat7.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat1.BorderThickness = new Thickness(5, 5, 5, 5);

                    btnCat2.BorderBrush = Brushes.Gray;
                    btnCat3.BorderBrush = Brushes.Gray;
                    btnCat4.BorderBrush = Brushes.Gray;
                    btnCat5.BorderBrush = Brushes.Gray;
                    btnCat6.BorderBrush = Brushes.Gray;
                    btnCat7.BorderBrush = Brushes.Gray;
                    btnCat1.BorderBrush = Brushes.Black;
                    break;
                case 2:
                    btnCat1.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat3.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat4.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat5.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat6.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat7.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat2.BorderThickness = new Thickness(5, 5, 5, 5);

                    btnCat1.BorderBrush = Brushes.Gray;
                    btnCat3.BorderBrush = Brushes.Gray;
                    btnCat4.BorderBrush = Brushes.Gray;
                    btnCat5.BorderBrush = Brushes.Gray;
                    btnCat6.BorderBrush = Brushes.Gray;
                    btnCat7.BorderBrush = Brushes.Gray;
                    btnCat2.BorderBrush = Brushes.Black;
                    break;
                case 3:
                    btnCat1.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat2.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat4.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat5.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat6.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat7.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat3.BorderThickness = new Thickness(5, 5, 5, 5);

                    btnCat1.BorderBrush = Brushes.Gray;
                    btnCat2.BorderBrush = Brushes.Gray;
                    btnCat4.BorderBrush = Brushes.Gray;
                    btnCat5.BorderBrush = Brushes.Gray;
                    btnCat6.BorderBrush = Brushes.Gray;
                    btnCat7.BorderBrush = Brushes.Gray;
                    btnCat3.BorderBrush = Brushes.Black;
                    break;
                case 4:
                    btnCat1.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat2.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat3.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat5.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat6.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat7.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat4.BorderThickness = new Thickness(5, 5, 5, 5);

                    btnCat1.BorderBrush = Brushes.Gray;
                    btnCat2.BorderBrush = Brushes.Gray;
                    btnCat3.BorderBrush = Brushes.Gray;
                    btnCat5.BorderBrush = Brushes.Gray;
                    btnCat6.BorderBrush = Brushes.Gray;
                    btnCat7.BorderBrush = Brushes.Gray;
                    btnCat4.BorderBrush = Brushes.Black;
                    break;
                case 5:
                    btnCat1.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat2.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat3.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat4.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat6.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat7.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat5.BorderThickness = new Thickness(5, 5, 5, 5);

                    btnCat1.BorderBrush = Brushes.Gray;
                    btnCat2.BorderBrush = Brushes.Gray;
                    btnCat3.BorderBrush = Brushes.Gray;
                    btnCat4.BorderBrush = Brushes.Gray;
                    btnCat6.BorderBrush = Brushes.Gray;
                    btnCat7.BorderBrush = Brushes.Gray;
                    btnCat5.BorderBrush = Brushes.Black;
                    break;
                case 6:
                    btnCat1.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat2.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat3.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat4.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat5.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat7.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat6.BorderThickness = new Thickness(5, 5, 5, 5);

                    btnCat1.BorderBrush = Brushes.Gray;
                    btnCat2.BorderBrush = Brushes.Gray;
                    btnCat3.BorderBrush = Brushes.Gray;
                    btnCat4.BorderBrush = Brushes.Gray;
                    btnCat5.BorderBrush = Brushes.Gray;
                    btnCat7.BorderBrush = Brushes.Gray;
                    btnCat6.BorderBrush = Brushes.Black;
                    break;
                case 7:
                    btnCat1.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat2.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat3.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat4.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat5.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat6.BorderThickness = new Thickness(1, 1, 1, 1);
                    btnCat7.BorderThickness = new Thickness(5, 5, 5, 5);

                    btnCat1.BorderBrush = Brushes.Gray;
                    btnCat2.BorderBrush = Brushes.Gray;
                    btnCat3.BorderBrush = Brushes.Gray;
                    btnCat4.BorderBrush = Brushes.Gray;
                    btnCat5.BorderBrush = Brushes.Gray;
                    btnCat6.BorderBrush = Brushes.Gray;
                    btnCat7.BorderBrush = Brushes.Black;
                    break;
            }
        }

        /// <summary>
        /// Paints all 26 item buttons in the All button's background. It needs itemButtons to hold
        /// all 26 wrappers, which initItemsControls supplies.
        /// </summary>
        private void setDefaultColor()
        {
            for (int i = 0; i < 26; i++)
            {
                itemButtons[i].ButtonControl.Background = btnAll.Background;
            }
        }

        /// <summary>
        /// Adds one unit of the clicked item to the sale. The button number comes from the name
        /// ("btnItem12" gives 12, index 11). If a line with the same ItemID exists, its quantity
        /// goes up by one; otherwise a new line is made. The grid is then rebuilt and the affected
        /// line selected, so the number pad can set its quantity.
        /// </summary>
        private void Item_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                lblInputCount.Content = "";
                // Mode 1 makes the next number pad keys set the quantity of the selected line.
                Page_NumberPadForWHAT = 1;

                string buttonName = (sender as Button).Name.ToString();
                int intButtonIndex = Convert.ToInt32(buttonName.Substring(7));

                SalesSlipItem slipItem = null;
                // Lines are matched by item ID, so clicking the same item twice gives one line
                // with quantity 2, not two lines.
                slipItem = slipItems.Find(x => x.ItemID == itemButtons[intButtonIndex - 1].ID);
                if (slipItem == null)
                {
                    slipItem = new SalesSlipItem();
                    slipItem.ID = Guid.NewGuid();
                    // SerialNo is the 1-based position at the time of adding; saveInvoice stores
                    // it with each item row.
                    slipItem.SerialNo = slipItems.Count + 1;
                    slipItem.ItemDescription = itemButtons[intButtonIndex - 1].Description.Text;
                    slipItem.ItemID = itemButtons[intButtonIndex - 1].ID;
                    slipItem.Quantity = 1;
                    slipItem.UnitPiece = itemButtons[intButtonIndex - 1].Pieces;
                    // The unit price is parsed back from the price label by dropping its leading
                    // "$": "$4.50" gives 4.50.
                    slipItem.UnitPrice = Convert.ToDecimal(itemButtons[intButtonIndex - 1].Price.Content.ToString().Substring(1));
                    slipItem.TotalAmount = slipItem.Quantity * slipItem.UnitPrice;

                    // The item's category must be listed, or category is null and the rate check
                    // below throws into the catch.
                    SalesItemCategory category = salesItemCategories.Find(x => x.ID == itemButtons[intButtonIndex - 1].CategoryID);

                    decimal tax = 0.0m;

                    // A positive category rate takes precedence; the item's own rate applies only
                    // when the category rate is 0 or less, and the line is untaxed when both are 0
                    // or less.
                    if (category.TaxRate > 0)
                    {
                        tax = Convert.ToDecimal(category.TaxRate);
                    }
                    else if (itemButtons[intButtonIndex - 1].TaxRate > 0)
                    {
                        tax = Convert.ToDecimal(itemButtons[intButtonIndex - 1].TaxRate);
                    }

                    slipItem.TaxRate = tax;
                    // The tax is rounded to two places through its formatted text: 4.50 × 0.0825 =
                    // 0.37125 gives "0.37", so 0.37 is stored.
                    string strTax = Strings.FormatNumber((slipItem.TotalAmount * tax), 2);
                    slipItem.Tax = Convert.ToDecimal(strTax);

                    slipItems.Add(slipItem);

                }
                else
                {

                    // On a repeat click, one unit price is added to the running total instead of
                    // recomputing from UnitPrice, so a price changed with btnChangePrice_Click is
                    // kept and increased by one unit.
                    slipItem.Quantity = slipItem.Quantity + 1;
                    decimal decTotal = Convert.ToDecimal(itemButtons[intButtonIndex - 1].Price.Content.ToString().Substring(1)) * 1;
                    slipItem.TotalAmount = slipItem.TotalAmount + decTotal;

                    SalesItemCategory category = salesItemCategories.Find(x => x.ID == itemButtons[intButtonIndex - 1].CategoryID);

                    decimal tax = 0.0m;

                    if (category.TaxRate > 0)
                    {
                        tax = Convert.ToDecimal(category.TaxRate);
                    }
                    else if (itemButtons[intButtonIndex - 1].TaxRate > 0)
                    {
                        tax = Convert.ToDecimal(itemButtons[intButtonIndex - 1].TaxRate);
                    }
                    // In this branch the tax keeps full precision, for example 9.00 × 0.0825 =
                    // 0.7425; the total labels show it to two places.
                    slipItem.Tax = slipItem.TotalAmount * tax;

                }

                currentSLipItemGUid = slipItem.ID;
                SalesSlipItem cur = new SalesSlipItem();
                cur = slipItem;
                // The rebuild clears the grid selection, so the line is selected again below.
                reOrganizeInVoiceGrid();

                int i = 0;
                // Finds the line by reference; the loop stops at its index, and that index is also
                // its grid row.
                for (i = 0; i < slipItems.Count; i++)
                {
                    if (cur == slipItems[i])
                    {
                        break;
                    }
                }

                dgInvoice.SelectedIndex = i;

            }
            catch (Exception ex)
            {
                MessageBox.Show("r - Drop Off - ItemButton_Clicked : " + ex.Message.ToString());
            }
        }

        private void btnCatPrevious_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnCatNext_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Removes the line shown in the selected grid row; with no row selected nothing happens.
        /// Grid row i and slipItems[i] are the same line because of how reOrganizeInVoiceGrid
        /// builds the rows.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (dgInvoice.SelectedIndex < 0)
                {
                    return;
                }
                slipItems.RemoveAt(dgInvoice.SelectedIndex);
                reOrganizeInVoiceGrid();

                // Selects the last line afterwards, so further quantity or price edits have a
                // target.
                if (slipItems.Count > 0)
                {
                    dgInvoice.SelectedIndex = slipItems.Count - 1;
                }

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("r - Drop Off - btnDelete_Click : " + ex.Message.ToString());
            }

        }
        /// <summary>
        /// Opens the change-price dialog for the selected line, with its total, quantity and
        /// description. On OK, it either marks the line "NO CHARGE" with zero amount, discount and
        /// tax, or stores the entered total and recomputes the tax from the line's TaxRate. Any
        /// result is followed by a rebuild and reselection of the same row. With no row selected,
        /// indexing the list throws into the catch.
        /// </summary>
        private void btnChangePrice_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int intSelectedIndex;   // For focusing the selected item after returning the changed value
                intSelectedIndex = dgInvoice.SelectedIndex;

                SalesSlipItem slipItem = null;
                // When the last row is selected, LastOrDefault returns the same line as indexing
                // it.
                if (dgInvoice.SelectedIndex == (slipItems.Count - 1))
                {
                    slipItem = slipItems.LastOrDefault();
                }
                else
                {
                    slipItem = slipItems[dgInvoice.SelectedIndex];
                }

                dlgChangePrice dlg = new dlgChangePrice();
                dlg.OriginalPrice = slipItem.TotalAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                dlg.TotalQty = slipItem.Quantity.ToString();
                dlg.Description = slipItem.ItemDescription;
                dlg.ShowDialog();
                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {

                    slipItem.ItemDescription = dlg.Description;
                    // The dialog returns "NC" to mean no charge; any other text must parse as a
                    // decimal, or ToDecimal throws into the catch.
                    if (dlg.ChangePrice == "NC")
                    {
                        slipItem.ItemDescription = slipItem.ItemDescription + " - NO CHARGE";
                        slipItem.TotalAmount = 0.0m;
                        slipItem.Discount = 0.0m;
                        slipItem.Tax = 0.0m;
                    }
                    else
                    {
                        // Only TotalAmount changes; UnitPrice stays. A later quantity entry
                        // through NumberPad_Clicked rebuilds the total from UnitPrice, and a
                        // repeat item click adds one UnitPrice to it. Example: total 12.00 at rate
                        // 0.0825 gives tax 0.99.
                        decimal decChangePrice = Convert.ToDecimal(dlg.ChangePrice);
                        slipItem.TotalAmount = decChangePrice;
                        string strTax = Strings.FormatNumber((slipItem.TotalAmount * slipItem.TaxRate), 2);
                        slipItem.Tax = Convert.ToDecimal(strTax);
                    }
                }
                reOrganizeInVoiceGrid();

                dgInvoice.SelectedIndex = intSelectedIndex; // For focusing the selected item after returning the changed value
                // Brings the reselected row into view, since the rebuild may have scrolled the
                // grid.
                dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Drop-Off : btnChangePrice_Click() " + ex.Message.ToString());
            }
        }
        
        /// <summary>
        /// Appends the pressed key to the input label and applies the whole accumulated text
        /// according to the mode. The key comes from the button name after three characters: "btn7"
        /// gives "7", and "btnP" gives a decimal point. In mode 1, pressing 1 and then 2 sets the
        /// selected line's quantity first to 1 and then to 12.
        /// </summary>
        private void NumberPad_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                string strDotKind = (sender as Button).Name.ToString().Substring(3);
                if (strDotKind == "P")
                {
                    strDotKind = ".";
                }
                    
                lblInputCount.Content = lblInputCount.Content + strDotKind;

                // Quantity editing needs a selected line and a non-zero entry; the payment and
                // discount modes are let through even without them.
                if (dgInvoice.SelectedIndex < 0 || System.Convert.ToString(lblInputCount.Content) == "" || System.Convert.ToString(lblInputCount.Content) == "0")
                {
                    if (Page_NumberPadForWHAT == 9 || Page_NumberPadForWHAT == 11 || Page_NumberPadForWHAT == 12 || Page_NumberPadForWHAT == 13 || Page_NumberPadForWHAT == 14 || Page_NumberPadForWHAT == 30)
                    {
                        // No Problem
                    }
                    else
                        return;
                }

                int numberOFPcs = 0;    // lblInputCount.Content.ToString() - String Type
                string strPay = "";  // for payment

                // Payment modes keep the entry as text, so "12.5" is allowed. Every other mode
                // parses it as an integer, so a decimal point there throws and the catch shows the
                // error.
                if (Page_NumberPadForWHAT != 9 && Page_NumberPadForWHAT != 11 && Page_NumberPadForWHAT != 12 && Page_NumberPadForWHAT != 13 && Page_NumberPadForWHAT != 14 && Page_NumberPadForWHAT != 21 && Page_NumberPadForWHAT != 22 && Page_NumberPadForWHAT != 23)
                {
                    numberOFPcs = System.Convert.ToInt32(lblInputCount.Content.ToString());
                }
                else
                {
                    strPay = System.Convert.ToString(lblInputCount.Content.ToString());
                }

                // Quantity is recomputed from the unit price: quantity 3 at 4.50 gives 13.50, and
                // at rate 0.0825 the tax 1.11375 is stored as 1.11.
                if (Page_NumberPadForWHAT == 1)
                {
                    slipItems[dgInvoice.SelectedIndex].Quantity = numberOFPcs;
                    slipItems[dgInvoice.SelectedIndex].TotalAmount = (slipItems[dgInvoice.SelectedIndex].UnitPrice * numberOFPcs);
                    string strTax = Strings.FormatNumber((slipItems[dgInvoice.SelectedIndex].TotalAmount * slipItems[dgInvoice.SelectedIndex].TaxRate), 2);
                    slipItems[dgInvoice.SelectedIndex].Tax = System.Convert.ToDecimal(strTax);
                }
                else if (Page_NumberPadForWHAT == 11)
                {
                    // Writing the entry into a payment field lets that field's change handling
                    // update the totals; the handler returns because the sale lines did not
                    // change.
                    txtCash.Text = strPay;
                    return;
                }
                else if (Page_NumberPadForWHAT == 12)
                {
                    txtCard.Text = strPay;
                    return;
                }
                else if (Page_NumberPadForWHAT == 13)
                {
                    txtCheck.Text = strPay;
                    return;
                }
                else if (Page_NumberPadForWHAT == 14)
                {
                    // Mode 14 (credit) accepts keys but writes them nowhere, since the credit
                    // field is hidden while the pay panel is open.
                    return;
                }
                else if (Page_NumberPadForWHAT == 30)
                {
                    // The discount percent is a whole number; btnItemDCPercent_Click parses txtDC
                    // as an integer.
                    txtDC.Text = numberOFPcs.ToString();
                    return;
                }
                // Only the quantity path, and the other modes not handled above, reach the
                // rebuild.
                reOrganizeInVoiceGrid();

            }
            catch (Exception ex)
            {
                MessageBox.Show("r - drop off - NumberPad_Clicked : " + ex.Message.ToString());
            }

        }
        /// <summary>
        /// Clears the number pad entry and, in a payment mode, also empties the matching amount
        /// field and unchecks its toggle, so that method drops out of the split.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            lblInputCount.Content = "";

            if (Page_NumberPadForWHAT == 9)
            {
                // Original Case, No Code 
            }
            else if (Page_NumberPadForWHAT == 11)
            {
                txtCash.Text = "";
                btnCash.IsChecked = false;
            }
            else if (Page_NumberPadForWHAT == 12)
            {
                txtCard.Text = "";
                btnCard.IsChecked = false;
            }
            else if (Page_NumberPadForWHAT == 13)
            {
                txtCheck.Text = "";
                btnCheck.IsChecked = false;
            }
            else if (Page_NumberPadForWHAT == 14)
            {
                txtCredit.Text = "";
                btnCredit.IsChecked = false;
            }
        }

        /// <summary>
        /// Opens the pay panel for the current sale, once: a second click while it is visible does
        /// nothing. It copies the final total into the amount due, sets the default for printing a
        /// receipt, hides the credit controls and the price change button, disables Finish until
        /// the panel closes, saves the final label for Cancel and starts with the whole amount in
        /// cash.
        /// </summary>
        private void btnFinish_Click(object sender, RoutedEventArgs e)
        {
            
            // Guards against a second open, which would overwrite sFinalBackup with a total that
            // already includes the surcharge.
            if (grdPrePay.Visibility == Visibility.Visible)
            {
                return;
            }

            // A surcharge cancelled for an earlier sale must not carry over.
            bCancelZeropayClicked = false;

            // The panel is moved into view with its margin; hidePayGrid moves it back off the
            // visible area.
            grdPrePay.Margin = new Thickness(321, 175, 0, 0);
            grdPrePay.Visibility = Visibility.Visible;
            Page_NumberPadForWHAT = 10;
            lblInputCount.Content = "";

            btnP.IsEnabled = true;

            // Tendered starts at $0.00 and change equals the final total until an amount is
            // entered.
            lblAmtDue.Content = lblFinal.Content;
            lblTendered.Content = "$0.00";
            lblChange.Content = lblFinal.Content;

            // Printing is off when the store option is 0 or the business name contains either of
            // two fixed names; otherwise it is on.
            if (Options.RDefaultReceiptSales == 0
                || BusinessInfo.BusinessName.ToUpper().Contains("EXAMPLE SHOP ONE")
                || BusinessInfo.BusinessName.ToUpper().Contains("EXAMPLE SHOP TWO"))
            {
                cbPrintReceipt.IsChecked = false;
            }
            else
            {
                cbPrintReceipt.IsChecked = true;
            }

            txtCurrentCredit.Visibility = Visibility.Hidden;
            btnCredit.Visibility = Visibility.Hidden;
            txtCredit.Visibility = Visibility.Hidden;
            lblAmtDue.Visibility = Visibility.Hidden;
            lblTendered.Visibility = Visibility.Hidden;
            btnChangePrice.Visibility = Visibility.Hidden;
            btnFinish.IsEnabled = false;

            // Saved before any payment field changes, because txtPrepay_TextChanged replaces
            // lblFinal with the total plus surcharge.
            sFinalBackup = lblFinal.Content.ToString();

            // Raising ClickEvent does not toggle the button, so IsChecked is set first;
            // btnCash_Click then sees it checked and puts the full amount due in cash.
            btnCash.IsChecked = true;
            btnCash.RaiseEvent(new RoutedEventArgs(ToggleButton.ClickEvent));

        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Leaves the sales screen by replacing the parent's content with a new MainR. The
            // parent must be a ContentControl, or the cast throws.
            this.Visibility = Visibility.Hidden;

            ((ContentControl)this.Parent).Content = new MainR();
        }
        /// <summary>
        /// Assigns to cash whatever the other methods leave of the amount due. Due 30.00 with card
        /// 10.00 gives cash 20.00. If card, check and credit already add up to the full amount due,
        /// card and check are cleared and unchecked, so cash takes the whole 30.00. If the others
        /// exceed the amount due, the cash figure comes out negative.
        /// </summary>
        private void btnCash_Click(object sender, RoutedEventArgs e)
        {
            // The amount due label must start with one symbol before the number, such as "$30.00";
            // Substring(1) drops it.
            decimal decTotal = System.Convert.ToDecimal(lblAmtDue.Content.ToString().Substring(1));
            // Unchecking removes the cash amount; the surcharge and change update through the
            // field's change handling.
            if (btnCash.IsChecked == false)
            {
                txtCash.Text = "";
                return;
            }

            // Mode 11 sends later number pad keys to the cash field.
            Page_NumberPadForWHAT = 11;
            lblInputCount.Content = "";

            decPrepayCard = txtCard.Text == "" ? 0 : System.Convert.ToDecimal(txtCard.Text);
            decPrepayCheck = txtCheck.Text == "" ? 0 : System.Convert.ToDecimal(txtCheck.Text);
            decPrepayCredit = txtCredit.Text == "" ? 0 : System.Convert.ToDecimal(txtCredit.Text);

            // The comparison is exact: with due 30.00 and card 29.99, the card stays and cash gets
            // 0.01.
            if (decTotal == (decPrepayCard + decPrepayCheck + decPrepayCredit))
            {
                txtCard.Text = ""; txtCheck.Text = "";
                decPrepayCard = txtCard.Text == "" ? 0 : System.Convert.ToDecimal(txtCard.Text);
                decPrepayCheck = txtCheck.Text == "" ? 0 : System.Convert.ToDecimal(txtCheck.Text);
                decPrepayCredit = txtCredit.Text == "" ? 0 : System.Convert.ToDecimal(txtCredit.Text);
                btnCard.IsChecked = false;
                btnCheck.IsChecked = false;
            }

            // The credit amount is kept in the sum but is not cleared above, since the credit
            // field is not reset in that branch.
            decPrepayCash = decTotal - decPrepayCard - decPrepayCheck - decPrepayCredit;

            // The amount is selected and focused, so typing or number pad keys replace it.
            txtCash.Text = decPrepayCash.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            txtCash.SelectAll();
            txtCash.Focus();
        }
        /// <summary>
        /// Card counterpart of btnCash_Click: the card gets the remainder of the amount due after
        /// cash, check and credit, and clears cash and check when those already add up to the full
        /// amount. Unchecking also zeroes the surcharge, which is charged only on card amounts.
        /// </summary>
        private void btnCard_Click(object sender, RoutedEventArgs e)
        {
            decimal decTotal = System.Convert.ToDecimal(lblAmtDue.Content.ToString().Replace("$", ""));
            // Here the "$" is stripped with Replace instead of Substring(1); for a label such as
            // "$30.00" both give 30.00.
            if (btnCard.IsChecked == false)
            {
                txtCard.Text = "";
                decZeropay = 0;
                return;
            }

            Page_NumberPadForWHAT = 12;
            lblInputCount.Content = "";

            decPrepayCash = txtCash.Text == "" ? 0 : System.Convert.ToDecimal(txtCash.Text);
            decPrepayCheck = txtCheck.Text == "" ? 0 : System.Convert.ToDecimal(txtCheck.Text);
            decPrepayCredit = txtCredit.Text == "" ? 0 : System.Convert.ToDecimal(txtCredit.Text);

            if (decTotal == (decPrepayCash + decPrepayCheck + decPrepayCredit))
            {
                txtCash.Text = "";
                txtCheck.Text = "";
                decPrepayCash = txtCash.Text == "" ? 0 : System.Convert.ToDecimal(txtCash.Text);
                decPrepayCheck = txtCheck.Text == "" ? 0 : System.Convert.ToDecimal(txtCheck.Text);
                decPrepayCredit = txtCredit.Text == "" ? 0 : System.Convert.ToDecimal(txtCredit.Text);
                btnCash.IsChecked = false;
                btnCheck.IsChecked = false;
            }

            // Example: due 30.00 with cash 12.00 gives card 18.00; txtPrepay_TextChanged then adds
            // the surcharge on that 18.00.
            decPrepayCard = decTotal - decPrepayCash - decPrepayCheck - decPrepayCredit; //Customer CardAmount Give Money

            txtCard.Text = decPrepayCard.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            txtCard.SelectAll();
            txtCard.Focus();
        }
        /// <summary>
        /// Check counterpart of btnCash_Click: the check gets the amount due minus cash, card and
        /// credit, and clears cash and card when those already add up to the full amount.
        /// </summary>
        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            decimal decTotal = System.Convert.ToDecimal(lblAmtDue.Content.ToString().Substring(1));
            if (btnCheck.IsChecked == false)
            {
                txtCheck.Text = "";
                return;
            }
            Page_NumberPadForWHAT = 13;
            lblInputCount.Content = "";

            decPrepayCash = txtCash.Text == "" ? 0 : System.Convert.ToDecimal(txtCash.Text);
            decPrepayCard = txtCard.Text == "" ? 0 : System.Convert.ToDecimal(txtCard.Text);
            decPrepayCredit = txtCredit.Text == "" ? 0 : System.Convert.ToDecimal(txtCredit.Text);

            if (decTotal == (decPrepayCash + decPrepayCard + decPrepayCredit))
            {
                txtCash.Text = "";
                txtCard.Text = "";
                decPrepayCash = txtCash.Text == "" ? 0 : System.Convert.ToDecimal(txtCash.Text);
                decPrepayCard = txtCard.Text == "" ? 0 : System.Convert.ToDecimal(txtCard.Text);
                decPrepayCredit = txtCredit.Text == "" ? 0 : System.Convert.ToDecimal(txtCredit.Text);
                btnCash.IsChecked = false;
                btnCard.IsChecked = false;
            }

            // The amount due is parsed again here; it equals decTotal above, so the check gets the
            // same remainder.
            decPrepayCheck = System.Convert.ToDecimal(lblAmtDue.Content.ToString().Substring(1)) - decPrepayCash - decPrepayCard - decPrepayCredit; //Customer CardAmount Give Money

            txtCheck.Text = decPrepayCheck.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            txtCheck.SelectAll();
            txtCheck.Focus();
        }
        private void btnCredit_Click(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Closes the pay panel without saving, re-enables Finish and restores the final total from
        /// before the surcharge was added.
        /// </summary>
        private void btnPPCancel_Click(object sender, RoutedEventArgs e)
        {
            hidePayGrid();
            btnFinish.IsEnabled = true;
            lblFinal.Content = sFinalBackup;
        }
        /// <summary>
        /// Moves the pay panel below the visible area, hides it and clears all toggles, amount
        /// fields and the number pad entry.
        /// </summary>
        private void hidePayGrid()
        {
            // A negative bottom margin keeps the moved panel from enlarging its parent's layout.
            grdPrePay.Margin = new Thickness(321, 823, 0, -635);
            grdPrePay.Visibility = Visibility.Hidden;

            resetPrepayButtons();
            lblInputCount.Content = "";
        }
        private void resetPrepayButtons()
        {
            btnCash.IsChecked = false;
            btnCheck.IsChecked = false;
            btnCard.IsChecked = false;
            btnCredit.IsChecked = false;
            txtCash.Text = "";
            txtCard.Text = "";
            txtCheck.Text = "";
            txtCredit.Text = "";
        }

        /// <summary>
        /// Tapping an amount field sets the mode, so number pad keys go to that field; the other
        /// three field handlers do the same for their own fields.
        /// </summary>
        private void txtCash_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Page_NumberPadForWHAT = 11;
        }

        private void txtPrepay_SelectionChanged(object sender, RoutedEventArgs e)
        {

        }

        private void txtCard_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Page_NumberPadForWHAT = 12;
        }

        private void txtCheck_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Page_NumberPadForWHAT = 13;
        }

        private void txtCredit_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Page_NumberPadForWHAT = 14;
        }
        /// <summary>
        /// Encodes which of cash, card and check hold a positive amount: 1 cash, 2 card, 3 check, 4
        /// cash and card, 5 cash and check, 6 card and check, 7 all three, 0 none. Cash 5.00 with
        /// check 10.00 gives 5. The credit field does not count.
        /// </summary>
        int getPayType()
        {
            decimal decPrepayCash = txtCash.Text == "" ? 0 : System.Convert.ToDecimal(txtCash.Text);
            decimal decPrepayCard = txtCard.Text == "" ? 0 : System.Convert.ToDecimal(txtCard.Text);
            decimal decPrepayCheck = txtCheck.Text == "" ? 0 : System.Convert.ToDecimal(txtCheck.Text);

            // The local amounts shadow the fields of the same name and are read fresh from the
            // text boxes; a non-numeric text throws to the caller.
            int payType = 0;
            if (decPrepayCash > 0)
            {
                if (decPrepayCard > 0)
                {
                    if (decPrepayCheck > 0)
                    {
                        payType = 7;
                    }
                    else
                        payType = 4;
                }
                else if (decPrepayCard == 0)
                {
                    if (decPrepayCheck > 0)
                    {
                        payType = 5;
                    }
                    else
                        payType = 1;
                }
            }
            else if (decPrepayCard > 0)
            {
                if (decPrepayCheck > 0)
                {
                    payType = 6;
                }
                else
                    payType = 2;
            }
            else if (decPrepayCheck > 0)
            {
                payType = 3;
            }
            return payType;
        }
        /// <summary>
        /// Looks up the logged-in employee by SettingInfo.EmployeeID and returns the first
        /// space-separated word of the name for the receipt's clerk line. A missing row or any
        /// database error is logged to a file and gives an empty name, so printing goes on.
        /// </summary>
        string getEmployeeName()
        {
            string name = "";
            try
            {
                SqlConnection sqlConn = new SqlConnection(DBConnectionInfo.dbConnectionString);

                // The ID is passed as a parameter, not pasted into the SQL text.
                string strSql = "Select * From Employee where ID=@ID";
                SqlCommand sqlCmd = new SqlCommand(strSql, sqlConn) { CommandType = CommandType.Text };
                sqlCmd.Parameters.AddWithValue("@ID", SettingInfo.EmployeeID);
                SqlDataAdapter sqlda = new SqlDataAdapter(sqlCmd);
                DataSet dataSet = new DataSet();
                sqlda.Fill(dataSet);

                // Rows[0] throws when no employee matches; the catch turns that into an empty
                // name.
                name = dataSet.Tables[0].Rows[0]["Name"].ToString().Split(' ')[0];

                sqlConn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message.ToString());
                name = "";
            }

            return name;
        }
        /// <summary>
        /// Finishes the sale after three checks: the payment covers the amount due, at least one
        /// piece is on the slip, and at least one of cash, card or check has text. A card amount
        /// with card integration on ("1") goes through the card payment dialog. Every other case
        /// prints, records the split in the Income table and opens the cash drawer. Either path
        /// that succeeds then reloads items with their new stock, starts a new sale and closes the
        /// panel.
        /// </summary>
        private void btnPPOK_Click(object sender, RoutedEventArgs e)
        {
            // Change below zero means the tendered amount, surcharge included, is short of the
            // total.
            if (System.Convert.ToDecimal(lblChange.Content.ToString().Replace("$", "")) < 0)
            {
                dlgOK dlgBox = new dlgOK();
                dlgBox.StrInformation = "Payment is less than due amount.";
                dlgBox.ShowDialog();
                return;
            }

            // "0" is the piece count reOrganizeInVoiceGrid shows for an empty sale.
            if (lblTotalPcs.Content.ToString() == "0")
            {
                dlgOK dlgBox = new dlgOK();
                dlgBox.StrInformation = "You didn't select any items.";
                dlgBox.ShowDialog();
                return;
            }

            if (txtCash.Text == "" && txtCard.Text == "" && txtCheck.Text == "")
            {
                dlgOK dlgBox = new dlgOK();
                dlgBox.StrInformation = "Please select payment type.";
                dlgBox.ShowDialog();
                return;
            }

            // decPrepayCard holds the card amount as last read by a toggle handler or
            // txtPrepay_TextChanged, not re-read from the field here.
            if (decPrepayCard > 0 && SettingInfo.CCIntegration == "1")
            {
                // The card dialog receives the amount due plus the surcharge, the surcharge alone
                // and kind code 19; the customer fields stay empty because walk-in sales have no
                // customer.
                dlgPaymentSP30 dlgPayment = new dlgPaymentSP30()
                {
                    Total = (System.Convert.ToDecimal(lblAmtDue.Content.ToString().Substring(1)) + decZeropay).ToString(),
                    decZeropay = decZeropay,
                    PickupAmt = 0.0M,
                    PrepayOrPickup = 19,
                    CustomerName = "",
                    CustomerID = -1,
                    AccountInfo = "",
                    AddressZipcode = "",
                    TokenNo = "",
                    InvoiceNos = Page_invoiceNo.ToString()

                };

                dlgPayment.ShowDialog();

                // On any other dialog result nothing is saved or reset, and the pay panel stays
                // open so the cashier can change the payment.
                if (dlgPayment.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // Saves the invoice, lowers the stock and prints, all inside printReceipt. The
                    // history line logs the grand total, the card amount and the change.
                    printReceipt();
                    GlobalModules.writeHistoryToFile(20, "@@@SalesItem - Total:" + lblGrandTotal.Content.ToString().PadLeft(8) + " / Paid Card:" + ("$" + txtCard.Text.ToString()).PadLeft(8) + " / Change:" + lblChange.Content.ToString().PadLeft(8) + " / Inv #:" + Page_invoiceNo.ToString() + " / Emp:" + SettingInfo.EmployeeID);

                    // Reloading from the database brings the lowered stock levels onto the
                    // buttons; raising the All click below redraws the first page.
                    itemButtons.Clear();
                    salesItemsEvery.Clear();
                    readItems();
                    initItemsControls();
                    initializeSlipInfo();

                    hidePayGrid();
                    btnAll.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    btnFinish.IsEnabled = true;
                    return;
                }
            }
            else
            {
                // The Income row records the amount due without the surcharge; the surcharge is
                // stored in its own column by savePayToIncomTB.
                decimal dectotal = System.Convert.ToDecimal(lblAmtDue.Content.ToString().Substring(1));

                int paytype = getPayType();
                // The amounts are read again from the fields into locals that shadow the fields of
                // the same name.
                decimal decPrepayCash = txtCash.Text == "" ? 0 : System.Convert.ToDecimal(txtCash.Text);
                decimal decPrepayCard = txtCard.Text == "" ? 0 : System.Convert.ToDecimal(txtCard.Text);
                decimal decPrepayCheck = txtCheck.Text == "" ? 0 : System.Convert.ToDecimal(txtCheck.Text);

                // Catches fields that hold text but add up to zero, such as "0.00" in every one.
                if (decPrepayCash + decPrepayCard + decPrepayCheck == 0)
                {
                    dlgOK dlgBox = new dlgOK();
                    dlgBox.StrInformation = "Please select payment type.";
                    dlgBox.ShowDialog();
                    return;
                }

                printReceipt();
                // When the invoice could not be saved, nothing is logged or recorded and the sale
                // stays on screen.
                if (bInvoiceSaveFailed)
                {
                    return;
                }
                GlobalModules.writeHistoryToFile(20, "@@@SalesItem - Total:" + lblGrandTotal.Content.ToString().PadLeft(8) + " / Paid Cash:" + ("$" + txtCash.Text.ToString()).PadLeft(8) + " / Change:" + lblChange.Content.ToString().PadLeft(8) + " / Inv #:" + Page_invoiceNo.ToString() + " / Emp:" + SettingInfo.EmployeeID);

                // Cash is stored as the amount due minus card and check, so change handed back is
                // not counted as income: due 17.50 paid with a 20.00 cash entry stores 17.50.
                if (decPrepayCash > 0)
                {
                    decPrepayCash = dectotal - (decPrepayCard + decPrepayCheck);
                }
                else
                {
                    decPrepayCash = 0;
                }

                // Kind code 19 matches the PrepayOrPickup value passed to the card dialog on the
                // other path.
                savePayToIncomTB(dectotal,
                                    Page_invoiceNo,
                                    paytype,
                                    decPrepayCash,
                                    decPrepayCard,
                                    decPrepayCheck,
                                    19);

                itemButtons.Clear();
                salesItemsEvery.Clear();
                readItems();
                initItemsControls();
                initializeSlipInfo();

                btnAll.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                hidePayGrid();
                btnFinish.IsEnabled = true;
                // Sends the drawer-open code straight to the invoice printer after a non-card
                // sale.
                string strPrintName = SettingInfo.InvoicePrinterName;
                string Buff = "";
                Buff = Buff + RawPrinterHelper.escDrawer;
                RawPrinterHelper.SendStringToPrinter(strPrintName, Buff);

            }


            txtUPC.Focus();
        }
        /// <summary>
        /// Builds and prints a 48-column receipt. It assigns the next receipt number, then builds
        /// the store header, the date and clerk line, the receipt number, one line per item and a
        /// totals block. The invoice is saved and the stock lowered before printing; if the save
        /// fails, nothing is printed or lowered. An empty sale shows a message and stops.
        /// </summary>
        private void print48Cols()
        {
            try
            {
                if (lblTotalPcs.Content.ToString() == "0")
                {
                    dlgOK dlgBox = new dlgOK();
                    dlgBox.StrInformation = "You didn't select any items!";
                    dlgBox.ShowDialog();
                    return;
                }

                DateTime today = DateTime.Now;
                string Buff = "";
                // The number is taken before saving, so the receipt and the saved rows show the
                // same value.
                Page_invoiceNo = getInvoiceNo();

                string strName = "";
                string[] words = BusinessInfo.BusinessName.Split(' ');
                if (BusinessInfo.BusinessName.ToUpper().Contains("EXAMPLE OWNER"))
                {
                    strName = words[0].Trim() + " " + words[1].Trim() + "\n" + words[2].Trim() + " " + words[3].Trim() + " " + words[4].Trim();
                }
                strName = BusinessInfo.BusinessName;
                Buff = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + strName.ToUpper() + "\n";
                Buff = Buff + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                Buff = Buff + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n" + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
                string emp_name = "Clerk:" + getEmployeeName();
                // A clerk text longer than 23 characters is cut to its first 21.
                if (emp_name.Length > 23)
                {
                    emp_name = emp_name.Substring(0, 21);
                }
                // Weekday in upper case, then the date and time with unpadded month, day, hour and
                // minute, followed by the clerk right-aligned in 25 characters.
                string dtMDY = string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:M/d/yyyy h:m tt}", DateTime.Now);
                dtMDY = dtMDY + emp_name.PadLeft(25);
                Buff = Buff + dtMDY;
                Buff += "\n";
                Buff += RawPrinterHelper.escCenter;
                // The receipt number is printed in double height.
                Buff = Buff + RawPrinterHelper.escLeft + RawPrinterHelper.escDoubleHeight + " Receipt No. : " + Page_invoiceNo.ToString();
                Buff += "\n";
                Buff = Buff + "\n" + RawPrinterHelper.escClear + "================================================";
                string body = RawPrinterHelper.escEmpOn + getBodyString();
                body = body + "------------------------------------------------";
                string finalPrice = "";
                // The zero-pay line appears only for a positive surcharge; printReceipt copied
                // decZeropay into slip.PaymentZeropay.
                if (slip.PaymentZeropay > 0)
                {
                    finalPrice = finalPrice + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + (Options.ZeroPayName + " :").PadLeft(15) + ("$" + slip.PaymentZeropay.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                }

                finalPrice += "\n";
                // The printed subtotal includes the surcharge: 20.00 plus 0.60 prints $20.60.
                finalPrice = finalPrice + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "    Subtotal :" + ("$" + (slip.Subtotal + slip.PaymentZeropay).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                finalPrice += "\n";
                // Discount and tax lines are left out when they are zero.
                if (slip.Discount > 0)
                {
                    finalPrice = finalPrice + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "    Discount :" + ("-$" + slip.Discount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                if (slip.Tax > 0)
                {
                    finalPrice = finalPrice + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "         Tax :" + ("$" + slip.Tax.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }
                // Paid and Change come from the pay panel labels, so they match what the cashier
                // saw.
                finalPrice = finalPrice + "        Paid :" + (" " + lblTendered.Content.ToString()).PadLeft(10);
                finalPrice += "\n";
                finalPrice = finalPrice + RawPrinterHelper.escEmpOn + "      Change :" + (" " + lblChange.Content.ToString()).PadLeft(10);

                finalPrice += "\n";

                string strFinale = "";
                // Business hours print only when the store option is not 0.
                if (Options.PrintBusinessHours == 0)
                {
                    strFinale = finalPrice + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                }
                else
                {
                    strFinale = finalPrice + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter +
                                                                                    SettingInfo.businessHour1 + "\n" +
                                                                                    SettingInfo.businessHour2 + "\n" +
                                                                                    SettingInfo.businessHour3 + "\n" +
                                                                                    SettingInfo.businessHour4 + "\n";
                }

                strFinale = strFinale + RawPrinterHelper.escCenter + "Thank you very much.\n\n\n";
                strFinale = strFinale + RawPrinterHelper.escCutPaperAfterFeed;
                strFinale += "\n";
                string strBuff = Buff + "\n" + body + "\n" + strFinale + "\n";

                // Saving happens before any copy is printed, so a failed save prints nothing.
                saveInvoice();
                if (bInvoiceSaveFailed)
                {
                    return;
                }
                updateInventoryLevel();



                // Options.NoOfDropCopies minus one copies are printed, and only when the receipt
                // box is checked; the invoice is saved and the stock lowered either way.
                int noOfCopies = Options.NoOfDropCopies - 1;
                {
                    if (cbPrintReceipt.IsChecked == true)
                    {
                        for (int k = 0; k < noOfCopies; k++)
                        {
                            RawPrinterHelper.PrintString(PrinterName, strBuff);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("salesItem- ReceiptPrint() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// 42-column form of print48Cols: the same steps, save order and copy rule, but with
        /// 42-character rules, the address before the phone number, the clerk padded to 19 and the
        /// narrower item lines from getBodyString42.
        /// </summary>
        private void print42Cols()
        {
            try
            {
                if (lblTotalPcs.Content.ToString() == "0")
                {
                    dlgOK dlgBox = new dlgOK();
                    dlgBox.StrInformation = "You didn't select any items!";
                    dlgBox.ShowDialog();
                    return;
                }

                DateTime today = DateTime.Now;
                string Buff = "";
                // The receipt number is assigned here as well, before the invoice is saved.
                Page_invoiceNo = getInvoiceNo();

                string strName = "";
                string[] words = BusinessInfo.BusinessName.Split(' ');
                if (BusinessInfo.BusinessName.ToUpper().Contains("EXAMPLE OWNER"))
                {
                    strName = words[0].Trim() + " " + words[1].Trim() + "\n" + words[2].Trim() + " " + words[3].Trim() + " " + words[4].Trim();
                }
                strName = BusinessInfo.BusinessName;
                Buff = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + strName.ToUpper() + "\n";
                Buff = Buff + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n" + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
                Buff = Buff + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                string emp_name = "Clerk:" + getEmployeeName();
                if (emp_name.Length > 23)
                {
                    emp_name = emp_name.Substring(0, 21);
                }
                string dtMDY = string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:M/d/yyyy h:m tt}", DateTime.Now);
                // Padded to 19 instead of 25, so the line fits 42 columns.
                dtMDY = dtMDY + emp_name.PadLeft(19);
                Buff = Buff + dtMDY;
                Buff += "\n";
                Buff += RawPrinterHelper.escCenter;
                Buff = Buff + RawPrinterHelper.escLeft + RawPrinterHelper.escDoubleHeight + " Receipt No. : " + Page_invoiceNo.ToString();
                Buff += "\n";
                Buff = Buff + "\n" + RawPrinterHelper.escClear + "==========================================";
                // Item lines are cut to fit 42 columns; see getBodyString42.
                string body = RawPrinterHelper.escEmpOn + getBodyString42();
                body = body + "------------------------------------------";
                string finalPrice = "";
                if (slip.PaymentZeropay > 0)
                {
                    finalPrice = finalPrice + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + (Options.ZeroPayName + " :").PadLeft(15) + ("$" + slip.PaymentZeropay.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                }

                finalPrice += "\n";
                finalPrice = finalPrice + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "    Subtotal :" + ("$" + (slip.Subtotal + slip.PaymentZeropay).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                finalPrice += "\n";
                if (slip.Discount > 0)
                {
                    finalPrice = finalPrice + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "    Discount :" + ("-$" + slip.Discount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                if (slip.Tax > 0)
                {
                    finalPrice = finalPrice + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "         Tax :" + ("$" + slip.Tax.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }
                finalPrice = finalPrice + "        Paid :" + (" " + lblTendered.Content.ToString()).PadLeft(10);
                finalPrice += "\n";
                finalPrice = finalPrice + RawPrinterHelper.escEmpOn + "      Change :" + (" " + lblChange.Content.ToString()).PadLeft(10);
                finalPrice += "\n";

                string strFinale = "";
                if (Options.PrintBusinessHours == 0)
                {
                    strFinale = finalPrice + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                }
                else
                {
                    strFinale = finalPrice + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter +
                                                                                    SettingInfo.businessHour1 + "\n" +
                                                                                    SettingInfo.businessHour2 + "\n" +
                                                                                    SettingInfo.businessHour3 + "\n" +
                                                                                    SettingInfo.businessHour4 + "\n";
                }

                strFinale = strFinale + RawPrinterHelper.escCenter + "Thank you very much.\n\n\n";
                strFinale = strFinale + RawPrinterHelper.escCutPaperAfterFeed;
                strFinale += "\n";
                string strBuff = Buff + "\n" + body + "\n" + strFinale + "\n";

                // As in the 48-column form, a failed save stops before the stock update and any
                // printing.
                saveInvoice();
                if (bInvoiceSaveFailed)
                {
                    return;
                }
                updateInventoryLevel();

                int noOfCopies = Options.NoOfDropCopies - 1;
                {
                    if (cbPrintReceipt.IsChecked == true)
                    {
                        for (int k = 0; k < noOfCopies; k++)
                        {
                            RawPrinterHelper.PrintString(PrinterName, strBuff);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("salesItem- ReceiptPrint() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Prepares the slip for saving and printing, then picks the receipt layout from the
        /// printer's column setting. For any setting other than "42" or "48", neither layout runs,
        /// so no invoice is saved and nothing is printed.
        /// </summary>
        private void printReceipt()
		{
            // The surcharge is copied onto the slip so the receipt can print it; saveInvoice reads
            // decZeropay directly.
            slip.PaymentZeropay = decZeropay;
            // The flag is cleared first, so a failure from an earlier sale does not block this
            // one.
            bInvoiceSaveFailed = false;

            string strPageType = SettingInfo.InvoicePrinterCols;
            if (strPageType == "42")
            {
                print42Cols();
            }
            else if (strPageType == "48")
            {
                print48Cols();
            }
            else
                return;


		}

        /// <summary>
        /// Returns one more than the highest ReceiptNo in SalesInvoice: if 250 is the highest, the
        /// result is 251. An empty table starts numbering at 101. On a database error the message
        /// is shown and 0 is returned.
        /// </summary>
        private int getInvoiceNo()
        {
            int prepayno = 0;
            try
            {
                SqlConnection sqlConn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // Every receipt number is read in descending order, and only the first row is
                // used.
                string strSql = "Select ReceiptNo From SalesInvoice order by ReceiptNo Desc;";
                SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(strSql, sqlConn) { CommandType = CommandType.Text });
                DataSet ds = new DataSet();

                da.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    prepayno = Convert.ToInt32(ds.Tables[0].Rows[0]["ReceiptNo"]);
                    prepayno = prepayno + 1;
                }
                else
                    prepayno = 101;

                sqlConn.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("zSaleItems-getInvoiceNo() : " + ex.Message.ToString());
            }

            // prepayno stays 0 when the query fails, and that 0 becomes the receipt number.
            return prepayno;
        }
        /// <summary>
        /// Builds one 42-column line per sale line: a space, the quantity right-aligned in 2, two
        /// spaces, the description cut to 27 and padded to 28, then the amount as "$0.00"
        /// right-aligned in 9. That is 1 + 2 + 2 + 28 + 9 = 42 characters.
        /// </summary>
        private string getBodyString42()
        {
            string body = "";
            string strDes = "";
            try
            {
                foreach (SalesSlipItem item in slipItems)
                {
                    string buff = "";
                    strDes = item.ItemDescription;
                    // Cutting the description to 27 keeps a long name from pushing the amount past
                    // column 42.
                    if (strDes.Length > 27)
                    {
                        strDes = strDes.Substring(0, 27);
                    }
                    buff = " ";
                    buff = buff + item.Quantity.ToString().PadLeft(2);
                    buff = buff + "  ";
                    buff = buff + strDes.PadRight(28);
                    // A quantity of 100 or more takes three characters and shifts the rest of that
                    // line right by one.
                    buff = buff + ("$" + item.TotalAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(9);
                    buff = buff + "\n";
                    body = body + buff;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }

            return body;
        }
        /// <summary>
        /// 48-column counterpart of getBodyString42: 1 + 2 + 2 + 33 + 10 = 48 characters per line.
        /// The description is padded to 33 but not cut, so a longer name pushes the amount further
        /// right.
        /// </summary>
        private string getBodyString()
        {
            string body = "";

            try
            {
                foreach (SalesSlipItem item in slipItems)
                {

                    string buff = "";
                    buff = " ";
                    buff = buff + item.Quantity.ToString().PadLeft(2);
                    buff = buff + "  ";
                    buff = buff + item.ItemDescription.PadRight(33);
                    buff = buff + ("$" + item.TotalAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    buff = buff + "\n";
                    body = body + buff;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }

            return body;
        }

        /// <summary>
        /// Writes the sale to the database: one SalesInvoice row keyed by slipGuid with the slip
        /// totals, then one SalesInvoiceItem row per line with the same invoice ID and receipt
        /// number. Each insert runs on its own, so a failure partway leaves the rows already
        /// written and sets bInvoiceSaveFailed, which the callers check.
        /// </summary>
        private void saveInvoice()
        {
            try
            {
                SqlConnection sqlConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                sqlConnection.Open();

                SqlCommand insertCommand = sqlConnection.CreateCommand();
                // All values go in as typed parameters; none is pasted into the SQL text.
                insertCommand.CommandText = "insert into SalesInvoice " +
                                                        "(ID, ReceiptNo, EmployeeID,  TrDate, Subtotal, Discount, Tax, Credit, Amount,   " +
                                                        "PayType, PayCash, PayCard, PayCheck, PayCredit, Void, VoidEmpID , ZeroPay)   " +
                                                        "values ( @ID, @ReceiptNo, @EmployeeID, @TrDate, @Subtotal, @Discount, @Tax, @Credit, @Amount,  " +
                                                        "@PayType, @PayCash, @PayCard, @PayCheck, @PayCredit, @Void, @VoidEmpID, @ZeroPay )";

                insertCommand.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                insertCommand.Parameters.Add("@ReceiptNo", SqlDbType.Int);
                insertCommand.Parameters.Add("@EmployeeID", SqlDbType.Int);
                insertCommand.Parameters.Add("@TrDate", SqlDbType.DateTime);
                insertCommand.Parameters.Add("@Subtotal", SqlDbType.Money);
                insertCommand.Parameters.Add("@Discount", SqlDbType.Money);
                insertCommand.Parameters.Add("@Tax", SqlDbType.Money);
                insertCommand.Parameters.Add("@Credit", SqlDbType.Money);
                insertCommand.Parameters.Add("@Amount", SqlDbType.Money);
                insertCommand.Parameters.Add("@PayType", SqlDbType.SmallInt);
                insertCommand.Parameters.Add("@PayCash", SqlDbType.Money);
                insertCommand.Parameters.Add("@PayCard", SqlDbType.Money);
                insertCommand.Parameters.Add("@PayCheck", SqlDbType.Money);
                insertCommand.Parameters.Add("@PayCredit", SqlDbType.Money);
                insertCommand.Parameters.Add("@Void", SqlDbType.Bit);
                insertCommand.Parameters.Add("@VoidEmpID", SqlDbType.Int);
                insertCommand.Parameters.Add("@ZeroPay", SqlDbType.Money);

                // slipGuid links the header to every item row inserted below.
                insertCommand.Parameters["@ID"].Value = slipGuid;
                insertCommand.Parameters["@ReceiptNo"].Value = Page_invoiceNo;
                insertCommand.Parameters["@EmployeeID"].Value = SettingInfo.EmployeeID;
                insertCommand.Parameters["@TrDate"].Value = DateTime.Now;
                insertCommand.Parameters["@Subtotal"].Value = slip.Subtotal;
                insertCommand.Parameters["@Discount"].Value = slip.Discount;
                insertCommand.Parameters["@Tax"].Value = slip.Tax;
                insertCommand.Parameters["@Credit"].Value = 0;
                insertCommand.Parameters["@Amount"].Value = slip.Amount;
                // The payment split is stored as zero on the invoice; btnPPOK_Click records the
                // real split in the Income table.
                insertCommand.Parameters["@PayType"].Value = 0;
                insertCommand.Parameters["@PayCash"].Value = 0.0m;
                insertCommand.Parameters["@PayCard"].Value = 0.0m;
                insertCommand.Parameters["@PayCheck"].Value = 0.0m;
                insertCommand.Parameters["@PayCredit"].Value = 0.0m;
                insertCommand.Parameters["@Void"].Value = false;
                insertCommand.Parameters["@VoidEmpID"].Value = 0;
                // Uses the field directly: the surcharge saved here equals slip.PaymentZeropay,
                // which printReceipt copied from it.
                insertCommand.Parameters["@ZeroPay"].Value = decZeropay;

                insertCommand.ExecuteNonQuery();

                // Save individual items.
                foreach (SalesSlipItem item in slipItems)
                {
                    // A new command per line keeps each line's parameter set separate.
                    SqlCommand insertItemCommand = sqlConnection.CreateCommand();
                    insertItemCommand.CommandText = "insert into SalesInvoiceItem " +
                                            "( ID, InvoiceID, ReceiptNo, SerialNo, Description, UnitPiece, UnitPrice, Quantity,  " +
                                            "TotalPieces, TotalAmount,  ItemID, Ext02, Discount )   " +
                                            "values ( @ID, @InvoiceID, @ReceiptNo, @SerialNo, @Description, @UnitPiece, @UnitPrice, @Quantity,  " +
                                            "@TotalPieces, @TotalAmount,  @ItemID, @Ext02, @Discount  )";

                    insertItemCommand.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
                    insertItemCommand.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
                    insertItemCommand.Parameters.Add("@ReceiptNo", SqlDbType.Int);
                    insertItemCommand.Parameters.Add("@SerialNo", SqlDbType.SmallInt);
                    insertItemCommand.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                    insertItemCommand.Parameters.Add("@UnitPiece", SqlDbType.Int);
                    insertItemCommand.Parameters.Add("@UnitPrice", SqlDbType.Money);
                    insertItemCommand.Parameters.Add("@Quantity", SqlDbType.Int);
                    insertItemCommand.Parameters.Add("@TotalPieces", SqlDbType.Int);
                    insertItemCommand.Parameters.Add("@TotalAmount", SqlDbType.Money);
                    insertItemCommand.Parameters.Add("@ItemID", SqlDbType.Int);
                    insertItemCommand.Parameters.Add("@Ext02", SqlDbType.Int);
                    insertItemCommand.Parameters.Add("@Discount", SqlDbType.Money);

                    insertItemCommand.Parameters["@ID"].Value = item.ID;
                    insertItemCommand.Parameters["@InvoiceID"].Value = slipGuid;
                    insertItemCommand.Parameters["@ReceiptNo"].Value = Page_invoiceNo;
                    insertItemCommand.Parameters["@SerialNo"].Value = item.SerialNo;
                    insertItemCommand.Parameters["@Description"].Value = item.ItemDescription;
                    insertItemCommand.Parameters["@UnitPiece"].Value = item.Tax * 100;
                    insertItemCommand.Parameters["@UnitPrice"].Value = item.UnitPrice;
                    insertItemCommand.Parameters["@Quantity"].Value = item.Quantity;
                    insertItemCommand.Parameters["@TotalPieces"].Value = item.TotalPieces;
                    insertItemCommand.Parameters["@TotalAmount"].Value = item.TotalAmount;
                    insertItemCommand.Parameters["@ItemID"].Value = item.ItemID;
                    insertItemCommand.Parameters["@Ext02"].Value = 0;
                    insertItemCommand.Parameters["@Discount"].Value = item.Discount;

                    insertItemCommand.ExecuteNonQuery();
                }

                // The connection closes only when every insert succeeds.
                sqlConnection.Close();


            }
            catch (Exception ex)
            {
                // The callers check this flag and skip the stock update, the printing and the
                // payment record.
                bInvoiceSaveFailed = true;
                MessageBox.Show("Drop-Off : saveInvoice " + ex.Message.ToString());
            }
        }
        private void updateInventoryScreen(int parID, int parQuantity)
        {

        }

        /// <summary>
        /// Lowers stock for each sold line: first the in-memory SalesItem, then the database row,
        /// by the line quantity. Lines whose item is not in salesItemsEvery are skipped in both
        /// places. After each line, the selected category page is redrawn, so the stock shown in
        /// brackets follows.
        /// </summary>
        private void updateInventoryLevel()
        {
            try
            {
                SqlConnection sqlConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                sqlConnection.Open();
                SqlCommand updateCommand = sqlConnection.CreateCommand();
                updateCommand.CommandText = "update SalesItem set StockLevel = StockLevel - " + (0).ToString() + " Where ID = @ID";

                updateCommand.Parameters.Add("@ID", SqlDbType.Int);

                // Each item ID appears on one line at most, because the add handlers merge repeat
                // items, so one update per item runs.
                foreach (SalesSlipItem slipItem in slipItems)
                {
                    int quantity = slipItem.Quantity;

                    SalesItem item = null;
                    item = salesItemsEvery.Find(x => x.ID == slipItem.ItemID);
                    if (item != null)
                    {
                        // The in-memory stock is lowered first. The database row is then lowered
                        // by the same quantity.
                        item.StockLevel = item.StockLevel - quantity;
                    }
                    if (item != null)
                    {
                        // The quantity is an int converted to text, and the item ID is passed as a
                        // parameter.
                        updateCommand.CommandText = "update SalesItem set StockLevel = StockLevel - " + quantity.ToString() + " Where ID = @ID";

                        updateCommand.Parameters["@ID"].Value = slipItem.ItemID;
                        updateInventoryScreen(slipItem.ItemID, quantity);

                        updateCommand.ExecuteNonQuery();
                    }

                    // This runs for every line, so a sale of five lines redraws the selected
                    // category page five times.
                    refreshItems();
                }
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Redraws the item page of the selected category by raising its button's click. The
        /// selected button is the one with a top border of 5, as set in btnCategory_Clicked; while
        /// All is selected no button matches and nothing is redrawn.
        /// </summary>
        private void refreshItems()
        {
            if (btnCat1.BorderThickness.Top == 5)
            {
                btnCat1.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            else if (btnCat2.BorderThickness.Top == 5)
            {
                btnCat2.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            else if (btnCat3.BorderThickness.Top == 5)
            {
                btnCat3.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            else if (btnCat4.BorderThickness.Top == 5)
            {
                btnCat4.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            else if (btnCat5.BorderThickness.Top == 5)
            {
                btnCat5.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            else if (btnCat6.BorderThickness.Top == 5)
            {
                btnCat6.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            else if (btnCat7.BorderThickness.Top == 5)
            {
                btnCat7.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        /// <summary>
        /// Return-key handler that scans salesItems for the typed UPC after raising All, then adds
        /// or increments a sale line in the same way as Item_Clicked. The description, price and
        /// category come from the item button at the matched position, and the tax is stored
        /// unrounded without setting TaxRate.
        /// </summary>
        private void txtUPC_KeyDown_OLD(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
               btnAll.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

               bool boWasFound = false;
               int intButtonIndex = 0;

               // Matching is exact text equality, and the first match wins.
               for (int i = 0; i < salesItems.Count; i++)
               {
                   if (salesItems[i].UPC == txtUPC.Text)
                   {
                       boWasFound = true;
                       intButtonIndex = i + 1;
                       break;
                   }
               }

                if (boWasFound == false)
                {
                    new dlgOK() { StrInformation = "Not Existing Item" }.ShowDialog();
                    return;
                }

                lblInputCount.Content = "";
                Page_NumberPadForWHAT = 1;

                SalesSlipItem slipItem = null;
                // The matched position is used as an index into itemButtons.
                slipItem = slipItems.Find(x => x.ItemID == itemButtons[intButtonIndex - 1].ID);
                if (slipItem == null)
                {
                    slipItem = new SalesSlipItem();
                    slipItem.ID = Guid.NewGuid();
                    slipItem.SerialNo = slipItems.Count + 1;
                    slipItem.ItemDescription = itemButtons[intButtonIndex - 1].Description.Text;
                    slipItem.ItemID = itemButtons[intButtonIndex - 1].ID;
                    slipItem.Quantity = 1;
                    slipItem.UnitPiece = itemButtons[intButtonIndex - 1].Pieces;
                    slipItem.UnitPrice = Convert.ToDecimal(itemButtons[intButtonIndex - 1].Price.Content.ToString().Substring(1));
                    slipItem.TotalAmount = slipItem.Quantity * slipItem.UnitPrice;

                    SalesItemCategory category = salesItemCategories.Find(x => x.ID == itemButtons[intButtonIndex - 1].CategoryID);
                    
                    decimal tax = 0.0m;

                    if (category.TaxRate > 0)
                    {
                        tax = Convert.ToDecimal(category.TaxRate);
                    }
                    else if (itemButtons[intButtonIndex - 1].TaxRate > 0)
                    {
                        tax = Convert.ToDecimal(itemButtons[intButtonIndex - 1].TaxRate);
                    }

                    // Tax is total times rate without rounding here, for example 4.50 × 0.0825 =
                    // 0.37125.
                    slipItem.Tax = slipItem.TotalAmount * tax;

                    slipItems.Add(slipItem);
                }
                else
                {
                    slipItem.Quantity = slipItem.Quantity + 1;
                    decimal decTotal = Convert.ToDecimal(itemButtons[intButtonIndex - 1].Price.Content.ToString().Substring(1)) * 1;
                    slipItem.TotalAmount = slipItem.TotalAmount + decTotal;

                    SalesItemCategory category = salesItemCategories.Find(x => x.ID == itemButtons[intButtonIndex - 1].CategoryID);

                    decimal tax = 0.0m;

                    if (category.TaxRate > 0)
                    {
                        tax = Convert.ToDecimal(category.TaxRate);
                    }
                    else if (itemButtons[intButtonIndex - 1].TaxRate > 0)
                    {
                        tax = Convert.ToDecimal(itemButtons[intButtonIndex - 1].TaxRate);
                    }
                    slipItem.Tax = slipItem.TotalAmount * tax;
                }

                currentSLipItemGUid = slipItem.ID;
                SalesSlipItem cur = new SalesSlipItem();
                cur = slipItem;
                reOrganizeInVoiceGrid();

                int i2 = 0;
                for (i2 = 0; i2 < slipItems.Count; i2++)
                {
                    if (cur == slipItems[i2])
                    {
                        break;
                    }
                }

                dgInvoice.SelectedIndex = i2;

                txtUPC.Text = "";
                txtUPC.Focus();
            }
        }

        /// <summary>
        /// Enter in the UPC box adds one unit of the item with that exact UPC. All is raised first,
        /// so salesItems holds the items of every active category; the first item whose UPC equals
        /// the text is used. Unknown codes show "Not Existing Item" and keep the text. A known code
        /// adds or increments a line from the item data, selects it and clears the box for the next
        /// scan.
        /// </summary>
        private void txtUPC_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Searching only the current category would miss items on other filters, so the
                // full list is built first, and the screen switches to All.
                btnAll.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

                bool boWasFound = false;
                int intButtonIndex = 0;

                // A NULL UPC is read as an empty string, so Enter on an empty box matches the
                // first item that has no UPC.
                for (int i = 0; i < salesItems.Count; i++)
                {
                    if (salesItems[i].UPC == txtUPC.Text)
                    {
                        boWasFound = true;
                        intButtonIndex = i + 1;
                        break;
                    }
                }

                // The text stays in the box after an unknown code, so the cashier can correct it.
                if (boWasFound == false)
                {
                    new dlgOK() { StrInformation = "Not Existing Item" }.ShowDialog();
                    return;
                }

                // Mode 1 lets the number pad set the quantity of the line selected below.
                lblInputCount.Content = "";
                Page_NumberPadForWHAT = 1;

                SalesSlipItem slipItem = null;
                // Items are matched by ID, so scanning the same code twice gives one line with
                // quantity 2.
                slipItem = slipItems.Find(x => x.ItemID == salesItems[intButtonIndex - 1].ID);
                if (slipItem == null)
                {
                    slipItem = new SalesSlipItem();
                    slipItem.ID = Guid.NewGuid();
                    slipItem.SerialNo = slipItems.Count + 1;
                    slipItem.ItemDescription = salesItems[intButtonIndex - 1].Description;
                    slipItem.ItemID = salesItems[intButtonIndex - 1].ID;
                    slipItem.Quantity = 1;
                    // Scanned lines always count one piece per unit; Item_Clicked takes this from
                    // the button wrapper, which also holds 1.
                    slipItem.UnitPiece = 1;
                    slipItem.UnitPrice = salesItems[intButtonIndex - 1].Price;

                    slipItem.TotalAmount = slipItem.Quantity * slipItem.UnitPrice;

                    SalesItemCategory category = salesItemCategories.Find(x => x.ID == salesItems[intButtonIndex - 1].CategoryID);

                    decimal tax = 0.0m;

                    if (category.TaxRate > 0)
                    {
                        tax = Convert.ToDecimal(category.TaxRate);
                    }
                    else if (salesItems[intButtonIndex - 1].TaxRate > 0)
                    {
                        tax = Convert.ToDecimal(salesItems[intButtonIndex - 1].TaxRate);
                    }

                    slipItem.TaxRate = tax;
                    // TaxRate is stored so later price or quantity changes can recompute the tax;
                    // the tax itself is kept unrounded, for example 4.50 × 0.0825 = 0.37125.
                    slipItem.Tax = slipItem.TotalAmount * tax;

                    slipItems.Add(slipItem);
                }
                else
                {
                    // Adds one unit price from the item list to the running total, and recomputes
                    // the tax on the new total with the current rate.
                    slipItem.Quantity = slipItem.Quantity + 1;
                    decimal decTotal = Convert.ToDecimal(salesItems[intButtonIndex - 1].Price) * 1;
                    slipItem.TotalAmount = slipItem.TotalAmount + decTotal;

                    SalesItemCategory category = salesItemCategories.Find(x => x.ID == salesItems[intButtonIndex - 1].CategoryID);

                    decimal tax = 0.0m;

                    if (category.TaxRate > 0)
                    {
                        tax = Convert.ToDecimal(category.TaxRate);
                    }
                    else if (salesItems[intButtonIndex - 1].TaxRate > 0)
                    {
                        tax = Convert.ToDecimal(salesItems[intButtonIndex - 1].TaxRate);
                    }
                    slipItem.Tax = slipItem.TotalAmount * tax;

                }

                currentSLipItemGUid = slipItem.ID;
                SalesSlipItem cur = new SalesSlipItem();
                cur = slipItem;
                reOrganizeInVoiceGrid();

                // Finds the affected line by reference; its index is also its grid row after the
                // rebuild.
                int i2 = 0;
                for (i2 = 0; i2 < slipItems.Count; i2++)
                {
                    if (cur == slipItems[i2])
                    {
                        break;
                    }
                }

                dgInvoice.SelectedIndex = i2;

                // The box is cleared and refocused, so the next scan starts fresh.
                txtUPC.Text = "";
                txtUPC.Focus();
            }
        }

        /// <summary>
        /// Inserts one Income row for a finished sale: the receipt number as text, the amount due,
        /// the cash, card and check split, the current time, the employee, the kind and pay-type
        /// codes, an empty extra field and the surcharge. A failure is only shown in a message; the
        /// caller goes on to reset the screen.
        /// </summary>
        private void savePayToIncomTB(decimal parAmount, int parInvoice, int parPayType,
                                           decimal parCash, decimal parCard, decimal parCheck,
                                           int parKinds)
        {

            try
            {
                SqlConnection sqlConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                sqlConnection.Open();

                SqlCommand insertCommand = sqlConnection.CreateCommand();
                // All values go in as parameters; the receipt number is stored as text in a
                // 50-character column.
                insertCommand.CommandText = "insert into Income " +
                                        "( InvoiceNo, Amount, PayCash, PayCheck, PayCreditCard, PaidDate, EmpID, Kinds, PayType, ExtraInfo, ZeroPay )   " +
                                        "values ( @InvoiceNo, @Amount, @PayCash, @PayCheck, @PayCreditCard, @PaidDate, @EmpID, @Kinds, @PayType, @ExtraInfo, @ZeroPay  )";

                insertCommand.Parameters.Add("@InvoiceNo", SqlDbType.VarChar, 50);
                insertCommand.Parameters.Add("@Amount", SqlDbType.Decimal);
                insertCommand.Parameters.Add("@PayCash", SqlDbType.Decimal);
                insertCommand.Parameters.Add("@PayCheck", SqlDbType.Decimal);
                insertCommand.Parameters.Add("@PayCreditCard", SqlDbType.Decimal);
                insertCommand.Parameters.Add("@PaidDate", SqlDbType.DateTime);
                insertCommand.Parameters.Add("@EmpID", SqlDbType.Int);
                insertCommand.Parameters.Add("@Kinds", SqlDbType.SmallInt);
                insertCommand.Parameters.Add("@PayType", SqlDbType.SmallInt);
                insertCommand.Parameters.Add("@ExtraInfo", SqlDbType.VarChar, 20);
                insertCommand.Parameters.Add("@ZeroPay", SqlDbType.Money);

                // The Amount column gets the amount due without the surcharge; the surcharge goes
                // into ZeroPay.
                insertCommand.Parameters["@InvoiceNo"].Value = parInvoice.ToString();
                insertCommand.Parameters["@Amount"].Value = parAmount;
                insertCommand.Parameters["@PayCash"].Value = parCash;
                insertCommand.Parameters["@payCreditCard"].Value = parCard;
                insertCommand.Parameters["@payCheck"].Value = parCheck;
                insertCommand.Parameters["@PaidDate"].Value = DateTime.Now;
                insertCommand.Parameters["@EmpID"].Value = SettingInfo.EmployeeID;
                // parKinds is the sale kind code; btnPPOK_Click passes 19.
                insertCommand.Parameters["@Kinds"].Value = parKinds;
                insertCommand.Parameters["@PayType"].Value = parPayType;
                insertCommand.Parameters["@ExtraInfo"].Value = "";
                insertCommand.Parameters["@ZeroPay"].Value = decZeropay;

                // Only one row is written per sale, whatever the mix of payment methods.
                insertCommand.ExecuteNonQuery();

                sqlConnection.Close();


            }
            catch (Exception ex)
            {
                // The payment row is lost on failure, while the invoice rows from saveInvoice are
                // already stored.
                MessageBox.Show("Drop-Off : saveDepositToIncomTB() " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// After each change in the grid's row generation, moves focus from the last row onward and
        /// then back to the UPC box, so keyboard and scanner input keep going to txtUPC.
        /// </summary>
        void dgInvoiceItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            // ContainerFromIndex returns null while the last row has no container yet, or when the
            // grid is empty; the focus move is skipped then.
            DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
            if (row != null)
            {
                row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }

            // Runs on every status change, so focus is pulled back to the UPC box even after grid
            // clicks.
            txtUPC.Focus();

        }



        /// <summary>
        /// Opens the cash drawer by sending only the drawer code to the invoice printer.
        /// </summary>
        private void btnOpenDrawer_Click(object sender, RoutedEventArgs e)
        {
            string strPrintName = SettingInfo.InvoicePrinterName;
            string Buff = "";
            Buff = Buff + RawPrinterHelper.escDrawer;

            // This button uses PrintString, while the end of a cash sale uses SendStringToPrinter,
            // to send the same drawer code.
            RawPrinterHelper.PrintString(strPrintName, Buff);

        }

        /// <summary>
        /// After the employee check and an OK from the manager dialog, reloads categories and
        /// items, starts a new sale and redraws the first page of all items. Lines already entered
        /// are discarded.
        /// </summary>
        private void btnManager_Click(object sender, RoutedEventArgs e)
        {
            CheckEmployee ce = new CheckEmployee();
            ce.ShowDialog();

            if (ce.DialogResult == "Cancel")
            {
                return;
            }

            dlgManager dlg = new dlgManager();
            dlg.ShowDialog();
            if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // All three lists are cleared first, because the read methods only append.
                salesItemCategories.Clear();
                salesItems.Clear();
                salesItemsEvery.Clear();
                readCategories();
                initCategoriesControls();
                setCategoriesToButton();
                readItems();
                initItemsControls();
                initializeSlipInfo();
                // The explicit All click refills the item buttons, which initItemsControls has
                // just blanked.
                btnAll.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        /// <summary>
        /// Sets the global wash-and-fold flag, then switches to the drop-off search window.
        /// </summary>
        private void btnWashFold_Click(object sender, RoutedEventArgs e)
        {
            Options.boWashAndFold = true;
            GlobalModules.JumpToWindow<Drop.DropSearch>(this);
        }

        private void SaleItemsMainUI_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Opens the discount panel when the final total is not zero. Mode 30 sends number pad keys
        /// to the percent field as a whole number.
        /// </summary>
        private void btnDiscount_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // lblFinal must start with one symbol before the number, such as "$14.94".
                if (System.Convert.ToDecimal(lblFinal.Content.ToString().Substring(1)) == 0)
                {
                    return;
                }
                grdDiscount.Margin = new Thickness(321, 175, 0, 0);
                grdDiscount.Visibility = Visibility.Visible;
                txtDC.Text = "";
                // The field is cleared first, so the new percent is not appended to an old one.
                Page_NumberPadForWHAT = 30;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void btnDiscountItemClear_Click(object sender, RoutedEventArgs e)
        {
            txtDC.Text = "";
        }

        /// <summary>
        /// Hides the discount panel, moving it off the visible area, and leaves mode 30. With mode
        /// -1, later number pad keys no longer write into txtDC.
        /// </summary>
        private void btnDiscountCancel_Click(object sender, RoutedEventArgs e)
        {
            grdDiscount.Margin = new Thickness(806, 829, -150, -495);
            grdDiscount.Visibility = Visibility.Hidden;
            Page_NumberPadForWHAT = -1;
        }

        private void btnItemDCDollar_Click(object sender, RoutedEventArgs e)
        {


        }

        /// <summary>
        /// Applies the percent in txtDC to every line of the sale. The discount per unit is rounded
        /// to two places and then multiplied by the quantity. Example: unit 4.99 at 15% gives
        /// 0.7485, stored as 0.75; three units give 2.25. The tax is recomputed from the line total
        /// before discount, and the totals are redrawn.
        /// </summary>
        private void btnItemDCPercent_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty percent does nothing; non-integer text makes ToInt32 throw into the
                // catch.
                if (txtDC.Text == "")
                {
                    return;
                }
                SalesSlipItem slipItem;
                decimal discount = 0.0m;
                for (int i = 0; i < slipItems.Count; i++)
                {
                    slipItem = slipItems[i];
                    // FormatNumber to two places rounds the per-unit amount before it is
                    // multiplied by the quantity.
                    string strdiscount = Strings.FormatNumber((slipItem.UnitPrice * System.Convert.ToInt32(txtDC.Text) * 0.01M), 2);
                    discount = System.Convert.ToDecimal(strdiscount);
                    // The discount goes into its own field; TotalAmount keeps the pre-discount
                    // amount, and reOrganizeInVoiceGrid subtracts the discount when working out
                    // the final total.
                    slipItem.Discount = discount * slipItem.Quantity;
					// Tax comes from the undiscounted total: 14.97 at rate 0.08 gives 1.1976,
					// stored as 1.20.
					string strTax = Strings.FormatNumber((slipItem.TotalAmount * slipItem.TaxRate), 2);
                    slipItem.Tax = System.Convert.ToDecimal(strTax);
                }
                // Running again with a new percent replaces each line's discount instead of adding
                // to it.
                reOrganizeInVoiceGrid();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Empties the UPC box and returns focus to it for the next scan.
        /// </summary>
        private void btnClearBarcode_Click(object sender, RoutedEventArgs e)
        {
            txtUPC.Text = "";
            txtUPC.Focus();
        }

        /// <summary>
        /// Waives the card surcharge for the rest of this payment. The flag makes
        /// txtPrepay_TextChanged keep the surcharge at zero, and btnFinish_Click clears it for the
        /// next sale.
        /// </summary>
        private void btnCancelZeropay_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set before the card text is touched, so the recalculation it causes
            // already sees it.
            bCancelZeropayClicked = true;

            string sOriginalCard = txtCard.Text;
            // Blanking and restoring the card text raises TextChanged on txtCard twice, so the
            // totals are recomputed. If the card text was already empty, the restore changes
            // nothing and raises no event.
            txtCard.Text = "";
            lblZeropay.Text = "0.00";
            decZeropay = 0.0m;
            txtCard.Text = sOriginalCard;
        }

        private void txtCard_TextChanged(object sender, TextChangedEventArgs e)
        {
            
        }

        private void lblZeropay_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Recomputes the pay panel after any amount change. It reads the four fields, charges the
        /// surcharge rate on the card amount, shows the grand total in lblGrandTotal and lblFinal,
        /// and sets tendered and change. Example: amount due 30.00 all on card at a rate of "3"
        /// gives a surcharge of 0.90, tendered 30.90, grand total 30.90 and change 0.00. Cash 40.00
        /// on 30.00 due gives change 10.00.
        /// </summary>
        private void txtPrepay_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Empty fields count as zero; non-numeric text throws and the catch shows the
                // error.
                decPrepayCash = txtCash.Text == "" ? 0 : System.Convert.ToDecimal(txtCash.Text);
                decPrepayCard = txtCard.Text == "" ? 0 : System.Convert.ToDecimal(txtCard.Text);
                decPrepayCheck = txtCheck.Text == "" ? 0 : System.Convert.ToDecimal(txtCheck.Text);
                decPrepayCredit = txtCredit.Text == "" ? 0 : System.Convert.ToDecimal(txtCredit.Text);

                // The rate is a percent, and a "$" in the setting is stripped: "3" and "$3" both
                // give 3.
                if (Options.ZeroPayRate != "")
                {
                    _zeropayRate = System.Convert.ToDecimal(Options.ZeroPayRate.Replace("$", ""));
                }
                else _zeropayRate = 0;

                decimal strZeroPayPercentage;
                if (_zeropayRate != 0)
                {
                    // A rate of 3 becomes the factor 0.03.
                    strZeroPayPercentage = _zeropayRate * 0.01M;
                    if (strZeroPayPercentage > 0)
                    {
                        // Rounded half away from zero: card 25.50 × 0.03 = 0.765 gives 0.77.
                        decZeropay = System.Math.Round(decPrepayCard * strZeroPayPercentage, 2, MidpointRounding.AwayFromZero);
                    }
                }
                else
                {
                    decZeropay = 0;
                }

                // A waived surcharge overrides the computed one until the next sale.
                if (bCancelZeropayClicked == true)
                {
                    decZeropay = 0.0m;
                }
                lblZeropay.Text = decZeropay.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                // The grand total uses the current culture's currency format; btnPPCancel_Click
                // restores lblFinal from sFinalBackup when the payment is abandoned.
                lblGrandTotal.Content = (System.Convert.ToDecimal(lblAmtDue.Content.ToString().Replace("$", "")) + decZeropay).ToString("C");
                // lblFinal now includes the surcharge, which is why btnFinish_Click saved the
                // earlier text.
                lblFinal.Content = lblGrandTotal.Content;

                // The surcharge is counted both in tendered and in the amount owed, so it cancels
                // out in the change.
                decimal decTotal = decPrepayCash + decPrepayCard + decPrepayCheck + decPrepayCredit + decZeropay;
                decimal dectotalzeropay = System.Convert.ToDecimal(lblAmtDue.Content.ToString().Replace("$", "")) + decZeropay; //Customer CardAmount Give Money

                // A negative change means the payment is short, and btnPPOK_Click refuses to
                // finish.
                decimal decChange = decTotal - dectotalzeropay;
                decimal decCredit = 0.00m;
                lblTendered.Content = "$" + (decTotal).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                lblChange.Content = "$" + decChange.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                // The credit display is always set to 0.00 here, because decCredit is not computed
                // from any input.
                txtCurrentCredit.Text = decCredit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            }

            catch (Exception ex)
            {
                MessageBox.Show("R - Drop Off-txtCash_SelectionChanged() : " + ex.Message.ToString());
            }
        }

        
    }
}
