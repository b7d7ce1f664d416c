/*
 * Handles clicks on the item-price setup screen's group, item and edit buttons, working on the
 * items of the chosen group held in _itemsByGroup and shown 24 per page. A group button reloads
 * the item grid for group numbers 1 to 5. An item click either selects that item and shows its
 * upcharges, or, while btnMoveItem is checked, records a source slot and then a target slot and
 * reorders DisplayOrder values. Moves and edits write to storage, reload through
 * initializeItemSInfoFromDB() and then click btnNext repeatedly to return to the page shown
 * before. intCurrentItemIndex, set by an item click, is the 1-based slot that getCurrentItem() and
 * btnChangeItem_Click read.
 */
using System;
using System.Collections.Generic;
using System.Media;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Forms = System.Windows.Forms;
using System.Data.SqlClient;
using System.Linq;
using MainModule.Common;
using MainModule.Model;





namespace MainModule.Setup
{
    /// <summary>
    /// Interaction logic for ItemPriceSetup.xaml
    /// </summary>
    public partial class ItemPriceSetup : System.Windows.Controls.UserControl, Model.IItemDataSource
    {

        #region Control

        /// <summary>
        /// Selects group 1: resets the item grid, loads that group's items, unchecks the other four
        /// group toggles and disables the buttons that need a selected item. Unlike the other group
        /// handlers, it also resets item button colours.
        /// </summary>
        private void btnDryClean_Click(object sender, RoutedEventArgs e)
        {
            initializeItemButton();
            intItemGroup = 1;
            displayItems(intItemGroup);
            btnLaundry.IsChecked = false;
            btnAlterationGroup.IsChecked = false;
            btnPressOnly.IsChecked = false;
            btnOther.IsChecked = false;
            setDefaultItemButtonColor();
            disableNotUseButtons();

        }

        /// <summary>
        /// Same sequence for group 2, except that item button colours are not reset here.
        /// </summary>
        private void btnLaundry_Click(object sender, RoutedEventArgs e)
        {
            initializeItemButton();
            intItemGroup = 2;
            displayItems(intItemGroup);
            btnDryClean.IsChecked = false;
            btnAlterationGroup.IsChecked = false;
            btnPressOnly.IsChecked = false;
            btnOther.IsChecked = false;
            disableNotUseButtons();

        }

        /// <summary>
        /// Same sequence for group 3. The toggle it leaves alone is btnAlterationGroup, not this
        /// handler's own name.
        /// </summary>
        private void btnAlteration_Click(object sender, RoutedEventArgs e)
        {
            initializeItemButton();
            intItemGroup = 3;
            displayItems(intItemGroup);
            btnDryClean.IsChecked = false;
            btnLaundry.IsChecked = false;
            btnPressOnly.IsChecked = false;
            btnOther.IsChecked = false;
            disableNotUseButtons();
        }

        /// <summary>
        /// Same sequence for group 4.
        /// </summary>
        private void btnPressOnly_Click(object sender, RoutedEventArgs e)
        {
            initializeItemButton();
            intItemGroup = 4;
            displayItems(intItemGroup);
            btnDryClean.IsChecked = false;
            btnLaundry.IsChecked = false;
            btnAlterationGroup.IsChecked = false;
            btnOther.IsChecked = false;
            disableNotUseButtons();
        }

        /// <summary>
        /// Same sequence for group 5.
        /// </summary>
        private void btnOther_Click(object sender, RoutedEventArgs e)
        {
            initializeItemButton();
            intItemGroup = 5;
            displayItems(intItemGroup);
            btnDryClean.IsChecked = false;
            btnLaundry.IsChecked = false;
            btnAlterationGroup.IsChecked = false;
            btnPressOnly.IsChecked = false;
            disableNotUseButtons();
        }

        /// <summary>
        /// Selects an item, or runs the two-click move while btnMoveItem is checked. The slot
        /// number is parsed from the characters after the seventh in the button name, so a name
        /// such as btnItem5 gives slot 5. Its list position is currentNextNumberTimes24() + slot -
        /// 1.
        /// </summary>
        private void btnItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int intIndex = 0;
                Button button = sender as Button;

