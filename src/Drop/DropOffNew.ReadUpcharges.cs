/*
 * Loads the active upcharge rows from the ItemOption and ItemUpchargeTemplate tables into lists
 * shared by this partial class, then builds the upcharge and color button slots of the drop-off
 * screen. ReadItemUpchargesTemplate has to run before ReadColorUpcharges, ReadFabricUpcharges,
 * ReadBrandUpcharges and ReadStarchPatternUpcharges, because those four only filter, sort and copy
 * the itemUpchargesTemplate list it fills and do not touch the database. It also stores the five
 * starch prices in the Page_Shirt*StarchUp fields. The two initialize methods clear the name and
 * price controls and rebuild the button lists, pairing each slot with its button, name and price
 * controls by number. Every method catches its own exceptions, writes the message to the log file
 * and shows it in a message box, so a failure leaves partly filled lists rather than stopping the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.Windows.Threading;

using Spire.Pdf;

using MainModule.Common;
using MainModule.Model;

namespace MainModule.Drop
{
    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Appends one ItemUpcharge per active ItemOption row to itemUpcharges. The list is not
        /// cleared first, so a second call adds another copy of every active row. Each object is
        /// built from one DataRow with all text fields as strings and DisplayOrder as an int.
        /// </summary>
        public void ReadItemUpcharges()
        {
            try
            {
                // The filter compares Active with the text 'True', so only rows whose Active
                // column reads True are returned. Rows appear in whatever order the server
                // returns, because the query has no ORDER BY.
                SqlCommand oCmd = new SqlCommand("Select * From ItemOption where ( Active = 'True' )", conNew);
                oCmd.CommandType = CommandType.Text;

                SqlDataAdapter da = new SqlDataAdapter(oCmd);

                DataSet ds1 = new DataSet();

                // Fill places the result set in ds1.Tables[0], and the loop below reads only that
                // first table. If the query returns no rows, the table is empty and the loop adds
                // nothing.
                da.Fill(ds1);

                for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                {
                    ItemUpcharge itemUpcharge = new ItemUpcharge();

                    // DataRow values are converted with ToString(), so a DBNull column becomes an
                    // empty string. No row value here is stored as null.
                    itemUpcharge.ID = ds1.Tables[0].Rows[i]["ID"].ToString() ?? "";
                    itemUpcharge.DropItemID = ds1.Tables[0].Rows[i]["DropItemID"].ToString() ?? "";
                    itemUpcharge.ItemOptionID = ds1.Tables[0].Rows[i]["ItemOptionID"].ToString() ?? "";
                    itemUpcharge.ItemUpchargeGroup = ds1.Tables[0].Rows[i]["ItemUpchargeGroup"].ToString() ?? "";
                    itemUpcharge.Description = ds1.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    // The "0.00" format always gives two decimal places using the current
                    // culture's separator, for example 2.5 becomes "2.50" and 3 becomes "3.00". A
                    // DBNull price formats to an empty string.
                    itemUpcharge.Price = String.Format("{0:0.00}", ds1.Tables[0].Rows[i]["Price"]) ?? "";
                    itemUpcharge.ExtraPieces = ds1.Tables[0].Rows[i]["ExtraPieces"].ToString() ?? "";
                    itemUpcharge.ImagePath = ds1.Tables[0].Rows[i]["ImagePath"].ToString() ?? "";
                    // Convert.ToInt32 throws on a DBNull or non-numeric DisplayOrder. The catch
                    // then ends the loop, and only the rows read before the bad one stay in
                    // itemUpcharges.
                    itemUpcharge.DisplayOrder = Convert.ToInt32(ds1.Tables[0].Rows[i]["DisplayOrder"]);
                    itemUpcharge.Active = ds1.Tables[0].Rows[i]["Active"].ToString() ?? "";
                    // Every freshly loaded row starts with Modified set to "0".
                    itemUpcharge.Modified = "0";
                    itemUpcharges.Add(itemUpcharge);
                }
                // Leaves the shared connection closed whether or not it was open when the method
                // started.
                conNew.Close();
            }
            catch (Exception ex)
            {
                // The same message goes to the log file and to a modal message box, and then the
                // method returns normally to its caller.
                GlobalModules.writeMessageToFile("Drop Off - ReadItemUpcharge() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadItemUpcharge() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Replaces itemUpchargesTemplate with the active template rows, and picks out the five
        /// starch prices as decimals on the way. The later group readers (color, fabric, brand,
        /// starch and pattern) all take their data from the list built here, so this method has to
        /// run first.
        /// </summary>
        public void ReadItemUpchargesTemplate()
        {
            try
            {
                // The list is replaced rather than appended to, so calling this again does not
                // duplicate rows. If the query fails, the new list stays empty or partly filled.
                itemUpchargesTemplate = new List<ItemUpchargeTemplate>();
                SqlCommand oCmd = new SqlCommand("Select * From ItemUpchargeTemplate where ( Active = 'True' )", conNew);
                oCmd.CommandType = CommandType.Text;

                SqlDataAdapter da = new SqlDataAdapter(oCmd);

                DataSet ds1 = new DataSet();

                da.Fill(ds1);

                // Each row is added to the list before the starch check, so starch rows also stay
                // in itemUpchargesTemplate for ReadStarchPatternUpcharges.
                for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                {
                    ItemUpchargeTemplate itemUpcharge = new ItemUpchargeTemplate();

                    itemUpcharge.ID = ds1.Tables[0].Rows[i]["ID"].ToString() ?? "";
                    itemUpcharge.ItemUpchargeID = ds1.Tables[0].Rows[i]["ItemUpchargeID"].ToString() ?? "";
                    itemUpcharge.ItemUpchargeGroup = ds1.Tables[0].Rows[i]["ItemUpchargeGroup"].ToString() ?? "";
                    itemUpcharge.Description = ds1.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    // The price is stored as formatted text for display, for example 1.5 becomes
                    // "1.50". The starch fields below read the raw column again so that they keep
                    // a decimal value.
                    itemUpcharge.Price = String.Format("{0:0.00}", ds1.Tables[0].Rows[i]["Price"]) ?? "";
                    itemUpcharge.ImagePath = ds1.Tables[0].Rows[i]["ImagePath"].ToString() ?? "";
                    itemUpcharge.ExtraPieces = ds1.Tables[0].Rows[i]["ExtraPieces"].ToString() ?? "";
                    // A DBNull or non-numeric DisplayOrder throws here, and the catch stops the
                    // load partway. Rows already added stay in the list, and starch fields not yet
                    // reached keep their previous values.
                    itemUpcharge.DisplayOrder = Convert.ToInt32(ds1.Tables[0].Rows[i]["DisplayOrder"]);
                    itemUpcharge.Active = ds1.Tables[0].Rows[i]["Active"].ToString() ?? "";
                    // DropItemID is taken straight from the row like the other columns, so a
                    // DBNull value also becomes an empty string here.
                    itemUpcharge.DropItemID = ds1.Tables[0].Rows[i]["DropItemID"].ToString();
                    itemUpcharge.Modified = "0";
                    itemUpchargesTemplate.Add(itemUpcharge);

                    // The group and the description must match these exact upper-case strings,
                    // because string == is case-sensitive and ordinal. A row labeled "No Starch"
                    // sets no field. If two rows match the same level, the later row's price wins.
                    if (itemUpcharge.ItemUpchargeGroup == "Starch" && itemUpcharge.Description == "NO STARCH")
                    {
                        // Convert.ToDecimal reads the raw Price column, so a value such as 0.75 is
                        // stored as 0.75m. A DBNull price throws and is handled by the catch.
                        Page_ShirtNoStarchUp = Convert.ToDecimal(ds1.Tables[0].Rows[i]["Price"]);
                    }
                    else if (itemUpcharge.ItemUpchargeGroup == "Starch" && itemUpcharge.Description == "LIGHT STARCH")
                    {
                        Page_ShirtLIStarchUp = Convert.ToDecimal(ds1.Tables[0].Rows[i]["Price"]);
                    }
                    else if (itemUpcharge.ItemUpchargeGroup == "Starch" && itemUpcharge.Description == "MEDIUM STARCH")
                    {
                        Page_ShirtMDStarchUp = Convert.ToDecimal(ds1.Tables[0].Rows[i]["Price"]);
                    }
                    else if (itemUpcharge.ItemUpchargeGroup == "Starch" && itemUpcharge.Description == "HEAVY STARCH")
                    {
                        Page_ShirtHVStarchUp = Convert.ToDecimal(ds1.Tables[0].Rows[i]["Price"]);
                    }
                    else if (itemUpcharge.ItemUpchargeGroup == "Starch" && itemUpcharge.Description == "EXTRA HEAVY STARCH")
                    {
                        Page_ShirtEHStarchUp = Convert.ToDecimal(ds1.Tables[0].Rows[i]["Price"]);
                    }
                }
                // The connection is closed after the loop, so the starch assignments above run
                // while it may still be open. Only in-memory data is used after the Fill call.
                conNew.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - ReadItemUpchargesTemplate() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadItemUpchargesTemplate() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Builds colorUpchargesByItem from the "Color" rows of itemUpchargesTemplate, sorted by
        /// DisplayOrder. It reads no database data of its own.
        /// </summary>
        public void ReadColorUpcharges()
        {
            // The list is replaced before the try block, so even when filtering fails, callers see
            // a new list, empty or partly filled, and not the previous one.
            colorUpchargesByItem = new List<ItemUpchargeTemplate>();
            try
            {
                // OrderBy is a stable sort, so rows with the same DisplayOrder keep the order they
                // had in itemUpchargesTemplate. For example, orders 2, 1, 2 with IDs A, B, C
                // become B, A, C.
                List<ItemUpchargeTemplate> colorOrderBy = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Color")
                                                                                .OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder)
                                                                                .ToList();
                List<ItemUpchargeTemplate> colorOrderByResult = new List<ItemUpchargeTemplate>();
                // Copies the sorted list into a second list, and the loop then walks that copy.
                colorOrderByResult = colorOrderBy.ToList();

                for (int i = 0; i < colorOrderByResult.Count; i++)
                {
                    // A new object is built for each entry instead of adding the template itself.
                    // Changes to colorUpchargesByItem entries therefore do not reach
                    // itemUpchargesTemplate.
                    ItemUpchargeTemplate itemUpcharge = new ItemUpchargeTemplate();

                    itemUpcharge.ID = colorOrderByResult[i].ID;
                    itemUpcharge.Description = colorOrderByResult[i].Description;
                    itemUpcharge.Price = colorOrderByResult[i].Price;
                    itemUpcharge.ExtraPieces = colorOrderByResult[i].ExtraPieces;
                    itemUpcharge.DisplayOrder = colorOrderByResult[i].DisplayOrder;
                    itemUpcharge.DropItemID = colorOrderByResult[i].DropItemID;
                    // Only ID, Description, Price, ExtraPieces, DisplayOrder and DropItemID are
                    // copied. ItemUpchargeGroup, ImagePath, Active and Modified keep whatever
                    // defaults ItemUpchargeTemplate gives them.
                    colorUpchargesByItem.Add(itemUpcharge);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - ReadColorUpcharges() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadColorUpcharges() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same process as ReadColorUpcharges, but selects the "Fabric" group and fills
        /// fabricUpchargesByItem.
        /// </summary>
        public void ReadFabricUpcharges()
        {
            // Reset before the try block, so a failed run leaves an empty or partial list rather
            // than the old one.
            fabricUpchargesByItem = new List<ItemUpchargeTemplate>();
            try
            {
                // The group match is exact and case-sensitive, and equal DisplayOrder values keep
                // their template order.
                List<ItemUpchargeTemplate> orderBy = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Fabric")
                                                                                .OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder)
                                                                                .ToList();
                List<ItemUpchargeTemplate> orderByResult = new List<ItemUpchargeTemplate>();
                orderByResult = orderBy.ToList();

                for (int i = 0; i < orderByResult.Count; i++)
                {
                    // Each entry is a new object with the same six copied fields, so edits to
                    // fabricUpchargesByItem stay separate from itemUpchargesTemplate.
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
                GlobalModules.writeMessageToFile("Drop Off - ReadColorUpcharges() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadColorUpcharges() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same process as ReadColorUpcharges, but selects the "Brand" group and fills
        /// brandUpchargesByItem.
        /// </summary>
        public void ReadBrandUpcharges()
        {
            brandUpchargesByItem = new List<ItemUpchargeTemplate>();

            try
            {
                // If no template rows have the group "Brand", this is empty and
                // brandUpchargesByItem ends up with no entries.
                List<ItemUpchargeTemplate> orderBy = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Brand")
                                                                                .OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder)
                                                                                .ToList();
                List<ItemUpchargeTemplate> orderByResult = new List<ItemUpchargeTemplate>();
                orderByResult = orderBy.ToList();

                for (int i = 0; i < orderByResult.Count; i++)
                {
                    // The copy carries the six display fields only, and the group name is not set
                    // on it.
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
                GlobalModules.writeMessageToFile("Drop Off - ReadBrandUpcharges() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadBrandUpcharges() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Fills one list with the "Starch" rows first and then the "Pattern" rows. Each group is
        /// sorted by DisplayOrder on its own, and the two groups are not merged. With starch orders
        /// 1 and 2 and pattern orders 0 and 1, for example, the result is starch 1, starch 2,
        /// pattern 0, pattern 1.
        /// </summary>
        public void ReadStarchPatternUpcharges()
        {
            // Reset before the try block, so a failure in the pattern pass leaves only the starch
            // entries already added.
            starchPatternUpchargesByItem = new List<ItemUpchargeTemplate>();

            try
            {
                // The starch rows here are the same ones whose prices ReadItemUpchargesTemplate
                // copied into the Page_Shirt*StarchUp fields. This list keeps the formatted text
                // prices instead.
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

                // Second pass for the "Pattern" group. It appends after the starch entries, so the
                // first pattern entry's index equals the number of starch rows.
                List<ItemUpchargeTemplate> orderByPattern = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Pattern")
                                                                                .OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder)
                                                                                .ToList();
                List<ItemUpchargeTemplate> orderByPatternResult = new List<ItemUpchargeTemplate>();
                orderByPatternResult = orderByPattern.ToList();

                for (int i = 0; i < orderByPatternResult.Count; i++)
                {
                    ItemUpchargeTemplate itemUpcharge = new ItemUpchargeTemplate();

                    itemUpcharge.ID = orderByPatternResult[i].ID;
                    itemUpcharge.Description = orderByPatternResult[i].Description;
                    itemUpcharge.Price = orderByPatternResult[i].Price;
                    itemUpcharge.ExtraPieces = orderByPatternResult[i].ExtraPieces;
                    itemUpcharge.DisplayOrder = orderByPatternResult[i].DisplayOrder;
                    itemUpcharge.DropItemID = orderByPatternResult[i].DropItemID;
                    // Copied entries carry no group name, so the boundary between starch and
                    // pattern entries in this list is known only from the starch count.
                    starchPatternUpchargesByItem.Add(itemUpcharge);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - ReadStarchPatternUpcharges() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadStarchPatternUpcharges() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Blanks the eight upcharge and eight color name and price controls, then rebuilds
        /// itemBothItemUpchargeButtons and itemBothItemColorButtons with eight slots each. Slot
        /// index i in each list holds the controls numbered i + 1, so code that fills the lists by
        /// index depends on this order.
        /// </summary>
        private void initializeBothUpchargeButton()
        {
            try
            {
                // Clears the text left over from earlier use, so slots that are not filled again
                // show nothing.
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

                // The list is cleared before the eight slots are added, so calling this again
                // keeps exactly eight entries and does not add another eight.
                itemBothItemUpchargeButtons.Clear();
                UpchargeButton bothItemUpchargeButton1 = new UpchargeButton();
                bothItemUpchargeButton1.ButtonControl = btnBothItemUpcharge1;
                bothItemUpchargeButton1.LabelDescription = bothItemUpchargeName1;
                bothItemUpchargeButton1.LabelPrice = bothItemUpchargePrice1;
                // Each slot starts with UpchargeID -1 and ExtraPieces 0, the same starting values
                // used for the color slots and for the fifteen item slots in
                // initializeItemUpchargeButton.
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

                // The color slots get the same reset as the upcharge slots above. Only their name
                // and price controls are cleared here, and the color panels are left as they are.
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

                // Rebuilt from an empty list for the same reason as itemBothItemUpchargeButtons,
                // so the color list always holds slots 1 to 8 in order after a complete run.
                itemBothItemColorButtons.Clear();
                UpchargeButton bothItemColorButton1 = new UpchargeButton();
                bothItemColorButton1.ButtonControl = btnBothItemColor1;
                bothItemColorButton1.LabelDescription = bothItemColorName1;
                // Unlike the upcharge slots, each color slot also keeps a reference to its color
                // panel through PanelColor.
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
                // If an exception happens earlier in this method, the catch leaves either list
                // with fewer than eight slots. Code that indexes up to slot 8 would then find
                // fewer entries.
                itemBothItemColorButtons.Add(bothItemColorButton8);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - initializeBothUpchargeButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeBothUpchargeButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Resets the fifteen item upcharge slots. It blanks each name and price control and
        /// rebuilds itemUpchargeButtons so that index i refers to the controls numbered i + 1.
        /// </summary>
        private void initializeItemUpchargeButton()
        {
            try
            {

                // Clearing the text first means a slot that is not filled again shows no leftover
                // description or price.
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

                // The clear happens before the adds, so after a complete run the list always holds
                // fifteen slots, whatever it held before.
                itemUpchargeButtons.Clear();
                // Each slot pairs a button with its own name and price controls, has no color
                // panel, and starts with UpchargeID -1 and ExtraPieces 0.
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
                // This is the last slot, index 14. An exception earlier in the method would leave
                // the list shorter than fifteen.
                itemUpchargeButtons.Add(itemUpchargeButton15);
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - initializeItemUpchargeButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeItemUpchargeButton : " + ex.Message.ToString());
            }
        }
    }
}
