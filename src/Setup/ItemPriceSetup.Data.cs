/*
 * Reads upcharge options and templates from the database into the screen's lists, hands out new
 * IDs and display orders from table maxima, and routes the screen's buttons to the item and
 * upcharge views shared with the rest of this partial class. Group and upcharge toggles store the
 * current group in a page field before the display call, so later handlers know which group is
 * shown. Adding an item opens dlgChangeItem, inserts a row with the entered price copied into
 * every price group except PO, and reloads from the database. Save writes items and display orders
 * only for the lists that are not null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Setup
{
    /// <summary>
    /// Upcharge groups of the item price screen; the values are those of
    /// GlobalVariable.UpchargeOptionType (Option and Alteration are kept in ItemOption).
    /// </summary>
    public enum ItemUpchargeGroup
    {
        Option = 0,
        Fabric = 1,
        Color = 2,
        Alteration = 3,
        Brand = 4,
        Pattern = 5
    }

    /// <summary>
    /// Garment filters of the item price screen; the values are the item groups of displayItems.
    /// </summary>
    public static class ItemFilter
    {
        public enum Type
        {
            /// <summary>
            /// FilterGarments stores these as intItemGroup, and btnAddItem_Click multiplies that by
            /// ten for the CategoryID. So Dry gives category 10 and Alteration gives 30, the
            /// category btnCopyAlterations_Click filters on.
            /// </summary>
            Dry = 1,
            Laundry = 2,
            Alteration = 3,
            Press = 4,
            Other = 5,
            ByPound = 6
        }
    }

    public partial class ItemPriceSetup : UserControl, IItemDataSource
    {
        /// <summary>
        /// Loads the active per-item options (ItemOption) into upchargeOptions, in display order.
        /// </summary>
        public void ReadUpchargeOptions()
        {
            try
            {
                // Each call appends to upchargeOptions without clearing it, so reading twice
                // without clearing the list first gives duplicates. Fill opens and closes the
                // connection itself.
                SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand("Select * From ItemOption where ( Active = 'True' ) order by DisplayOrder;", new SqlConnection(connectionString)));
                DataSet ds = new DataSet();
                adapter.Fill(ds);

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    DataRow row = ds.Tables[0].Rows[i];
                    ItemUpcharge option = new ItemUpcharge();
                    option.ID = row["ID"].ToString();
                    option.ItemOptionID = row["ItemOptionID"].ToString();
                    option.ItemUpchargeGroup = row["ItemUpchargeGroup"].ToString();
                    option.DropItemID = row["DropItemID"].ToString();
                    option.Description = row["Description"].ToString();
                    // The price is formatted with two decimals, so 3.5 is stored as "3.50".
                    option.Price = string.Format("{0:0.00}", row["Price"]);
                    option.ExtraPieces = row["ExtraPieces"].ToString();
                    option.ImagePath = row["ImagePath"].ToString();
                    // A NULL DisplayOrder makes Convert.ToInt32 throw. That ends the loop in the
                    // catch, and the rows read before it stay in the list.
                    option.DisplayOrder = Convert.ToInt32(row["DisplayOrder"]);
                    option.CreateDate = row["CreateDate"].ToString();
                    option.CreateEmpID = row["CreateEmpID"].ToString();
                    option.Active = row["Active"].ToString();
                    // "0" marks the entry as unchanged since it was loaded.
                    option.Modified = "0";

                    upchargeOptions.Add(option);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("ItemPriceSetup - ReadUpchargeOptions : " + ex.Message.ToString());
                MessageBox.Show("ItemPriceSetup - ReadUpchargeOptions : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Loads the active upcharge templates (ItemUpchargeTemplate) into upchargeTemplates; a
        /// template's ItemUpchargeID is kept in ItemOptionID.
        /// </summary>
        public void ReadUpchargeTemplates()
        {
            try
            {
                // Same query shape and row mapping as ReadUpchargeOptions, against
                // ItemUpchargeTemplate. This list also only grows.
                SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand("Select * From ItemUpchargeTemplate where ( Active = 'True' ) order by DisplayOrder;", new SqlConnection(connectionString)));
                DataSet ds = new DataSet();
                adapter.Fill(ds);

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    DataRow row = ds.Tables[0].Rows[i];
                    ItemUpcharge template = new ItemUpcharge();
                    template.ID = row["ID"].ToString();
                    template.ItemOptionID = row["ItemUpchargeID"].ToString();
                    template.ItemUpchargeGroup = row["ItemUpchargeGroup"].ToString();
                    template.DropItemID = row["DropItemID"].ToString();
                    template.Description = row["Description"].ToString();
                    template.Price = string.Format("{0:0.00}", row["Price"]);
                    template.ExtraPieces = row["ExtraPieces"].ToString();
                    template.ImagePath = row["ImagePath"].ToString();
                    template.DisplayOrder = Convert.ToInt32(row["DisplayOrder"]);
                    template.CreateDate = row["CreateDate"].ToString();
                    template.CreateEmpID = row["CreateEmpID"].ToString();
                    template.Active = row["Active"].ToString();
                    template.Modified = "0";

                    upchargeTemplates.Add(template);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("ItemPriceSetup - ReadUpchargeTemplates : " + ex.Message.ToString());
                MessageBox.Show("ItemPriceSetup - ReadUpchargeTemplates : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Index of the first item of the page shown: 0 on page 1, 24 on page 2 ...
        /// </summary>
        private int currentNextNumberTimes24()
        {
            // Pages count from 1 with 24 slots each; for example, page 3 gives (3 - 1) * 24 = 48.
            return (Page_CurrentItemPage - 1) * 24;
        }

        /// <summary>
        /// The highest ItemID in Item (0 when the table is empty); callers add one.
        /// </summary>
        private int getNewItemID()
        {
            // Unlike the option and template helpers, this does not add one. btnAddItem_Click
            // does, so an empty Item table gives the new item ItemID 1.
            return getMaxValue("Select ISNULL(MAX(ItemID), 0) From Item");
        }

        /// <summary>
        /// The next free ItemOptionID.
        /// </summary>
        private int getNewItemOptionID()
        {
            // ISNULL turns the NULL maximum of an empty table into 0, so the first ItemOptionID
            // handed out is 1.
            return getMaxValue("Select ISNULL(MAX(ItemOptionID), 0) From ItemOption") + 1;
        }

        /// <summary>
        /// The next free ItemUpchargeID.
        /// </summary>
        private int getNewItemUpchargeID()
        {
            return getMaxValue("Select ISNULL(MAX(ItemUpchargeID), 0) From ItemUpchargeTemplate") + 1;
        }

        /// <summary>
        /// Display order for a new entry: one past the highest of the group shown.
        /// </summary>
        private int getMaxDisplayOrderForItemOption()
        {
            // Example: orders 1, 2 and 5 in the group shown give 6, so gaps are not reused. A null
            // or empty list gives 1.
            if (_itemUpchargeByGroup == null || _itemUpchargeByGroup.Count == 0) return 1;
            return _itemUpchargeByGroup.Max(upcharge => upcharge.DisplayOrder) + 1;
        }

        /// <summary>
        /// Opens its own connection for each call and returns the first column of the first row. It
        /// has no catch, so errors go to the caller. The queries passed in wrap MAX in ISNULL
        /// because a NULL result would make Convert.ToInt32 throw.
        /// </summary>
        private int getMaxValue(string strQuery)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                SqlCommand command = new SqlCommand(strQuery, connection);
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// Shows the items of one garment group, as the group toggles do.
        /// </summary>
        private void FilterGarments(ItemFilter.Type type)
        {
            // intItemGroup is set here and not only passed along, because later handlers such as
            // btnAddItem_Click read it to know the group shown.
            initializeItemButton();
            intItemGroup = (int)type;
            displayItems(intItemGroup);
            setDefaultItemButtonColor();
            disableNotUseButtons();
        }

        private void showUpchargeGroup(ItemUpchargeGroup group)
        {
            // The field stays set after the display, so other code can tell which upcharge group
            // is on screen.
            Page_intItemUpchargeGroup = (int)group;
            initializeItemUpchargeButton();
            displayItemUpcharges(Page_intItemUpchargeGroup);
        }

        private void btnItemUpcharge_Click(object sender, RoutedEventArgs e)
        {
            // The six upcharge toggles differ only in the group they pass.
            showUpchargeGroup(ItemUpchargeGroup.Option);
        }

        private void btnFabric_Click(object sender, RoutedEventArgs e)
        {
            showUpchargeGroup(ItemUpchargeGroup.Fabric);
        }

        private void btnColor_Click(object sender, RoutedEventArgs e)
        {
            showUpchargeGroup(ItemUpchargeGroup.Color);
        }

        private void btnAlterationOption_Click(object sender, RoutedEventArgs e)
        {
            showUpchargeGroup(ItemUpchargeGroup.Alteration);
        }

        private void btnBrand_Click(object sender, RoutedEventArgs e)
        {
            showUpchargeGroup(ItemUpchargeGroup.Brand);
        }

        private void btnPattern_Click(object sender, RoutedEventArgs e)
        {
            showUpchargeGroup(ItemUpchargeGroup.Pattern);
        }

        /// <summary>
        /// Writes the changed items and upcharge display orders.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // A null list is skipped, so each write runs only for a list that exists, and the two
            // run independently.
            if (_itemsByGroup != null) UpdateItem();
            if (_itemUpchargeByGroup != null) UpdateUpchargeDisplayOrder();
        }

        /// <summary>
        /// A new item goes into the group shown, after its last item.
        /// </summary>
        private void btnAddItem_Click(object sender, RoutedEventArgs e)
        {
            // newItem only seeds the dialog's fields; the insert below reads the dialog's
            // properties. CategoryID is the group times ten, so Laundry (2) gives "20".
            Item newItem = new Item { CategoryID = (intItemGroup * 10).ToString(), Description = "", Price = "0.00", PriceGroupPO = "0.00", Pieces = "1", ImagePath = "", Tag = true };
            dlgChangeItem addItemDialog = new dlgChangeItem(newItem);
            addItemDialog.ShowDialog();
            // Any result other than OK leaves the database untouched and skips the reload.
            if (addItemDialog.DialogResult != System.Windows.Forms.DialogResult.OK) return;

            try
            {
                using (SqlConnection connection = new SqlConnection(connectionString))
                {
                    connection.Open();
                    SqlCommand command = connection.CreateCommand();
                    // @Price fills Price, PrepayPrice, PriceGroup1 to PriceGroup10 and
                    // PriceGroupKids. Only PriceGroupPO gets its own value.
                    command.CommandText = "insert into Item (ItemID, CategoryID, Description, Price, ImagePath, DisplayOrder, Tag, PrepayPrice, TaxRate, PriceGroup1," +
                                          "PriceGroup2,PriceGroup3,PriceGroup4,PriceGroup5,PriceGroup6,PriceGroup7,PriceGroup8,PriceGroup9,PriceGroup10,PriceGroupPO, PriceGroupKids, CreateDate, CreateEmpID, Active, Pieces )  values ( " +
                                          "@ItemID, @CategoryID, @Description, @Price, @ImagePath, @DisplayOrder, @Tag, @Price, @TaxRate, @Price, @Price, @Price, @Price, @Price, " +
                                          "@Price, @Price, @Price, @Price, @Price, @PriceGroupPO, @Price, @CreateDate, @CreateEmpID, @Active, @Pieces )";
                    // getNewItemID reads the maximum on a separate connection, and one is added
                    // here.
                    command.Parameters.Add("@ItemID", SqlDbType.Int).Value = getNewItemID() + 1;
                    command.Parameters.Add("@CategoryID", SqlDbType.Int).Value = intItemGroup * 10;
                    command.Parameters.Add("@Description", SqlDbType.NVarChar, 50).Value = addItemDialog.ItemDescription;
                    command.Parameters.Add("@Price", SqlDbType.Money).Value = addItemDialog.ItemPrice;
                    command.Parameters.Add("@PriceGroupPO", SqlDbType.Money).Value = addItemDialog.ItemPOPrice;
                    command.Parameters.Add("@ImagePath", SqlDbType.NVarChar, 50).Value = addItemDialog.ItemImageSource;
                    // Same rule as getMaxDisplayOrderForItemOption, for the items of the group
                    // shown: an empty or null list gives 1, otherwise the highest order plus one.
                    command.Parameters.Add("@DisplayOrder", SqlDbType.SmallInt).Value = (_itemsByGroup == null || _itemsByGroup.Count == 0) ? 1 : _itemsByGroup.Max(item => item.DisplayOrder) + 1;
                    command.Parameters.Add("@Tag", SqlDbType.Bit).Value = addItemDialog.ItemTag;
                    // A tax value Convert.ToSingle cannot read throws into the catch, and no row
                    // is inserted.
                    command.Parameters.Add("@TaxRate", SqlDbType.Real).Value = Convert.ToSingle(addItemDialog.ItemTax);
                    command.Parameters.Add("@CreateDate", SqlDbType.DateTime).Value = DateTime.Now;
                    command.Parameters.Add("@CreateEmpID", SqlDbType.Int).Value = SettingInfo.EmployeeID;
                    command.Parameters.Add("@Active", SqlDbType.Bit).Value = true;
                    command.Parameters.Add("@Pieces", SqlDbType.SmallInt).Value = addItemDialog.ItemPieces;
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("ItemPriceSetup - btnAddItem_Click : " + ex.Message.ToString());
                MessageBox.Show("ItemPriceSetup - btnAddItem_Click : " + ex.Message.ToString());
            }

            // This runs after the catch as well, so the screen is reloaded from the database
            // whether or not the insert succeeded.
            initializeItemSInfoFromDB();
        }

        /// <summary>
        /// Turning move on starts a move with no item picked; the item slots lose their selection
        /// colour.
        /// </summary>
        private void btnMoveItem_Checked(object sender, RoutedEventArgs e)
        {
            setDefaultItemButtonColor();
            disableNotUseButtons();
        }

        /// <summary>
        /// A price group change reloads the items with that group's prices.
        /// </summary>
        private void cboxPriceGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each change of selection rereads all items from the database.
            initializeItemSInfoFromDB();
        }

        /// <summary>
        /// Double-clicking the price group label brings out the hidden copy-alterations button.
        /// </summary>
        private void Label_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            btnCopyAlterations.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Opens the copy panel with the alteration items (category 30) to copy options from.
        /// </summary>
        private void btnCopyAlterations_Click(object sender, RoutedEventArgs e)
        {
            // "-1" is the value treated here as no current item; in that case the copy panel does
            // not open.
            if (Page_CurrentItemID == "-1") return;
            // Only category 30 is offered, which is Alteration (3) times ten under the new-item
            // rule, sorted by description. The combo's selected value is the ItemID.
            cboItemsCopyForAlter.ItemsSource = items.Where(item => item.CategoryID == "30").OrderBy(item => item.Description).ToList();
            cboItemsCopyForAlter.DisplayMemberPath = "Description";
            cboItemsCopyForAlter.SelectedValuePath = "ItemID";
            // The panel is brought into view by setting its top margin to 152, not by changing
            // Visibility.
            gridAlterCopyQ.Margin = new Thickness(0, 152, 0, 0);
        }

        /// <summary>
        /// Copies the alteration prices of the dress, suit and blouse templates to their alike
        /// garments.
        /// </summary>
        private void btnCreateAltOptions_Click(object sender, RoutedEventArgs e)
        {
            // The three copies run in turn. None of them returns a result here, so the reload and
            // the "Done." message follow in every case where no exception escapes.
            copyDressAlter();
            copySuitAlter();
            copyBlouseAlter();

            initializeItemSInfoFromDB();
            dlgOK dlg = new dlgOK();
            dlg.StrInformation = "Done.";
            dlg.ShowDialog();
        }
    }
}
