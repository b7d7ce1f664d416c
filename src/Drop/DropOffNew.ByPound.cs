/*
 * Handlers for the drop-off invoice screen that reprice a selected slip line as P/O, toggle
 * merge/separate mode, add a weighed by-pound line from scale dialogs and toggle a no-tax flag.
 * They share page state: slipItems, the dgInvoice selection, Page_intCurrentGroup,
 * Page_currentItemTaxRate, Page_intMergeOrSeperate and Page_NoTax. Handlers that change slipItems
 * then call reOrganizeInvoiceGrid and resetCount and set the grid selection again. Two toggles
 * keep their state in a button's caption or background colour.
 */
using MainModule.Common;
using MainModule.Model;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MainModule.Drop
{
    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Converts the selected line to P/O pricing: the non-alteration part becomes the item's
        /// PriceGroupPO times Quantity, takes the group-4 discount and the itemCategories[3] tax
        /// rate, while the alteration part keeps the itemCategories[2] rate.
        /// </summary>
        private void btnPOSimple_Click(object sender, RoutedEventArgs e)
        {
            int nIndex = 0;

            if (dgInvoice.SelectedIndex == -1) { return; }

            try
            {
                SlipItem si;
                nIndex = dgInvoice.SelectedIndex;


                // Uses LastOrDefault when the current grid index is the last slip item, otherwise
                // the grid's selected index, so grid rows are taken to line up with slipItems
                // positions.
                if (Page_intCurrentGridIndex == slipItems.Count - 1)
                {
                    si = slipItems.LastOrDefault();
                }
                else
                {
                    si = slipItems[dgInvoice.SelectedIndex];
                }

                // A line already marked P/O returns unchanged, so repeat clicks neither reprice it
                // nor append the marker again.
                if (si.ItemCode == "P")
                { return; }

                // A line whose ItemID has no match in items is left untouched.
                Item it = items.Find(x => x.ItemID == si.ItemID);
                if (it == null) { return; }

                si.ItemCode = "P";
                si.GroupID = 4;
                si.ItemDescription += " * P/O *";

                si.SubtotalButAL = Convert.ToDecimal(it.PriceGroupPO) * Convert.ToDecimal(si.Quantity);

                si.Subtotal = si.SubtotalButAL + si.SubtotalAL;

                // Provisional value; it is replaced by the tax-inclusive final price further down.
                si.POAmount = si.SubtotalButAL;

                // The group is set to 4 only around the getDicsountRate call and restored right
                // after, so the page's group selection is the same when the handler ends.
                int nCurrentGroup = Page_intCurrentGroup;
                Page_intCurrentGroup = 4;
                decimal dDicsountRate = getDicsountRate(0);

                Page_intCurrentGroup = nCurrentGroup;
                decimal dDiscount = dDicsountRate * si.SubtotalButAL;
                // Rounds through a two-decimal formatted string: rate 0.1 on 12.345 gives 1.2345,
                // formatted "1.23", parsed back as 1.23.
                dDiscount = Convert.ToDecimal(Strings.FormatNumber((object)dDiscount, 2, TriState.UseDefault, TriState.UseDefault, TriState.UseDefault));

                if (Options.Rounding == 1)
                {
                    dDiscount = treatRounding(dDiscount);
                }

                si.Discount = dDiscount;

                si.Subtotal = si.SubtotalButAL + si.SubtotalAL;
                si.FinalPrice = si.Subtotal - si.Discount;

                // Lines with ItemID -1 or button index 0 get a zero rate for the P/O part.
                if (si.ItemID == -1 || si.intButtonIndex == 0)
                {
                    Page_currentItemTaxRate = 0;
                }
                else
                {
                    Page_currentItemTaxRate = Convert.ToDecimal(itemCategories[3].TaxRate) * 0.01M;
                }

                if (Page_currentItemTaxRate != 0)
                {
                    // Example: SubtotalButAL 20, Discount 2 at 8% gives 1.44; SubtotalAL 10 at 5%
                    // adds 0.50; Tax is 1.94.
                    si.Tax = ((si.SubtotalButAL - si.Discount) * Page_currentItemTaxRate + (si.SubtotalAL * (Convert.ToDecimal(itemCategories[2].TaxRate) * 0.01M)));
                    si.Tax = Math.Round(si.Tax, 2);
                }
                else
                {
                    si.Tax = 0;
                    si.Tax = Math.Round(si.Tax, 2);


                    // With a zero P/O rate only the alteration part is taxed, at the
                    // itemCategories[2] rate.
                    if (si.SubtotalAL > 0)
                    {
                        si.Tax = si.Tax + (si.SubtotalAL * Convert.ToDecimal(itemCategories[2].TaxRate) * 0.01M);
                        si.Tax = Math.Round(si.Tax, 2);
                    }
                }
                si.FinalPrice = si.FinalPrice + si.Tax;
                si.FinalPrice = Math.Round(si.FinalPrice, 2);

                si.POAmount = si.FinalPrice;

                // Rebuilds the grid and counters, then reselects and scrolls to the same row
                // index.
                reOrganizeInvoiceGrid();
                resetCount();
                dgInvoice.SelectedIndex = nIndex;
                dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - UpchargeOption_Clicked : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - UpchargeOption_Clicked : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The caption is the state: "Merge" switches to mode 1 and shows "Seperate", anything else
        /// switches back to mode 0.
        /// </summary>
        private void btnMerge_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (btnMerge.Content.ToString() == "Merge")
                {
                    Page_intMergeOrSeperate = 1;
                    btnMerge.Content = "Seperate";
                }
                else
                {
                    Page_intMergeOrSeperate = 0;
                    btnMerge.Content = "Merge";
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - btnMerge_Click : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop Off - btnMerge_Click : " + ex.Message.ToString());
            }
        }

        private void GroupButton_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void GroupButton_UnChecked(object sender, RoutedEventArgs e)
        {

        }


        private void btnPrepay_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
        }

        private void btnMore_Click(object sender, RoutedEventArgs e)
        {
            // The button acts only while its label reads "By Pound".
            if (lblMore.Content.ToString() == "By Pound")
            {
                doByPound();
            }
        }

        /// <summary>
        /// Picks a lookup method, runs the weighing dialog and, if confirmed, appends a weighted
        /// line and selects it.
        /// </summary>
        private void doByPound()
        {
            try
            {
                int nFindWays = 0;

                // For MAGELLAN scales the user chooses the lookup method; every other scale uses
                // method 2.
                if (Options.ScaleCompany.ToUpper() == "MAGELLAN")
                {
                    SelectByPoundMethod sbp = new SelectByPoundMethod();
                    sbp.ShowDialog();

                    nFindWays = sbp.FindWay;
                }
                else
                {
                    nFindWays = 2;
                }

                ByPoundDrop drop = new ByPoundDrop();
                drop.FindWay = nFindWays;
                drop.ShowDialog();

                // Cancelling the dialog adds nothing to the slip.
                if (drop.DialogResult == true)
                {


                    // Two decimals in invariant culture, e.g. 3.456 becomes "3.46", which is shown
                    // in txtByPound, stored as Comment and used as the "3.46lb" prefix of the
                    // description.
                    string strWeighted = drop.ThisThisByPound.WeightedNet.ToString("0.00", CultureInfo.InvariantCulture);
                    txtByPound.Text = strWeighted;



                    SlipItem itm = new MainModule.Model.SlipItem();
                    itm.ID = Guid.NewGuid();
                    itm.SerialNo = slipItems.Count + 1;
                    // The by-pound entry ID is offset by 1000000, e.g. 7 becomes 1000007.
                    itm.ItemID = drop.ThisThisByPound.ID + 1000000;
                    itm.ItemDescription = drop.ThisThisByPound.Description;
                    itm.Comment = txtByPound.Text;

                    itm.ByPoundUnitPrice = drop.UnitPerPrice;
                    itm.Quantity = 1;
                    itm.Pieces = 1;
                    decimal nWeightedPrice = drop.ThisThisByPound.WeightedPrice;
                    itm.UnitPrice = nWeightedPrice;
                    // The whole weighted price is the non-alteration subtotal and the final price;
                    // no alteration amount or tax is added here.
                    itm.Subtotal = nWeightedPrice;
                    itm.SubtotalButAL = itm.Subtotal;
                    itm.SubtotalAL = 0;

                    itm.ItemCode = "W";

                    itm.FinalPrice = nWeightedPrice;

                    itm.listSlipItemOptions = new List<SlipItemOption>();
                    itm.listAlterationItemOptions = new List<AlterationOption>();

                    itm.ItemDescription = remakeByPoundDescription(itm.Comment + "lb " + itm.ItemDescription, itm);

                    slipItems.Add(itm);
                    reOrganizeInvoiceGrid();

                    SlipItem CurrentSelectedItem = new SlipItem();
                    CurrentSelectedItem = itm;

                    // Finds the new line by reference after the grid rebuild; if it were absent, i
                    // would end equal to Count.
                    int i = 0;
                    for (; i < slipItems.Count; i++)
                    {
                        if (CurrentSelectedItem == slipItems[i])
                        {
                            break;
                        }
                    }
                    dgInvoice.SelectedIndex = i;

                    // Moves focus from the new row when its container is realized, otherwise from
                    // the grid itself.
                    if (dgInvoice.Items.Count > 0)
                    {
                        DataGridRow row = (DataGridRow)this.dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.SelectedIndex);
                        if (row != null)
                        {
                            row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                        else
                        {
                            this.dgInvoice.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                    else
                    {
                        DataGridRow row = (DataGridRow)this.dgInvoice.ItemContainerGenerator.ContainerFromItem(dgInvoice.SelectedItem);
                        if (row != null)
                        {
                            row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                    resetCount();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        private void btnNoTax_Click(object sender, RoutedEventArgs e)
        {
            // The background colour is the state: the pink colour means no-tax is on, so clicking
            // turns the button blue and clears Page_NoTax; any other colour turns it pink and sets
            // the flag.
            if (((SolidColorBrush)btnNoTax.Background).Color == Color.FromArgb(255, 249, 171, 174))
            {
                btnNoTax.Background = new SolidColorBrush(Color.FromArgb(255, 144, 182, 227));
                Page_NoTax = false;
            }
            else
            {
                btnNoTax.Background = new SolidColorBrush(Color.FromArgb(255, 249, 171, 174));
                Page_NoTax = true;
            }
        }

    }
}
