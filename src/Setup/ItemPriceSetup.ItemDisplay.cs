/*
 * Runs an item price setup screen. The constructor builds a SQL Server connection string from
 * DBConnectionInfo and collects 24 on-screen item slots into four parallel lists: name TextBlock,
 * price Label, Image and Button. It then calls the item and upcharge read methods and fills the
 * slots for the starting category. displayItems picks one category's items from the full list,
 * sorts them by DisplayOrder into _itemsByGroup, and writes them into the slots in order.
 * reDisplayItems moves one entry within that same list, redraws the slots, and clicks Next to
 * return to a page. Both display methods share _itemsByGroup and intCurrentItemMaxNum, and both
 * depend on the slot lists being filled first.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;

namespace MainModule.Setup
{
    public partial class ItemPriceSetup : UserControl,
        Model.IItemDataSource
    {
        /// <summary>
        /// Starts empty because setDBConnetionInfoString appends every part with +=, so it is built
        /// once, from the constructor.
        /// </summary>
        string connectionString = "";

        /// <summary>
        /// displayItems turns this group number into a CategoryID string, so group 1 selects items
        /// whose CategoryID is "10".
        /// </summary>
        int intItemGroup = 1;   ///////  DryClean = 1; Laundry = 2; Alteration = 3; PressOnly = 4; Other = 5;
        int intCurrentItemIndex = 0;
        string Page_CurrentItemID = "-1";
        int Page_CurrentItemPage = 1;
        int Page_intItemUpchargeGroup = 1;    ///////  Item Upcharge = 1; Pattern = 2; Alterations = 3; Fabrics = 4; Brands = 5;
        int MoveOldPageNo = 0;
        int MoveNewPageNo = 0;
        int MoveOldUpchargePageNo = 0;
        int MoveNewUpchargePageNo = 0;

        /// <summary>
        /// Holds every item across all categories. initializeItemSInfoFromDB clears it before
        /// calling ReadItems, so a reload does not duplicate entries.
        /// </summary>
        List<Model.Item> items = new List<Model.Item>();
        /// <summary>
        /// Holds the current category's items sorted by DisplayOrder. It is null until displayItems
        /// first runs, and reDisplayItems reorders it in place.
        /// </summary>
        List<Model.Item> _itemsByGroup;
        /// <summary>
        /// Index i in this list and the next three lists all refer to the same slot, number i + 1.
        /// Only that shared ordering lets displayItems write item k's name, price and image into
        /// one slot.
        /// </summary>
        List<TextBlock> itemButtonNames = new List<TextBlock>();
        List<Label> itemButtonPrices = new List<Label>();
        List<Button> itemButtons = new List<Button>();
        List<Image> itemButtonImages = new List<Image>();
        int MoveOldIndex = -1;
        int MoveNewIndex = -1;
        /// <summary>
        /// Counts the slots written by the last display pass. It never exceeds 24, because the
        /// display loops stop at the slot count.
        /// </summary>
        int intCurrentItemMaxNum = 0;

        List<ItemUpcharge> _itemUpchargeByGroup;
        List<UpchargeButton> upchargeButtons = new List<UpchargeButton>();
        /// <summary>
        /// The option and template lists are cleared in initializeItemSInfoFromDB before their read
        /// methods run.
        /// </summary>
        List<ItemUpcharge> upchargeOptions = new List<ItemUpcharge>();
        List<ItemUpcharge> upchargeTemplates = new List<ItemUpcharge>();
        int intTotalUpchargePage = 0;
        int intCurrentUpchargePage = 0;
        int intCurrentUpchargeMaxNum = 0;
        int MoveOldUpchargeIndex = -1;
        int MoveNewUpchargeIndex = -1;
        int intCurrentUpchargeIndex = 0;

        SqlConnection con2;
        SqlCommand cmd;

        /// <summary>
        /// Receives btnItem21's background as the last step of initializeItemSInfoFromDB.
        /// </summary>
        Button basicButton = new Button();

        List<ItemUpcharge> onlySpecificUpchargeByGroup = new List<ItemUpcharge>();

        /// <summary>
        /// Order matters here: the connection string must exist before the reads, and
        /// initializeItemButton must fill the slot lists before displayItems indexes them.
        /// </summary>
        public ItemPriceSetup()
        {
            InitializeComponent();
            Page_CurrentItemID = "-1";
            setDBConnetionInfoString();
            initializeItemButton();
            initializeItemSInfoFromDB();

        }

        /// <summary>
        /// When the control loads, it places gridAlterCopyQ at left margin 1500 and hides the
        /// copy-alterations button.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            gridAlterCopyQ.Margin = new Thickness(1500, 152, 0, 0);

            btnCopyAlterations.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Reloads all data and shows group 1. Checking btnDryClean matches the starting value of
        /// intItemGroup, so the highlighted category button agrees with the items shown. Change and
        /// Delete start disabled. Upcharge buttons are initialised only after both upcharge reads
        /// finish.
        /// </summary>
        private void initializeItemSInfoFromDB()
        {
            items.Clear();
            upchargeOptions.Clear();
            upchargeTemplates.Clear();
            ReadItems();
            btnDryClean.IsChecked = true;
            displayItems(intItemGroup);
            disableNotUseButtons();
            ReadUpchargeOptions();
            ReadUpchargeTemplates();
            initializeItemUpchargeButton();
            basicButton.Background = btnItem21.Background;
        }

        /// <summary>
        /// Produces a string of the form Password=...;User Id=...;Initial Catalog=TalneNo;Data
        /// Source=ip,port. The comma form of Data Source is SqlClient's way to name a TCP port.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            connectionString += "Password=" + DBConnectionInfo.password + ";";
            connectionString += "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        /// <summary>
        /// Blanks all 24 slots first, then registers them in numbered order. Any exception is
        /// written to the log file and not rethrown, so construction continues.
        /// </summary>
        private void initializeItemButton()
        {
            try
            {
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

                itemImage1.Source = null;
                itemImage2.Source = null;
                itemImage3.Source = null;
                itemImage4.Source = null;
                itemImage5.Source = null;
                itemImage6.Source = null;
                itemImage7.Source = null;
                itemImage8.Source = null;
                itemImage9.Source = null;
                itemImage10.Source = null;
                itemImage11.Source = null;
                itemImage12.Source = null;
                itemImage13.Source = null;
                itemImage14.Source = null;
                itemImage15.Source = null;
                itemImage16.Source = null;
                itemImage17.Source = null;
                itemImage18.Source = null;
                itemImage19.Source = null;
                itemImage20.Source = null;
                itemImage21.Source = null;
                itemImage22.Source = null;
                itemImage23.Source = null;
                itemImage24.Source = null;

                // Names are added in slot order 1 to 24, and the price, image and button lists
                // below follow the same order.
                itemButtonNames.Add(itemName1);
                itemButtonNames.Add(itemName2);
                itemButtonNames.Add(itemName3);
                itemButtonNames.Add(itemName4);
                itemButtonNames.Add(itemName5);
                itemButtonNames.Add(itemName6);
                itemButtonNames.Add(itemName7);
                itemButtonNames.Add(itemName8);
                itemButtonNames.Add(itemName9);
                itemButtonNames.Add(itemName10);
                itemButtonNames.Add(itemName11);
                itemButtonNames.Add(itemName12);
                itemButtonNames.Add(itemName13);
                itemButtonNames.Add(itemName14);
                itemButtonNames.Add(itemName15);
                itemButtonNames.Add(itemName16);
                itemButtonNames.Add(itemName17);
                itemButtonNames.Add(itemName18);
                itemButtonNames.Add(itemName19);
                itemButtonNames.Add(itemName20);
                itemButtonNames.Add(itemName21);
                itemButtonNames.Add(itemName22);
                itemButtonNames.Add(itemName23);
                itemButtonNames.Add(itemName24);

                itemButtonPrices.Add(itemPrice1);
                itemButtonPrices.Add(itemPrice2);
                itemButtonPrices.Add(itemPrice3);
                itemButtonPrices.Add(itemPrice4);
                itemButtonPrices.Add(itemPrice5);
                itemButtonPrices.Add(itemPrice6);
                itemButtonPrices.Add(itemPrice7);
                itemButtonPrices.Add(itemPrice8);
                itemButtonPrices.Add(itemPrice9);
                itemButtonPrices.Add(itemPrice10);
                itemButtonPrices.Add(itemPrice11);
                itemButtonPrices.Add(itemPrice12);
                itemButtonPrices.Add(itemPrice13);
                itemButtonPrices.Add(itemPrice14);
                itemButtonPrices.Add(itemPrice15);
                itemButtonPrices.Add(itemPrice16);
                itemButtonPrices.Add(itemPrice17);
                itemButtonPrices.Add(itemPrice18);
                itemButtonPrices.Add(itemPrice19);
                itemButtonPrices.Add(itemPrice20);
                itemButtonPrices.Add(itemPrice21);
                itemButtonPrices.Add(itemPrice22);
                itemButtonPrices.Add(itemPrice23);
                itemButtonPrices.Add(itemPrice24);

                itemButtonImages.Add(itemImage1);
                itemButtonImages.Add(itemImage2);
                itemButtonImages.Add(itemImage3);
                itemButtonImages.Add(itemImage4);
                itemButtonImages.Add(itemImage5);
                itemButtonImages.Add(itemImage6);
                itemButtonImages.Add(itemImage7);
                itemButtonImages.Add(itemImage8);
                itemButtonImages.Add(itemImage9);
                itemButtonImages.Add(itemImage10);
                itemButtonImages.Add(itemImage11);
                itemButtonImages.Add(itemImage12);
                itemButtonImages.Add(itemImage13);
                itemButtonImages.Add(itemImage14);
                itemButtonImages.Add(itemImage15);
                itemButtonImages.Add(itemImage16);
                itemButtonImages.Add(itemImage17);
                itemButtonImages.Add(itemImage18);
                itemButtonImages.Add(itemImage19);
                itemButtonImages.Add(itemImage20);
                itemButtonImages.Add(itemImage21);
                itemButtonImages.Add(itemImage22);
                itemButtonImages.Add(itemImage23);
                itemButtonImages.Add(itemImage24);

                // itemButtons follows the same slot order as the name, price and image lists.
                itemButtons.Add(btnItem1);
                itemButtons.Add(btnItem2);
                itemButtons.Add(btnItem3);
                itemButtons.Add(btnItem4);
                itemButtons.Add(btnItem5);
                itemButtons.Add(btnItem6);
                itemButtons.Add(btnItem7);
                itemButtons.Add(btnItem8);
                itemButtons.Add(btnItem9);
                itemButtons.Add(btnItem10);
                itemButtons.Add(btnItem11);
                itemButtons.Add(btnItem12);
                itemButtons.Add(btnItem13);
                itemButtons.Add(btnItem14);
                itemButtons.Add(btnItem15);
                itemButtons.Add(btnItem16);
                itemButtons.Add(btnItem17);
                itemButtons.Add(btnItem18);
                itemButtons.Add(btnItem19);
                itemButtons.Add(btnItem20);
                itemButtons.Add(btnItem21);
                itemButtons.Add(btnItem22);
                itemButtons.Add(btnItem23);
                itemButtons.Add(btnItem24);
            }
            catch(Exception ex)
            {
                GlobalModules.writeMessageToFile("initializeItemButton : " + ex.Message.ToString());
            }
            
        }

        /// <summary>
        /// The parameter hides the field of the same name, so the value passed in decides the
        /// category. The field itself is left as it was.
        /// </summary>
        private void displayItems(int intItemGroup)
        {
            try
            {

                string strCategoryID = "";
                // Groups 1 to 5 map to "10" through "50". Any other value leaves strCategoryID
                // empty, so no items match and no slot is written.
                switch (intItemGroup)
                {
                    case 1: strCategoryID = "10"; break;
                    case 2: strCategoryID = "20"; break;
                    case 3: strCategoryID = "30"; break;
                    case 4: strCategoryID = "40"; break;
                    case 5: strCategoryID = "50"; break;
                }

                // LINQ orderby is a stable sort, so items with equal DisplayOrder keep their order
                // from items.
                var oMyProduct = from item in items
                                 where item.CategoryID == strCategoryID
                                 orderby item.DisplayOrder ascending
                                 select item;
                _itemsByGroup = oMyProduct.ToList();

                // Only slots from 0 up to the number of items are written. Slots past the new
                // count are not reset here and keep whatever they showed before.
                intCurrentItemMaxNum = 0;
                foreach (Model.Item item in _itemsByGroup)
                {
                    // A null Description or Price throws here. The catch below then logs the error
                    // and shows it, and the slots written so far stay filled.
                    itemButtonNames[intCurrentItemMaxNum].Text = item.Description.ToString();
                    itemButtonPrices[intCurrentItemMaxNum].Content = item.Price.ToString();

                    // Builds the image path as current directory + \Images\items\ + ImagePath. For
                    // example, a current directory of C:\App and an ImagePath of shirt.png give
                    // C:\App\Images\items\shirt.png. The path depends on the process's working
                    // directory, not on where the program is installed.
                    string s = Directory.GetCurrentDirectory();
                    s = s + "\\Images\\items\\";
                    s = s + item.ImagePath.ToString();
                    if (File.Exists(s))
                    {
                        itemButtonImages[intCurrentItemMaxNum].Source = new BitmapImage(new Uri(s));
                    }
                    else
                    {
                        // Clearing the source when the file is missing stops the slot from keeping
                        // an image from an earlier item.
                        itemButtonImages[intCurrentItemMaxNum].Source = null;
                    }

                    intCurrentItemMaxNum++;
                    // Items past the 24th are not written to any slot by this pass.
                    if (intCurrentItemMaxNum >= 24) break;
                }
            }
            catch (Exception ex)
            {
                // The message goes to the log file and also to a message box.
                GlobalModules.writeMessageToFile("itemPriceSetupEx5 : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Moves the item at OldIndex to NewIndex by removing it and then inserting it. With
        /// [A,B,C,D,E,F,G], OldIndex 2 and NewIndex 5, removing C gives [A,B,D,E,F,G], and
        /// inserting at 5 gives [A,B,D,E,F,C,G]. NewIndex is read against the shortened list, so it
        /// may equal that list's count. An index out of range is caught, logged and shown.
        /// </summary>
        private void reDisplayItems(int OldIndex, int NewIndex, int NewPageNo)
        {
            try
            {
                Model.Item NewModel = _itemsByGroup[OldIndex];
                _itemsByGroup.RemoveAt(OldIndex);
                _itemsByGroup.Insert(NewIndex, NewModel);
                // Redraws the slots the same way displayItems does, but from the reordered list.
                // It does not filter or sort again, so the new order shows as it stands.
                intCurrentItemMaxNum = 0;
                foreach (Model.Item item in _itemsByGroup)
                {
                    itemButtonNames[intCurrentItemMaxNum].Text = item.Description.ToString();
                    itemButtonPrices[intCurrentItemMaxNum].Content = item.Price.ToString();

                    string s = Directory.GetCurrentDirectory();
                    s = s + "\\Images\\items\\";
                    s = s + item.ImagePath.ToString();
                    if (File.Exists(s))
                    {
                        itemButtonImages[intCurrentItemMaxNum].Source = new BitmapImage(new Uri(s));
                    }
                    else
                    {
                        itemButtonImages[intCurrentItemMaxNum].Source = null;
                    }

                    intCurrentItemMaxNum++;
                    if (intCurrentItemMaxNum >= 24) break;
                }

                // Raises Next's Click event NewPageNo times. RaiseEvent runs the handlers at once,
                // so the view moves forward one page per pass, and 0 leaves it unchanged.
                for (int iii = 0; iii < NewPageNo; iii++)
                {
                    btnNext.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                }
            }
            catch(Exception ex)
            {
                GlobalModules.writeMessageToFile("ItemPriceSetup - reDisplayItems() : " + ex.Message.ToString());
                MessageBox.Show("ItemPriceSetup - reDisplayItems() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Disables Change and Delete. initializeItemSInfoFromDB calls this after its first
        /// display.
        /// </summary>
        private void disableNotUseButtons()
        {
            btnChangeItem.IsEnabled = false;
            btnDeleteItem.IsEnabled = false;
        }

        /// <summary>
        /// Enables Change and Delete again.
        /// </summary>
        private void enableUseButtons()
        {
            btnChangeItem.IsEnabled = true;
            btnDeleteItem.IsEnabled = true;
        }

        public void CreateItem()
        {
        }
    }
}
