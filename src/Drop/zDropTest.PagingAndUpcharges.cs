/*
 * Pages the item buttons forward in blocks of 24 and loads upcharge rows from the database into
 * in-memory lists. The Next handler reads _itemsByGroup, itemButtons, intCurrentItemPageNo and
 * intCurrentItemMaxNum, and advances the last two so the next click resumes where this one
 * stopped. ReadItemUpcharges and ReadItemUpchargesTemplate fill itemUpcharges and
 * itemUpchargesTemplate from the ItemOption and ItemUpchargeTemplate tables. The Color, Fabric,
 * Brand and Starch/Pattern readers only filter and copy itemUpchargesTemplate, so
 * ReadItemUpchargesTemplate must run before them. Every method catches its own exceptions, logs
 * them through GlobalModules.writeMessageToFile and shows them in a message box instead of
 * rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for zDropTest.xaml
    /// </summary>
    public partial class zDropTest : UserControl
    {

        /// <summary>
        /// Moves to the next page of up to 24 item buttons, up to four pages and 96 items. The
        /// outer branch picks the page count from _itemsByGroup.Count, and intCurrentItemPageNo
        /// picks which page to fill. Only groups of 25 to 96 items take any action. At 24 or fewer,
        /// or above 96, no branch matches and the click does nothing. On the last page of a group
        /// the click calls displayItems(Page_intCurrentGroup) instead of filling buttons.
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The image folder is built from the process's current working directory, not the
                // executable's folder, so the images are found only while the working directory
                // stays at the application root.
                string imagePath = Directory.GetCurrentDirectory();
                imagePath += @"\Images\items\";

              
                // One page holds 24 buttons, so a group of 24 or fewer items has no second page
                // and falls through untouched.
                if (_itemsByGroup.Count > 24)
                {
                    // 25 to 48 items make two pages. Only page 1 can move forward, to page 2.
                    if (_itemsByGroup.Count <= 48)
                    {


                        if (intCurrentItemPageNo == 1)
                        {
                            
                            
                            // The button controls are initialized before any label is written, so
                            // the fields set in the loop below are not replaced by that reset.
                            initializeItemButtonControls();
                            

                                intCurrentItemPageNo = 2;

                                // The loop resumes at intCurrentItemMaxNum, the index where the
                                // previous page stopped, and runs to the end of the group. For
                                // example, with 30 items and intCurrentItemMaxNum at 24, it fills
                                // entries 24 to 29.
                                while (intCurrentItemMaxNum < _itemsByGroup.Count)
                                {
                                    // itemButtons is indexed by the item's absolute position in
                                    // _itemsByGroup, not by its slot on the page, so it must have
                                    // at least as many entries as the highest item index filled
                                    // here.
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                    itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                    itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                    // Convert.ToInt16 throws OverflowException when Pieces exceeds
                                    // 32767 or cannot be parsed, and that lands in the catch below
                                    // with earlier buttons already filled.
                                    itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                    itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                    string imgPath = imagePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                                    // When the file is missing, Source is set to null, so a
                                    // picture left from an earlier page does not stay on a reused
                                    // button.
                                    if (File.Exists(imgPath))
                                    {
                                        itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(imgPath));
                                    }
                                    else
                                    {
                                        itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                                    }

                                    // This counter is the shared cursor. The next click starts
                                    // from the value it holds when this loop ends.
                                    intCurrentItemMaxNum++;

                                }

                          
                        }
                        else
                        {
                            // Already on page 2 of a two-page group, there is no further page, so
                            // the click calls displayItems with the current group.
                            displayItems(Page_intCurrentGroup);
                        }
                    }



                    else if (_itemsByGroup.Count <= 72)
                    {

                        // 49 to 72 items make three pages. Page 1 moves to page 2, and page 2
                        // moves to page 3.
                        if (intCurrentItemPageNo == 1)
                        {
                            
                            initializeItemButtonControls();   
                            intCurrentItemPageNo = 2;
                            // Stops at 48, the end of page 2, instead of at the item count. For
                            // example, with 60 items the entries at indices 48 to 59 wait for the
                            // next click.
                            while (intCurrentItemMaxNum < 48)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                string imgPath = imagePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                                if (File.Exists(imgPath))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(imgPath));
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                                }

                                intCurrentItemMaxNum++;
                            }
                        }
                        else if (intCurrentItemPageNo == 2)
                        {
                            
                            // On page 2 of a three-page group, the controls are reset again before
                            // the third page's items are written.
                            initializeItemButtonControls();
                            
                           

                                intCurrentItemPageNo = 3;
                                // The last page runs to the item count. With 60 items, indices 48
                                // to 59 are filled here.
                                while (intCurrentItemMaxNum < _itemsByGroup.Count)
                                {
                                    itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                    itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                    itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                    itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                    itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                    string imgPath = imagePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                                    if (File.Exists(imgPath))
                                    {
                                        itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(imgPath));
                                    }
                                    else
                                    {
                                        itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                                    }

                                    intCurrentItemMaxNum++;
                                }
                        }
                        else
                        {
                            // On page 3 of a three-page group, or any other page value, the click
                            // calls displayItems with the current group.
                            displayItems(Page_intCurrentGroup);
                        }

                    }
                    else if (_itemsByGroup.Count <= 96)
                    {

                        // 73 to 96 items make four pages. Each page number from 1 to 3 advances
                        // one step, with a fixed stop index except on the last page.
                        if (intCurrentItemPageNo == 1)
                        {
                            
                            initializeItemButtonControls();
                            intCurrentItemPageNo = 2;

                            // Page 2 of a four-page group ends at index 48, the same boundary as
                            // in the three-page case.
                            while (intCurrentItemMaxNum < 48)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                string imgPath = imagePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                                if (File.Exists(imgPath))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(imgPath));
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                                }

                                intCurrentItemMaxNum++;

                            }


                        }
                        else if (intCurrentItemPageNo == 2)
                        {
                            initializeItemButtonControls();
                            intCurrentItemPageNo = 3;
                            // Page 3 ends at index 72, so a group of 80 items leaves indices 72 to
                            // 79 for the fourth page.
                            while (intCurrentItemMaxNum < 72)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                string imgPath = imagePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                                if (File.Exists(imgPath))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(imgPath));
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                                }

                                intCurrentItemMaxNum++;

                            }
                        }
                        else if (intCurrentItemPageNo == 3)
                        {
                            initializeItemButtonControls();
                            intCurrentItemPageNo = 4;
                            // The fourth page runs to the item count. Because no branch handles
                            // more than 96 items, this loop reaches at most index 95.
                            while (intCurrentItemMaxNum < _itemsByGroup.Count)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelDescription.Text = _itemsByGroup[intCurrentItemMaxNum].Description.ToString();
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = _itemsByGroup[intCurrentItemMaxNum].Price.ToString();
                                itemButtons[intCurrentItemMaxNum].ItemID = _itemsByGroup[intCurrentItemMaxNum].ItemID;
                                itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(_itemsByGroup[intCurrentItemMaxNum].Pieces);
                                itemButtons[intCurrentItemMaxNum].TaxRate = _itemsByGroup[intCurrentItemMaxNum].TaxRate;

                                string imgPath = imagePath + _itemsByGroup[intCurrentItemMaxNum].ImagePath.ToString();
                                if (File.Exists(imgPath))
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(imgPath));
                                }
                                else
                                {
                                    itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                                }

                                intCurrentItemMaxNum++;

                            }
                        }
                        else
                        {
                            // Past page 3 of a four-page group, the click calls displayItems with
                            // the current group.
                            displayItems(Page_intCurrentGroup);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is written to the log file first and then shown to the user. Page
                // state changed before the failure, such as intCurrentItemPageNo, is not rolled
                // back.
                GlobalModules.writeMessageToFile("Drop Off-btnNext_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnNext_Click() : " + ex.Message.ToString());

            }
        }

    

        /// <summary>
        /// Loads every row of ItemOption whose Active column equals 'True' and appends each row as
        /// an ItemUpcharge to itemUpcharges. The SQL text has no parameters, and the adapter reads
        /// all columns, then maps the needed ones by name.
        /// </summary>
        public void ReadItemUpcharges()
        {
            try
            {
                // The connection is never opened here. SqlDataAdapter.Fill opens a closed
                // connection and closes it again, so the Close call below only runs when Fill and
                // the mapping loop succeed.
                var conn = new SqlConnection(connectionString);
                var sqlComm = new SqlCommand(@"Select * From ItemOption where ( Active = 'True' )", conn);
                sqlComm.CommandType = CommandType.Text;
                var sqlCommDataAdapter = new SqlDataAdapter(sqlComm);
                var dataSet = new DataSet();
                // Fill puts the single SELECT result into Tables[0]. An empty result leaves the
                // loop with zero iterations and itemUpcharges unchanged.
                sqlCommDataAdapter.Fill(dataSet);
                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    var itemUpcharge = new ItemUpcharge();
                    // A NULL column comes back as DBNull, whose ToString gives an empty string, so
                    // the string fields stay non-null.
                    itemUpcharge.ID = dataSet.Tables[0].Rows[i]["ID"].ToString() ?? "";
                    itemUpcharge.DropItemID = dataSet.Tables[0].Rows[i]["DropItemID"].ToString() ?? "";
                    itemUpcharge.ItemOptionID = dataSet.Tables[0].Rows[i]["ItemOptionID"].ToString() ?? "";
                    itemUpcharge.ItemUpchargeGroup = dataSet.Tables[0].Rows[i]["ItemUpchargeGroup"].ToString() ?? "";
                    itemUpcharge.Description = dataSet.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    // The price is formatted with two decimals in the current culture. For
                    // example, a stored 2.5 becomes "2.50", and 3 becomes "3.00".
                    itemUpcharge.Price = String.Format("{0:0.00}", dataSet.Tables[0].Rows[i]["Price"]) ?? "";
                    itemUpcharge.ExtraPieces = dataSet.Tables[0].Rows[i]["ExtraPieces"].ToString() ?? "";
                    itemUpcharge.ImagePath = dataSet.Tables[0].Rows[i]["ImagePath"].ToString() ?? "";
                    // Convert.ToInt32 throws on a NULL or non-numeric DisplayOrder. Rows added
                    // before that row stay in the list, and the rest are skipped by the catch.
                    itemUpcharge.DisplayOrder = Convert.ToInt32(dataSet.Tables[0].Rows[i]["DisplayOrder"]);
                    itemUpcharge.Active = dataSet.Tables[0].Rows[i]["Active"].ToString() ?? "";
                    itemUpcharge.Modified = "0";
                    // Rows are appended to the existing itemUpcharges without clearing it first,
                    // so calling this method twice holds each active row twice.
                    itemUpcharges.Add(itemUpcharge);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - ReadItemUpcharge() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadItemUpcharge() : " + ex.Message.ToString());
            }
        }

        


        /// <summary>
        /// Reloads the active rows of ItemUpchargeTemplate into itemUpchargesTemplate, which the
        /// Color, Fabric, Brand and Starch/Pattern readers filter afterwards.
        /// </summary>
        public void ReadItemUpchargesTemplate()
        {

            try
            {
                // The list is replaced at the start rather than appended to, so a repeat call does
                // not duplicate rows. If a row fails partway, the list holds only the rows read
                // before it.
                itemUpchargesTemplate = new List<ItemUpchargeTemplate>();
                var conn = new SqlConnection(connectionString);
                var sqlComm = new SqlCommand(@"Select * From ItemUpchargeTemplate where ( Active = 'True' )", conn);
                sqlComm.CommandType = CommandType.Text;
                var sqlCommDataAdapter = new SqlDataAdapter(sqlComm);
                var dataSet = new DataSet();
                sqlCommDataAdapter.Fill(dataSet);
                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    var itemUpchargeTemplate = new ItemUpchargeTemplate();
                    itemUpchargeTemplate.ID = dataSet.Tables[0].Rows[i]["ID"].ToString() ?? "";
                    itemUpchargeTemplate.ItemUpchargeID = dataSet.Tables[0].Rows[i]["ItemUpchargeID"].ToString() ?? "";
                    itemUpchargeTemplate.ItemUpchargeGroup = dataSet.Tables[0].Rows[i]["ItemUpchargeGroup"].ToString() ?? "";
                    itemUpchargeTemplate.Description = dataSet.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    // Price uses the same two-decimal format as in ReadItemUpcharges, so template
                    // and option prices compare as equal strings. For example, both show 1.5 as
                    // "1.50".
                    itemUpchargeTemplate.Price = String.Format("{0:0.00}", dataSet.Tables[0].Rows[i]["Price"]) ?? "";
                    itemUpchargeTemplate.ImagePath = dataSet.Tables[0].Rows[i]["ImagePath"].ToString() ?? "";
                    itemUpchargeTemplate.ExtraPieces = dataSet.Tables[0].Rows[i]["ExtraPieces"].ToString() ?? "";
                    // A NULL DisplayOrder throws here and stops the load, which leaves the group
                    // filters below working on a partial list.
                    itemUpchargeTemplate.DisplayOrder = Convert.ToInt32(dataSet.Tables[0].Rows[i]["DisplayOrder"]);
                    itemUpchargeTemplate.Active = dataSet.Tables[0].Rows[i]["Active"].ToString() ?? "";
                    itemUpchargeTemplate.DropItemID = dataSet.Tables[0].Rows[i]["DropItemID"].ToString();
                    itemUpchargeTemplate.Modified = "0";

                    itemUpchargesTemplate.Add(itemUpchargeTemplate);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - ReadItemUpchargesTemplate() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadItemUpchargesTemplate() : " + ex.Message.ToString());
            }

        }

        /// <summary>
        /// Builds colorUpchargesByItem from the template rows in the "Color" group, sorted by
        /// DisplayOrder.
        /// </summary>
        public void ReadColorUpcharges()
        {
            // The list is recreated before the try, so after a failure callers see an empty or
            // partial list, never the one from the previous call.
            colorUpchargesByItem = new List < ItemUpchargeTemplate > ();
            try
            {
                // The group match is an exact, case-sensitive string comparison, so "color" is not
                // matched. OrderBy is a stable sort, so rows with equal DisplayOrder keep their
                // template order. If itemUpchargesTemplate is null, Where throws and the catch
                // reports it.
                var temp = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Color").OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder);
                List<ItemUpchargeTemplate> itmUpTempByVarietyType = new List<ItemUpchargeTemplate>();
                itmUpTempByVarietyType = temp.ToList();
                for (int i = 0; i < itmUpTempByVarietyType.Count; i++)
                {
                    // Each entry is a fresh object holding only ID, Description, Price,
                    // ExtraPieces, DisplayOrder and DropItemID. ItemUpchargeGroup, ImagePath,
                    // ItemUpchargeID, Active and Modified keep their defaults, so later edits do
                    // not touch the template rows.
                    var itmTemp = new ItemUpchargeTemplate();
                    itmTemp.ID = itmUpTempByVarietyType[i].ID;
                    itmTemp.Description = itmUpTempByVarietyType[i].Description;
                    itmTemp.Price = itmUpTempByVarietyType[i].Price;
                    itmTemp.ExtraPieces = itmUpTempByVarietyType[i].ExtraPieces;
                    itmTemp.DisplayOrder = itmUpTempByVarietyType[i].DisplayOrder;
                    itmTemp.DropItemID = itmUpTempByVarietyType[i].DropItemID;
                    colorUpchargesByItem.Add(itmTemp);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - ReadColorUpcharges() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadColorUpcharges() : " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Same filter-and-copy as the color reader, using the "Fabric" group and writing into
        /// fabricUpchargesByItem.
        /// </summary>
        public void ReadFabricUpcharges()
        {
            fabricUpchargesByItem = new List<ItemUpchargeTemplate>();
            try
            {
                
                var temp = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Fabric").OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder);
                List<ItemUpchargeTemplate> itmUpTempByVarietyType = new List<ItemUpchargeTemplate>();
                itmUpTempByVarietyType = temp.ToList();
                for (int i = 0; i < itmUpTempByVarietyType.Count; i++)
                {
                    
                    var itmTemp = new ItemUpchargeTemplate();
                    itmTemp.ID = itmUpTempByVarietyType[i].ID;
                    itmTemp.Description = itmUpTempByVarietyType[i].Description;
                    itmTemp.Price = itmUpTempByVarietyType[i].Price;
                    itmTemp.ExtraPieces = itmUpTempByVarietyType[i].ExtraPieces;
                    itmTemp.DisplayOrder = itmUpTempByVarietyType[i].DisplayOrder;
                    itmTemp.DropItemID = itmUpTempByVarietyType[i].DropItemID;
                    fabricUpchargesByItem.Add(itmTemp);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - ReadColorUpcharges() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadColorUpcharges() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same filter-and-copy, using the "Brand" group and writing into brandUpchargesByItem.
        /// </summary>
        public void ReadBrandUpcharges()
        {
            brandUpchargesByItem = new List < ItemUpchargeTemplate > ();
            try
            {
                var temp = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Brand").OrderBy(itemUpchargeTemplate => itemUpchargeTemplate.DisplayOrder);
                List<ItemUpchargeTemplate> itmUpTempByVarietyType = new List<ItemUpchargeTemplate>();
                itmUpTempByVarietyType = temp.ToList();
                for (int i = 0; i < itmUpTempByVarietyType.Count; i++)
                {
                    var itmTemp = new ItemUpchargeTemplate();
                    itmTemp.ID = itmUpTempByVarietyType[i].ID;
                    itmTemp.Description = itmUpTempByVarietyType[i].Description;
                    itmTemp.Price = itmUpTempByVarietyType[i].Price;
                    itmTemp.ExtraPieces = itmUpTempByVarietyType[i].ExtraPieces;
                    itmTemp.DisplayOrder = itmUpTempByVarietyType[i].DisplayOrder;
                    itmTemp.DropItemID = itmUpTempByVarietyType[i].DropItemID;
                    brandUpchargesByItem.Add(itmTemp);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - ReadBrandUpcharges() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadBrandUpcharges() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fills one list, starchPatternUpchargesByItem, from two groups read in two separate
        /// passes.
        /// </summary>
        public void ReadStarchPatternUpcharges()
        {
            starchPatternUpchargesByItem = new List < ItemUpchargeTemplate > ();
            try
            {
                
                // All "Starch" rows, sorted by their own DisplayOrder, go in first.
                var temp = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Starch").OrderBy(upTemplate => upTemplate.DisplayOrder);
                List<ItemUpchargeTemplate> itmUpTempByVarietyType = new List<ItemUpchargeTemplate>();
                itmUpTempByVarietyType = temp.ToList();
                for (int i = 0; i < itmUpTempByVarietyType.Count; i++)
                {
                    

                    var itmTemp = new ItemUpchargeTemplate();
                    itmTemp.ID = itmUpTempByVarietyType[i].ID;
                    itmTemp.Description = itmUpTempByVarietyType[i].Description;
                    itmTemp.Price = itmUpTempByVarietyType[i].Price;
                    itmTemp.ExtraPieces = itmUpTempByVarietyType[i].ExtraPieces;
                    itmTemp.DisplayOrder = itmUpTempByVarietyType[i].DisplayOrder;
                    itmTemp.DropItemID = itmUpTempByVarietyType[i].DropItemID;
                    starchPatternUpchargesByItem.Add(itmTemp);
                }


                
                // "Pattern" rows are sorted on their own and appended after the Starch rows, not
                // merged by DisplayOrder. For example, Starch orders 2 and 5 and Pattern order 1
                // end up as 2, 5, 1.
                var temp2 = itemUpchargesTemplate.Where(itemUpchargeTemplate => itemUpchargeTemplate.ItemUpchargeGroup == "Pattern").OrderBy(upTemplate => upTemplate.DisplayOrder);
                List<ItemUpchargeTemplate> itmUpTempByVarietyType2 = new List<ItemUpchargeTemplate>();
                itmUpTempByVarietyType2 = temp2.ToList();
                for (int i = 0; i < itmUpTempByVarietyType2.Count; i++)
                {
                    

                    var itmTemp = new ItemUpchargeTemplate();
                    itmTemp.ID = itmUpTempByVarietyType2[i].ID;
                    itmTemp.Description = itmUpTempByVarietyType2[i].Description;
                    itmTemp.Price = itmUpTempByVarietyType2[i].Price;
                    itmTemp.ExtraPieces = itmUpTempByVarietyType2[i].ExtraPieces;
                    itmTemp.DisplayOrder = itmUpTempByVarietyType2[i].DisplayOrder;
                    itmTemp.DropItemID = itmUpTempByVarietyType2[i].DropItemID;
                    starchPatternUpchargesByItem.Add(itmTemp);
                }
            }
            catch (Exception ex)
            {
                // A failure in the Pattern pass leaves the Starch rows already in the list.
                GlobalModules.writeMessageToFile("Drop Off - ReadStarchPatternUpcharges() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - ReadStarchPatternUpcharges() : " + ex.Message.ToString());
            }
        }

    }


   
}