                intIndex = Convert.ToInt32(button.Name.ToString().Substring(7));

                // A click on an empty slot past the end of the list cancels any move in progress
                // and does nothing else.
                if ((currentNextNumberTimes24()) + intIndex - 1 >= _itemsByGroup.Count)
                {
                    btnMoveItem.IsChecked = false;
                    MoveOldIndex = -1;
                    return;
                }

                if (btnMoveItem.IsChecked == true)
                {
                    // MoveOldIndex of -1 means no source has been chosen yet, so this first click
                    // only records the source.
                    if (MoveOldIndex == -1)
                    {

                        MoveOldIndex = intIndex - 1;
                        // Page number is derived from intCurrentItemMaxNum, not from the offset.
                        // For example, 30 gives (30 - 1) / 24 = 1, so the absolute position is 24
                        // + slot.
                        MoveOldPageNo = (intCurrentItemMaxNum - 1) / 24;

                    }
                    else
                    {
                        MoveNewIndex = intIndex - 1;
                        MoveNewPageNo = (intCurrentItemMaxNum - 1) / 24;

                        int temp;
                        // The target's current order is saved before renumbering, so the moved
                        // item can take it and sort in front of the target.
                        temp = _itemsByGroup[MoveNewPageNo * 24 + MoveNewIndex].DisplayOrder;

                        // Dropping onto the last item cancels the move, so the last item can never
                        // be a target.
                        if (MoveNewPageNo * 24 + MoveNewIndex + 1 >= _itemsByGroup.Count)
                        {
                            btnMoveItem.IsChecked = false;
                            MoveOldIndex = -1;
                            return;
                        }
                        int NewNumber = 0;
                        if (MoveNewPageNo * 24 + MoveNewIndex < _itemsByGroup.Count)
                        {
                            // Items from the target onward are renumbered starting at the order of
                            // the item after the target. The source position is skipped so it
                            // keeps room for temp.
                            NewNumber = _itemsByGroup[MoveNewPageNo * 24 + MoveNewIndex + 1].DisplayOrder;
                        }
                        // Worked case with orders 1,2,3,4,5 and a move from position 0 to position
                        // 2: temp is 3 and NewNumber is 4. Positions 2 and 3 become 4 and 5, the
                        // last becomes 6 and position 0 becomes 3. Sorting gives B,A,C,D,E, so the
                        // moved item lands just before the target.
                        for (int index = MoveNewPageNo * 24 + MoveNewIndex; index < _itemsByGroup.Count - 1; index++)
                        {
                            if (index != MoveOldPageNo * 24 + MoveOldIndex)
                            {
                                _itemsByGroup[index].DisplayOrder = NewNumber++;
                                _itemsByGroup[index].Modified = "1";
                            }
                        }
                        // The last item is bumped by one on top of the loop, which stops at Count
                        // - 2, so it still sorts after the renumbered items.
                        _itemsByGroup[_itemsByGroup.Count - 1].DisplayOrder = _itemsByGroup[_itemsByGroup.Count - 1].DisplayOrder + 1;
                        _itemsByGroup[_itemsByGroup.Count - 1].Modified = "1";
                        _itemsByGroup[MoveOldPageNo * 24 + MoveOldIndex].DisplayOrder = temp;
                        _itemsByGroup[MoveOldPageNo * 24 + MoveOldIndex].Modified = "1";

                        btnMoveItem.IsChecked = false;
                        MoveOldIndex = -1;
                        MoveNewIndex = -1;

                        // Sorting and renumbering from 1 removes gaps and duplicates the shifting
                        // may leave. Every item is flagged with Modified "1" before UpdateItem
                        // runs.
                        List<Item> tempItemsByGroup = _itemsByGroup.OrderBy(o => o.DisplayOrder).ToList();

                        for (int i = 0; i < tempItemsByGroup.Count; i++)
                        {
                            tempItemsByGroup[i].DisplayOrder = i + 1;
                            tempItemsByGroup[i].Modified = "1";
                        }

                        _itemsByGroup = tempItemsByGroup;
                        UpdateItem();
                        
                        // Reloading from storage resets paging, so btnNext is clicked
                        // Page_CurrentItemPage - 1 times to come back to the same page. The page
                        // number is read before the loop.
                        initializeItemSInfoFromDB();

                        int tempPageNo = Page_CurrentItemPage;
                        for (int i = 1; i < tempPageNo; i++)
                        {
                            btnNext.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                        }
                    }
                }
                else
                {
                    // Normal selection: only the clicked button stays green, and
                    // intCurrentItemIndex keeps the 1-based slot that later handlers use to find
                    // the item.
                    setDefaultItemButtonColor();
                    button.Background = Brushes.Green;
                    intCurrentItemIndex = intIndex;
                    Page_CurrentItemID = _itemsByGroup[currentNextNumberTimes24() + intCurrentItemIndex - 1].ItemID.ToString();
                    initializeItemUpchargeButton();
                    // Upcharges are shown for the group in Page_intItemUpchargeGroup, so the
                    // upcharge grid is rebuilt for each newly selected item.
                    displayItemUpcharges(Page_intItemUpchargeGroup);
                    enableUseButtons();
                    lblDropItemID.Content = Page_CurrentItemID.ToString();
                }
            } catch (Exception ex) {

                // Any exception in selection or moving is shown as a message box with the full
                // exception text and is not rethrown.
                System.Windows.MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// Same two-click flow with different rules. The bounds check uses intCurrentItemMaxNum,
        /// with no move cancel. The first click returns at once, and each item takes its
        /// successor's DisplayOrder with no final sort or renumbering. There is no try/catch, so
        /// exceptions reach the caller.
        /// </summary>
        private void btnItem_Click_Original(object sender, RoutedEventArgs e)
        {
            int intIndex = 0;
            Button button = sender as Button;

            intIndex = Convert.ToInt32(button.Name.ToString().Substring(7));

            if ((currentNextNumberTimes24()) + intIndex - 1 >= intCurrentItemMaxNum)
            {
                return;
            }

            if (btnMoveItem.IsChecked == true)
            {
                if (MoveOldIndex == -1)
                {

                    MoveOldIndex = intIndex - 1;
                    MoveOldPageNo = (intCurrentItemMaxNum - 1) / 24;

                    return;

                }
                else
                {

                    MoveNewIndex = intIndex - 1;
                    MoveNewPageNo = (intCurrentItemMaxNum - 1) / 24;

                    int temp;
                    temp = _itemsByGroup[MoveNewPageNo * 24 + MoveNewIndex].DisplayOrder;
                    for (int index = MoveNewPageNo * 24 + MoveNewIndex; index < _itemsByGroup.Count - 1; index++)
                    {
                        // Every item from the target to the second-to-last takes the next item's
                        // order, shifting orders down by one position, and the source is not
                        // skipped.
                        _itemsByGroup[index].DisplayOrder = _itemsByGroup[index + 1].DisplayOrder;
                        _itemsByGroup[index].Modified = "1";
                    }
                    // The item at intCurrentItemMaxNum - 1 is treated as the last and bumped by
                    // one, which assumes intCurrentItemMaxNum matches the list length.
                    _itemsByGroup[intCurrentItemMaxNum - 1].DisplayOrder = _itemsByGroup[intCurrentItemMaxNum - 1].DisplayOrder + 1;
                    _itemsByGroup[intCurrentItemMaxNum - 1].Modified = "1";
                    _itemsByGroup[MoveOldPageNo * 24 + MoveOldIndex].DisplayOrder = temp;
                    _itemsByGroup[MoveOldPageNo * 24 + MoveOldIndex].Modified = "1";


                    btnMoveItem.IsChecked = false;
                    MoveOldIndex = -1;
                    MoveNewIndex = -1;

                    UpdateItem();

                    initializeItemSInfoFromDB();

                    int tempPageNo = Page_CurrentItemPage;
                    for (int i = 1; i < tempPageNo; i++)
                    {
                        btnNext.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    }

                    return;
                }
            }
            else
            {
                setDefaultItemButtonColor();
                button.Background = Brushes.Green;
                intCurrentItemIndex = intIndex;
                Page_CurrentItemID = _itemsByGroup[currentNextNumberTimes24() + intCurrentItemIndex - 1].ItemID.ToString();
                initializeItemUpchargeButton();
                displayItemUpcharges(Page_intItemUpchargeGroup);
                enableUseButtons();
            }
        }

        /// <summary>
        /// Copies basicButton's background onto every item button, clearing the green selection
        /// mark.
        /// </summary>
        private void setDefaultItemButtonColor()
        {
            var bc = new BrushConverter();
            foreach (Button bt in itemButtons)
            {
                bt.Background = basicButton.Background;
            }
        }

        /// <summary>
        /// Resets every upcharge button to one fixed colour parsed from an ARGB hex string.
        /// </summary>
        private void setDefaultUpchargeButtonColor()
        {
            var bc = new BrushConverter();
            foreach (UpchargeButton bt in upchargeButtons)
            {
                bt.ButtonControl.Background = (System.Windows.Media.Brush) bc.ConvertFrom("#FFF3D0CE");
            }
        }
        /// <summary>
        /// Uses the same position formula as item selection, so it depends on intCurrentItemIndex
        /// and the page offset still matching the clicked slot.
        /// </summary>
        Item getCurrentItem()
        {
            return _itemsByGroup[currentNextNumberTimes24() + intCurrentItemIndex - 1];
        }

        #endregion

        #region Button

        /// <summary>
        /// Opens the edit dialog for the current item, placed 70 pixels right of the main window's
        /// left edge at the same top. Storage is written only when the dialog returns OK.
        /// </summary>
        private void btnChangeItem_Click(object sender, RoutedEventArgs e)
        {
            dlgChangeItem changeItemDialog = new dlgChangeItem(_itemsByGroup[currentNextNumberTimes24() + intCurrentItemIndex - 1]);
            changeItemDialog.StartPosition = Forms.FormStartPosition.Manual;
            changeItemDialog.Left = (int)System.Windows.Application.Current.MainWindow.Left + 70;
            changeItemDialog.Top = (int)System.Windows.Application.Current.MainWindow.Top;
            changeItemDialog.ShowDialog();
            if (changeItemDialog.DialogResult == Forms.DialogResult.OK)
            {

                try
                {
                    // Parameters shared by every price group are added first. The price column and
                    // its parameter are then chosen from cboxPriceGroup.SelectedIndex, each case
                    // replacing the whole command text.
                    SqlConnection sc = new SqlConnection(connectionString);
                    sc.Open();
                    SqlCommand com = sc.CreateCommand();
                    com.CommandText = "Update Item set Description=@Description, Price=@Price, PriceGroupPO=@PriceGroupPO, Pieces=@Pieces, TaxRate = @TaxRate, ImagePath=@ImagePath, Tag=@Tag, Active=@Active where ID = @ID";
                    com.Parameters.Add("@Description", System.Data.SqlDbType.NVarChar, 50);
                    com.Parameters.Add("@Pieces", System.Data.SqlDbType.SmallInt);
                    com.Parameters.Add("@TaxRate", System.Data.SqlDbType.Real);
                    com.Parameters.Add("@ImagePath", System.Data.SqlDbType.NVarChar, 50);
                    com.Parameters.Add("@Tag", System.Data.SqlDbType.Bit);
                    com.Parameters.Add("@Active", System.Data.SqlDbType.Bit);
                    // The WHERE clause matches on the item's ID, not on ItemID, which is the value
                    // shown in lblDropItemID.
                    com.Parameters.AddWithValue("@ID", _itemsByGroup[currentNextNumberTimes24() + intCurrentItemIndex - 1].ID);
                    com.Parameters["@Description"].Value = changeItemDialog.ItemDescription;
                    switch (cboxPriceGroup.SelectedIndex)
                    {
                        // Index 0 writes both Price and PriceGroupPO, taking them from the
                        // dialog's ItemPrice and ItemPOPrice.
                        case 0:
                            com.CommandText = "Update Item set Description=@Description, Price=@Price, PriceGroupPO=@PriceGroupPO, Pieces=@Pieces, TaxRate = @TaxRate, ImagePath=@ImagePath, Tag=@Tag, Active=@Active where ID = @ID";
                            com.Parameters.Add("@Price", System.Data.SqlDbType.Money);
                            com.Parameters.Add("@PriceGroupPO", System.Data.SqlDbType.Money);
                            com.Parameters["@Price"].Value = changeItemDialog.ItemPrice;
                            com.Parameters["@PriceGroupPO"].Value = changeItemDialog.ItemPOPrice;
                            break;
                        case 1:
                            com.CommandText = "Update Item set Description=@Description, PriceGroup1=@PriceGroup1, Pieces=@Pieces, TaxRate = @TaxRate, ImagePath=@ImagePath, Tag=@Tag, Active=@Active where ID = @ID";
                            com.Parameters.Add("@PriceGroup1", System.Data.SqlDbType.Money);
                            com.Parameters["@PriceGroup1"].Value = changeItemDialog.ItemPrice;
                            break;
                        case 2:
                            com.CommandText = "Update Item set Description=@Description, PriceGroup2=@PriceGroup2, Pieces=@Pieces, TaxRate = @TaxRate, ImagePath=@ImagePath, Tag=@Tag, Active=@Active where ID = @ID";
                            com.Parameters.Add("@PriceGroup2", System.Data.SqlDbType.Money);
                            com.Parameters["@PriceGroup2"].Value = changeItemDialog.ItemPrice;
                            break;
                        case 3:
                            com.CommandText = "Update Item set Description=@Description, PriceGroup3=@PriceGroup3, Pieces=@Pieces, TaxRate = @TaxRate, ImagePath=@ImagePath, Tag=@Tag, Active=@Active where ID = @ID";
                            com.Parameters.Add("@PriceGroup3", System.Data.SqlDbType.Money);
                            com.Parameters["@PriceGroup3"].Value = changeItemDialog.ItemPrice;
                            break;
                        case 4:
                            com.CommandText = "Update Item set Description=@Description, PriceGroup4=@PriceGroup4, Pieces=@Pieces, TaxRate = @TaxRate, ImagePath=@ImagePath, Tag=@Tag, Active=@Active where ID = @ID";
                            com.Parameters.Add("@PriceGroup4", System.Data.SqlDbType.Money);
                            com.Parameters["@PriceGroup4"].Value = changeItemDialog.ItemPrice;
                            break;
                        case 5:
                            com.CommandText = "Update Item set Description=@Description, PriceGroup5=@PriceGroup5, Pieces=@Pieces, TaxRate = @TaxRate, ImagePath=@ImagePath, Tag=@Tag, Active=@Active where ID = @ID";
                            com.Parameters.Add("@PriceGroup5", System.Data.SqlDbType.Money);
                            com.Parameters["@PriceGroup5"].Value = changeItemDialog.ItemPrice;
                            break;
                        case 6:
                            com.CommandText = "Update Item set Description=@Description, PriceGroup6=@PriceGroup6, Pieces=@Pieces, TaxRate = @TaxRate, ImagePath=@ImagePath, Tag=@Tag, Active=@Active where ID = @ID";
                            com.Parameters.Add("@PriceGroup6", System.Data.SqlDbType.Money);
                            com.Parameters["@PriceGroup6"].Value = changeItemDialog.ItemPrice;
                            break;
                        case 7:
                            com.CommandText = "Update Item set Description=@Description, PriceGroup7=@PriceGroup7, Pieces=@Pieces, TaxRate = @TaxRate, ImagePath=@ImagePath, Tag=@Tag, Active=@Active where ID = @ID";
                            com.Parameters.Add("@PriceGroup7", System.Data.SqlDbType.Money);
                            com.Parameters["@PriceGroup7"].Value = changeItemDialog.ItemPrice;
                            break;
                        case 8:
                            com.CommandText = "Update Item set Description=@Description, PriceGroup8=@PriceGroup8, Pieces=@Pieces, TaxRate = @TaxRate, ImagePath=@ImagePath, Tag=@Tag, Active=@Active where ID = @ID";
                            com.Parameters.Add("@PriceGroup8", System.Data.SqlDbType.Money);
                            com.Parameters["@PriceGroup8"].Value = changeItemDialog.ItemPrice;
                            break;
                        case 9:
                            com.CommandText = "Update Item set Description=@Description, PriceGroup9=@PriceGroup9, Pieces=@Pieces, TaxRate = @TaxRate, ImagePath=@ImagePath, Tag=@Tag, Active=@Active where ID = @ID";
                            com.Parameters.Add("@PriceGroup9", System.Data.SqlDbType.Money);
                            com.Parameters["@PriceGroup9"].Value = changeItemDialog.ItemPrice;
                            break;
                        case 10:
                            com.CommandText = "Update Item set Description=@Description, PriceGroup10=@PriceGroup10, Pieces=@Pieces, TaxRate = @TaxRate, ImagePath=@ImagePath, Tag=@Tag, Active=@Active where ID = @ID";
                            com.Parameters.Add("@PriceGroup10", System.Data.SqlDbType.Money);
                            com.Parameters["@PriceGroup10"].Value = changeItemDialog.ItemPrice;
                            break;
                        // Index 11 writes only PriceGroupPO, using the dialog's single ItemPrice.
                        // An index outside 0 to 11 keeps the initial text, whose @Price and
                        // @PriceGroupPO were never added, so execution throws and the catch below
                        // reports it.
                        case 11:
                            com.CommandText = "Update Item set Description=@Description, PriceGroupPO=@PriceGroupPO, Pieces=@Pieces, TaxRate = @TaxRate, ImagePath=@ImagePath, Tag=@Tag, Active=@Active where ID = @ID";
                            com.Parameters.Add("@PriceGroupPO", System.Data.SqlDbType.Money);
                            com.Parameters["@PriceGroupPO"].Value = changeItemDialog.ItemPrice;
                            break;
                    }
                    com.Parameters["@Pieces"].Value = changeItemDialog.ItemPieces;
                    // ItemTax is converted to float to match the Real column type.
                    com.Parameters["@TaxRate"].Value = Convert.ToSingle(changeItemDialog.ItemTax);
                    com.Parameters["@ImagePath"].Value = changeItemDialog.ItemImageSource;
                    com.Parameters["@Tag"].Value = changeItemDialog.ItemTag;
                    // Saving through this dialog always marks the item active.
                    com.Parameters["@Active"].Value = true;
                    com.ExecuteNonQuery();
                    sc.Close();
                }
                catch (Exception ex)
                {
                    // Failures are both written to the message file and shown to the user, with
                    // the same prefixed text.
                    MainModule.Common.GlobalModules.writeMessageToFile("ItemPriceSetup - btnChangeItem_Click : " + ex.Message.ToString());
                    System.Windows.MessageBox.Show("ItemPriceSetup - btnChangeItem_Click : " + ex.Message.ToString());
                }
                // The reload and page restore run even when the update failed, so the grid shows
                // whatever storage now holds.
                initializeItemSInfoFromDB();

                int tempPageNo = Page_CurrentItemPage;
                for (int i = 1; i< tempPageNo; i++)
                {
                    btnNext.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                }                
            }
        }

        #endregion
    }
}
