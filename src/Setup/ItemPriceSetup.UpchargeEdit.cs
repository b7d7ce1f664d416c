/*
 * Adds, edits and deactivates upcharge options, deactivates items, opens the quick-price dialogs
 * and creates alteration items for the item price setup screen. Each handler takes its input from
 * a WinForms dialog and writes to ItemOption, ItemUpchargeTemplate or Item over its own
 * SqlConnection built from connectionString. It then reloads the cached lists from the database
 * and replays Next clicks so the grids come back to the page the user was on. The handlers share
 * Page_intItemUpchargeGroup, which chooses the table, and _itemUpchargeByGroup with the page and
 * index fields, which locate the selected row. Rows are deactivated by setting Active to false; no
 * row is removed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;

namespace MainModule.Setup
{
    /// <summary>
    /// Interaction logic for itemPriceSetup.xaml
    /// </summary>
    public partial class ItemPriceSetup : UserControl, IItemDataSource
    {
        /// <summary>
        /// Asks for a new upcharge in dlgChangeUpcharge. On OK it inserts one active row, into
        /// ItemOption for the ItemUpcharge and Resize groups or into ItemUpchargeTemplate for the
        /// other groups. It then reloads the item data and redraws the upcharge list for the
        /// current group. When the dialog is cancelled, nothing is written.
        /// </summary>
        private void btnAddUpcharge_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dlgChangeUpcharge dlg;
                // All three branches build the dialog with the parameterless constructor, so here
                // the group does not change what the dialog shows; btnDeleteUpcharge_Click is
                // where the constructors differ.
                if (Page_intItemUpchargeGroup == (int)GlobalVariable.UpchargeOptionType.ItemUpcharge)
                {
                    dlg = new dlgChangeUpcharge();
                }
                else if (Page_intItemUpchargeGroup == (int)GlobalVariable.UpchargeOptionType.Resize)
                {
                    dlg = new dlgChangeUpcharge();
                }
                else
                {
                    dlg = new dlgChangeUpcharge();
                }

                // btnDeleteUpcharge_Click sets Kinds to 3 on the same dialog class, so this value
                // is what sets the add case apart from the delete case.
                dlg.Kinds = 1;

                // Manual start position is what makes the Left and Top values below take effect.
                // The dialog opens 200 pixels right of the WPF main window and level with its top,
                // with the double coordinates truncated by the int casts.
                dlg.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                dlg.Left = (int)System.Windows.Application.Current.MainWindow.Left + 200;
                dlg.Top = (int)System.Windows.Application.Current.MainWindow.Top;

                // ShowDialog blocks until the dialog closes, so DialogResult and the Upcharge
                // values read below are final.
                dlg.ShowDialog();

                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    int intOptionID = 0;
                    int intDisplayOrder = 0;
                    string upchargeGroup = "";
                    string dropItemID = "";

                    // ItemUpcharge and Resize options are stored in ItemOption per item; Fabric,
                    // Color, Brand and Pattern are stored in ItemUpchargeTemplate with DropItemID
                    // "-1".
                    if (Page_intItemUpchargeGroup == (int)GlobalVariable.UpchargeOptionType.ItemUpcharge || Page_intItemUpchargeGroup == (int)GlobalVariable.UpchargeOptionType.Resize)
                    {
                        // The two branches draw their IDs from different helpers,
                        // getNewItemOptionID here and getNewItemUpchargeID below, because the rows
                        // go to different tables.
                        intOptionID = getNewItemOptionID();
                        intDisplayOrder = getMaxDisplayOrderForItemOption();

                        // When the group has no upcharges yet there is no row to copy a DropItemID
                        // from, so the current item's ID is used.
                        if (_itemUpchargeByGroup.Count == 0)
                        {
                            dropItemID = Page_CurrentItemID;
                        }
                        else
                        {
                            // The new option takes the same DropItemID as the options already
                            // shown in the group.
                            dropItemID = _itemUpchargeByGroup[0].DropItemID;
                        }
                    }
                    else
                    {
                        intOptionID = getNewItemUpchargeID();
                        // The template branch also takes its display order from
                        // getMaxDisplayOrderForItemOption, the same helper the ItemOption branch
                        // uses.
                        intDisplayOrder = getMaxDisplayOrderForItemOption();
                        // updateUpchargeOption and deleteUpchargeOption later test for this "-1"
                        // to tell shared template rows from item-specific ones.
                        dropItemID = "-1";
                        // Any other group value falls to the default case, which leaves
                        // upchargeGroup as an empty string, and that empty string is what gets
                        // stored.
                        switch (Page_intItemUpchargeGroup)
                        {
                            case (int)GlobalVariable.UpchargeOptionType.Fabric:
                                upchargeGroup = "Fabric";
                                break;
                            case (int)GlobalVariable.UpchargeOptionType.Color:
                                upchargeGroup = "Color";
                                break;
                            case (int)GlobalVariable.UpchargeOptionType.Brand:
                                upchargeGroup = "Brand";
                                break;
                            case (int)GlobalVariable.UpchargeOptionType.Pattern:
                                upchargeGroup = "Pattern";
                                break;
                            default:
                                break;
                        }
                    }

                    decimal decPrice;
                    // decPrice is 0 when UpchargePrice can't be parsed.
                    if (!decimal.TryParse(dlg.UpchargePrice.ToString(), out decPrice))
                    {
                        decPrice = 0;
                    }

                    // The connection opened here is closed once the insert has run.
                    SqlConnection connection = new SqlConnection(connectionString);
                    // The open connection is used for exactly one statement, the insert chosen
                    // below.
                    connection.Open();
                    SqlCommand command = connection.CreateCommand();

                    if (Page_intItemUpchargeGroup == (int)GlobalVariable.UpchargeOptionType.ItemUpcharge || Page_intItemUpchargeGroup == (int)GlobalVariable.UpchargeOptionType.Resize)
                    {
                        // Parameters are declared with types and sizes first and given values
                        // afterwards. The same names, with different types, are redeclared on the
                        // template path below.
                        command.CommandText = "insert into ItemOption ( ItemOptionID, ItemUpchargeGroup, DropItemID, Description, Price, ExtraPieces, ImagePath, DisplayOrder, CreateDate, CreateEmpID, Active )  values ( @ItemOptionID, @ItemUpchargeGroup, @DropItemID, @Description, @Price, @ExtraPieces, @ImagePath, "
                        + " @DisplayOrder, @CreateDate, @CreateEmpID, @Active )";
                        command.Parameters.Add("@ItemOptionID", SqlDbType.Int);
                        command.Parameters.Add("@ItemUpchargeGroup", SqlDbType.VarChar, 20);
                        command.Parameters.Add("@DropItemID", SqlDbType.Int);
                        command.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                        command.Parameters.Add("@Price", SqlDbType.Money);
                        command.Parameters.Add("@ExtraPieces", SqlDbType.SmallInt);
                        command.Parameters.Add("@ImagePath", SqlDbType.VarChar, 50);
                        command.Parameters.Add("@DisplayOrder", SqlDbType.Int);
                        command.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                        command.Parameters.Add("@CreateEmpID", SqlDbType.Int, 25);
                        command.Parameters.Add("@Active", SqlDbType.Bit);

                        command.Parameters["@ItemOptionID"].Value = intOptionID;
                        // Resize options are also stored under the group "ItemUpcharge", so both
                        // groups write the same group value here.
                        command.Parameters["@ItemUpchargeGroup"].Value = "ItemUpcharge";
                        // @DropItemID is typed Int but receives a string, so ADO.NET converts it
                        // when the command runs; a non-numeric ID throws there and ends in the
                        // catch below, with nothing written.
                        command.Parameters["@DropItemID"].Value = dropItemID;
                        command.Parameters["@Description"].Value = dlg.UpchargeDescription;
                        command.Parameters["@Price"].Value = dlg.UpchargePrice;
                        command.Parameters["@ExtraPieces"].Value = dlg.UpchargePieces;
                        command.Parameters["@ImagePath"].Value = "";
                        command.Parameters["@DisplayOrder"].Value = intDisplayOrder;
                        // The ItemOption and template inserts store the full current timestamp,
                        // unlike createAlterationItem, which stores only the date.
                        command.Parameters["@CreateDate"].Value = DateTime.Now;
                        command.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                        command.Parameters["@Active"].Value = true;
                    }
                    else
                    {
                        // Template rows keep their group name ("Fabric", "Color", "Brand",
                        // "Pattern") in ItemUpchargeGroup, and the DropItemID of "-1" set above
                        // marks them as shared.
                        command.CommandText = "insert into ItemUpchargeTemplate ( ItemUpchargeID, ItemUpchargeGroup, DropItemID, Description, Price, ExtraPieces, ImagePath, DisplayOrder, CreateDate, CreateEmpID, Active )  values ( @ItemUpchargeID, @ItemUpchargeGroup, @DropItemID, @Description, @Price,"
                        + " @ExtraPieces, @ImagePath, @DisplayOrder, @CreateDate, @CreateEmpID, @Active )";
                        command.Parameters.Add("@ItemUpchargeID", SqlDbType.Int);
                        command.Parameters.Add("@ItemUpchargeGroup", SqlDbType.VarChar, 20);
                        command.Parameters.Add("@DropItemID", SqlDbType.Int);
                        command.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                        command.Parameters.Add("@Price", SqlDbType.Money);
                        command.Parameters.Add("@ExtraPieces", SqlDbType.SmallInt);
                        command.Parameters.Add("@ImagePath", SqlDbType.VarChar, 50);
                        command.Parameters.Add("@DisplayOrder", SqlDbType.Int);
                        command.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                        command.Parameters.Add("@CreateEmpID", SqlDbType.Int, 25);
                        command.Parameters.Add("@Active", SqlDbType.Bit);

                        command.Parameters["@ItemUpchargeID"].Value = intOptionID;
                        command.Parameters["@ItemUpchargeGroup"].Value = upchargeGroup;
                        command.Parameters["@DropItemID"].Value = dropItemID;
                        command.Parameters["@Description"].Value = dlg.UpchargeDescription;
                        command.Parameters["@Price"].Value = dlg.UpchargePrice;
                        command.Parameters["@ExtraPieces"].Value = dlg.UpchargePieces;
                        command.Parameters["@ImagePath"].Value = "";
                        command.Parameters["@DisplayOrder"].Value = intDisplayOrder;
                        command.Parameters["@CreateDate"].Value = DateTime.Now;
                        command.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                        command.Parameters["@Active"].Value = true;
                    }

                    // If the insert throws, control jumps to the catch, so neither the reload nor
                    // the redraw below runs and the grid keeps its old contents.
                    command.ExecuteNonQuery();
                    connection.Close();

                    // This refreshes the cached lists from the database, so the new row appears
                    // only after this call.
                    initializeItemSInfoFromDB();
                    int count = Page_CurrentItemPage;
                    // initializeItemSInfoFromDB leaves the item grid on its first page, so Next is
                    // clicked Page_CurrentItemPage - 1 times to return to the page the user was
                    // on; with page 3 that is two clicks, with page 1 none.
                    for (int i = 1; i < count; i++)
                    {
                        btnNext.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    }

                    // Redraws the upcharge grid for the same group, now including the inserted
                    // row.
                    displayItemUpcharges(Page_intItemUpchargeGroup);
                }
            }
            catch (Exception err)
            {
                // Every failure in this handler, from the dialog through the insert, is written to
                // the log file and shown to the user; no state is rolled back.
                GlobalModules.writeMessageToFile("ItemPriceSetup - btnChangeUpcharge_Click : " + err.Message.ToString());
                MessageBox.Show("ItemPriceSetup - btnChangeUpcharge_Click : " + err.Message.ToString());
            }
        }

        /// <summary>
        /// Writes an edited upcharge, where strID is the row's ID and strItemID its DropItemID.
        /// Item-specific rows are updated in place in the table that matches the current group. A
        /// shared template row (strItemID "-1") is copied into a new ItemUpchargeTemplate row for
        /// the current item. Price and piece values arrive as strings and are converted by the
        /// parameters when the command executes.
        /// </summary>
        private void updateUpchargeOption(string strID, string strDesc, string strPrice, string strPieces, string strItemID, ItemUpcharge parUpchargeTemplate)
        {
            try
            {
                SqlConnection connection = new SqlConnection(connectionString);
                connection.Open();

                SqlCommand command = connection.CreateCommand();

                // DropItemID "-1" means the row is a shared template, so editing it for this item
                // inserts a new ItemUpchargeTemplate row tied to Page_CurrentItemID, and the
                // shared row stays as it was. Any other DropItemID updates the existing row in
                // place by ID.
                if (strItemID != "-1")
                {
                    if (Page_intItemUpchargeGroup == (int)GlobalVariable.UpchargeOptionType.ItemUpcharge || Page_intItemUpchargeGroup == (int)GlobalVariable.UpchargeOptionType.Resize)
                    {
                        // Only Description, Price and ExtraPieces change; the ID, group, display
                        // order and Active flag keep their stored values.
                        command.CommandText = "Update ItemOption set  Description=@Description, Price=@Price, ExtraPieces=@ExtraPieces where ID = @ID";
                        command.Parameters.Add("@Description", SqlDbType.NVarChar, 25);
                        command.Parameters.Add("@Price", SqlDbType.Money);
                        command.Parameters.Add("@ExtraPieces", SqlDbType.SmallInt);
                        // AddWithValue infers the parameter type from the string. A null strID
                        // becomes DBNull, and "ID = NULL" matches no row, so nothing is updated.
                        command.Parameters.AddWithValue("@ID", (object)strID ?? DBNull.Value);

                        command.Parameters["@Description"].Value = strDesc;
                        // A price string that cannot be converted to Money throws at
                        // ExecuteNonQuery and is reported by the catch at the end of this method.
                        command.Parameters["@Price"].Value = strPrice;
                        command.Parameters["@ExtraPieces"].Value = strPieces;
                    }
                    else
                    {
                        // Item-specific template rows (Fabric, Color, Brand, Pattern with a real
                        // DropItemID) are edited here with the same three columns.
                        command.CommandText = "Update ItemUpchargeTemplate set Description=@Description, Price=@Price, ExtraPieces=@ExtraPieces where ID = @ID";
                        command.Parameters.Add("@Description", SqlDbType.NVarChar, 25);
                        command.Parameters.Add("@Price", SqlDbType.Money);
                        command.Parameters.Add("@ExtraPieces", SqlDbType.SmallInt);
                        command.Parameters.AddWithValue("@ID", (object)strID ?? DBNull.Value);

                        command.Parameters["@Description"].Value = strDesc;
                        command.Parameters["@Price"].Value = strPrice;
                        command.Parameters["@ExtraPieces"].Value = strPieces;
                    }
                }
                else
                {
                    // This insert path builds its column list in a different order from
                    // btnAddUpcharge_Click, placing ImagePath before ExtraPieces. Values are
                    // matched by parameter name, so the order does not change the result.
                    command.CommandText = "insert into ItemUpchargeTemplate ( ItemUpchargeID, ItemUpchargeGroup, DropItemID, Description, Price, ImagePath, ExtraPieces, DisplayOrder," +
                                          "  CreateDate, CreateEmpID, Active )  values ( @ItemUpchargeID, @ItemUpchargeGroup, @DropItemID, @Description, @Price, @ImagePath, @ExtraPieces, @DisplayOrder, " +
                                          "@CreateDate, @CreateEmpID, @Active  )";

                    command.Parameters.Add("@ItemUpchargeID", SqlDbType.Int);
                    command.Parameters.Add("@ItemUpchargeGroup", SqlDbType.VarChar, 20);
                    command.Parameters.Add("@DropItemID", SqlDbType.Int);
                    command.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                    command.Parameters.Add("@Price", SqlDbType.Money);
                    command.Parameters.Add("@ImagePath", SqlDbType.VarChar, 50);
                    command.Parameters.Add("@ExtraPieces", SqlDbType.SmallInt);
                    command.Parameters.Add("@DisplayOrder", SqlDbType.SmallInt);
                    command.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                    command.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                    command.Parameters.Add("@Active", SqlDbType.Bit);

                    // The copy reuses the template's ItemOptionID as its ItemUpchargeID, so the
                    // template row and the item's copy share that identifier and differ by
                    // DropItemID.
                    command.Parameters["@ItemUpchargeID"].Value = parUpchargeTemplate.ItemOptionID;
                    command.Parameters["@ItemUpchargeGroup"].Value = parUpchargeTemplate.ItemUpchargeGroup;
                    // The new row belongs to the current item, not to the template's DropItemID,
                    // so the edited price applies to this item only.
                    command.Parameters["@DropItemID"].Value = Page_CurrentItemID;
                    // In this branch the description comes from parUpchargeTemplate, and strDesc
                    // is not read; only the price and piece count take the edited values.
                    command.Parameters["@Description"].Value = parUpchargeTemplate.Description;
                    command.Parameters["@Price"].Value = strPrice;
                    command.Parameters["@ImagePath"].Value = parUpchargeTemplate.ImagePath;
                    command.Parameters["@ExtraPieces"].Value = strPieces;
                    command.Parameters["@DisplayOrder"].Value = parUpchargeTemplate.DisplayOrder;
                    command.Parameters["@CreateDate"].Value = DateTime.Now;
                    // The copy keeps the template's CreateEmpID rather than
                    // SettingInfo.EmployeeID, while CreateDate is set to the current time.
                    command.Parameters["@CreateEmpID"].Value = parUpchargeTemplate.CreateEmpID;
                    command.Parameters["@Active"].Value = true;
                }

                // Each branch prepares exactly one statement, and it runs here on the connection
                // opened at the top of the method.
                command.ExecuteNonQuery();
                connection.Close();
            }
            catch (Exception err)
            {
                GlobalModules.writeMessageToFile("itemPriceSetup - updateUpchargeOption : " + err.Message.ToString());
                MessageBox.Show("itemPriceSetup - updateUpchargeOption : " + err.Message.ToString());
            }
        }


        /// <summary>
        /// Deactivates an upcharge row by ID. Only strID, strItemID and the current group decide
        /// what happens. The statement runs only for an item-specific row while the ItemUpcharge or
        /// Resize group is shown; in every other case a connection is opened and closed with no
        /// statement run. Errors are logged and shown, not rethrown.
        /// </summary>
        private void deleteUpchargeOption(string strID, string strDesc, string strPrice, string strPieces, string strItemID, ItemUpcharge parUpchargeTemplate)
        {
            try
            {
                SqlConnection connection = new SqlConnection(connectionString);
                connection.Open();

                SqlCommand command = connection.CreateCommand();

                // A DropItemID of "-1" marks a shared template row, which this method leaves as it
                // is; only ItemOption rows that belong to a specific item, in the ItemUpcharge or
                // Resize group, are deactivated.
                if (strItemID != "-1")
                {
                    if (Page_intItemUpchargeGroup == (int)GlobalVariable.UpchargeOptionType.ItemUpcharge || Page_intItemUpchargeGroup == (int)GlobalVariable.UpchargeOptionType.Resize)
                    {
                        // Rows are never deleted; setting Active to false hides the option while
                        // keeping the row.
                        command.CommandText = "Update ItemOption set Active = 'False' where ID = @ID";
                        // As in updateUpchargeOption, a null strID becomes DBNull, so the update
                        // matches no row.
                        command.Parameters.AddWithValue("@ID", (object)strID ?? DBNull.Value);
                        command.ExecuteNonQuery();
                        connection.Close();
                    }
                }

                // This Close runs on every path, including the paths that executed no statement.
                connection.Close();
            }
            catch (Exception err)
            {
                GlobalModules.writeMessageToFile("itemPriceSetup - updateUpchargeOption : " + err.Message.ToString());
                MessageBox.Show("itemPriceSetup - updateUpchargeOption : " + err.Message.ToString());
            }
        }

        /// <summary>
        /// Shows the selected upcharge in dlgChangeUpcharge with Kinds 3 and, on OK, deactivates it
        /// through deleteUpchargeOption. It then reloads the data and restores both the item page
        /// and the upcharge page the user was on.
        /// </summary>
        private void btnDeleteUpcharge_Click(object sender, RoutedEventArgs e)
        {
            // With no upcharges in the group there is nothing to select, and the index below would
            // be out of range.
            if (_itemUpchargeByGroup.Count == 0)
            {
                return;
            }

            try
            {
                // The ItemUpcharge and Resize groups pass a second argument of 1 to the dialog,
                // while the template groups use the one-argument constructor; the selected element
                // is found the same way in every branch.
                dlgChangeUpcharge dlg;
                if (Page_intItemUpchargeGroup == (int)GlobalVariable.UpchargeOptionType.ItemUpcharge)
                {
                    // Flat index into _itemUpchargeByGroup: upcharges are shown 23 per page, so
                    // page 2 (intCurrentUpchargePage = 2) with intCurrentUpchargeIndex 4 reads
                    // element (2 - 1) * 23 + 4 = 27.
                    dlg = new dlgChangeUpcharge(_itemUpchargeByGroup[(intCurrentUpchargePage - 1) * 23 + intCurrentUpchargeIndex], 1);
                }
                else if (Page_intItemUpchargeGroup == (int)GlobalVariable.UpchargeOptionType.Resize)
                {
                    dlg = new dlgChangeUpcharge(_itemUpchargeByGroup[(intCurrentUpchargePage - 1) * 23 + intCurrentUpchargeIndex], 1);
                }
                else
                {
                    // If the flat index is past the end of the list (for example page 2, index 4 →
                    // element 27 in a list of 20), the indexer throws and the catch below reports
                    // it before any dialog opens.
                    dlg = new dlgChangeUpcharge(_itemUpchargeByGroup[(intCurrentUpchargePage - 1) * 23 + intCurrentUpchargeIndex]);
                }

                dlg.Kinds = 3;

                dlg.ShowDialog();

                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // The flat index is computed again at each use, and all uses point to the same
                    // element, because _itemUpchargeByGroup is not replaced until
                    // initializeItemSInfoFromDB runs below.
                    string itemID = _itemUpchargeByGroup[(intCurrentUpchargePage - 1) * 23 + intCurrentUpchargeIndex].DropItemID;
                    deleteUpchargeOption(_itemUpchargeByGroup[(intCurrentUpchargePage - 1) * 23 + intCurrentUpchargeIndex].ID, dlg.UpchargeDescription,
                        dlg.UpchargePrice, dlg.UpchargePieces, itemID, _itemUpchargeByGroup[(intCurrentUpchargePage - 1) * 23 + intCurrentUpchargeIndex]);

                    // The item list is reloaded from the database after the change so that
                    // _itemUpchargeByGroup and the grids show the row that was just deactivated.
                    initializeItemSInfoFromDB();

                    // Same item-page restore as in btnAddUpcharge_Click: Page_CurrentItemPage - 1
                    // clicks on Next after the reload.
                    int count = Page_CurrentItemPage;
                    for (int i = 1; i < count; i++)
                    {
                        btnNext.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    }



                    // displayItemUpcharges starts the upcharge grid over at page 1, so the page is
                    // saved first and then restored by clicking Next saveUpchargePage - 1 times.
                    int saveUpchargePage = intCurrentUpchargePage;

                    displayItemUpcharges(Page_intItemUpchargeGroup);

                    for (int i = 1; i < saveUpchargePage; i++)
                    {
                        btnUpchargeNext.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    }
                }
            }
            catch (Exception err)
            {
                // Errors from the dialog, the index lookup and the reload are all reported here;
                // deleteUpchargeOption reports its own database errors separately.
                GlobalModules.writeMessageToFile("itemPriceSetup - btnDeleteUpcharge_Click : " + err.Message.ToString());
                MessageBox.Show("itemPriceSetup - btnDeleteUpcharge_Click : " + err.Message.ToString());
            }
        }

        /// <summary>
        /// Toggle for moving an upcharge. Only switching it on resets the pick; switching it off
        /// leaves MoveOldUpchargeIndex and MoveNewUpchargeIndex as they were.
        /// </summary>
        private void btnMoveUpcharge_Click(object sender, RoutedEventArgs e)
        {
            if (btnMoveUpcharge.IsChecked == true)
            {
                // -1 means no upcharge has been picked yet; the move starts again each time the
                // toggle is switched on.
                MoveOldUpchargeIndex = -1;
                MoveNewUpchargeIndex = -1;
            }
        }

        /// <summary>
        /// Asks for confirmation with the selected item's description. On Yes it sets that Item
        /// row's Active to false, rebuilds the item buttons, reloads the data and returns to the
        /// same item page. On No nothing changes.
        /// </summary>
        private void btnDeleteItem_Click(object sender, RoutedEventArgs e)
        {
            dlgYesNo dlg = new dlgYesNo();
            // Items are paged by 24 and intCurrentItemIndex counts from 1, so the flat index is
            // currentNextNumberTimes24() plus the index minus one; the same expression picks the
            // row that line 368 deactivates.
            dlg.MyQuestion = "Do you want to delete " + _itemsByGroup[currentNextNumberTimes24() + intCurrentItemIndex - 1].Description + "?";
            dlg.ShowDialog();

            if (dlg.DialogResult == System.Windows.Forms.DialogResult.Yes)
            {
                try
                {
                    SqlConnection connection = new SqlConnection(connectionString);
                    connection.Open();
                    SqlCommand command = connection.CreateCommand();
                    command.CommandText = "Update Item set Active= 'False' where ID = @ID";
                    // The row is found with the same flat index as the question above, so the item
                    // deactivated is the one that was named in the dialog.
                    command.Parameters.AddWithValue("@ID", (object)_itemsByGroup[currentNextNumberTimes24() + intCurrentItemIndex - 1].ID ?? DBNull.Value);
                    command.ExecuteNonQuery();
                    connection.Close();
                }
                catch (Exception err)
                {
                    GlobalModules.writeMessageToFile("ItemPriceSetup - btnDeleteItem_Click : " + err.Message.ToString());
                    MessageBox.Show("ItemPriceSetup - btnDeleteItem_Click : " + err.Message.ToString());
                }

                // This refresh runs even when the update above fails, because the catch does not
                // return.
                initializeItemButton();
                initializeItemSInfoFromDB();

                // Reloading resets the item grid to its first page, so Next is clicked
                // Page_CurrentItemPage - 1 times; from page 1 there are no clicks.
                int count = Page_CurrentItemPage;
                for (int i = 1; i < count; i++)
                {
                    btnNext.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                }

                // Runs last, after the paging clicks, so the button colours end in their default
                // state for the page now shown.
                setDefaultItemButtonColor();
            }
        }

        /// <summary>
        /// Toggle for moving an item. As with btnMoveUpcharge_Click, only the checked state resets
        /// MoveOldIndex and MoveNewIndex.
        /// </summary>
        private void btnMoveItem_Click(object sender, RoutedEventArgs e)
        {
            if (btnMoveItem.IsChecked == true)
            {
                // -1 means no item has been picked yet for this move.
                MoveOldIndex = -1;
                MoveNewIndex = -1;
            }
        }


        /// <summary>
        /// Leaves this screen for the setup main view through GlobalModules.JumpToWindow, passing
        /// this control.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.JumpToWindow<MainModule.View.Setup.SetupMain>(this);
        }

        /// <summary>
        /// Opens the bulk item price dialog with the full items list and the selected price group
        /// index, which is -1 when nothing is selected in the combo box. On OK the item buttons and
        /// the items cache are rebuilt before the grid is drawn again.
        /// </summary>
        private void btnItemQuickPrice_Click(object sender, RoutedEventArgs e)
        {
            dlgChangeItemPrice dlg = new dlgChangeItemPrice();
            dlg.Items = items;
            dlg.PriceGroup = cboxPriceGroup.SelectedIndex;
            dlg.ShowDialog();

            if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                initializeItemButton();
                // The cached lists are cleared before they are read again; otherwise ReadItems
                // would add the same rows a second time.
                items.Clear();
                ReadItems();
                // After a bulk price change the view always goes back to the Dry Clean group,
                // whichever group was shown before.
                btnDryClean.IsChecked = true;
                // The grid is drawn for intItemGroup, which this handler itself does not set.
                displayItems(intItemGroup);
            }
        }
        /// <summary>
        /// Opens the bulk upcharge price dialog for the current item and the upcharges shown in the
        /// current group. On OK it rebuilds the upcharge buttons, reloads both upcharge caches from
        /// the database and redraws the group.
        /// </summary>
        private void btnUpchargeQuickPrice_Click(object sender, RoutedEventArgs e)
        {
            dlgChangeUpchargePrice dlg = new dlgChangeUpchargePrice();
            // The table is chosen by the same group rule as in btnAddUpcharge_Click: ItemUpcharge
            // and Resize map to ItemOption, and every other group maps to the template table.
            if (Page_intItemUpchargeGroup == (int)GlobalVariable.UpchargeOptionType.ItemUpcharge || Page_intItemUpchargeGroup == (int)GlobalVariable.UpchargeOptionType.Resize)
            {
                dlg.ItemUpchargeOrOptionUpcharge = (int)GlobalVariable.UpchargeRelativeDB.ItemOption;
            }
            else
            {
                dlg.ItemUpchargeOrOptionUpcharge = (int)GlobalVariable.UpchargeRelativeDB.ItemUpcharge;
            }

            // The dialog receives the list object itself, not a copy made here.
            dlg.UpchargeByOption = _itemUpchargeByGroup;
            dlg.Page_ItemID = Page_CurrentItemID;
            // The item name uses the same flat item index as btnDeleteItem_Click: 24 items per
            // page, with intCurrentItemIndex counting from 1.
            dlg.Page_ItemName = _itemsByGroup[currentNextNumberTimes24() + intCurrentItemIndex - 1].Description;
            dlg.ShowDialog();

            if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                initializeItemUpchargeButton();
                // Each cache is cleared before it is read again, as with items in
                // btnItemQuickPrice_Click, so the reloads do not add the same rows twice.
                upchargeOptions.Clear();
                ReadUpchargeOptions();
                upchargeTemplates.Clear();
                ReadUpchargeTemplates();
                // The grouped list is emptied so that displayItemUpcharges rebuilds it from the
                // upcharge lists that were just reloaded.
                _itemUpchargeByGroup.Clear();
                displayItemUpcharges(Page_intItemUpchargeGroup);
            }
        }
        
        /// <summary>
        /// Returns true, and tells the user, when upchargeOptions already holds any options whose
        /// DropItemID is parAlterationID.
        /// </summary>
        private bool alreadyAlterationExist(string parAlterationID)
        {
            // The flag starts false and stays false if the query throws, so on an error the caller
            // is told that no options exist.
            bool boolFlag = false;

            try
            {
                // The comparison is plain string equality on DropItemID, so parAlterationID must
                // match the stored text exactly, for example "57" and not "057".
                var firstQuery = from itemUpcharge in upchargeOptions
                                 where itemUpcharge.DropItemID == parAlterationID
                                 orderby itemUpcharge.DisplayOrder ascending
                                 select itemUpcharge;

                // This also replaces _itemUpchargeByGroup, the list the upcharge grid reads from,
                // as a side effect of the check.
                _itemUpchargeByGroup = firstQuery.ToList<ItemUpcharge>();

                if (_itemUpchargeByGroup.Count > 0)
                {
                    // The user sees this message before the method returns true, so callers need
                    // not show their own.
                    dlgOK dlg = new dlgOK();
                    dlg.StrInformation = "There are alteration options already!";
                    dlg.ShowDialog();

                    boolFlag = true;
                }
            }
            catch (Exception err)
            {
                GlobalModules.writeMessageToFile("ItemPriceSetup - alreadyAlterationExist : " + err.Message.ToString());
                MessageBox.Show("ItemPriceSetup - alreadyAlterationExist : " + err.Message.ToString());
            }

            return boolFlag;
        }
        
        /// <summary>
        /// Inserts an active Item in category 30 with every price at zero and returns its ItemID as
        /// a string. Exceptions are not caught here, so they go to the caller.
        /// </summary>
        private string createAlterationItem(string parItemDescription)
        {
            // The new ID is one more than the value getNewItemID returns.
            int itemID = getNewItemID() + 1;

            // The connection is opened here and closed only after a successful insert.
            SqlConnection connection = new SqlConnection(connectionString);
            connection.Open();
            SqlCommand command = connection.CreateCommand();
            command.CommandText = "insert into Item (ItemID, CategoryID, Description, Price, ImagePath, DisplayOrder, Tag, PrepayPrice, TaxRate, PriceGroup1," +
                                    "PriceGroup2,PriceGroup3,PriceGroup4,PriceGroup5,PriceGroup6,PriceGroup7,PriceGroup8,PriceGroup9,PriceGroup10,PriceGroupPO, PriceGroupKids, CreateDate, CreateEmpID, Active, Pieces )  values ( " +
                                    "@ItemID, @CategoryID, @Description, @Price, @ImagePath, @DisplayOrder, @Tag, @PrepayPrice, @TaxRate, @PriceGroup1, @PriceGroup2, @PriceGroup3, @PriceGroup4, @PriceGroup5, " +
                                    "@PriceGroup6, @PriceGroup7, @PriceGroup8, @PriceGroup9, @PriceGroup10, @PriceGroupPO, @PriceGroupKids, @CreateDate, @CreateEmpID, @Active, @Pieces )";
            command.Parameters.Add("@ItemID", SqlDbType.Int);
            command.Parameters.Add("@CategoryID", SqlDbType.Int);
            command.Parameters.Add("@Description", SqlDbType.NVarChar, 25);
            command.Parameters.Add("@Price", SqlDbType.Money);
            command.Parameters.Add("@ImagePath", SqlDbType.NVarChar, 50);
            command.Parameters.Add("@DisplayOrder", SqlDbType.SmallInt);
            command.Parameters.Add("@Tag", SqlDbType.Bit);
            command.Parameters.Add("@PrepayPrice", SqlDbType.Money);
            command.Parameters.Add("@TaxRate", SqlDbType.Real);
            command.Parameters.Add("@PriceGroup1", SqlDbType.Money);

            command.Parameters.Add("@PriceGroup2", SqlDbType.Money);
            command.Parameters.Add("@PriceGroup3", SqlDbType.Money);
            command.Parameters.Add("@PriceGroup4", SqlDbType.Money);
            command.Parameters.Add("@PriceGroup5", SqlDbType.Money);
            command.Parameters.Add("@PriceGroup6", SqlDbType.Money);
            command.Parameters.Add("@PriceGroup7", SqlDbType.Money);
            command.Parameters.Add("@PriceGroup8", SqlDbType.Money);
            command.Parameters.Add("@PriceGroup9", SqlDbType.Money);
            command.Parameters.Add("@PriceGroup10", SqlDbType.Money);
            command.Parameters.Add("@PriceGroupPO", SqlDbType.Money);
            command.Parameters.Add("@PriceGroupKids", SqlDbType.Money);

            command.Parameters.Add("@CreateDate", SqlDbType.DateTime);
            command.Parameters.Add("@CreateEmpID", SqlDbType.Int);
            command.Parameters.Add("@Active", SqlDbType.Bit);
            command.Parameters.Add("@Pieces", SqlDbType.SmallInt);

            command.Parameters["@ItemID"].Value = itemID;
            // Category 30 is fixed, so the new item lands in that category whatever group is
            // currently shown.
            command.Parameters["@CategoryID"].Value = 30;
            // A null description is stored as an empty string.
            command.Parameters["@Description"].Value = parItemDescription ?? "";
            // The zero prices are passed as the string "0.00" and converted to Money when the
            // command executes, as are all the price-group columns below.
            command.Parameters["@Price"].Value = "0.00";
            command.Parameters["@ImagePath"].Value = "";
            // The new item starts with display order 1, Tag set, a tax rate of 0 and one piece.
            command.Parameters["@DisplayOrder"].Value = 1;
            command.Parameters["@Tag"].Value = true;
            command.Parameters["@PrepayPrice"].Value = "0.00";
            command.Parameters["@TaxRate"].Value = 0;
            command.Parameters["@PriceGroup1"].Value = "0.00";

            command.Parameters["@PriceGroup2"].Value = "0.00";
            command.Parameters["@PriceGroup3"].Value = "0.00";
            command.Parameters["@PriceGroup4"].Value = "0.00";
            command.Parameters["@PriceGroup5"].Value = "0.00";
            command.Parameters["@PriceGroup6"].Value = "0.00";
            command.Parameters["@PriceGroup7"].Value = "0.00";
            command.Parameters["@PriceGroup8"].Value = "0.00";
            command.Parameters["@PriceGroup9"].Value = "0.00";
            command.Parameters["@PriceGroup10"].Value = "0.00";
            command.Parameters["@PriceGroupPO"].Value = "0.00";
            command.Parameters["@PriceGroupKids"].Value = "0.00";

            // Only the date part is written, so the time of day is stored as midnight.
            command.Parameters["@CreateDate"].Value = DateTime.Now.ToShortDateString();
            command.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
            command.Parameters["@Pieces"].Value = 1;
            command.Parameters["@Active"].Value = true;
            command.ExecuteNonQuery();
            connection.Close();

            // The ID is returned as a string so that it can be compared with the string DropItemID
            // values that alreadyAlterationExist filters on.
            return Convert.ToString(itemID);
        }
    }
}
