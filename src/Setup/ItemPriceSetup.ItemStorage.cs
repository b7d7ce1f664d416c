/*
 * Moves item data between the item tables and the control's in-memory lists. ReadItems queries
 * active rows from item ordered by DisplayOrder and turns each row into an Item. Each Item's Price
 * comes from the column picked by cboxPriceGroup's current index, and the item is marked
 * unmodified and appended to items. UpdateItem and UpdateUpchargeDisplayOrder go the other way:
 * they scan _itemsByGroup and _itemUpchargeByGroup for entries whose Modified is "1" and write
 * selected fields back by ID. All three read connectionString, and each caught exception is logged
 * through GlobalModules.writeMessageToFile and shown in a message box instead of being rethrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;
using Microsoft.Win32;
using MainModule;

namespace MainModule.Setup
{
    public partial class ItemPriceSetup : UserControl, IItemDataSource
    {
        /// <summary>
        /// Appends to items without clearing it first, so a second call adds another copy of every
        /// active row. Price depends on cboxPriceGroup.SelectedIndex at the moment of the call, so
        /// the price group has to be chosen before this runs for its prices to be loaded.
        /// </summary>
        public void ReadItems()
        {
            try
            {
                SqlConnection connection = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand();
                SqlDataAdapter adapter = new SqlDataAdapter();
                cmd.Connection = connection;
                cmd.CommandText = "Select * From item where ( Active = 'True' ) order by DisplayOrder;";
                cmd.CommandType = System.Data.CommandType.Text;
                adapter.SelectCommand = cmd;
                DataSet ds = new DataSet("SQl_Table");
                // Fill opens the closed connection itself, runs the select and closes it again, so
                // no explicit Open is needed here; the rows land in ds.Tables[0].
                adapter.Fill(ds);

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    Item item = new Item();
                    item.ID = ds.Tables[0].Rows[i]["ID"].ToString() ?? "";
                    // Convert.ToInt32 on the cell text throws for a NULL ItemID (empty text) or
                    // for non-numeric text; the catch below then ends the whole load, and the
                    // items added so far stay in the list.
                    item.ItemID = Convert.ToInt32(ds.Tables[0].Rows[i]["ItemID"].ToString());
                    item.CategoryID = ds.Tables[0].Rows[i]["CategoryID"].ToString() ?? "";
                    item.Description = ds.Tables[0].Rows[i]["Description"].ToString() ?? "";
                    // Index 0 reads Price, index n from 1 to 10 reads column PriceGroupn, and 11
                    // reads PriceGroupPO; for example index 3 with PriceGroup3 = 4.5 gives "4.50".
                    // Any other index, such as -1 with nothing selected, matches no case and
                    // leaves Price at the Item default.
                    switch (cboxPriceGroup.SelectedIndex)
                    {
                        case 0:
                            // The {0:0.00} format gives two decimals in the current culture, so
                            // 12.5 becomes "12.50", while a NULL cell formats as empty text.
                            item.Price = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["Price"]) ?? "";
                            break;
                        case 1:
                            item.Price = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup1"]) ?? "";
                            break;
                        case 2:
                            item.Price = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup2"]) ?? "";
                            break;
                        case 3:
                            item.Price = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup3"]) ?? "";
                            break;
                        case 4:
                            item.Price = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup4"]) ?? "";
                            break;
                        case 5:
                            item.Price = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup5"]) ?? "";
                            break;
                        case 6:
                            item.Price = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup6"]) ?? "";
                            break;
                        case 7:
                            item.Price = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup7"]) ?? "";
                            break;
                        case 8:
                            item.Price = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup8"]) ?? "";
                            break;
                        case 9:
                            item.Price = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup9"]) ?? "";
                            break;
                        case 10:
                            item.Price = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup10"]) ?? "";
                            break;
                        case 11:
                            item.Price = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroupPO"]) ?? "";
                            break;
                    }

                    item.Pieces = ds.Tables[0].Rows[i]["Pieces"].ToString() ?? "";
                    item.ImagePath = ds.Tables[0].Rows[i]["ImagePath"].ToString() ?? "";
                    item.DisplayOrder = Convert.ToInt32(ds.Tables[0].Rows[i]["DisplayOrder"]);
                    // Convert.ToBoolean throws on a NULL Tag or Active cell, which also ends the
                    // load through the catch.
                    item.Tag = Convert.ToBoolean(ds.Tables[0].Rows[i]["Tag"]);
                    item.PrepayPrice = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PrepayPrice"]) ?? "";
                    // The tax rate is parsed from its text with the current culture's number
                    // format.
                    item.TaxRate = Convert.ToSingle(ds.Tables[0].Rows[i]["TaxRate"].ToString());
                   // Every group price is also stored on the item in the same two-decimal form,
                   // whichever one was copied into Price above.
                   item.PriceGroup1 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup1"]) ?? "";
                    item.PriceGroup2 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup2"]) ?? "";
                    item.PriceGroup3 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup3"]) ?? "";
                    item.PriceGroup4 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup4"]) ?? "";
                    item.PriceGroup5 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup5"]) ?? "";
                    item.PriceGroup6 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup6"]) ?? "";
                    item.PriceGroup7 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup7"]) ?? "";
                    item.PriceGroup8 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup8"]) ?? "";
                    item.PriceGroup9 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup9"]) ?? "";
                    item.PriceGroup10 = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroup10"]) ?? "";
                    item.PriceGroupPO = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroupPO"]) ?? "";
                    item.PriceGroupKids = string.Format("{0:0.00}", ds.Tables[0].Rows[i]["PriceGroupKids"]) ?? "";
                    item.CreateDate = ds.Tables[0].Rows[i]["CreateDate"].ToString() ?? "";
                    item.CreateEmpID = ds.Tables[0].Rows[i]["CreateEmpID"].ToString() ?? "";
                    item.Active = Convert.ToBoolean(ds.Tables[0].Rows[i]["Active"]);
                    // A freshly loaded item starts as unchanged; the update methods only write
                    // entries whose flag is "1".
                    item.Modified = "0";

                    items.Add(item);
                }

                connection.Close();
            }
            catch(Exception ex)
            {
                GlobalModules.writeMessageToFile("TicketError5 : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Each modified entry gets its own connection and its own try block, so a failure on one
        /// item is reported and the loop goes on to the next. Only the Price column is written
        /// here, not the PriceGroup columns, and CategoryID and ItemID are left as they are.
        /// </summary>
        public void UpdateItem()
        {
            for (int i = 0; i < _itemsByGroup.Count; i++)
            {
                if (_itemsByGroup[i].Modified == "1")
                {
                    try
                    {
                        SqlConnection connection = new SqlConnection(connectionString);
                        connection.Open();
                        SqlCommand command = connection.CreateCommand();
                        command.CommandText = "Update Item set Description=@Description, Price=@Price, Pieces=@Pieces, TaxRate = @TaxRate, ImagePath=@ImagePath, Tag=@Tag, Active=@Active, DisplayOrder=@DisplayOrder where ID = @ID";

                        command.Parameters.Add("@Description", SqlDbType.NVarChar, 50);
                        command.Parameters.Add("@Price", SqlDbType.Money);
                        command.Parameters.Add("@Pieces", SqlDbType.SmallInt);
                        command.Parameters.Add("@TaxRate", SqlDbType.Real);
                        command.Parameters.Add("@ImagePath", SqlDbType.NVarChar, 50);
                        command.Parameters.Add("@Tag", SqlDbType.Bit);
                        command.Parameters.Add("@Active", SqlDbType.Bit);
                        command.Parameters.Add("@DisplayOrder", SqlDbType.SmallInt);

                        command.Parameters["@Description"].Value = _itemsByGroup[i].Description;
                        // Price and Pieces are strings on Item; the provider converts them to
                        // money and smallint when the command runs, and text that does not convert
                        // sends this item into the catch.
                        command.Parameters["@Price"].Value = _itemsByGroup[i].Price;
                        command.Parameters["@Pieces"].Value = _itemsByGroup[i].Pieces;
                        command.Parameters["@TaxRate"].Value = _itemsByGroup[i].TaxRate;
                        command.Parameters["@ImagePath"].Value = _itemsByGroup[i].ImagePath;
                        command.Parameters["@Tag"].Value = _itemsByGroup[i].Tag;
                        command.Parameters["@Active"].Value = _itemsByGroup[i].Active;
                        command.Parameters["@DisplayOrder"].Value = _itemsByGroup[i].DisplayOrder;
                        // A null ID is sent as DBNull instead of a parameter with no value, which
                        // the provider would reject as not supplied.
                        command.Parameters.AddWithValue("@ID", (object)_itemsByGroup[i].ID ?? DBNull.Value);

                        command.ExecuteNonQuery();

                        connection.Close();
                    }
                    catch (System.Exception ex)
                    {
                        GlobalModules.writeMessageToFile("ItemPriceSetup - UpdateItem : " + ex.Message.ToString());
                        MessageBox.Show("ItemPriceSetup - UpdateItem : " + ex.Message.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Unlike UpdateItem, one connection and a single try cover the whole loop, so the first
        /// failing row stops all later rows. Rows written before the failure stay written, since no
        /// transaction is used.
        /// </summary>
        public void UpdateUpchargeDisplayOrder()
        {
            try
            {
                SqlConnection connection = new SqlConnection(connectionString);
                connection.Open();
                SqlCommand command = connection.CreateCommand();

                for (int i = 0; i < _itemUpchargeByGroup.Count; i++)
                {
                    if (_itemUpchargeByGroup[i].Modified == "1")
                    {
                        // Page_intItemUpchargeGroup 0 or 3 sends the DisplayOrder to ItemOption;
                        // any other value, for example 1, sends it to ItemUpchargeTemplate.
                        if (Page_intItemUpchargeGroup == 0 || Page_intItemUpchargeGroup == 3)
                        {
                            // A fresh command per row starts with an empty parameter collection;
                            // reusing the previous command would add @DisplayOrder and @ID a
                            // second time.
                            command = connection.CreateCommand();

                            command.CommandText = "Update ItemOption set " +
                                   " DisplayOrder=@DisplayOrder where ID = @ID";

                            command.Parameters.Add("@DisplayOrder", SqlDbType.Int);
                            command.Parameters["@DisplayOrder"].Value = _itemUpchargeByGroup[i].DisplayOrder;
                            command.Parameters.AddWithValue("@ID", (object)_itemUpchargeByGroup[i].ID ?? DBNull.Value);

                            command.ExecuteNonQuery();
                        }
                        else
                        {
                            command = connection.CreateCommand();

                            command.CommandText = "Update ItemUpchargeTemplate set " +                             
                                   " DisplayOrder=@DisplayOrder where ID = @ID";

                            command.Parameters.Add("@DisplayOrder", SqlDbType.Int);
                            command.Parameters["@DisplayOrder"].Value = _itemUpchargeByGroup[i].DisplayOrder;
                            command.Parameters.AddWithValue("@ID", (object)_itemUpchargeByGroup[i].ID ?? DBNull.Value);

                            command.ExecuteNonQuery();
                        }
                    }
                }
                connection.Close();
            }
            catch (System.Exception ex)
            {
                GlobalModules.writeMessageToFile("ItemPriceSetup - UpdateUpcharge : " + ex.Message.ToString());
                MessageBox.Show("ItemPriceSetup - UpdateUpcharge : " + ex.Message.ToString());
            }
        }
    }
}
