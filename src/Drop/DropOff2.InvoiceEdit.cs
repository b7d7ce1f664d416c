/*
 * Loads a saved invoice, its active items and their options from SQL Server into the page's slip
 * and slipItems so that the invoice can be edited as a new version. getInvoiceInfoFromDB fills the
 * invoice totals and then, for each old item, builds a copy with a fresh ID tied to slipGuid. The
 * old item ID is kept in OLDSlipItemGuid just long enough to fetch that item's option rows.
 * updateOLDInvoice later retires the old version by clearing its FinalVersion flag and
 * deactivating its item and option rows, using the OLDSlipGuid and Page_intInvoicePID that the
 * load step left in page state. The button handlers add a one-off temporary item or reprice the
 * selected item, recomputing discount, tax and the per-group amount before refreshing the grid and
 * the counts.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Media;
using System.Printing;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;

namespace MainModule.Drop;

/// <summary>
/// Interaction logic for DropOff2.xaml
/// </summary>
public partial class DropOff2
{
    /// <summary>
    /// Reads the invoice row whose PID is parInvoiceID into slip and the Page_ fields, then copies
    /// every active InvoiceItem of that invoice, in SerialNo order, into slipItems along with its
    /// active detail rows. Each copy gets new IDs, so saving produces a new set of rows rather than
    /// changing the old ones. Any exception is written to the log file and shown in a message box.
    /// Items already added before the failure stay in slipItems.
    /// </summary>
    private void getInvoiceInfoFromDB(int parInvoiceID)
    {
        try
        {
            // Only one connection is used for all three queries. SqlDataAdapter.Fill opens and
            // closes it as needed when it is not already open.
            SqlConnection cnsLogin = new(connectionString);
            SqlDataAdapter daInvoice = new(@"Select * From Invoice where ( PID = @PID);", cnsLogin);
            daInvoice.SelectCommand.CommandType = CommandType.Text;
            daInvoice.SelectCommand.Parameters.AddWithValue("@PID", parInvoiceID);
            System.Data.DataSet dsInvoice = new();
            daInvoice.Fill(dsInvoice);

            // When no invoice row matches, OLDSlipGuid and the slip fields keep their earlier
            // values, and the item query below runs with that OLDSlipGuid.
            if (dsInvoice.Tables[0].Rows.Count > 0)
            {
                // The row's GUID ID is what the InvoiceItem rows point to through InvoiceID. It is
                // also what updateOLDInvoice uses to deactivate them.
                OLDSlipGuid = new Guid(dsInvoice.Tables[0].Rows[0]["ID"].ToString());
                Page_invoiceNo = Convert.ToInt32(dsInvoice.Tables[0].Rows[0]["InvoiceNo"]);
                OLDEditVersion = Convert.ToInt16((dsInvoice.Tables[0].Rows[0]["EditVersion"]));
                slip.CustomerID = Convert.ToInt32(dsInvoice.Tables[0].Rows[0]["CustomerID"]);
                slip.Subtotal = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["Subtotal"]);
                slip.Upcharge = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["Upcharge"]);
                slip.Discount = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["Discount"]);
                slip.Credit = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["Credit"]);
                slip.Tax = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["Tax"]);
                slip.EnvCharge = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["EnvCharge"]);
                slip.Amount = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["Amount"]);
                slip.DepositType = Convert.ToInt32(dsInvoice.Tables[0].Rows[0]["DepositType"]);
                slip.DepositCash = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["DepositCash"]);
                slip.DepositCheck = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["DepositCheck"]);
                slip.DepositCredit = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["DepositCredit"]);
                slip.Balance = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["Balance"]);
                Page_OriginalDropDateTime = Convert.ToDateTime(dsInvoice.Tables[0].Rows[0]["DropDate"]);

                // Replaces the value read above with the earliest DropDate among all Invoice rows
                // that share this invoice number, so every edited version keeps the first drop
                // date.
                Page_OriginalDropDateTime = getOriginalDropDate(Page_invoiceNo);

                // Whatever has already been paid is the amount minus the balance. For example, an
                // Amount of 50.00 with a Balance of 20.00 gives a prepaid amount of 30.00.
                Page_PrepaidAmount = slip.Amount - slip.Balance;
                Page_PrepaidDiscountAmt = slip.Discount;
                Page_PrepaidPayType = slip.DepositType;
                Page_intQuickTotalPcs = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["Pieces"]);

                slip.Pieces = Convert.ToInt32(dsInvoice.Tables[0].Rows[0]["Pieces"]);
                slip.DropDate = Convert.ToDateTime(dsInvoice.Tables[0].Rows[0]["DropDate"]);
                slip.DropEmpID = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["DropEmpID"]);
                slip.DueDate = Convert.ToDateTime(dsInvoice.Tables[0].Rows[0]["DueDate"]);
                slip.InvoiceMemo = Convert.ToString(dsInvoice.Tables[0].Rows[0]["InvoiceMemo"]);
                slip.IsStorage = Convert.ToBoolean(dsInvoice.Tables[0].Rows[0]["IsStorage"]);
                slip.StorageDueDate = Convert.ToDateTime(dsInvoice.Tables[0].Rows[0]["StorageDueDate"]);
                slip.AccountBalance = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["AccountBalance"]);
                slip.DCPcs = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["DCPcs"]);
                slip.LDPcs = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["LDPcs"]);
                slip.ALPcs = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["ALPcs"]);
                slip.POPcs = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["POPcs"]);
                slip.OTPcs = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["OTPcs"]);
                slip.ShirtPcs = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["ShirtPcs"]);
                slip.DCAmt = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["DCAmt"]);
                slip.LDAmt = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["LDAmt"]);
                slip.ALAmt = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["ALAmt"]);
                slip.POAmt = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["POAmt"]);
                slip.OTAmt = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["OTAmt"]);
                slip.ShirtAmt = Convert.ToDecimal(dsInvoice.Tables[0].Rows[0]["ShirtAmt"]);
                slip.InvoiceStatusCode = Convert.ToInt16(dsInvoice.Tables[0].Rows[0]["InvoiceStatusCode"]);
            }
            // Only items still marked Active are copied. updateOLDInvoice sets this flag to False
            // when a version is retired.
            SqlDataAdapter daInvoiceItem = new(@"Select * From InvoiceItem where ( InvoiceID = @InvoiceID) and Active='True' order by SerialNo;", cnsLogin)
            {
                SelectCommand =
                {
                    CommandType = CommandType.Text
                }
            };
            // The GUID parameter is typed as UniqueIdentifier so that it matches the column type.
            daInvoiceItem.SelectCommand.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier).Value = OLDSlipGuid;

            System.Data.DataSet dsInvoiceItem = new();
            daInvoiceItem.Fill(dsInvoiceItem);

            for (var i = 0; i < dsInvoiceItem.Tables[0].Rows.Count; i++)
            {
                MainModule.Model.SlipItem item = new();

                // The stored ID is read only to keep it in OLDSlipItemGuid for the detail query
                // below. The item then gets a new ID and is attached to the new slip through
                // slipGuid.
                item.ID = new Guid(dsInvoiceItem.Tables[0].Rows[i]["ID"].ToString());
                OLDSlipItemGuid = item.ID;
                item.ID = Guid.NewGuid();
                item.InvoiceID = slipGuid;
                // This is read again from every item row, so after the loop it holds the InvoiceNo
                // of the last item.
                Page_invoiceNo = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["InvoiceNo"]);
                item.SerialNo = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["SerialNo"]);
                item.SerialRefNo = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["SerialRefNo"]);
                item.GroupID = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["CategoryID"]);
                item.ItemID = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["ItemID"]);
                item.ItemDescription = Convert.ToString(dsInvoiceItem.Tables[0].Rows[i]["ItemDescription"]);
                item.Quantity = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["Quantity"]);
                item.ItemCode = Convert.ToString(dsInvoiceItem.Tables[0].Rows[i]["ItemCode"]);
                item.Pieces = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["Pieces"]);
                // A zero quantity would make the division below throw, so UnitPieces falls back to
                // 0.
                if (item.Quantity == 0)
                {
                    item.UnitPieces = 0;
                }
                else
                {
                    // This is integer division, so a remainder is dropped. For example, 6 pieces
                    // over 4 quantity gives 1.
                    item.UnitPieces = item.Pieces / item.Quantity;
                }

                item.Subtotal = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["Subtotal"]);
                item.SubtotalButAL = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalButAL"]);
                item.SubtotalAL = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalAL"]);
                item.ALCode = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["ALCode"]);

                item.Discount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["Discount"]);
                item.Tax = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["Tax"]);
                item.FinalPrice = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["FinalPrice"]);

                item.Payment = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["Payment"]);
                item.PickupEmpID = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["PickupEmpID"]);
                item.CreateDate = Convert.ToDateTime(dsInvoiceItem.Tables[0].Rows[i]["CreateDate"]);
                item.CreateEmpID = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["CreateEmpID"]);
                item.Comment = Convert.ToString(dsInvoiceItem.Tables[0].Rows[i]["Comment"]);
                item.RemainPieces = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["RemainPieces"]);

                item.IsFuturePrice = Convert.ToBoolean(dsInvoiceItem.Tables[0].Rows[i]["IsFuturePrice"]);
                item.IsPictureTaken = Convert.ToBoolean(dsInvoiceItem.Tables[0].Rows[i]["IsPictureTaken"]);
                item.IsSplit = Convert.ToBoolean(dsInvoiceItem.Tables[0].Rows[i]["IsSplit"]);
                item.WorkCode = Convert.ToInt32(dsInvoiceItem.Tables[0].Rows[i]["WorkCode"]);
                item.intButtonIndex = Convert.ToInt16(dsInvoiceItem.Tables[0].Rows[i]["bIndex"]);

                // The unit price comes from the price list already loaded in memory, not from the
                // stored row. It is 0 when the item is not listed.
                item.UnitPrice = getUnitPrice(item.ItemID);

                // For codes D, L, P and O, the non-alteration part of the subtotal goes into that
                // group's amount and the alteration part into ALAmount. Code A sets only ALAmount.
                // Any other code leaves all these amounts unset.
                switch (item.ItemCode)
                {
                    case "D":
                        item.DCAmount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalButAL"]);
                        item.ALAmount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalAL"]);
                        break;
                    case "L":
                        item.LDAmount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalButAL"]);
                        item.ALAmount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalAL"]);
                        break;
                    case "P":
                        item.POAmount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalButAL"]);
                        item.ALAmount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalAL"]);
                        break;
                    case "O":
                        item.OTAmount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalButAL"]);
                        item.ALAmount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalAL"]);
                        break;
                    case "A":
                        item.ALAmount = Convert.ToDecimal(dsInvoiceItem.Tables[0].Rows[i]["SubtotalAL"]);
                        break;
                }

                item.listSlipItemOptions = [];
                item.listAlterationItemOptions = [];

                // The option rows of the old item are found through OLDSlipItemGuid, because
                // item.ID has already been replaced.
                SqlDataAdapter daInvoiceItemDetail = new(@"Select * From InvoiceItemDetails where ( InvoiceItemId = @InvoiceItemId) and Active = 'True';", cnsLogin)
                {
                    SelectCommand =
                    {
                        CommandType = CommandType.Text
                    }
                };
                daInvoiceItemDetail.SelectCommand.Parameters.Add("@InvoiceItemId", SqlDbType.UniqueIdentifier).Value = OLDSlipItemGuid;

                System.Data.DataSet dsInvoiceItemDetail = new();
                daInvoiceItemDetail.Fill(dsInvoiceItemDetail);

                for (var j = 0; j < dsInvoiceItemDetail.Tables[0].Rows.Count; j++)
                {
                    MainModule.Model.SlipItemOption option = new();
                    // Each copied option is linked to the new item ID, not to the old one.
                    option.InvoiceItemID = item.ID;
                    option.ItemSerialNo = Convert.ToInt32(dsInvoiceItemDetail.Tables[0].Rows[j]["ItemSerialNo"]);
                    option.ItemOptionID = Convert.ToInt32(dsInvoiceItemDetail.Tables[0].Rows[j]["ItemOptionID"]);
                    option.Description = Convert.ToString(dsInvoiceItemDetail.Tables[0].Rows[j]["Description"]);
                    option.Quantity = Convert.ToInt32(dsInvoiceItemDetail.Tables[0].Rows[j]["Quantity"]);
                    option.Comment = Convert.ToString(dsInvoiceItemDetail.Tables[0].Rows[j]["Comment"]);
                    option.Subtotal = Convert.ToDecimal(dsInvoiceItemDetail.Tables[0].Rows[j]["Subtotal"]);
                    option.IsStarch = Convert.ToBoolean(dsInvoiceItemDetail.Tables[0].Rows[j]["IsStarch"]);
                    option.IsAlteration = Convert.ToBoolean(dsInvoiceItemDetail.Tables[0].Rows[j]["IsAlteration"]);
                    option.CreateDate = Convert.ToDateTime(dsInvoiceItemDetail.Tables[0].Rows[j]["CreateDate"]);
                    option.CreateEmpID = Convert.ToInt32(dsInvoiceItemDetail.Tables[0].Rows[j]["CreateEmpID"]);
                    option.isFuturePrice = Convert.ToBoolean(dsInvoiceItemDetail.Tables[0].Rows[j]["IsFuturePrice"]);
                    option.Pieces = Convert.ToInt32(dsInvoiceItemDetail.Tables[0].Rows[j]["Pieces"]);
                    // An alteration option is added to both lists. Its stored Subtotal serves as
                    // both Price and UnitPrice.
                    if (Convert.ToBoolean(dsInvoiceItemDetail.Tables[0].Rows[j]["IsAlteration"]))
                    {
                        MainModule.Model.AlterationOption alterItemOption = new()
                        {
                            Comment = Convert.ToString(dsInvoiceItemDetail.Tables[0].Rows[j]["Comment"]),
                            Description = Convert.ToString(dsInvoiceItemDetail.Tables[0].Rows[j]["Description"]),
                            IsFuturePrice = Convert.ToBoolean(dsInvoiceItemDetail.Tables[0].Rows[j]["IsFuturePrice"]),
                            OptionID = Convert.ToInt32(dsInvoiceItemDetail.Tables[0].Rows[j]["ItemOptionID"]),
                            Price = Convert.ToDecimal(dsInvoiceItemDetail.Tables[0].Rows[j]["Subtotal"]),
                            Quantity = Convert.ToInt32(dsInvoiceItemDetail.Tables[0].Rows[j]["Quantity"]),
                            UnitPrice = Convert.ToDecimal(dsInvoiceItemDetail.Tables[0].Rows[j]["Subtotal"])
                        };
                        item.listAlterationItemOptions.Add(alterItemOption);
                    }

                    item.listSlipItemOptions.Add(option);
                }

                slipItems.Add(item);
            }

            // The connection is closed only on success. On an exception this line is skipped.
            cnsLogin.Close();
        }
        catch (Exception ex)
        {
            MainModule.Common.GlobalModules.writeMessageToFile("DropOff2 - getInvoiceInfoFromDB() : " + ex.Message);
            System.Windows.MessageBox.Show("DropOff2 - getInvoiceInfoFromDB() : " + ex.Message);
        }
    }

    /// <summary>
    /// Returns the DropDate of the earliest Invoice row that has the given invoice number. When
    /// there is no such row, or the query fails, it returns the current time.
    /// </summary>
    private DateTime getOriginalDropDate(int parInvoiceNo)
    {
        // Starts as the current time, which is the value returned when no row is found.
        DateTime dtNow = DateTime.Now;
        try
        {
            SqlConnection cnsLogin = new(connectionString);
            // Ordering ascending by DropDate puts the first drop of the invoice number in row 0.
            SqlDataAdapter daInvoice = new(@"Select * From Invoice where ( InvoiceNo = @InvoiceNo) order by DropDate asc;", cnsLogin)
            {
                SelectCommand =
                {
                    CommandType = CommandType.Text
                }
            };
            daInvoice.SelectCommand.Parameters.AddWithValue("@InvoiceNo", parInvoiceNo);

            System.Data.DataSet dsInvoice = new();
            daInvoice.Fill(dsInvoice);

            if (dsInvoice.Tables[0].Rows.Count > 0)
            {
                dtNow = Convert.ToDateTime(dsInvoice.Tables[0].Rows[0]["DropDate"]);
            }
        }
        catch (Exception ex)
        {
            // The error is only shown in a message box and is not written to the log file. The
            // method still returns the default value.
            System.Windows.MessageBox.Show(ex.ToString());
        }

        return dtNow;
    }

    /// <summary>
    /// Looks up parItemID in the in-memory items list and returns the Price of the first match by
    /// DisplayOrder, or 0 when nothing matches or an error occurs.
    /// </summary>
    private decimal getUnitPrice(int parItemID)
    {
        decimal currentPrice = 0;

        try
        {
            var vItems = from item in items
                where item.ItemID == parItemID
                orderby item.DisplayOrder
                select item;

            List<MainModule.Model.Item> list = [];
            list = vItems.ToList();

            if (list.Count > 0)
            {
                // When an ItemID appears more than once, the entry with the lowest DisplayOrder
                // decides the price.
                currentPrice = Convert.ToDecimal(list[0].Price);
            }
            else
            {
                currentPrice = 0;
            }
        }
        catch (Exception ex)
        {
            System.Windows.MessageBox.Show(ex.ToString());
        }

        return currentPrice;
    }

    /// <summary>
    /// Returns the first word of the name of the employee in SettingInfo.EmployeeID. For example,
    /// "Ann Lee" gives "Ann".
    /// </summary>
    private string getEmployeeName()
    {
        var currentEmployeeName = "";
        try
        {
            SqlConnection cnsLogin = new(connectionString);

            SqlDataAdapter cmdEmployee = new(@"Select * From Employee where ID=@ID", cnsLogin)
            {
                SelectCommand =
                {
                    CommandType = CommandType.Text
                }
            };
            cmdEmployee.SelectCommand.Parameters.AddWithValue("@ID", MainModule.Common.SettingInfo.EmployeeID);

            System.Data.DataSet dsEmployee = new();
            cmdEmployee.Fill(dsEmployee);

            // When no employee row matches, Rows[0] throws, and the method returns an empty string
            // after logging.
            currentEmployeeName = dsEmployee.Tables[0].Rows[0]["Name"].ToString().Split(' ')[0];
            cnsLogin.Close();
        }
        catch (Exception ex)
        {
            MainModule.Common.GlobalModules.writeMessageToFile("Drop Off-getCustomerInfoUsingID : " + ex.Message);
            System.Windows.MessageBox.Show(ex.Message);
        }

        return currentEmployeeName;
    }

    /// <summary>
    /// Retires the version being edited. It clears FinalVersion on the invoice row with PID
    /// Page_intInvoicePID, then sets Active to False on its items and their detail rows, all found
    /// through OLDSlipGuid.
    /// </summary>
    private void updateOLDInvoice()
    {
        try
        {
            SqlConnection con = new(connectionString);

            // The connection is opened explicitly because ExecuteNonQuery needs it open.
            con.Open();

            SqlCommand sqlUpdate = con.CreateCommand();
            // Clearing FinalVersion marks this row as no longer the final version of the invoice.
            // The row itself stays in the table.
            sqlUpdate.CommandText = "update Invoice SET FinalVersion = @FinalVersion WHERE PID = @PID;";
            sqlUpdate.Parameters.Add("@PID", SqlDbType.Int);
            sqlUpdate.Parameters.Add("@FinalVersion", SqlDbType.Bit);
            sqlUpdate.Parameters["@PID"].Value = Page_intInvoicePID;
            sqlUpdate.Parameters["@FinalVersion"].Value = false;
            // The three updates run as separate statements. If one fails, the updates already
            // executed stay applied.
            sqlUpdate.ExecuteNonQuery();

            SqlCommand sqlUpdateInvoiceItem = con.CreateCommand();
            // Items are matched by InvoiceID alone, so every item of the old version is
            // deactivated, not only those that are still active.
            sqlUpdateInvoiceItem.CommandText = "update InvoiceItem SET Active = 'False' WHERE InvoiceID = @InvoiceID;";
            sqlUpdateInvoiceItem.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
            sqlUpdateInvoiceItem.Parameters["@InvoiceID"].Value = OLDSlipGuid;
            sqlUpdateInvoiceItem.ExecuteNonQuery();

            SqlCommand sqlUpdateInvoiceItemDetail = con.CreateCommand();
            // The subquery selects by InvoiceID and not by Active, so it still finds the items
            // after the update above has deactivated them.
            sqlUpdateInvoiceItemDetail.CommandText =
                "update InvoiceItemDetails SET Active = 'False' WHERE InvoiceItemID IN (SELECT ID FROM InvoiceItem WHERE InvoiceID = @InvoiceID);";
            sqlUpdateInvoiceItemDetail.Parameters.Add("@InvoiceID", SqlDbType.UniqueIdentifier);
            // The options of every item belonging to the old invoice are deactivated by this
            // update.
            sqlUpdateInvoiceItemDetail.Parameters["@InvoiceID"].Value = OLDSlipGuid;
            sqlUpdateInvoiceItemDetail.ExecuteNonQuery();

            con.Close();
        }
        catch (Exception ex)
        {
            MainModule.Common.GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + ex.Message);
            System.Windows.MessageBox.Show("Drop-Off : saveInvoice " + ex.Message);
        }
    }
    #region Button Events

    /// <summary>
    /// Places the item upcharge panel at a fixed position when the button loads.
    /// </summary>
    private void btnItemUpcharge_Loaded(object sender, RoutedEventArgs e)
    {
        grdItemUpcharge.Margin = new Thickness(492, 292, 0, 0);
    }

    /// <summary>
    /// Asks for a one-off item through dlgTemporaryItem and prices it without tax. It appends the
    /// item to slipItems and the grid, then selects it and moves focus from its row. If the dialog
    /// is cancelled, nothing changes apart from Page_boGridInvoiceTouched.
    /// </summary>
    private void btnTemporaryItem_Click(object sender, RoutedEventArgs e)
    {
        Page_boGridInvoiceTouched = false;
        var itemDescription = "";
        decimal price = 0;
        // These defaults are overwritten as soon as the dialog returns OK.
        var pcs = 1;
        var qty = 1;
        var group = 1;

        try
        {
            dlgTemporaryItem dlgForm = new();
            dlgForm.ShowDialog();
            if (dlgForm.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                itemDescription = dlgForm.Description;
                price = dlgForm.Price;
                pcs = dlgForm.Pieces;
                qty = dlgForm.Quantity;
                group = dlgForm.Group;

                // With -1, the upcharge panel buttons are rearranged with no item button selected.
                reorganizeEveryUpchargePanelButtons(-1);

                MainModule.Model.SlipItem newItem = null;

                if (newItem == null)
                {
                    newItem = new MainModule.Model.SlipItem();
                    newItem.ID = Guid.NewGuid();
                    // The serial number continues from the current item count. For example, with
                    // three items the new one gets 4.
                    newItem.SerialNo = slipItems.Count + 1;
                    // An ItemID of -1 marks a temporary item. btnChangePrice_Click later gives
                    // such an item a zero button tax rate.
                    newItem.ItemID = -1;
                    newItem.ItemDescription = itemDescription;
                    newItem.listSlipItemOptions = [];
                    newItem.Quantity = qty;
                    newItem.Pieces = pcs * qty;
                    newItem.UnitPieces = pcs;

                    // The dialog price is per unit. For example, a price of 4.50 with a quantity
                    // of 2 gives a subtotal of 9.00.
                    newItem.Subtotal = price * qty;
                    // Group 3 is the alteration group, so its total goes into SubtotalAL. Every
                    // other group fills SubtotalButAL.
                    if (group != 3)
                    {
                        //less than Alteration Group
                        newItem.SubtotalButAL = newItem.Subtotal;
                    }
                    else
                    {
                        //equal Alteration Group
                        newItem.SubtotalAL = newItem.Subtotal;
                    }

                    //Discount
                    var intTempCurrentRep = Page_intCurrentGroup;
                    // getDicsountRate reads Page_intCurrentGroup, so the group is swapped in only
                    // for this call and then restored. This way the page's selected group is left
                    // unchanged.
                    Page_intCurrentGroup = group;
                    var discount =
                        getDicsountRate() * newItem
                            .Subtotal;
                    Page_intCurrentGroup = intTempCurrentRep;
                    // Strings.FormatNumber rounds the discount to two decimals. For example, a 10%
                    // rate on 9.00 gives 0.90.
                    discount = Convert.ToDecimal(Strings.FormatNumber(discount, 2));
                    if (MainModule.Common.Options.Rounding == 1)
                    {
                        discount = treatRounding(discount);
                    }

                    newItem.Discount = discount;
                    // With that 0.90 discount, the final price before tax is 9.00 - 0.90 = 8.10.
                    newItem.FinalPrice = newItem.Subtotal - newItem.Discount;

                    // Temporary items are never taxed, so the rate is forced to zero and the tax
                    // below works out to 0.
                    Page_currentItemTaxRate = 0;

                    newItem.Tax = (newItem.Subtotal - newItem.Discount) * Page_currentItemTaxRate;
                    newItem.Tax = Math.Round(newItem.Tax, 2);

                    newItem.FinalPrice = newItem.FinalPrice + newItem.Tax;
                    newItem.FinalPrice = Math.Round(newItem.FinalPrice, 2);

                    // The final price is also booked to the group's own amount: 1 is DC, 2 is LD,
                    // 3 is AL, 4 is PO and 5 is OT. In group 2, a description containing "SHIRT"
                    // also counts toward ShirtAmount, and containing "BOX" as well sets
                    // Page_boBox.
                    switch (group)
                    {
                        case 1:
                            newItem.DCAmount = newItem.FinalPrice;
                            break;
                        case 2:
                            newItem.LDAmount = newItem.FinalPrice;
                            if (newItem.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                newItem.ShirtAmount = newItem.FinalPrice;
                                if (newItem.ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                }
                            }

                            break;
                        case 3:
                            newItem.ALAmount = newItem.FinalPrice;
                            break;
                        case 4:
                            newItem.POAmount = newItem.FinalPrice;
                            break;
                        case 5:
                            newItem.OTAmount = newItem.FinalPrice;
                            break;
                    }

                    newItem.IsFuturePrice = false;
                    newItem.IsPictureTaken = false;
                    newItem.IsSplit = false;
                    // Convert.ToDateTime(null) returns DateTime.MinValue, which here stands for a
                    // date not yet set.
                    newItem.PickupDate = Convert.ToDateTime(null);
                    newItem.EditDate = Convert.ToDateTime(null);
                    newItem.CreateDate = DateTime.Now;
                    newItem.CreateEmpID = MainModule.Common.SettingInfo.EmployeeID;

                    newItem.GroupID = group;
                    newItem.ItemCode = getCurrentGroupCode(group);

                    // The item is flagged as separate, and the grid row below copies this flag.
                    newItem.IsSeperate = true;

                    slipItems.Add(newItem);
                    currentSLipItemGUid = newItem.ID;
                }

                // The grid row shows the subtotal right-aligned in ten characters. For example,
                // 9.00 becomes "     $9.00".
                MainModule.Model.GridItem gridItem = new()
                {
                    Serial = newItem.SerialNo,
                    Kinds = getCurrentGroupCode(group),
                    Pieces = newItem.Pieces.ToString(),
                    Quantity = newItem.Quantity.ToString(),
                    Description = newItem.ItemDescription + Environment.NewLine,
                    Price = ("$" + newItem.Subtotal).PadLeft(10),
                    IsSeperate = newItem.IsSeperate,
                    ItemID = newItem.ID,
                    UnitPrice = newItem.UnitPrice
                };

                gridItems.Add(gridItem);

                // Clears the selected item button and switches the merge toggle back to Merge
                // mode, value 0, for the next entry.
                Page_IntButtonIndex = -1;
                btnAlterationWithService.IsEnabled = false;

                btnMerge.IsChecked = true;
                btnMerge.Content = "Merge";
                Page_intMergeOrSeperate = 0;

                dgInvoice.SelectedIndex = dgInvoice.Items.Count;

                reOrganizeInVoiceGrid();

                MainModule.Model.SlipItem currentItem = new();
                currentItem = newItem;
                reOrganizeInVoiceGrid();

                var newItemIndex = 0;
                // Finds the new item by reference. If it were somehow absent, newItemIndex would end up
                // equal to slipItems.Count.
                for (newItemIndex = 0; newItemIndex < slipItems.Count; newItemIndex++)
                {
                    if (currentItem == slipItems[newItemIndex])
                    {
                        break;
                    }
                }

                // Selects the new item's row by its position in slipItems.
                dgInvoice.SelectedIndex = newItemIndex;

                if (dgInvoice.Items.Count > 0)
                {
                    // A row container exists only once the grid has generated that row. The null
                    // check skips the focus move when it has not.
                    if ((DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.SelectedIndex) != null)
                    {
                        ((DataGridRow)dgInvoice.ItemContainerGenerator.
                            ContainerFromIndex(dgInvoice.SelectedIndex)
                            ).MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input
                                .FocusNavigationDirection.Next));
                    }
                }
                else
                {
                    if ((DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromItem(dgInvoice.SelectedItem) != null)
                    {
                        ((DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromItem(dgInvoice.SelectedItem)
                        ).MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection
                                .Next));
                    }
                }

                // Recomputes the totals and counts shown on the page now that the item has been
                // added.
                resetCount();
            }
        }
        catch (Exception ex)
        {
            MainModule.Common.GlobalModules.writeMessageToFile("Drop-Off : TemporaryItem_Clicked() " + ex.Message);
            System.Windows.MessageBox.Show("Drop-Off : TemporaryItem_Clicked() " + ex.Message);
        }
    }

    /// <summary>
    /// Lets the user edit the description, quantity and price of the selected item. The entry can
    /// also be "NC" for no charge or "PL" for price later. Discount, tax, final price and the group
    /// amount are then recomputed.
    /// </summary>
    private void btnChangePrice_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            MainModule.Model.SlipItem slipItem = null;
            // When the current grid index is the last one, the last item is used. Otherwise the
            // grid's selected row decides. With no items, slipItem is null and the first property
            // access throws into the catch below.
            if (Page_intCurrentGridIndex == slipItems.Count - 1)
            {
                slipItem = slipItems.LastOrDefault();
            }
            else
            {
                slipItem = slipItems[dgInvoice.SelectedIndex];
            }

            dlgChangePrice dlgForm = new();

            // The invariant culture makes the decimal separator always a period, whatever the
            // machine's regional settings.
            dlgForm.OriginalPrice = slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture);
            dlgForm.TotalQty = slipItem.Quantity.ToString();
            dlgForm.TotalQtyOnly = slipItem.Quantity;
            dlgForm.Description = slipItem.ItemDescription;
            dlgForm.ShowDialog();

            if (dlgForm.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                //Working for Edit Description
                slipItem.ItemDescription = dlgForm.Description;
                if (dlgForm.boDescriptionChanged)
                {
                    // An edited description turns the item into a custom entry. Its ItemID moves
                    // to 99999 plus the current total pieces, and the typed price becomes its unit
                    // price. If that price is "NC" or "PL", the unit price is left as it was.
                    slipItem.ItemID = 99999 + Convert.ToInt16(lblTotalPcs.Content);
                    if (dlgForm.ChangePrice != "NC" && dlgForm.ChangePrice != "PL")
                    {
                        slipItem.UnitPrice = Convert.ToDecimal(dlgForm.ChangePrice);
                    }
                }

                // A quantity change rescales only the pieces. For example, 3 units of 2 pieces
                // each gives 6 pieces. The typed price is not multiplied by the quantity.
                if (dlgForm.TotalQtyOnly != slipItem.Quantity)
                {
                    slipItem.Quantity = dlgForm.TotalQtyOnly;
                    slipItem.Pieces = dlgForm.TotalQtyOnly * slipItem.UnitPieces;
                }

                switch (dlgForm.ChangePrice)
                {
                    // No charge zeroes the non-alteration part, discount, tax and final price.
                    // Subtotal keeps only the alteration part.
                    case "NC":
                        slipItem.ItemDescription = slipItem.ItemDescription + " - NO CHARGE";
                        slipItem.SubtotalButAL = 0;
                        slipItem.Discount = 0;
                        slipItem.Tax = 0;
                        slipItem.Subtotal = slipItem.SubtotalButAL + slipItem.SubtotalAL;
                        slipItem.FinalPrice = 0;
                        break;
                    // Price later zeroes the same values as no charge. It also flags the item as
                    // future-priced and sets the invoice status code to 1.
                    case "PL":
                        slipItem.ItemDescription = slipItem.ItemDescription + " - PRICE LATER";
                        slipItem.SubtotalButAL = 0;
                        slipItem.FinalPrice = 0;
                        slipItem.Discount = 0;
                        slipItem.Tax = 0;
                        slipItem.Subtotal = slipItem.SubtotalButAL + slipItem.SubtotalAL;
                        slipItem.IsFuturePrice = true;
                        slip.InvoiceStatusCode = 1;
                        break;
                    default:
                        // The typed amount replaces the non-alteration subtotal as is. The
                        // alteration part is kept and added back into Subtotal.
                        var currentSubTotal = Convert.ToDecimal(dlgForm.ChangePrice);
                        slipItem.SubtotalButAL = currentSubTotal;

                        var discount = getDicsountRate() * slipItem.SubtotalButAL;
                        discount = Convert.ToDecimal(Strings.FormatNumber(discount, 2));
                        if (MainModule.Common.Options.Rounding == 1)
                        {
                            discount = treatRounding(discount);
                        }

                        slipItem.Discount = discount;

                        slipItem.Subtotal = slipItem.SubtotalButAL + slipItem.SubtotalAL;
                        slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount;

                        // Temporary items and items with no button index get no button tax rate. A
                        // button's TaxRate is a percentage, and itemButtons is reached with the
                        // 1-based index minus one. For example, a TaxRate of 8 becomes 0.08.
                        if (slipItem.ItemID == -1 || slipItem.intButtonIndex == 0)
                        {
                            Page_currentItemTaxRate = 0;
                        }
                        else
                        {
                            Page_currentItemTaxRate = Convert.ToDecimal(itemButtons[slipItem.intButtonIndex - 1].TaxRate) *
                                                      0.01M;
                        }

                        if (Page_currentItemTaxRate != 0)
                        {
                            // With a button rate, the whole subtotal minus discount is taxed at
                            // that one rate.
                            slipItem.Tax = (slipItem.Subtotal - slipItem.Discount) * Page_currentItemTaxRate;
                            slipItem.Tax = Math.Round(slipItem.Tax, 2);
                        }
                        else
                        {
                            // Without a button rate, the tax comes from the category whose
                            // CategoryID is ten times the group, as text. For example, group 2
                            // uses "20". First() throws when no category matches.
                            var selectedCategory = itemCategories.ToList()
                                .Where(itemCatogory => itemCatogory.CategoryID == (slipItem.GroupID * 10).ToString())
                                .ToList();
                            var taxRate = Convert.ToDecimal(selectedCategory.First().TaxRate);
                            taxRate = taxRate * 0.01M;
                            slipItem.Tax = (slipItem.SubtotalButAL - slipItem.Discount) * taxRate;
                            slipItem.Tax = Math.Round(slipItem.Tax, 2);
                            if (slipItem.SubtotalAL > 0)
                            {
                                // The alteration part is taxed separately at the rate of
                                // itemCategories[2]. For example, a non-alteration part of 10.00
                                // with a 1.00 discount at 8%, plus an alteration part of 5.00 at
                                // 5%, gives 0.72 + 0.25 = 0.97.
                                slipItem.Tax = slipItem.Tax +
                                               (slipItem.SubtotalAL * Convert.ToDecimal(itemCategories[2].TaxRate) * 0.01M);
                                slipItem.Tax = Math.Round(slipItem.Tax, 2);
                            }
                        }

                        slipItem.IsFuturePrice = false;

                        // Continuing that example, the final price is 15.00 - 1.00 + 0.97 = 14.97.
                        slipItem.FinalPrice = slipItem.FinalPrice + slipItem.Tax;
                        slipItem.FinalPrice = Math.Round(slipItem.FinalPrice, 2);

                        // Only codes D, L, P and O have their group amount refreshed here.
                        // ALAmount and the amounts of other codes keep their earlier values.
                        switch (slipItem.ItemCode)
                        {
                            case "D":
                                slipItem.DCAmount = slipItem.FinalPrice;
                                break;
                            case "L":
                                slipItem.LDAmount = slipItem.FinalPrice;
                                break;
                            case "P":
                                slipItem.POAmount = slipItem.FinalPrice;
                                break;
                            case "O":
                                slipItem.OTAmount = slipItem.FinalPrice;
                                break;
                        }

                        break;
                }
            }

            // The grid and counts are refreshed even when the dialog was cancelled.
            reOrganizeInVoiceGrid();
            resetCount();
        }
        catch (Exception ex)
        {
            MainModule.Common.GlobalModules.writeMessageToFile("Drop-Off : btnChangePrice_Click() " + ex.Message);
            System.Windows.MessageBox.Show("Drop-Off : btnChangePrice_Click() " + ex.Message);
        }
    }
    #endregion
}
