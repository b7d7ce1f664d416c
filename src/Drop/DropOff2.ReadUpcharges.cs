/*
 * Loads upcharge options from the database and prepares the upcharge buttons for the drop-off
 * screen. ReadItemUpcharges appends active ItemOption rows to itemUpcharges.
 * ReadItemUpchargesTemplate rebuilds itemUpchargesTemplate from active ItemUpchargeTemplate rows
 * and records five shirt starch prices in the Page_Shirt fields. The color, fabric, brand and
 * starch/pattern readers filter that in-memory template list, so ReadItemUpchargesTemplate must
 * run before them or they produce empty or stale lists. initializeBothUpchargeButton resets eight
 * upcharge slots and eight color slots and rebuilds the lists that tie each slot's controls
 * together; every method logs and shows any exception instead of rethrowing it.
 */
namespace MainModule.Drop
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Data;
    using System.Data.SqlClient;
    using System.ComponentModel;
    using MainModule.Model;  
    using System.Printing;

    using System.Security.Cryptography;
    using MainModule.Common;
    public partial class DropOff2 : UserControl
    {
        #region read ItemUpcharge (from ItemOption)
        /// <summary>
        /// Reads every active ItemOption row and adds one ItemUpcharge per row to itemUpcharges.
        /// The list is appended to, not replaced, so each call adds the rows again to whatever the
        /// list already holds.
        /// </summary>
        public  void  ReadItemUpcharges()
        {
            try
            {
                // The connection is not opened here; Fill below opens it itself because it finds
                // it closed.
                SqlConnection cnn = new SqlConnection(connectionString);
                // Active is matched against the literal 'True', so only rows whose Active column
                // compares equal to that text are returned.
                SqlDataAdapter dad = new SqlDataAdapter("Select * From ItemOption where ( Active = 'True' )", cnn);
                dad.SelectCommand.CommandType = CommandType.Text;
                DataSet ds = new DataSet();
                // Fill puts the result in ds.Tables[0], opens the connection for the query and
                // closes it again afterwards because it was closed on entry.
                dad.Fill(ds);              
                // An empty result skips the loop and leaves itemUpcharges unchanged.
                for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                {
                    ItemUpcharge itemUpcharge = new ItemUpcharge();
                    // A NULL column arrives as DBNull, whose ToString gives an empty string, so
                    // text fields of NULL columns become "".
                    itemUpcharge.ID = ds.Tables[0].Rows[j]["ID"].ToString() ?? "";
                    itemUpcharge.DropItemID = ds.Tables[0].Rows[j]["DropItemID"].ToString() ?? "";
                    itemUpcharge.ItemOptionID = ds.Tables[0].Rows[j]["ItemOptionID"].ToString() ?? "";
                    itemUpcharge.ItemUpchargeGroup = ds.Tables[0].Rows[j]["ItemUpchargeGroup"].ToString() ?? "";
                    itemUpcharge.Description = ds.Tables[0].Rows[j]["Description"].ToString() ?? "";
                    // The price is kept as text with two decimals in the current culture, for
                    // example 12.5 becomes "12.50" and 3 becomes "3.00".
                    itemUpcharge.Price = string.Format("{0:0.00}", ds.Tables[0].Rows[j]["Price"]) ?? "";
                    itemUpcharge.ExtraPieces = ds.Tables[0].Rows[j]["ExtraPieces"].ToString() ?? "";
                    itemUpcharge.ImagePath = ds.Tables[0].Rows[j]["ImagePath"].ToString() ?? "";
                    // Convert.ToInt32 throws on a NULL DisplayOrder; the catch then ends the loop,
                    // and rows already added before that row stay in the list.
                    itemUpcharge.DisplayOrder = Convert.ToInt32(ds.Tables[0].Rows[j]["DisplayOrder"]);
                    itemUpcharge.Active = ds.Tables[0].Rows[j]["Active"].ToString() ?? "";                    
                    // Each freshly loaded row gets Modified set to the string "0".
                    itemUpcharge.Modified = "0";
                    itemUpcharges.Add(itemUpcharge);
                }
                // Only reached when every row converted; on an exception control jumps straight to
                // the catch.
                cnn.Close();
            }
            catch (Exception ex)
            {
                // Failures are written to the log file and then shown in a blocking message box,
                // and the method returns normally either way.
                MainModule.Common.GlobalModules.writeMessageToFile("Drop Off - ReadItemUpcharge() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadItemUpcharge() : " + ex.Message.ToString());
            }

        }
        #endregion

        #region read Item upcharge template 
        /// <summary>
        /// Replaces itemUpchargesTemplate with the active template rows and, while reading,
        /// captures the prices of the five named shirt starch levels into the Page_Shirt starch
        /// fields used elsewhere on the page.
        /// </summary>
        public  void  ReadItemUpchargesTemplate()
        {
            try
            {
                // The list is replaced before the query, so a failed load leaves an empty or
                // partly filled list rather than the previous contents.
                itemUpchargesTemplate = new List<ItemUpchargeTemplate>();
                SqlConnection cnn = new SqlConnection(connectionString);
                SqlDataAdapter dad = new SqlDataAdapter("Select * From ItemUpchargeTemplate where ( Active = 'True' )", cnn);
                dad.SelectCommand.CommandType = CommandType.Text;
                DataSet ds = new DataSet();
                // As above, Fill opens and closes the connection on its own; the result is in
                // ds.Tables[0].
                dad.Fill(ds);               
                for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                {
                    ItemUpchargeTemplate itemUpcharge = new ItemUpchargeTemplate();
                    itemUpcharge.ID = ds.Tables[0].Rows[j]["ID"].ToString() ?? "";
                    itemUpcharge.ItemUpchargeID = ds.Tables[0].Rows[j]["ItemUpchargeID"].ToString() ?? "";
                    itemUpcharge.ItemUpchargeGroup = ds.Tables[0].Rows[j]["ItemUpchargeGroup"].ToString() ?? "";
                    itemUpcharge.Description = ds.Tables[0].Rows[j]["Description"].ToString() ?? "";
                    // Price text is formatted to two decimals here, while the starch fields below
                    // read the raw column as a decimal instead of this string.
                    itemUpcharge.Price = string.Format("{0:0.00}", ds.Tables[0].Rows[j]["Price"]) ?? "";
                    itemUpcharge.ImagePath = ds.Tables[0].Rows[j]["ImagePath"].ToString() ?? "";
                    itemUpcharge.ExtraPieces = ds.Tables[0].Rows[j]["ExtraPieces"].ToString() ?? "";
                    itemUpcharge.DisplayOrder = Convert.ToInt32(ds.Tables[0].Rows[j]["DisplayOrder"]);
                    itemUpcharge.Active = ds.Tables[0].Rows[j]["Active"].ToString() ?? "";
                    // Unlike the other text fields, DropItemID has no fallback, though a NULL
                    // still reads as "" through DBNull.ToString.
                    itemUpcharge.DropItemID = ds.Tables[0].Rows[j]["DropItemID"].ToString();
                    itemUpcharge.Modified = "0";
                    // The row is added to the list before the starch checks, so every active row
                    // appears in the list whether or not it matches a starch level.
                    itemUpchargesTemplate.Add(itemUpcharge);

                    #region Shirt Starch Charges
                    // Matching is exact and case-sensitive on both group and description; a
                    // description such as "No Starch" sets no field. If several rows share one
                    // description, the last row read wins, and a level with no row keeps whatever
                    // value its field had before the call.
                    if (itemUpcharge.ItemUpchargeGroup == "Starch" && itemUpcharge.Description == "NO STARCH")
                    {
                        // Convert.ToDecimal throws on a NULL price, which sends control to the
                        // catch and stops loading the remaining rows.
                        Page_ShirtNoStarchUp = Convert.ToDecimal(ds.Tables[0].Rows[j]["Price"]);
                    }
                    else if (itemUpcharge.ItemUpchargeGroup == "Starch" && itemUpcharge.Description == "LIGHT STARCH")
                    {
                        Page_ShirtLIStarchUp = Convert.ToDecimal(ds.Tables[0].Rows[j]["Price"]);
                    }
                    else if (itemUpcharge.ItemUpchargeGroup == "Starch" && itemUpcharge.Description == "MEDIUM STARCH")
                    {
                        Page_ShirtMDStarchUp = Convert.ToDecimal(ds.Tables[0].Rows[j]["Price"]);
                    }
                    else if (itemUpcharge.ItemUpchargeGroup == "Starch" && itemUpcharge.Description == "HEAVY STARCH")
                    {
                        Page_ShirtHVStarchUp = Convert.ToDecimal(ds.Tables[0].Rows[j]["Price"]);
                    }
                    else if (itemUpcharge.ItemUpchargeGroup == "Starch" && itemUpcharge.Description == "EXTRA HEAVY STARCH")
                    {
                        Page_ShirtEHStarchUp = Convert.ToDecimal(ds.Tables[0].Rows[j]["Price"]);
                    }
                    #endregion
                }
                // Skipped when any row fails, since the exception jumps to the catch.
                cnn.Close();
            }
            catch (Exception ex)
            {
                // Same log-then-show handling as ReadItemUpcharges, with this method's name in the
                // message.
                MainModule.Common.GlobalModules.writeMessageToFile("Drop Off - ReadItemUpchargesTemplate() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadItemUpchargesTemplate() : " + ex.Message.ToString());
            }

        }
        #endregion

        #region ReadColorUpcharges
        /// <summary>
        /// Builds colorUpchargesByItem from the template entries in the "Color" group, ordered by
        /// DisplayOrder. It reads only itemUpchargesTemplate, so it reflects the last
        /// ReadItemUpchargesTemplate call.
        /// </summary>
        public void ReadColorUpcharges()
        {
            // The list is reset outside the try, so even a failed query leaves a new empty list
            // rather than the previous one.
            colorUpchargesByItem = new List<ItemUpchargeTemplate>();
            try
            {
                // The query runs only at ToList below. OrderBy is a stable sort, so entries with
                // equal DisplayOrder keep their order from the template list; a null template list
                // makes the query throw, which the catch reports.
                var query = from itemUpchargeTemplate in itemUpchargesTemplate
                            orderby itemUpchargeTemplate.DisplayOrder ascending
                            where itemUpchargeTemplate.ItemUpchargeGroup == "Color"
                            select itemUpchargeTemplate;
                // For example, template Color entries with DisplayOrder 3, 1, 2 come out in the
                // order 1, 2, 3.
                var result = query.ToList();
                for (int j = 0; j < result.Count; j++)
                {
                    // Each entry is a new object, so later edits to it do not change the template
                    // list. Only ID, Description, Price, ExtraPieces, DisplayOrder and DropItemID
                    // are copied; group, ItemUpchargeID, ImagePath, Active and Modified keep the
                    // defaults of a new ItemUpchargeTemplate.
                    ItemUpchargeTemplate colorUpcharge = new ItemUpchargeTemplate();
                    colorUpcharge.ID = result[j].ID;
                    colorUpcharge.Description = result[j].Description;
                    colorUpcharge.Price = result[j].Price;
                    colorUpcharge.ExtraPieces = result[j].ExtraPieces;
                    colorUpcharge.DisplayOrder = result[j].DisplayOrder;
                    colorUpcharge.DropItemID = result[j].DropItemID;
                    colorUpchargesByItem.Add(colorUpcharge);
                }
            }
            catch (Exception ex)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Drop Off - ReadColorUpcharges() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadColorUpcharges() : " + ex.Message.ToString());
            }
        }
        #endregion

        #region ReadFabricUpcharges
        /// <summary>
        /// Builds fabricUpchargesByItem from the "Fabric" group of the template list in the same
        /// way as the color reader, with the same ordering and the same subset of copied fields.
        /// </summary>
        public void ReadFabricUpcharges()
        {
            // Reset before the try, so a failure leaves the list empty.
            fabricUpchargesByItem = new List<ItemUpchargeTemplate>();
            try
            {
                // Group names are compared exactly, so "fabric" in lower case would not match.
                var query = from itemUpchargeTemplate in itemUpchargesTemplate
                            orderby itemUpchargeTemplate.DisplayOrder ascending
                            where itemUpchargeTemplate.ItemUpchargeGroup == "Fabric"
                            select itemUpchargeTemplate;
                var result = query.ToList();
                for (int j = 0; j < result.Count; j++)
                {
                    // A fresh copy per entry, holding the same six fields as the color copies.
                    ItemUpchargeTemplate colorUpcharge = new ItemUpchargeTemplate();
                    colorUpcharge.ID = result[j].ID;
                    colorUpcharge.Description = result[j].Description;
                    colorUpcharge.Price = result[j].Price;
                    colorUpcharge.ExtraPieces = result[j].ExtraPieces;
                    colorUpcharge.DisplayOrder = result[j].DisplayOrder;
                    colorUpcharge.DropItemID = result[j].DropItemID;
                    fabricUpchargesByItem.Add(colorUpcharge);
                }
            }
            catch (Exception ex)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Drop Off - ReadColorUpcharges() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadColorUpcharges() : " + ex.Message.ToString());
            }
        }
        #endregion

        #region ReadBrandUpcharges
        /// <summary>
        /// Builds brandUpchargesByItem from the "Brand" group of the template list, sorted by
        /// DisplayOrder, with the same field copy as the color and fabric readers.
        /// </summary>
        public void ReadBrandUpcharges()
        {
            // Reset outside the try, so the list is never left holding entries from an earlier
            // call.
            brandUpchargesByItem = new List<ItemUpchargeTemplate>();
            try
            {
                var query = from itemUpchargeTemplate in itemUpchargesTemplate
                            orderby itemUpchargeTemplate.DisplayOrder ascending
                            where itemUpchargeTemplate.ItemUpchargeGroup == "Brand"
                            select itemUpchargeTemplate;
                var result = query.ToList();
                for (int j = 0; j < result.Count; j++)
                {
                    // Group, ItemUpchargeID, ImagePath, Active and Modified are not carried over
                    // to the copy.
                    ItemUpchargeTemplate brandUpcharge = new ItemUpchargeTemplate();
                    brandUpcharge.ID = result[j].ID;
                    brandUpcharge.Description = result[j].Description;
                    brandUpcharge.Price = result[j].Price;
                    brandUpcharge.ExtraPieces = result[j].ExtraPieces;
                    brandUpcharge.DisplayOrder = result[j].DisplayOrder;
                    brandUpcharge.DropItemID = result[j].DropItemID;
                    brandUpchargesByItem.Add(brandUpcharge);
                }


            }
            catch (Exception ex)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Drop Off - ReadBrandUpcharges() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadBrandUpcharges() : " + ex.Message.ToString());
            }
        }
        #endregion

        #region ReadStarchPattern Upcharges
        /// <summary>
        /// Fills one list, starchPatternUpchargesByItem, with the "Starch" group entries followed
        /// by the "Pattern" group entries, each part sorted separately by DisplayOrder.
        /// </summary>
        public void ReadStarchPatternUpcharges()
        {
            // Reset before the try; if the Pattern half fails, the Starch entries already added
            // stay in the list.
            starchPatternUpchargesByItem = new List<ItemUpchargeTemplate>();
            try
            {
                // Starch entries come first, so for Starch orders 1 and 2 and Pattern order 1 the
                // list reads Starch 1, Starch 2, Pattern 1, and the groups are never interleaved
                // by DisplayOrder.
                var queryStarch = from itemUpchargeTemplate in itemUpchargesTemplate
                                  orderby itemUpchargeTemplate.DisplayOrder ascending
                                  where itemUpchargeTemplate.ItemUpchargeGroup == "Starch"
                                  select itemUpchargeTemplate;
                var resultStarch = queryStarch.ToList();

                for (int j = 0; j < resultStarch.Count; j++)
                {
                    ItemUpchargeTemplate starchUpcharge = new ItemUpchargeTemplate();
                    starchUpcharge.ID = resultStarch[j].ID;
                    starchUpcharge.Description = resultStarch[j].Description;
                    starchUpcharge.Price = resultStarch[j].Price;
                    starchUpcharge.ExtraPieces = resultStarch[j].ExtraPieces;
                    starchUpcharge.DisplayOrder = resultStarch[j].DisplayOrder;
                    starchUpcharge.DropItemID = resultStarch[j].DropItemID;
                    starchPatternUpchargesByItem.Add(starchUpcharge);
                }

                // The Pattern query runs separately, so its DisplayOrder values restart the
                // ordering after the last Starch entry.
                var queryPattern = from itemUpchargeTemplate in itemUpchargesTemplate
                                   orderby itemUpchargeTemplate.DisplayOrder ascending
                                   where itemUpchargeTemplate.ItemUpchargeGroup == "Pattern"
                                   select itemUpchargeTemplate;
                var resultPattern = queryPattern.ToList();

                // Pattern entries are appended to the same list, with the same six fields copied
                // as the Starch entries.
                for (int j = 0; j < resultPattern.Count; j++)
                {
                    ItemUpchargeTemplate starchUpcharge = new ItemUpchargeTemplate();
                    starchUpcharge.ID = resultPattern[j].ID;
                    starchUpcharge.Description = resultPattern[j].Description;
                    starchUpcharge.Price = resultPattern[j].Price;
                    starchUpcharge.ExtraPieces = resultPattern[j].ExtraPieces;
                    starchUpcharge.DisplayOrder = resultPattern[j].DisplayOrder;
                    starchUpcharge.DropItemID = resultPattern[j].DropItemID;
                    starchPatternUpchargesByItem.Add(starchUpcharge);
                }
            }
            catch (Exception ex)
            {
                MainModule.Common.GlobalModules.writeMessageToFile("Drop Off - ReadStarchPatternUpcharges() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadStarchPatternUpcharges() : " + ex.Message.ToString());
            }
        }
        #endregion

        #region initialize Both Upcharge button
        /// <summary>
        /// Blanks the text of eight upcharge slots and eight color slots, then rebuilds
        /// itemBothItemUpchargeButtons and itemBothItemColorButtons so that entry i of each list
        /// holds the controls whose names end in i + 1.
        /// </summary>
        void initializeBothUpchargeButton()
        {
            try
            {
                // Name labels are cleared through Text and price labels through Content.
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

                // Clearing first means repeated calls leave exactly eight entries instead of
                // adding eight more each time.
                itemBothItemUpchargeButtons.Clear();

                // Each slot groups its button, description label and price label in one
                // UpchargeButton, which code working with the list can read by index instead of by
                // control name.
                UpchargeButton btn = new UpchargeButton();
                btn.ButtonControl = btnBothItemUpcharge1;
                btn.LabelDescription = bothItemUpchargeName1;
                btn.LabelPrice = bothItemUpchargePrice1;
                // Every slot starts with UpchargeID -1 and ExtraPieces 0.
                btn.UpchargeID = -1;
                btn.ExtraPieces = 0;
                itemBothItemUpchargeButtons.Add(btn);

                // A new UpchargeButton is created before each assignment, so reusing the btn
                // variable still gives every list entry its own object.
                btn = new UpchargeButton();
                btn.ButtonControl = btnBothItemUpcharge2;
                btn.LabelDescription = bothItemUpchargeName2;
                btn.LabelPrice = bothItemUpchargePrice2;
                btn.UpchargeID = -1;
                btn.ExtraPieces = 0;
                itemBothItemUpchargeButtons.Add(btn);

                btn = new UpchargeButton();
                btn.ButtonControl = btnBothItemUpcharge3;
                btn.LabelDescription = bothItemUpchargeName3;
                btn.LabelPrice = bothItemUpchargePrice3;
                btn.UpchargeID = -1;
                btn.ExtraPieces = 0;
                itemBothItemUpchargeButtons.Add(btn);


                btn = new UpchargeButton();
                btn.ButtonControl = btnBothItemUpcharge4;
                btn.LabelDescription = bothItemUpchargeName4;
                btn.LabelPrice = bothItemUpchargePrice4;
                btn.UpchargeID = -1;
                btn.ExtraPieces = 0;
                itemBothItemUpchargeButtons.Add(btn);


                btn = new UpchargeButton();
                btn.ButtonControl = btnBothItemUpcharge5;
                btn.LabelDescription = bothItemUpchargeName5;
                btn.LabelPrice = bothItemUpchargePrice5;
                btn.UpchargeID = -1;
                btn.ExtraPieces = 0;
                itemBothItemUpchargeButtons.Add(btn);


                btn = new UpchargeButton();
                btn.ButtonControl = btnBothItemUpcharge6;
                btn.LabelDescription = bothItemUpchargeName6;
                btn.LabelPrice = bothItemUpchargePrice6;
                btn.UpchargeID = -1;
                btn.ExtraPieces = 0;
                itemBothItemUpchargeButtons.Add(btn);


                btn = new UpchargeButton();
                btn.ButtonControl = btnBothItemUpcharge7;
                btn.LabelDescription = bothItemUpchargeName7;
                btn.LabelPrice = bothItemUpchargePrice7;
                btn.UpchargeID = -1;
                btn.ExtraPieces = 0;
                itemBothItemUpchargeButtons.Add(btn);

                btn = new UpchargeButton();
                btn.ButtonControl = btnBothItemUpcharge8;
                btn.LabelDescription = bothItemUpchargeName8;
                btn.LabelPrice = bothItemUpchargePrice8;
                btn.UpchargeID = -1;
                btn.ExtraPieces = 0;
                itemBothItemUpchargeButtons.Add(btn);


                // The color slots are cleared the same way, Text for names and Content for prices.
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

                // Cleared before re-adding for the same reason as the upcharge list.
                itemBothItemColorButtons.Clear();

                // Color slots follow the same pattern as the upcharge slots, also starting with
                // UpchargeID -1 and ExtraPieces 0.
                btn = new UpchargeButton();
                btn.ButtonControl = btnBothItemColor1;
                btn.LabelDescription = bothItemColorName1;
                // Only color slots set PanelColor; the upcharge slots above leave it at its
                // default.
                btn.PanelColor = bothItemColorPanel1;
                btn.LabelPrice = bothItemColorPrice1;
                btn.UpchargeID = -1;
                btn.ExtraPieces = 0;
                itemBothItemColorButtons.Add(btn);

                btn = new UpchargeButton();
                btn.ButtonControl = btnBothItemColor2;
                btn.LabelDescription = bothItemColorName2;
                btn.PanelColor = bothItemColorPanel2;
                btn.LabelPrice = bothItemColorPrice2;
                btn.UpchargeID = -1;
                btn.ExtraPieces = 0;
                itemBothItemColorButtons.Add(btn);

                btn = new UpchargeButton();
                btn.ButtonControl = btnBothItemColor3;
                btn.LabelDescription = bothItemColorName3;
                btn.PanelColor = bothItemColorPanel3;
                btn.LabelPrice = bothItemColorPrice3;
                btn.UpchargeID = -1;
                btn.ExtraPieces = 0;
                itemBothItemColorButtons.Add(btn);


                btn = new UpchargeButton();
                btn.ButtonControl = btnBothItemColor4;
                btn.LabelDescription = bothItemColorName4;
                btn.PanelColor = bothItemColorPanel4;
                btn.LabelPrice = bothItemColorPrice4;
                btn.UpchargeID = -1;
                btn.ExtraPieces = 0;
                itemBothItemColorButtons.Add(btn);


                btn = new UpchargeButton();
                btn.ButtonControl = btnBothItemColor5;
                btn.LabelDescription = bothItemColorName5;
                btn.PanelColor = bothItemColorPanel5;
                btn.LabelPrice = bothItemColorPrice5;
                btn.UpchargeID = -1;
                btn.ExtraPieces = 0;
                itemBothItemColorButtons.Add(btn);


                btn = new UpchargeButton();
                btn.ButtonControl = btnBothItemColor6;
                btn.LabelDescription = bothItemColorName6;
                btn.PanelColor = bothItemColorPanel6;
                btn.LabelPrice = bothItemColorPrice6;
                btn.UpchargeID = -1;
                btn.ExtraPieces = 0;
                itemBothItemColorButtons.Add(btn);


                btn = new UpchargeButton();
                btn.ButtonControl = btnBothItemColor7;
                btn.LabelDescription = bothItemColorName7;
                btn.PanelColor = bothItemColorPanel7;
                btn.LabelPrice = bothItemColorPrice7;
                btn.UpchargeID = -1;
                btn.ExtraPieces = 0;
                itemBothItemColorButtons.Add(btn);

                // The eighth color slot completes the list at index 7.
                btn = new UpchargeButton();
                btn.ButtonControl = btnBothItemColor8;
                btn.LabelDescription = bothItemColorName8;
                btn.PanelColor = bothItemColorPanel8;
                btn.LabelPrice = bothItemColorPrice8;
                btn.UpchargeID = -1;
                btn.ExtraPieces = 0;
                itemBothItemColorButtons.Add(btn);
            }
            catch (Exception ex)
            {
                // An exception partway through leaves the lists holding only the slots added
                // before it; it is logged and shown like the other methods.
                MainModule.Common.GlobalModules.writeMessageToFile("Drop Off - initializeBothUpchargeButton : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeBothUpchargeButton : " + ex.Message.ToString());
            }

        }
        #endregion
    }
}
