/*
 * Builds the drop-off ticket body and related records for the current ticket. Shared collections
 * drive it: `gridItems` holds display rows and `slipItems` holds priced items.
 * `reOrderingItemGroupForSeperateInv` pairs `gridItems[i]` with `slipItems[i]` by index.
 * `reOrderingItemGroup` sorts display rows into groups, and the separate-invoice split copies rows
 * into per-category bucket lists. `getBodyString` reads `slipItems` for category totals and
 * `gridItems` for fixed-width text, then writes the totals onto `slip` and the `Page_` fields. The
 * SQL methods bump the customer's `IntCom2` counter or insert a `WashFoldTr` row. Failures are
 * caught and shown in a message box instead of being thrown, so callers receive default or partly
 * built values.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using Twilio;
using Twilio.Rest.Api.V2010.Account;
using Twilio.Types;
using Control = System.Windows.Controls.Control;


namespace MainModule.Royal.Drop
{
    public partial class DropOffRoyal : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Increments the customer's `IntCom2` column by one when the ticket has a wash-and-fold
        /// item (item code "W") or `Page_WashAndFoldItem` is set. Any item whose description
        /// contains FREE (any case) ends the method with no update. Example: items [W, "Free
        /// pickup"] set `Page_boWashFold` on the first item, then return on the second without
        /// touching the database.
        /// </summary>
        void updateCustomerVisitTimes_OLD()
        {
            try
            {
                // Reset first so a value left from an earlier ticket cannot trigger the update.
                Page_boWashFold = false;
                for (int i = 0; i < slipItems.Count; i++)
                {
                    // Checked before the "W" test on the same item, so a free wash-and-fold item
                    // returns before it can be flagged.
                    if (slipItems[i].ItemDescription.ToUpper().Contains("FREE"))
                    {
                        return;
                    }

                    if (slipItems[i].ItemCode == "W")
                    {
                        Page_boWashFold = true;

                    }
                }


                // With neither flag set there is nothing to count.
                if ((!Page_boWashFold) && !(Page_WashAndFoldItem))
                    return;

                SqlConnection cn = new SqlConnection(connectionString);

                cn.Open();

                SqlCommand cmd = cn.CreateCommand();

                // The increment happens in SQL, so it adds to whatever value is stored at
                // execution time rather than to a value read earlier.
                cmd.CommandText = "update Customer SET IntCom2 = IntCom2+1 where ID = @ID;";
                cmd.Parameters.Add("@ID", SqlDbType.Int);
                cmd.Parameters["@ID"].Value = Page_customerID;


                cmd.ExecuteNonQuery();

                cn.Close();

            }
            catch (Exception ex)
            {
                // The error is logged and shown but not rethrown, so the caller carries on as if
                // the update ran.
                MainModule.Common.GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : saveInvoice " + ex.Message.ToString());

            }
        }

        /// <summary>
        /// Inserts one `WashFoldTr` row per call for the current invoice. It records weight,
        /// amount, drop time and dropping employee. Pickup date and pickup employee are written as
        /// NULL, and `Emp02` to `Emp04` as -1.
        /// </summary>
        void saveWashFoldHistory()
        {
            try
            {
                SqlConnection cn = new SqlConnection(connectionString);

                cn.Open();

                SqlCommand cmd = cn.CreateCommand();

                cmd.CommandText = "insert into WashFoldTr ( InvoiceNo, CustomerID,  Lb, Amount, CoinCost, DropDate, DropEmp, PickupDate, PickupEmp, Emp02, Emp03, Emp04, StrCom1, StrCom2, IntCom1, IntCom2 ) "
                                 + " Values ( @InvoiceNo, @CustomerID, @Lb, @Amount, @CoinCost, @DropDate, @DropEmp, @PickupDate, @PickupEmp, @Emp02, @Emp03, @Emp04, @StrCom1, @StrCom2, @IntCom1, @IntCom2 ) ";
                cmd.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                cmd.Parameters.Add("@CustomerID", SqlDbType.Int);
                cmd.Parameters.Add("@Lb", SqlDbType.Decimal);
                cmd.Parameters.Add("@Amount", SqlDbType.Money);
                cmd.Parameters.Add("@CoinCost", SqlDbType.Int);
                cmd.Parameters.Add("@DropDate", SqlDbType.DateTime);
                cmd.Parameters.Add("@DropEmp", SqlDbType.Int);
                cmd.Parameters.Add("@PickupDate", SqlDbType.DateTime);
                cmd.Parameters.Add("@PickupEmp", SqlDbType.Int);
                cmd.Parameters.Add("@Emp02", SqlDbType.Int);
                cmd.Parameters.Add("@Emp03", SqlDbType.Int);
                cmd.Parameters.Add("@Emp04", SqlDbType.Int);
                cmd.Parameters.Add("@StrCom1", SqlDbType.VarChar, 10);
                cmd.Parameters.Add("@StrCom2", SqlDbType.VarChar, 10);
                cmd.Parameters.Add("@IntCom1", SqlDbType.Int);
                cmd.Parameters.Add("@IntCom2", SqlDbType.Int);

                cmd.Parameters["@InvoiceNo"].Value = Page_invoiceNo;
                cmd.Parameters["@CustomerID"].Value = Page_customerID;
                // `TotalPound` is sent as a SQL decimal weight. Which amount goes into `@Amount`
                // is chosen just below.
                cmd.Parameters["@Lb"].Value = TotalPound;

                // For one specific business name the whole ticket total is stored. Every other
                // business stores only the pound-based amount.
                if (Common.BusinessInfo.BusinessName.ToUpper().Contains("FAMILY WASH"))
                {
                    cmd.Parameters["@Amount"].Value = TotalAmount;
                }
                else
                {
                    cmd.Parameters["@Amount"].Value = TotalPoundAmount;
                }

                cmd.Parameters["@CoinCost"].Value = 0m;
                // Local machine time, not UTC.
                cmd.Parameters["@DropDate"].Value = DateTime.Now;
                cmd.Parameters["@DropEmp"].Value = Common.SettingInfo.EmployeeID;
                cmd.Parameters["@PickupDate"].Value = DBNull.Value;
                cmd.Parameters["@PickupEmp"].Value = DBNull.Value;
                cmd.Parameters["@Emp02"].Value = -1;
                cmd.Parameters["@Emp03"].Value = -1;
                cmd.Parameters["@Emp04"].Value = -1;
                cmd.Parameters["@StrCom1"].Value = "";
                cmd.Parameters["@StrCom2"].Value = "";
                cmd.Parameters["@IntCom1"].Value = 0;
                // One more than the in-memory customer's `IntCom2`. It is not reread from the
                // database, so it reflects the customer as loaded for this ticket.
                cmd.Parameters["@IntCom2"].Value = customer.IntCom2 + 1;


                cmd.ExecuteNonQuery();

                cn.Close();
            }
            catch (Exception ex)
            {
                // The insert failure is logged and shown, and no row is written. The method
                // returns normally.
                MainModule.Common.GlobalModules.writeMessageToFile("Drop-Off : saveInvoice " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : saveInvoice " + ex.Message.ToString());

            }
        }
        /// <summary>
        /// Rebuilds `gridItems` in a fixed group order. First come rows whose `Kinds` contains 'A'.
        /// Next come non-'A' 'L' rows whose description contains SHIRT, then non-'A' rows
        /// containing 'D', then everything else. Each group keeps its original relative order.
        /// Example: kinds [L "Shirt", D, A, L "Pants", H] become [A, L "Shirt", D, L "Pants", H].
        /// </summary>
        void reOrderingItemGroup()
        {
            try
            {

                ObservableCollection<MainModule.Model.GridItem> gridTmps = new ObservableCollection<MainModule.Model.GridItem>();

                ObservableCollection<MainModule.Model.GridItem> gridTmpMains = new ObservableCollection<MainModule.Model.GridItem>();
                ObservableCollection<MainModule.Model.GridItem> gridTmpLDs = new ObservableCollection<MainModule.Model.GridItem>();



                foreach (MainModule.Model.GridItem gi in gridItems)
                {
                    // Any kind containing 'A' (for example "LA" or "DA") lands in this first group
                    // regardless of its other letters.
                    if (gi.Kinds.Contains('A'))
                    {
                        gridTmps.Add(gi);
                    }
                    else
                    {
                        gridTmpMains.Add(gi);
                    }
                }

                foreach (MainModule.Model.GridItem gi in gridTmpMains)
                {
                    if (gi.Kinds.Contains('L'))
                    {
                        // The SHIRT match is case-insensitive because the description is
                        // uppercased first.
                        if (gi.Description.ToUpper().Contains("SHIRT") || gi.Description.ToUpper().Contains("SHIRTS"))
                        {
                            gridTmps.Add(gi);
                            continue;
                        }
                    }
                    // `gridTmpLDs` holds every non-'A' row except laundry shirts. The two loops
                    // below split it into 'D' rows and the rest.
                    gridTmpLDs.Add(gi);
                }
                foreach (MainModule.Model.GridItem gi in gridTmpLDs)
                {
                    if (gi.Kinds.Contains('D'))
                    {
                        gridTmps.Add(gi);
                    }
                }

                foreach (MainModule.Model.GridItem gi in gridTmpLDs)
                {
                    if (!gi.Kinds.Contains('D'))
                    {
                        gridTmps.Add(gi);
                    }
                }
                // The old collection instance is emptied and the field then points at the new one,
                // so anything still holding the old reference sees no rows.
                gridItems.Clear();
                gridItems = gridTmps;

                // For one specific business name, every row whose `Kinds` is exactly "L" is moved
                // to the end, order kept. "LA" rows stay put. Example: [A, L "Shirt", D, L
                // "Pants", H] becomes [A, D, H, L "Shirt", L "Pants"].
                if (Common.BusinessInfo.BusinessName.ToUpper().Contains("IXDERA"))
                {
                    IEnumerable<MainModule.Model.GridItem> listClothes = gridItems.Where(x => x.Kinds != "L");
                    IEnumerable<MainModule.Model.GridItem> listShirts = gridItems.Where(x => x.Kinds == "L");
                    gridItems = new ObservableCollection<MainModule.Model.GridItem>(listClothes.Concat(listShirts));
                }
            }
            catch (Exception ex)
            {
                // An exception before the `Clear` call leaves `gridItems` in its previous order.
                MessageBox.Show("DropOff - reOrderingItemGroup : " + ex.ToString());
            }
        }

        /// <summary>
        /// Copies each grid row and its slip item into one bucket pair chosen by `Kinds` and by
        /// single-character flags in `SeperateInvoice`. Position 0 controls laundry, 1 controls
        /// "H", 2 controls kinds containing "A", and 3 controls "W". Example with "1010": L goes to
        /// LD. LA skips LD because flag 2 is 1, then goes to AL. H and W go to Main because their
        /// flags are 0. Buckets are appended to and are not cleared in this method.
        /// </summary>
        void reOrderingItemGroupForSeperateInv()
        {
            try
            {
                // These counters act as non-empty markers. Each is set to 1, never incremented,
                // once its bucket receives a row.
                iDCCount = 0;
                iLDCount = 0;
                iHHCount = 0;
                iPOCount = 0;
                iWFCount = 0;
                iALCount = 0;

                for (int i = 0; i < gridItems.Count; i++)
                {
                    MainModule.Model.GridItem gi = gridItems[i];


                    // && is evaluated before ||, so this is read as (L with flag 0 on) or (LA with
                    // flag 0 on and flag 2 off). SeperateInvoice must be at least 4 characters long, or
                    // Substring throws and the split stops part way.
                    if (gi.Kinds == "L" && Common.Options.SeperateInvoice.Substring(0, 1) == "1" || gi.Kinds == "LA" && Common.Options.SeperateInvoice.Substring(0, 1) == "1" && Common.Options.SeperateInvoice.Substring(2, 1) == "0")
                    {
                        gridItemLDs.Add(gi);

                        // `getSlipItem` uses the same index `i`, so `slipItems` must be in the
                        // same order as `gridItems` or the wrong priced item is attached.
                        slipItemsLDs.Add(getSlipItem(i));

                        iLDCount = 1;
                    }
                    else if (gi.Kinds == "H" && Common.Options.SeperateInvoice.Substring(1, 1) == "1")                 
                    {
                        gridItemHHs.Add(gi);
                        slipItemsHHs.Add(getSlipItem(i));

                        iHHCount = 1;
                    }
                    else if (gi.Kinds.Contains("A") && Common.Options.SeperateInvoice.Substring(2, 1) == "1")   
                    {
                        gridItemALs.Add(gi);
                        slipItemsALs.Add(getSlipItem(i));

                        iALCount = 1;
                    }
                    else if(gi.Kinds == "W" && Common.Options.SeperateInvoice.Substring(3, 1) == "1")
                    {
                        gridItemWFs.Add(gi);
                        slipItemsWFs.Add(getSlipItem(i));

                        iWFCount = 1;
                    }
                    else
                    {
                        // Everything not claimed above lands here, including D, P and O rows and
                        // any kind whose flag is off.
                        gridItemMains.Add(gi);
                        slipItemsMains.Add(getSlipItem(i));

                        iDCCount = 1;
                    }
                }

            }
            catch (Exception ex)
            {
                // A failure part way leaves the buckets holding only the rows processed so far.
                MessageBox.Show("DropOff - reOrderingItemGroup : " + ex.ToString());
            }
        }

        /// <summary>
        /// Returns `slipItems[parIndex]`. If the index is out of range, it shows the exception and
        /// returns null, which the callers above then add to their bucket.
        /// </summary>
        MainModule.Model.SlipItem getSlipItem(int parIndex)
        {
            MainModule.Model.SlipItem cSlipItem = null;

            try
            {
                cSlipItem = slipItems[parIndex];
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return cSlipItem;
        }

        /// <summary>
        /// For a new ticket it returns the highest stored `InvoiceNo` plus one, or 101 when the
        /// Invoice table is empty. In edit, hold or quick mode it reuses `Page_EditInvoiceNo`.
        /// Example: highest invoice 5230 gives 5231. On any error it returns 0.
        /// </summary>
        int getInvoiceNo_OLD2()
        {
            int intInvoiceNo = 0;

            try
            {
                if (!Page_boEditMode && !Page_boHoldMode && !Page_boQuickMode)
                {
                    SqlConnection cn = new SqlConnection(connectionString);

                    string strQuery = "Select InvoiceNo From Invoice order by InvoiceNo Desc;";
                    SqlCommand cmd = new SqlCommand(strQuery, cn);

                    cmd.CommandType = CommandType.Text;

                    // `SqlDataAdapter.Fill` opens and closes the connection itself when it starts
                    // closed. The query sorts descending, so row 0 holds the maximum.
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);

                    DataSet myDataSet = new DataSet();

                    adapter.Fill(myDataSet);

                    if (myDataSet.Tables[0].Rows.Count > 0)
                    {
                        intInvoiceNo = Convert.ToInt32(myDataSet.Tables[0].Rows[0]["InvoiceNo"]);
                        intInvoiceNo++;
                    }
                    else
                    {
                        // Starting number used when no invoice exists yet.
                        intInvoiceNo = 101;
                    }
                    cn.Close();

                }
                else
                {
                    intInvoiceNo = Page_EditInvoiceNo;
                }


            }
            catch (Exception ex)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Drop Off-getInvoiceNo() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-getInvoiceNo() : " + ex.Message.ToString());

            }

            return intInvoiceNo;
        }
        /// <summary>
        /// Formats `Page_DueDateTime` as weekday, 12-hour time and M/d/yyyy, such as "TUE 9AM ..."
        /// or "TUE 9:30AM ...". The weekday and AM/PM text come from the current culture. It also
        /// sets `boSameDayService` as a side effect.
        /// </summary>
        string getPickupDateElite()
        {
            string pickupDate = "";

            string dtHour = string.Format("{0:hh}", Page_DueDateTime);
            // The "hh" format always gives two digits, so "09" becomes "9" while "10" and "12"
            // stay as they are.
            if (dtHour.Substring(0, 1) == "0")
            {
                dtHour = dtHour.Substring(1);
            }

            // Minutes are left out entirely when they are zero, giving "9AM" rather than "9:00AM".
            if (string.Format("{0:mm}", Page_DueDateTime) == "00")
            {
                pickupDate = string.Format("{0:ddd}", Page_DueDateTime).ToUpper() + " " + dtHour + string.Format("{0:tt}", Page_DueDateTime) + " " + string.Format("{0:M/d/yyyy}", Page_DueDateTime);
            }
            else
            {
                pickupDate = string.Format("{0:ddd}", Page_DueDateTime).ToUpper() + " " + dtHour + ":" + string.Format("{0:mm}", Page_DueDateTime) + string.Format("{0:tt}", Page_DueDateTime) + " " + string.Format("{0:M/d/yyyy}", Page_DueDateTime);
            }

            // Comparing short date strings compares only the calendar day, so any due time today
            // counts as same-day service.
            if (Page_DueDateTime.ToShortDateString() == DateTime.Today.ToShortDateString())
            {
                boSameDayService = true;
            }
            else
            {
                boSameDayService = false;
            }

            return pickupDate;
        }

        /// <summary>
        /// Runs two passes. The first walks `slipItems`, adding pieces and amounts into category
        /// totals and copying each item's share onto the item. Combined codes with "A" count pieces
        /// in both their base category and alterations. The base amount comes from `SubtotalButAL`
        /// and the alteration amount from `SubtotalAL`. The second pass walks `gridItems`,
        /// rendering fixed-width lines. Totals reach `slip` and the `Page_` fields only at the end.
        /// </summary>
        string getBodyString()
        {
            string bodyText = "";
            // Rebuilt from scratch on each call, from laundry rows only.
            Page_ShirtBodyString = "";

            int dcPcs = 0;
            int ldPcs = 0;
            int hhPcs = 0;
            int prPcs = 0;
            int alPcs = 0;
            int otPcs = 0;
            int shirtPcs = 0;
            int wfPcs = 0;

            decimal dcAmt = 0;
            decimal ldAmt = 0;
            decimal hhAmt = 0;
            decimal prAmt = 0;
            decimal alAmt = 0;
            decimal otAmt = 0;
            decimal shirtAmt = 0;
            decimal wfAmt = 0;

            string strAdditional = "";

            // Starch counters are fields summed across items, so they are zeroed before the loop.
            intNoStarch = 0; intLgtStarch = 0; intMedStarch = 0; intHvyStarch = 0; intExtHvyStarch = 0;


            // These stay at zero if an exception occurs, because the real values are assigned only
            // after both loops finish.
            Page_boBox = false;
            Page_DryCleaningPcs = 0;
            Page_LaundryPcs = 0;
            Page_ShirtPcs = 0;
            Page_HHPcs = 0;
            Page_PressPcs = 0;
            Page_AlterationPcs = 0;
            Page_HouseHoldPcs = 0;
            Page_OthersPcs = 0;
            try
            {
                foreach (MainModule.Model.SlipItem slipItem in slipItems)
                {
                    // An item code not listed below adds nothing to any total.
                    switch (slipItem.ItemCode)
                    {
                        case "D":
                            dcPcs += slipItem.Pieces;
                            dcAmt += slipItem.SubtotalButAL;
                            slipItem.DCPcs = slipItem.Pieces;
                            slipItem.DCAmount = slipItem.SubtotalButAL;
                            break;
                        case "W":
                            // Wash-and-fold counts as one piece per item whatever its `Pieces`
                            // value, and uses the full `Subtotal`.
                            wfPcs += 1;
                            wfAmt += slipItem.Subtotal;
                            slipItem.WFPcs = 1;
                            slipItem.WFAmount = slipItem.Subtotal;
                            break;
                        case "L":
                            ldPcs += slipItem.Pieces;
                            ldAmt += slipItem.SubtotalButAL;
                            slipItem.LDPcs = slipItem.Pieces;
                            slipItem.LDAmount = slipItem.SubtotalButAL;
                            // The shirt match is case-sensitive, so "shirt" in lowercase is not
                            // counted as a shirt.
                            if (slipItem.ItemDescription.Contains("Shirt") || slipItem.ItemDescription.Contains("SHIRT"))
                            {
                                shirtPcs += slipItem.Pieces;
                                shirtAmt += slipItem.SubtotalButAL;
                                slipItem.ShirtPcs = slipItem.Pieces;
                                slipItem.ShirtAmount = slipItem.SubtotalButAL;
                            }
                            break;
                        case "A":
                            alPcs += slipItem.Pieces;
                            alAmt += slipItem.SubtotalAL;
                            slipItem.ALPcs = slipItem.Pieces;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;
                        case "P":
                            prPcs += slipItem.Pieces;
                            prAmt += slipItem.SubtotalButAL;
                            slipItem.POPcs = slipItem.Pieces;
                            slipItem.POAmount = slipItem.SubtotalButAL;
                            break;
                        case "O":
                            otPcs += slipItem.Pieces;
                            
                            otAmt += slipItem.SubtotalButAL;
                            slipItem.OTPcs = slipItem.Pieces;
                            slipItem.OTAmount = slipItem.SubtotalButAL;
                            break;
                        case "DA":
                        case "AD":
                            dcPcs += slipItem.Pieces;
                            alPcs += slipItem.Pieces;
                            dcAmt += slipItem.SubtotalButAL;
                            alAmt += slipItem.SubtotalAL;
                            slipItem.DCPcs = slipItem.Pieces;
                            slipItem.DCAmount = slipItem.SubtotalButAL;
                            slipItem.ALPcs = slipItem.Pieces;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;
                        case "LA":
                        case "AL":
                            ldPcs += slipItem.Pieces;
                            alPcs += slipItem.Pieces;

                            // For combined laundry/alteration items only the running shirt totals
                            // grow. The item's own `ShirtPcs` and `ShirtAmount` are not set here.
                            if (slipItem.ItemDescription.Contains("Shirt") || slipItem.ItemDescription.Contains("SHIRT"))
                            {
                                shirtPcs += slipItem.Pieces;
                                shirtAmt += slipItem.SubtotalButAL;
                            }

                            ldAmt += slipItem.SubtotalButAL;
                            alAmt += slipItem.SubtotalAL;
                            slipItem.LDPcs = slipItem.Pieces;
                            slipItem.LDAmount = slipItem.SubtotalButAL;
                            slipItem.ALPcs = slipItem.Pieces;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;
                        case "PA":
                        case "AP":
                            prPcs += slipItem.Pieces;
                            alPcs += slipItem.Pieces;
                            prAmt += slipItem.SubtotalButAL;
                            alAmt += slipItem.SubtotalAL;
                            slipItem.POPcs = slipItem.Pieces;
                            slipItem.POAmount = slipItem.SubtotalButAL;
                            slipItem.ALPcs = slipItem.Pieces;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;
                        case "OA":
                        case "AO":
                            otPcs += slipItem.Pieces;
                            alPcs += slipItem.Pieces;
                            otAmt += slipItem.SubtotalButAL;
                            alAmt += slipItem.SubtotalAL;
                            slipItem.OTPcs = slipItem.Pieces;
                            slipItem.OTAmount = slipItem.SubtotalButAL;
                            slipItem.ALPcs = slipItem.Pieces;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;
                    }

                    if (slipItem.listSlipItemOptions != null)
                    {
                        string strAdditional2 = "";
                        foreach (MainModule.Model.SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
                        {
                            // Appends `Comment` to `Description` once. The `EndsWith` check stops
                            // a second call from appending it again. Example: "Note: " with
                            // comment "rush" becomes "Note: rush", and later calls leave it
                            // unchanged. A null comment is never appended because `EndsWith("")`
                            // is true.
                            if (slipItemOption.Comment != "" && slipItemOption.Comment != "PrintPrice" && slipItemOption.Comment != "NoPrintPrice" && !slipItemOption.Description.EndsWith(slipItemOption.Comment ?? "", StringComparison.Ordinal))
                            {
                                slipItemOption.Description = slipItemOption.Description + slipItemOption.Comment;
                                strAdditional2 = strAdditional2 + " " + slipItemOption.Description;
                            }
                            else
                            {
                                strAdditional2 = strAdditional2 + " " + slipItemOption.Description;
                            }

                            // `boDelivery` is only ever set to true here, never cleared.
                            if(slipItemOption.Description.ToUpper().Contains("PICKUP/DEL") || slipItemOption.Description.ToUpper().Contains("PICK/DEL") || slipItemOption.Description.ToUpper().Contains("DELIVERY"))
                            {
                                boDelivery = true;
                            }
                        }
                        strAdditional2 = strAdditional2.TrimStart();
                        // Levels are tested from NO through HEAVY. EXT(RA) HEAVY is checked before
                        // plain HEAVY because "EXTRA HEAVY STARCH" also contains "HEAVY STARCH".
                        // Counts add `Quantity`, not `Pieces`.
                        if (strAdditional2.Contains("Starch") || strAdditional2.Contains("STARCH"))
                        {
                            if (strAdditional2.ToUpper().Contains("NO STARCH"))
                            {
                                strAdditional = "NO STARCH";
                                intNoStarch += slipItem.Quantity;
                            }
                            else if (strAdditional2.ToUpper().Contains("LIGHT STARCH"))
                            {
                                strAdditional = "LGT STARCH";
                                intLgtStarch += slipItem.Quantity;
                            }
                            else if (strAdditional2.ToUpper().Contains("MEDIUM STARCH"))
                            {
                                strAdditional = "MED STARCH";
                                intMedStarch += slipItem.Quantity;
                            }
                            else if (Regex.IsMatch(strAdditional2.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                            {
                                strAdditional = "EXT HVY STARCH";
                                intExtHvyStarch += slipItem.Quantity;
                            }
                            else if (strAdditional2.ToUpper().Contains("HEAVY STARCH"))
                            {
                                strAdditional = "HVY STARCH";
                                intHvyStarch += slipItem.Quantity;
                            }

                            // Box is only looked for inside this starch branch, so a box option
                            // with no starch option does not set `Page_boBox`.
                            if (strAdditional2.Contains("Box") || strAdditional2.Contains("BOX"))
                            {
                                Page_boBox = true;
                                strAdditional = strAdditional + " - " + "BOX";
                            }
                        }
                    }
                }

                // Each row starts with kind plus right-aligned quantity in four characters. "D"
                // with 2 gives "D  2", and "LA" with 12 gives "LA12". Two spaces follow.
                foreach (MainModule.Model.GridItem gridItem in gridItems)
                {
                    string strEachBody = "";
                    if (gridItem != null)
                    {
                        strEachBody = gridItem.Kinds;
                        if (strEachBody.Length == 1)
                        {
                            strEachBody = strEachBody + gridItem.Quantity.ToString().PadLeft(3);
                        }
                        else
                        {
                            strEachBody = strEachBody + gridItem.Quantity.ToString().PadLeft(2);
                        }

                        strEachBody = strEachBody + "  ";

                        // Collapses blank lines in the stored description. This changes the grid
                        // item itself.
                        gridItem.Description = gridItem.Description.Replace("\n \n", "\n");
                        gridItem.Description = gridItem.Description.Replace("\n\n \n", "\n");
                        gridItem.Description = gridItem.Description.Replace("\n\n", "\n");
                        gridItem.Description = gridItem.Description.Replace("\n\n\n", "\n");

                        // The three arrays are parallel, so line i of each belongs together.
                        // `NoPriceOption` needs at least as many lines as the description, or
                        // indexing throws and the body stops at the rows rendered so far.
                        string[] arrDescription = gridItem.Description.Split('\n');
                        string[] arrPrice = gridItem.Price.Split('\n');
                        string[] arrNoPriceOption = gridItem.NoPriceOption.Split('\n');

                        int intDescriptionCount = arrDescription.Count();
                        int intPriceCount = arrPrice.Count();

                        // Folds each line flagged "True" into the first line's price.
                        // `Substring(1)` drops the leading "$". Example: prices ["$5.00", "$1.50"]
                        // with flags ["False", "True"] make `arrPrice[0]` "$6.50". Parsing uses
                        // the current culture, but output is formatted invariant.
                        for (int i = 0; i < intDescriptionCount; i++)
                        {
                            if (arrNoPriceOption[i] == "True")
                            {
                                decimal prevDecimal = Convert.ToDecimal(arrPrice[0].Trim().Substring(1));
                                decimal extraDecimal = Convert.ToDecimal(arrPrice[i].Trim().Substring(1));

                                decimal totalDecimal = prevDecimal + extraDecimal;

                                arrPrice[0] = String.Concat("$" + totalDecimal.ToString("0.00", CultureInfo.InvariantCulture));
                            }
                        }

                        // The first line has 6 leading characters plus 32 of description, and
                        // later lines have 4 plus 34. Both reach column 38, so prices line up,
                        // right-aligned in 10 characters. Longer descriptions push the price
                        // further right.
                        for (int i = 0; i < intDescriptionCount; i++)
                        {
                            if (i == 0)
                            {
                                strEachBody = strEachBody + arrDescription[i].PadRight(32);
                            }
                            else
                            {
                                strEachBody = strEachBody + "    " + arrDescription[i].PadRight(34);
                            }
                            if (i < intPriceCount)
                            {
                                // Folded option lines and zero-priced lines end without a price.
                                if (arrNoPriceOption[i] == "True")
                                {
                                    strEachBody = strEachBody + "\n";
                                }
                                else if (arrPrice[i].Trim() == "$0.00")
                                {
                                    strEachBody = strEachBody + "\n";
                                }
                                else
                                {
                                    strEachBody = strEachBody + arrPrice[i].PadLeft(10) + "\n";
                                }
                            }
                            else
                            {
                                // Description lines beyond the number of price lines get no price.
                                strEachBody = strEachBody + "\n";
                            }
                        }
                    }

                    bodyText = bodyText + strEachBody;

                    // Once any shirt is on the ticket, every row whose kind contains "L" is
                    // copied. Only text before the first '$' is kept, so for a multi-line row the
                    // remaining lines after the first priced line are dropped too.
                    if (shirtPcs > 0 && gridItem != null && gridItem.Kinds.Contains("L"))
                    {
                        string[] strTmp = strEachBody.Split('$');
                        Page_ShirtBodyString = Page_ShirtBodyString + strTmp[0] + "\n";
                    }


                }

                slip.DCPcs = dcPcs;
                slip.LDPcs = ldPcs;
                slip.ALPcs = alPcs;
                slip.POPcs = prPcs;
                slip.OTPcs = otPcs;
                slip.ShirtPcs = shirtPcs;
                slip.WFPcs = wfPcs;

                slip.DCAmt = dcAmt;
                slip.LDAmt = ldAmt;
                slip.POAmt = prAmt;
                slip.ALAmt = alAmt;
                slip.OTAmt = otAmt;
                slip.ShirtAmt = shirtAmt;
                slip.WFAmt = wfAmt;

                Page_DryCleaningPcs = dcPcs;
                Page_LaundryPcs = ldPcs;
                Page_ShirtPcs = shirtPcs;
                Page_PressPcs = prPcs;
                Page_AlterationPcs = alPcs;
                // The "O" count feeds both household fields and is also added to
                // `Page_DryCleaningPcs`. Example: 3 D pieces and 2 O pieces give
                // `Page_DryCleaningPcs` 5, while `slip.DCPcs` stays 3.
                Page_HHPcs = otPcs;
                Page_HouseHoldPcs = otPcs;
                Page_WashFoldPcs = wfPcs;
                Page_DryCleaningPcs += Page_HHPcs;
                Page_OthersPcs = 0;

            }
            catch (Exception ex)
            {
                // Whatever body text was built before the failure is still returned below.
                MainModule.Common.GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());

            }
            return bodyText;
        }
    }
}
