/*
 * Loads the drop-off screen's item catalogue from SQL Server into lists held by this control.
 * readItemsAndOptions runs four reads in turn over the shared connection conNew, filling items,
 * itemUpcharges, itemUpchargesTemplate and itemCategories, and also copies five starch prices into
 * decimal fields; readItems repeats only the first of those reads. For each item row, the price
 * shown is swapped for the customer's price group when customer.PriceGroupID is "1" through "10",
 * so customer must be non-null before either method runs on a non-empty table. Neither method
 * clears the lists first, and any failure is logged to a file and shown in a message box instead
 * of being thrown.
 */
using MainModule.Common;
using MainModule.Model;
using System.Windows.Controls;
using System;
using System.Windows;
using System.Data;
using System.Data.SqlClient;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>
    public partial class DropOffNew : UserControl
    {
        #region MyRegion
        // General method of this class

        public void readItemsAndOptions()
        {
            // One try block covers all four reads, so an exception on any row stops everything
            // after it: lists filled before the failure keep the entries they already got, and
            // later tables are not read at all.
            try
            {
                SqlDataAdapter adapter;
                DataSet dataset;
                // SQL Server compares the bit column Active with the string 'True' by converting
                // it to 1, so only active items come back; the ORDER BY here fixes the order in
                // which items are appended.
                adapter = new SqlDataAdapter(new SqlCommand("Select * From item where ( Active = 'True' ) order by DisplayOrder;", conNew) { CommandType = CommandType.Text });
                dataset = new DataSet();
                // Fill opens conNew itself when it is closed and closes it again afterwards; the
                // rows land in Tables[0].
                adapter.Fill(dataset);
                for (int i = 0; i < dataset.Tables[0].Rows.Count; i++)
                {
                    Item item = new Item();
                    item.ID = dataset.Tables[0].Rows[i]["ID"].ToString() ?? "";
                    // ItemID is parsed from its string form, so a NULL column becomes an empty
                    // string and throws FormatException, which ends the whole load in the catch
                    // below.
                    item.ItemID = Convert.ToInt32(dataset.Tables[0].Rows[i]["ItemID"].ToString());
                    item.CategoryID = dataset.Tables[0].Rows[i]["CategoryID"].ToString() ?? "";
                    item.Description = dataset.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    // Money values are kept as strings with exactly two decimals, so 4.5 becomes
                    // "4.50"; the decimal separator follows the current culture, so "4,50" is
                    // possible on other locales.
                    item.Price = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["Price"]) ?? "";
                    item.Pieces = dataset.Tables[0].Rows[i]["Pieces"].ToString() ?? "";
                    item.ImagePath = dataset.Tables[0].Rows[i]["ImagePath"].ToString() ?? "";
                    // Unlike ItemID, these conversions take the raw column value, and
                    // Convert.ToInt32, ToBoolean and ToSingle throw on DBNull, which again ends
                    // the load.
                    item.DisplayOrder = Convert.ToInt32(dataset.Tables[0].Rows[i]["DisplayOrder"]);
                    item.Tag = Convert.ToBoolean(dataset.Tables[0].Rows[i]["Tag"]);
                    item.PrepayPrice = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PrepayPrice"]) ?? "";
                    item.TaxRate = Convert.ToSingle(dataset.Tables[0].Rows[i]["TaxRate"]);
                    item.PriceGroup1 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup1"]) ?? "";
                    item.PriceGroup2 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup2"]) ?? "";
                    item.PriceGroup3 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup3"]) ?? "";
                    item.PriceGroup4 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup4"]) ?? "";
                    item.PriceGroup5 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup5"]) ?? "";
                    item.PriceGroup6 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup6"]) ?? "";
                    item.PriceGroup7 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup7"]) ?? "";
                    item.PriceGroup8 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup8"]) ?? "";
                    item.PriceGroup9 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup9"]) ?? "";
                    item.PriceGroup10 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup10"]) ?? "";
                    item.PriceGroupPO = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroupPO"]) ?? "";
                    item.PriceGroupKids = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroupKids"]) ?? "";
                    item.CreateDate = dataset.Tables[0].Rows[i]["CreateDate"].ToString() ?? "";
                    item.CreateEmpID = dataset.Tables[0].Rows[i]["CreateEmpID"].ToString() ?? "";
                    item.Active = Convert.ToBoolean(dataset.Tables[0].Rows[i]["Active"]);
                    // Each record read here starts with Modified set to "0"; options and templates
                    // below get the same marker.
                    item.Modified = "0";
                    // Price group override: with PriceGroupID "3" and PriceGroup3 = 12.5, Price
                    // becomes "12.50". Any other value, including null, "0" or text, matches no
                    // case and leaves the base Price column in place. PriceGroupPO and
                    // PriceGroupKids are loaded but never picked by this switch.
                    switch (customer.PriceGroupID)
                    {
                        case "1":
                            item.Price = item.PriceGroup1;
                            break;
                        case "2":
                            item.Price = item.PriceGroup2;
                            break;
                        case "3":
                            item.Price = item.PriceGroup3;
                            break;
                        case "4":
                            item.Price = item.PriceGroup4;
                            break;
                        case "5":
                            item.Price = item.PriceGroup5;
                            break;
                        case "6":
                            item.Price = item.PriceGroup6;
                            break;
                        case "7":
                            item.Price = item.PriceGroup7;
                            break;
                        case "8":
                            item.Price = item.PriceGroup8;
                            break;
                        case "9":
                            item.Price = item.PriceGroup9;
                            break;
                        case "10":
                            item.Price = item.PriceGroup10;
                            break;
                    }
                    // Rows are appended to the existing items list; nothing here removes earlier
                    // entries, so a second call adds every item again.
                    items.Add(item);
                }
                // Option rows are read without ORDER BY, so itemUpcharges follows whatever order
                // the server returns them in.
                adapter = new SqlDataAdapter(new SqlCommand("Select * From ItemOption where ( Active = 'True' )", conNew) { CommandType = CommandType.Text });
                dataset = new DataSet();
                adapter.Fill(dataset);
                for (int i = 0; i < dataset.Tables[0].Rows.Count; i++)
                {
                    ItemUpcharge itemUpcharge = new ItemUpcharge();
                    itemUpcharge.ID = dataset.Tables[0].Rows[i]["ID"].ToString() ?? "";
                    itemUpcharge.DropItemID = dataset.Tables[0].Rows[i]["DropItemID"].ToString() ?? "";
                    itemUpcharge.ItemOptionID = dataset.Tables[0].Rows[i]["ItemOptionID"].ToString() ?? "";
                    itemUpcharge.ItemUpchargeGroup = dataset.Tables[0].Rows[i]["ItemUpchargeGroup"].ToString() ?? "";
                    itemUpcharge.Description = dataset.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    itemUpcharge.Price = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["Price"]) ?? "";
                    itemUpcharge.ExtraPieces = dataset.Tables[0].Rows[i]["ExtraPieces"].ToString() ?? "";
                    itemUpcharge.ImagePath = dataset.Tables[0].Rows[i]["ImagePath"].ToString() ?? "";
                    itemUpcharge.DisplayOrder = Convert.ToInt32(dataset.Tables[0].Rows[i]["DisplayOrder"]);
                    // Active stays as text here, for example "True", unlike Item.Active, which is
                    // converted to bool.
                    itemUpcharge.Active = dataset.Tables[0].Rows[i]["Active"].ToString() ?? "";
                    itemUpcharge.Modified = "0";
                    itemUpcharges.Add(itemUpcharge);
                }
                // Templates are read the same way into itemUpchargesTemplate; some of them also
                // supply the starch price fields set below.
                adapter = new SqlDataAdapter(new SqlCommand("Select * From ItemUpchargeTemplate where ( Active = 'True' )", conNew) { CommandType = CommandType.Text });
                dataset = new DataSet();
                adapter.Fill(dataset);
                for (int i = 0; i < dataset.Tables[0].Rows.Count; i++)
                {
                    ItemUpchargeTemplate iut = new ItemUpchargeTemplate();
                    iut.ID = dataset.Tables[0].Rows[i]["ID"].ToString() ?? "";
                    iut.ItemUpchargeID = dataset.Tables[0].Rows[i]["ItemUpchargeID"].ToString() ?? "";
                    iut.ItemUpchargeGroup = dataset.Tables[0].Rows[i]["ItemUpchargeGroup"].ToString() ?? "";
                    iut.Description = dataset.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    iut.Price = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["Price"]) ?? "";
                    iut.ImagePath = dataset.Tables[0].Rows[i]["ImagePath"].ToString() ?? "";
                    iut.ExtraPieces = dataset.Tables[0].Rows[i]["ExtraPieces"].ToString() ?? "";
                    iut.DisplayOrder = Convert.ToInt32(dataset.Tables[0].Rows[i]["DisplayOrder"]);
                    iut.Active = dataset.Tables[0].Rows[i]["Active"].ToString() ?? "";
                    iut.DropItemID = dataset.Tables[0].Rows[i]["DropItemID"].ToString();
                    iut.Modified = "0";
                    itemUpchargesTemplate.Add(iut);

                    // Starch prices are matched on exact, case-sensitive group and description
                    // text, and only these five descriptions are picked up. If several rows share
                    // a description the last one read wins, and if none matches, the field keeps
                    // whatever value it had before.
                    if (iut.ItemUpchargeGroup == "Starch" && iut.Description == "NO STARCH")
                    {
                        // The price is read again from the raw column as a decimal rather than
                        // from the formatted iut.Price string, so no rounding or culture-dependent
                        // text is involved; a NULL price throws here.
                        Page_ShirtNoStarchUp = Convert.ToDecimal(dataset.Tables[0].Rows[i]["Price"]);
                    }
                    else if (iut.ItemUpchargeGroup == "Starch" && iut.Description == "LIGHT STARCH")
                    {
                        Page_ShirtLIStarchUp = Convert.ToDecimal(dataset.Tables[0].Rows[i]["Price"]);
                    }
                    else if (iut.ItemUpchargeGroup == "Starch" && iut.Description == "MEDIUM STARCH")
                    {
                        Page_ShirtMDStarchUp = Convert.ToDecimal(dataset.Tables[0].Rows[i]["Price"]);
                    }
                    else if (iut.ItemUpchargeGroup == "Starch" && iut.Description == "HEAVY STARCH")
                    {
                        Page_ShirtHVStarchUp = Convert.ToDecimal(dataset.Tables[0].Rows[i]["Price"]);
                    }
                    else if (iut.ItemUpchargeGroup == "Starch" && iut.Description == "EXTRA HEAVY STARCH")
                    {
                        Page_ShirtEHStarchUp = Convert.ToDecimal(dataset.Tables[0].Rows[i]["Price"]);
                    }
                }

                // Categories come from the itemGroup table, active rows only, in DisplayOrder.
                adapter = new SqlDataAdapter(new SqlCommand("Select * From itemGroup where ( Active = 'True' ) order by DisplayOrder;", conNew) { CommandType = CommandType.Text });
                dataset = new DataSet();
                adapter.Fill(dataset);
                for (int i = 0; i < dataset.Tables[0].Rows.Count; i++)
                {
                    ItemCategory itemCategory = new ItemCategory();
                    itemCategory.ID = dataset.Tables[0].Rows[i]["ID"].ToString() ?? "";
                    itemCategory.CategoryID = dataset.Tables[0].Rows[i]["CategoryID"].ToString() ?? "";
                    // The Description column is stored as CategoryName, while DisplayOrder is kept
                    // as a string rather than an int.
                    itemCategory.CategoryName = dataset.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    itemCategory.TaxRate = Convert.ToSingle(dataset.Tables[0].Rows[i]["TaxRate"]);
                    itemCategory.DisplayOrder = dataset.Tables[0].Rows[i]["DisplayOrder"].ToString() ?? "";
                    itemCategories.Add(itemCategory);
                }
                // Because Fill closes a connection it opened itself, this call only changes
                // anything when conNew was already open before the method began.
                conNew.Close();
            }
            catch (Exception ex)
            {
                // Errors are not rethrown: the message goes to the log file first and then into a
                // modal box that blocks until dismissed. Both methods use the same "ReadItems()"
                // label.
                GlobalModules.writeMessageToFile("Drop Off-ReadItems() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-ReadItems() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Reads only active items, with the same column mapping and price group rule as
        /// readItemsAndOptions; options, templates, categories and starch prices are left as they
        /// are. A change to the item mapping has to be made in both methods to keep them in step.
        /// </summary>
        public void readItems()
        {
            try
            {
                SqlDataAdapter adapter;
                DataSet dataset;
                adapter = new SqlDataAdapter(new SqlCommand("Select * From item where ( Active = 'True' ) order by DisplayOrder;", conNew) { CommandType = CommandType.Text });
                dataset = new DataSet();
                adapter.Fill(dataset);
                for (int i = 0; i < dataset.Tables[0].Rows.Count; i++)
                {
                    Item item = new Item();
                    item.ID = dataset.Tables[0].Rows[i]["ID"].ToString() ?? "";
                    item.ItemID = Convert.ToInt32(dataset.Tables[0].Rows[i]["ItemID"].ToString());
                    item.CategoryID = dataset.Tables[0].Rows[i]["CategoryID"].ToString() ?? "";
                    item.Description = dataset.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    item.Price = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["Price"]) ?? "";
                    item.Pieces = dataset.Tables[0].Rows[i]["Pieces"].ToString() ?? "";
                    item.ImagePath = dataset.Tables[0].Rows[i]["ImagePath"].ToString() ?? "";
                    item.DisplayOrder = Convert.ToInt32(dataset.Tables[0].Rows[i]["DisplayOrder"]);
                    item.Tag = Convert.ToBoolean(dataset.Tables[0].Rows[i]["Tag"]);
                    item.PrepayPrice = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PrepayPrice"]) ?? "";
                    item.TaxRate = Convert.ToSingle(dataset.Tables[0].Rows[i]["TaxRate"]);
                    item.PriceGroup1 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup1"]) ?? "";
                    item.PriceGroup2 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup2"]) ?? "";
                    item.PriceGroup3 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup3"]) ?? "";
                    item.PriceGroup4 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup4"]) ?? "";
                    item.PriceGroup5 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup5"]) ?? "";
                    item.PriceGroup6 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup6"]) ?? "";
                    item.PriceGroup7 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup7"]) ?? "";
                    item.PriceGroup8 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup8"]) ?? "";
                    item.PriceGroup9 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup9"]) ?? "";
                    item.PriceGroup10 = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroup10"]) ?? "";
                    item.PriceGroupPO = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroupPO"]) ?? "";
                    item.PriceGroupKids = String.Format("{0:0.00}", dataset.Tables[0].Rows[i]["PriceGroupKids"]) ?? "";
                    item.CreateDate = dataset.Tables[0].Rows[i]["CreateDate"].ToString() ?? "";
                    item.CreateEmpID = dataset.Tables[0].Rows[i]["CreateEmpID"].ToString() ?? "";
                    item.Active = Convert.ToBoolean(dataset.Tables[0].Rows[i]["Active"]);
                    item.Modified = "0";
                    // Same override as in readItemsAndOptions: customer.PriceGroupID is read for
                    // every row, so a null customer throws on the first row and lands in the
                    // catch.
                    switch (customer.PriceGroupID)
                    {
                        case "1":
                            item.Price = item.PriceGroup1;
                            break;
                        case "2":
                            item.Price = item.PriceGroup2;
                            break;
                        case "3":
                            item.Price = item.PriceGroup3;
                            break;
                        case "4":
                            item.Price = item.PriceGroup4;
                            break;
                        case "5":
                            item.Price = item.PriceGroup5;
                            break;
                        case "6":
                            item.Price = item.PriceGroup6;
                            break;
                        case "7":
                            item.Price = item.PriceGroup7;
                            break;
                        case "8":
                            item.Price = item.PriceGroup8;
                            break;
                        case "9":
                            item.Price = item.PriceGroup9;
                            break;
                        case "10":
                            item.Price = item.PriceGroup10;
                            break;
                    }
                    // Appended without clearing, exactly as in readItemsAndOptions, so repeated
                    // calls add duplicate items.
                    items.Add(item);
                }
                // Only has an effect when conNew was already open on entry, because Fill closes a
                // connection it opened itself.
                conNew.Close();
            }
            catch (Exception ex)
            {
                // Failures here carry the same label as the fuller method, so the log does not
                // show which of the two methods failed.
                GlobalModules.writeMessageToFile("Drop Off-ReadItems() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-ReadItems() : " + ex.Message.ToString());
            }
        }
        #endregion
    }
}
