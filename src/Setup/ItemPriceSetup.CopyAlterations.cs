/*
 * Copies alteration options, meaning ItemOption rows keyed by DropItemID, from one alteration item
 * to others in the database. The three copy methods each load the active options of one source
 * alteration item in DisplayOrder. For every source row and every target whose lookup did not
 * return "-99", they run an UPDATE that sets the target's Price where Description matches, so they
 * change existing rows and insert none. btnCopyAlter_Click instead finds or creates an alteration
 * item for the selected grid item and inserts copies of every active option of the item picked in
 * cboItemsCopyForAlter, then reloads item data. Failures are logged to a file and shown in a
 * message box.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Setup
{
    public partial class ItemPriceSetup : UserControl, IItemDataSource
    {
        /// <summary>
        /// Pushes the prices of the active options on the "Dress" alteration item onto the options
        /// with the same Description on the Fancy Dress, Evening Dress, 2PC Dress, Wedding Gown and
        /// Skirt alteration items. It only updates rows that already exist. An UPDATE whose
        /// Description matches nothing on a target affects zero rows and raises no error, so that
        /// option simply keeps no copied price.
        /// </summary>
        private void copyDressAlter()
        {
            string altDress = getAlterationItemID_2("Dress");

            if (altDress == "-99")
            {
                altDress = getAlterationItemID_2("Dress");
            }
            // Nothing is read or written unless the source lookup gave a value other than "-99".
            // That string is then passed straight into @DropItemID through AddWithValue.
            if (altDress != "-99")
            {
                try
                {
                    // One connection serves the SELECT and every UPDATE that follows. It is closed
                    // at the end of the try block.
                    SqlConnection cn = new SqlConnection(connectionString);
                    cn.Open();
                    // Only rows with Active = 'True' are used as sources. A target option whose
                    // source is inactive keeps its current price.
                    SqlCommand cmd = new SqlCommand("Select * From ItemOption where ( DropItemID= @DropItemID and Active = 'True')  order by DisplayOrder ", cn);
                    cmd.Parameters.AddWithValue("@DropItemID", altDress);

                    cmd.CommandType = CommandType.Text;
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    // Fill puts the result in ds.Tables[0]. With no active source options the loop
                    // runs zero times and only the connection is closed.
                    da.Fill(ds);

                    // Each target ID is looked up once, before the loop, not once per row. A
                    // target that returns "-99" is skipped for every source row.
                    string altFanceDress = getAlterationItemID_2("Fancy Dress");

                    string altEveningDress = getAlterationItemID_2("Evening Dress");

                    string altWeddingDress = getAlterationItemID_2("Wedding Gown");

                    string alt2PCDress = getAlterationItemID_2("2PC Dress");

                    string altSkirt = getAlterationItemID_2("Skirt");

                    // For each source row, every found target gets its own UPDATE. Example: 4
                    // active source rows and 5 found targets run 20 updates, and 3 found targets
                    // run 12.
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        if (altFanceDress != "-99")
                        {
                            SqlCommand cmd1 = cn.CreateCommand();

                            // Rows are matched by Description plus DropItemID. If a target holds
                            // two rows with the same Description, both receive the price.
                            cmd1.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd1.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd1.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd1.Parameters.Add("@Price", SqlDbType.Money);

                            // Convert.ToInt32 throws on a non-numeric ID, and the catch below
                            // reports it. Updates that already ran stay in place, since no
                            // transaction wraps them.
                            cmd1.Parameters["@DropItemID"].Value = Convert.ToInt32(altFanceDress);
                            cmd1.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            // The Price cell is passed as text and converted to the Money
                            // parameter type when the command executes. The Description is sent as
                            // VarChar(50).
                            cmd1.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd1.ExecuteNonQuery();
                        }

                        if (altEveningDress != "-99")
                        {
                            SqlCommand cmd2 = cn.CreateCommand();
                            cmd2.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd2.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd2.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd2.Parameters.Add("@Price", SqlDbType.Money);

                            cmd2.Parameters["@DropItemID"].Value = Convert.ToInt32(altEveningDress);
                            cmd2.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            cmd2.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd2.ExecuteNonQuery();
                        }

                        if (alt2PCDress != "-99")
                        {
                            SqlCommand cmd3 = cn.CreateCommand();
                            cmd3.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd3.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd3.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd3.Parameters.Add("@Price", SqlDbType.Money);

                            cmd3.Parameters["@DropItemID"].Value = Convert.ToInt32(alt2PCDress);
                            cmd3.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            cmd3.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd3.ExecuteNonQuery();
                        }
                        if (altWeddingDress != "-99")
                        {
                            SqlCommand cmd4 = cn.CreateCommand();
                            cmd4.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd4.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd4.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd4.Parameters.Add("@Price", SqlDbType.Money);

                            cmd4.Parameters["@DropItemID"].Value = Convert.ToInt32(altWeddingDress);
                            cmd4.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            cmd4.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd4.ExecuteNonQuery();
                        }
                        if (altSkirt != "-99")
                        {
                            SqlCommand cmd5 = cn.CreateCommand();
                            cmd5.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd5.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd5.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd5.Parameters.Add("@Price", SqlDbType.Money);

                            cmd5.Parameters["@DropItemID"].Value = Convert.ToInt32(altSkirt);
                            cmd5.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            cmd5.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd5.ExecuteNonQuery();
                        }
                    }

                    cn.Close();
                }
                catch (Exception ex)
                {
                    // Every catch block in this file writes the same message prefix, both to the
                    // log file and to the message box.
                    GlobalModules.writeMessageToFile("ItemPriceSetup - btnCreateAltOptions_Click : " + ex.Message.ToString());
                    MessageBox.Show("ItemPriceSetup - btnCreateAltOptions_Click : " + ex.Message.ToString());
                }
            }
        }

        /// <summary>
        /// Uses the same copy pattern as copyDressAlter. The source is "M 2PC Suit", or "2PC Suit"
        /// when the first lookup gives "-99". The targets are the W 2PC, M 3PC and W 3PC suit,
        /// jumpsuit, 2PC uniform and 2PC tuxedo alteration items.
        /// </summary>
        private void copySuitAlter()
        {
            string altM2PC = getAlterationItemID_2("M 2PC Suit");

            // This is the only fallback for the source. If "2PC Suit" also returns "-99", the
            // method ends without touching the database.
            if (altM2PC == "-99")
            {
                altM2PC = getAlterationItemID_2("2PC Suit");
            }
            if (altM2PC != "-99")
            {
                try
                {
                    SqlConnection cn = new SqlConnection(connectionString);
                    cn.Open();
                    SqlCommand cmd = new SqlCommand("Select * From ItemOption where ( DropItemID= @DropItemID and Active = 'True')  order by DisplayOrder ", cn);
                    cmd.Parameters.AddWithValue("@DropItemID", altM2PC);

                    cmd.CommandType = CommandType.Text;
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds);

                    // The names are passed with their capitalisation as written, such as "M 3PC
                    // SUIT" and "W 3PC SUIT". Any case handling is up to getAlterationItemID_2.
                    string altW2PC = getAlterationItemID_2("W 2PC Suit");

                    string altM3PC = getAlterationItemID_2("M 3PC SUIT");

                    string altW3PC = getAlterationItemID_2("W 3PC SUIT");

                    string altJUMPSUIT = getAlterationItemID_2("JUMPSUIT");

                    string alt2PCUNIFORM = getAlterationItemID_2("2PC UNIFORM");

                    string alt2PCTUXEDO = getAlterationItemID_2("2PC TUXEDO");

                    // Up to six UPDATEs run per source row. Example: 5 active source options with
                    // all six targets found gives 30 statements.
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        if (altW2PC != "-99")
                        {
                            SqlCommand cmd1 = cn.CreateCommand();

                            cmd1.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd1.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd1.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd1.Parameters.Add("@Price", SqlDbType.Money);

                            cmd1.Parameters["@DropItemID"].Value = Convert.ToInt32(altW2PC);
                            cmd1.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            cmd1.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd1.ExecuteNonQuery();
                        }

                        if (altM3PC != "-99")
                        {
                            SqlCommand cmd2 = cn.CreateCommand();
                            cmd2.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd2.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd2.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd2.Parameters.Add("@Price", SqlDbType.Money);

                            cmd2.Parameters["@DropItemID"].Value = Convert.ToInt32(altM3PC);
                            cmd2.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            cmd2.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd2.ExecuteNonQuery();
                        }

                        if (altW3PC != "-99")
                        {
                            SqlCommand cmd3 = cn.CreateCommand();
                            cmd3.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd3.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd3.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd3.Parameters.Add("@Price", SqlDbType.Money);

                            cmd3.Parameters["@DropItemID"].Value = Convert.ToInt32(altW3PC);
                            cmd3.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            cmd3.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd3.ExecuteNonQuery();
                        }
                        if (altJUMPSUIT != "-99")
                        {
                            SqlCommand cmd4 = cn.CreateCommand();
                            cmd4.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd4.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd4.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd4.Parameters.Add("@Price", SqlDbType.Money);

                            cmd4.Parameters["@DropItemID"].Value = Convert.ToInt32(altJUMPSUIT);
                            cmd4.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            cmd4.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd4.ExecuteNonQuery();
                        }
                        if (alt2PCUNIFORM != "-99")
                        {
                            SqlCommand cmd5 = cn.CreateCommand();
                            cmd5.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd5.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd5.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd5.Parameters.Add("@Price", SqlDbType.Money);

                            cmd5.Parameters["@DropItemID"].Value = Convert.ToInt32(alt2PCUNIFORM);
                            cmd5.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            cmd5.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd5.ExecuteNonQuery();
                        }
                        if (alt2PCTUXEDO != "-99")
                        {
                            SqlCommand cmd6 = cn.CreateCommand();
                            cmd6.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd6.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd6.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd6.Parameters.Add("@Price", SqlDbType.Money);

                            cmd6.Parameters["@DropItemID"].Value = Convert.ToInt32(alt2PCTUXEDO);
                            cmd6.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            cmd6.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd6.ExecuteNonQuery();
                        }
                    }

                    cn.Close();
                }
                catch (Exception ex)
                {
                    GlobalModules.writeMessageToFile("ItemPriceSetup - btnCreateAltOptions_Click : " + ex.Message.ToString());
                    MessageBox.Show("ItemPriceSetup - btnCreateAltOptions_Click : " + ex.Message.ToString());
                }
            }
        }

        /// <summary>
        /// Uses the same copy pattern with "Blouse" as the source and eight targets: D-shirt,
        /// T-shirt, shirt, shirt box, sweater, 2PC sweater, uniform shirt and cardigan.
        /// </summary>
        private void copyBlouseAlter()
        {
            string altBlouse = getAlterationItemID_2("Blouse");

            // Unlike the dress and suit methods, there is no second lookup here. A "-99" for
            // "Blouse" ends the method at once.
            if (altBlouse != "-99")
            {
                try
                {
                    SqlConnection cn = new SqlConnection(connectionString);
                    cn.Open();
                    SqlCommand cmd = new SqlCommand("Select * From ItemOption where ( DropItemID= @DropItemID and Active = 'True')  order by DisplayOrder ", cn);
                    cmd.Parameters.AddWithValue("@DropItemID", altBlouse);

                    cmd.CommandType = CommandType.Text;
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds);

                    string altDShirt = getAlterationItemID_2("D-SHIRT");

                    string altTShirt = getAlterationItemID_2("T-SHIRT");

                    // "SHIRT" and "SHIRT Box" are separate lookups with separate IDs, so each gets
                    // its own updates.
                    string altShirt = getAlterationItemID_2("SHIRT");

                    string altShirtBox = getAlterationItemID_2("SHIRT Box");

                    string altSweater = getAlterationItemID_2("SWEATER");

                    string alt2PCSweater = getAlterationItemID_2("2PC SWEATER");

                    string altUNI = getAlterationItemID_2("UNIFORM SHIRT");

                    string altCardig = getAlterationItemID_2("CARDIGAN");


                    // Up to eight UPDATEs run per source row, one for each target whose ID is not
                    // "-99".
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        if (altDShirt != "-99")
                        {
                            SqlCommand cmd1 = cn.CreateCommand();
                            cmd1.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd1.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd1.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd1.Parameters.Add("@Price", SqlDbType.Money);

                            cmd1.Parameters["@DropItemID"].Value = Convert.ToInt32(altDShirt);
                            cmd1.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            cmd1.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd1.ExecuteNonQuery();
                        }

                        if (altTShirt != "-99")
                        {
                            SqlCommand cmd2 = cn.CreateCommand();
                            cmd2.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd2.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd2.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd2.Parameters.Add("@Price", SqlDbType.Money);

                            cmd2.Parameters["@DropItemID"].Value = Convert.ToInt32(altTShirt);
                            cmd2.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            cmd2.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd2.ExecuteNonQuery();
                        }

                        if (altShirt != "-99")
                        {
                            SqlCommand cmd3 = cn.CreateCommand();
                            cmd3.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd3.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd3.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd3.Parameters.Add("@Price", SqlDbType.Money);

                            cmd3.Parameters["@DropItemID"].Value = Convert.ToInt32(altShirt);
                            cmd3.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            cmd3.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd3.ExecuteNonQuery();
                        }
                        if (altShirtBox != "-99")
                        {
                            SqlCommand cmd4 = cn.CreateCommand();
                            cmd4.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd4.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd4.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd4.Parameters.Add("@Price", SqlDbType.Money);

                            cmd4.Parameters["@DropItemID"].Value = Convert.ToInt32(altShirtBox);
                            cmd4.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            cmd4.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd4.ExecuteNonQuery();
                        }
                        if (altSweater != "-99")
                        {
                            SqlCommand cmd5 = cn.CreateCommand();
                            cmd5.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd5.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd5.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd5.Parameters.Add("@Price", SqlDbType.Money);

                            cmd5.Parameters["@DropItemID"].Value = Convert.ToInt32(altSweater);
                            cmd5.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            cmd5.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd5.ExecuteNonQuery();
                        }
                        if (alt2PCSweater != "-99")
                        {
                            SqlCommand cmd6 = cn.CreateCommand();
                            cmd6.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd6.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd6.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd6.Parameters.Add("@Price", SqlDbType.Money);

                            cmd6.Parameters["@DropItemID"].Value = Convert.ToInt32(alt2PCSweater);
                            cmd6.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            cmd6.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd6.ExecuteNonQuery();
                        }
                        if (altUNI != "-99")
                        {
                            SqlCommand cmd7 = cn.CreateCommand();
                            cmd7.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd7.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd7.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd7.Parameters.Add("@Price", SqlDbType.Money);

                            cmd7.Parameters["@DropItemID"].Value = Convert.ToInt32(altUNI);
                            cmd7.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            cmd7.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd7.ExecuteNonQuery();
                        }
                        if (altCardig != "-99")
                        {
                            SqlCommand cmd8 = cn.CreateCommand();
                            cmd8.CommandText = "Update ItemOption Set Price=@Price " +
                             " Where Description = @Description And DropItemID = @DropItemID"; ;

                            cmd8.Parameters.Add("@DropItemID", SqlDbType.Int);
                            cmd8.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                            cmd8.Parameters.Add("@Price", SqlDbType.Money);

                            cmd8.Parameters["@DropItemID"].Value = Convert.ToInt32(altCardig);
                            cmd8.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                            cmd8.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                            cmd8.ExecuteNonQuery();
                        }
                    }

                    cn.Close();
                }
                catch (Exception ex)
                {
                    GlobalModules.writeMessageToFile("ItemPriceSetup - btnCreateAltOptions_Click : " + ex.Message.ToString());
                    MessageBox.Show("ItemPriceSetup - btnCreateAltOptions_Click : " + ex.Message.ToString());
                }
            }
        }
        /// <summary>
        /// Only moves gridAlterCopyQ to a left margin of 1500, the same position btnCopyAlter_Click
        /// sets after a successful copy. It does no database work.
        /// </summary>
        private void btnPPCancel_Click(object sender, RoutedEventArgs e)
        {
            gridAlterCopyQ.Margin = new Thickness(1500, 152, 0, 0);
        }

        /// <summary>
        /// Copies every active option of the item picked in cboItemsCopyForAlter onto the
        /// alteration item of the grid item currently selected, inserting new ItemOption rows. It
        /// does not update existing ones.
        /// </summary>
        private void btnCopyAlter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // SelectedValue is read inside the try block, so a missing selection is caught
                // and shown by the catch block below.
                string cboItemId = cboItemsCopyForAlter.SelectedValue.ToString();

                // The selected item is read from _itemsByGroup at currentNextNumberTimes24() +
                // intCurrentItemIndex - 1. Example: 24 and 3 read index 26. An index outside the
                // list throws, and the catch reports it.
                string selected_description = _itemsByGroup[(currentNextNumberTimes24() + intCurrentItemIndex) - (1)].Description;
                // The returned string selects one of three paths. "-99" and "-89" are handled
                // below, and any other value is treated as the target's ID.
                string altId = getAlterationItemID(selected_description);

                if (altId == "-99")
                {
                    // On "-99" a new alteration item is created from the description, and its
                    // returned ID becomes the target.
                    altId = createAlterationItem(selected_description);
                }

                else if (altId == "-89")
                {
                    // On "-89" the ID comes from getAlterationItemID_2 instead. Neither this path
                    // nor the "-99" path runs the alreadyAlterationExist check.
                    altId = getAlterationItemID_2(selected_description);
                }

                else if (alreadyAlterationExist(altId))
                {
                    // When alreadyAlterationExist is true, the handler leaves before inserting
                    // anything. It shows no dialog and leaves gridAlterCopyQ where it is.
                    return;
                }

                SqlConnection cn = new SqlConnection(connectionString);
                cn.Open();
                SqlCommand cmd = new SqlCommand("Select * From ItemOption where ( DropItemID= @DropItemID and Active = 'True')  order by DisplayOrder ", cn);
                // The combo's SelectedValue string is the source DropItemID, so the options copied
                // belong to the picked item, not the grid item.
                cmd.Parameters.AddWithValue("@DropItemID", cboItemId);

                cmd.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);

                // The starting ID is fetched once, before the loop. Later rows get consecutive IDs
                // from the increment below, not from new calls.
                int intItemOptionId = getNewItemOptionID();

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    SqlCommand cmd1 = cn.CreateCommand();
                    // Each insert copies the source row's upcharge group, description, price,
                    // extra pieces, image path and display order. It replaces DropItemID with
                    // altId, stamps the current time and the logged-in employee, and forces Active
                    // to true.
                    cmd1.CommandText = "insert into ItemOption (ItemOptionID, ItemUpchargeGroup, DropItemID, Description, Price, ExtraPieces, ImagePath, DisplayOrder, CreateDate, CreateEmpID, Active ) " +
                    " values ( @ItemOptionID, @ItemUpchargeGroup, @DropItemID, @Description, @Price, @ExtraPieces, @ImagePath, @DisplayOrder, @CreateDate, @CreateEmpID, @Active )";

                    // Add Parameters
                    cmd1.Parameters.Add("@ItemOptionID", SqlDbType.Int);
                    cmd1.Parameters.Add("@ItemUpchargeGroup", SqlDbType.VarChar, 20);
                    cmd1.Parameters.Add("@DropItemID", SqlDbType.Int);
                    cmd1.Parameters.Add("@Description", SqlDbType.VarChar, 50);
                    cmd1.Parameters.Add("@Price", SqlDbType.Money);
                    cmd1.Parameters.Add("@ExtraPieces", SqlDbType.SmallInt);
                    cmd1.Parameters.Add("@ImagePath", SqlDbType.VarChar, 50);
                    cmd1.Parameters.Add("@DisplayOrder", SqlDbType.Int);
                    cmd1.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                    cmd1.Parameters.Add("@CreateEmpID", SqlDbType.Int);
                    cmd1.Parameters.Add("@Active", SqlDbType.Bit);

                    // Post-increment gives each row the next number. Example: a start of 500 with
                    // three source rows inserts IDs 500, 501 and 502.
                    cmd1.Parameters["@ItemOptionID"].Value = intItemOptionId++;
                    cmd1.Parameters["@ItemUpchargeGroup"].Value = ds.Tables[0].Rows[i]["ItemUpchargeGroup"].ToString();
                    cmd1.Parameters["@DropItemID"].Value = Convert.ToInt32(altId);
                    cmd1.Parameters["@Description"].Value = ds.Tables[0].Rows[i]["Description"].ToString();
                    cmd1.Parameters["@Price"].Value = ds.Tables[0].Rows[i]["Price"].ToString();
                    // ExtraPieces and DisplayOrder are passed as text and converted to SmallInt
                    // and Int when the command executes.
                    cmd1.Parameters["@ExtraPieces"].Value = ds.Tables[0].Rows[i]["ExtraPieces"].ToString();
                    cmd1.Parameters["@ImagePath"].Value = ds.Tables[0].Rows[i]["ImagePath"].ToString();
                    // Copying DisplayOrder keeps the new options in the same order as the
                    // source's.
                    cmd1.Parameters["@DisplayOrder"].Value = ds.Tables[0].Rows[i]["DisplayOrder"].ToString();
                    cmd1.Parameters["@CreateDate"].Value = DateTime.Now;
                    cmd1.Parameters["@CreateEmpID"].Value = SettingInfo.EmployeeID;
                    cmd1.Parameters["@Active"].Value = true;

                    // Each insert commits on its own. If one fails, the rows inserted before it
                    // remain and the catch below reports the error.
                    cmd1.ExecuteNonQuery();
                }

                cn.Close();

                // Data is reloaded from the database so the new options are visible. The
                // confirmation dialog is modal, so the panel moves only after it is closed.
                initializeItemSInfoFromDB();
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Done.";
                dlg.ShowDialog();
                gridAlterCopyQ.Margin = new Thickness(1500, 152, 0, 0);
            }
            catch (Exception ex)
            {
                // A failure here leaves gridAlterCopyQ in place, since the margin change above is
                // skipped.
                GlobalModules.writeMessageToFile("ItemPriceSetup - btnCreateAltOptions_Click : " + ex.Message.ToString());
                MessageBox.Show("ItemPriceSetup - btnCreateAltOptions_Click : " + ex.Message.ToString());
            }
        }
    }
}
