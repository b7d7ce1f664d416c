/*
 * Runs the upcharge panel of the item price setup screen: a fixed grid of 23 upcharge buttons
 * shows one page of the list _itemUpchargeByGroup, which displayItemUpcharges rebuilds for the
 * current item and upcharge group. That list comes from the upchargeTemplates or upchargeOptions
 * collections, and for alterations from SQL Server lookups on the Item and ItemOption tables. The
 * previous and next handlers page through the list 23 entries at a time, sharing
 * intCurrentUpchargePage, intTotalUpchargePage and intCurrentUpchargeMaxNum. Clicks on a slot
 * either select an entry for the change dialog or reorder entries in move mode. After an edit, the
 * screen reloads from the database and then replays item and upcharge page navigation to return to
 * where the user was.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AuthorizeNet;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Twilio;
using dto = MainModule.Model;
using MainModule.Common;
using Microsoft.Practices.Prism.Mvvm;
using MainModule.Model;
using MainModule.Setup;
using System.Runtime.Remoting.Lifetime;
using AForge.Video.DirectShow;

namespace MainModule.Setup
{
    /// <summary>
    /// ItemPriceSetup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ItemPriceSetup : UserControl, IItemDataSource
    {
		#region Event for Upcahrge
		/// <summary>
		/// Blanks the 23 name and price slots and appends one UpchargeButton wrapper per slot to
		/// upchargeButtons, so other methods can reach a slot by index instead of by control name.
		/// Each pass adds wrappers for controls 0 to 22 in the same order, so positions 0 to 22 of
		/// the list always wrap slots 0 to 22.
		/// </summary>
		private void initializeItemUpchargeButton()
        {
            try
            {
                // Clearing happens before any page is drawn, so slots that the new page does not
                // fill show nothing rather than entries left over from the previous page.
                itemUpchargeName0.Text = "";
                itemUpchargeName1.Text = "";
                itemUpchargeName2.Text = "";
                itemUpchargeName3.Text = "";
                itemUpchargeName4.Text = "";
                itemUpchargeName5.Text = "";
                itemUpchargeName6.Text = "";
                itemUpchargeName7.Text = "";
                itemUpchargeName8.Text = "";
                itemUpchargeName9.Text = "";
                itemUpchargeName10.Text = "";
                itemUpchargeName11.Text = "";
                itemUpchargeName12.Text = "";
                itemUpchargeName13.Text = "";
                itemUpchargeName14.Text = "";
                itemUpchargeName15.Text = "";
                itemUpchargeName16.Text = "";
                itemUpchargeName17.Text = "";
                itemUpchargeName18.Text = "";
                itemUpchargeName19.Text = "";
                itemUpchargeName20.Text = "";
                itemUpchargeName21.Text = "";
                itemUpchargeName22.Text = "";

                itemUpchargePrice0.Content = "";
                itemUpchargePrice1.Content = "";
                itemUpchargePrice2.Content = "";
                itemUpchargePrice3.Content = "";
                itemUpchargePrice4.Content = "";
                itemUpchargePrice5.Content = "";
                itemUpchargePrice6.Content = "";
                itemUpchargePrice7.Content = "";
                itemUpchargePrice8.Content = "";
                itemUpchargePrice9.Content = "";
                itemUpchargePrice10.Content = "";
                itemUpchargePrice11.Content = "";
                itemUpchargePrice12.Content = "";
                itemUpchargePrice13.Content = "";
                itemUpchargePrice14.Content = "";
                itemUpchargePrice15.Content = "";
                itemUpchargePrice16.Content = "";
                itemUpchargePrice17.Content = "";
                itemUpchargePrice18.Content = "";
                itemUpchargePrice19.Content = "";
                itemUpchargePrice20.Content = "";
                itemUpchargePrice21.Content = "";
                itemUpchargePrice22.Content = "";

                // Each wrapper binds a button to its own name text and price label, and the list
                // index becomes the slot number used by the paging and click handlers.
                UpchargeButton upchargeButton0 = new UpchargeButton();
                upchargeButton0.ButtonControl = btnItemUpcharge0;
                upchargeButton0.LabelDescription = itemUpchargeName0;
                upchargeButton0.LabelPrice = itemUpchargePrice0;
                upchargeButtons.Add(upchargeButton0);

                UpchargeButton upchargeButton1 = new UpchargeButton();
                upchargeButton1.ButtonControl = btnItemUpcharge1;
                upchargeButton1.LabelDescription = itemUpchargeName1;
                upchargeButton1.LabelPrice = itemUpchargePrice1;
                upchargeButtons.Add(upchargeButton1);

                UpchargeButton upchargeButton2 = new UpchargeButton();
                upchargeButton2.ButtonControl = btnItemUpcharge2;
                upchargeButton2.LabelDescription = itemUpchargeName2;
                upchargeButton2.LabelPrice = itemUpchargePrice2;
                upchargeButtons.Add(upchargeButton2);

                UpchargeButton upchargeButton3 = new UpchargeButton();
                upchargeButton3.ButtonControl = btnItemUpcharge3;
                upchargeButton3.LabelDescription = itemUpchargeName3;
                upchargeButton3.LabelPrice = itemUpchargePrice3;
                upchargeButtons.Add(upchargeButton3);

                UpchargeButton upchargeButton4 = new UpchargeButton();
                upchargeButton4.ButtonControl = btnItemUpcharge4;
                upchargeButton4.LabelDescription = itemUpchargeName4;
                upchargeButton4.LabelPrice = itemUpchargePrice4;
                upchargeButtons.Add(upchargeButton4);

                UpchargeButton upchargeButton5 = new UpchargeButton();
                upchargeButton5.ButtonControl = btnItemUpcharge5;
                upchargeButton5.LabelDescription = itemUpchargeName5;
                upchargeButton5.LabelPrice = itemUpchargePrice5;
                upchargeButtons.Add(upchargeButton5);

                UpchargeButton upchargeButton6 = new UpchargeButton();
                upchargeButton6.ButtonControl = btnItemUpcharge6;
                upchargeButton6.LabelDescription = itemUpchargeName6;
                upchargeButton6.LabelPrice = itemUpchargePrice6;
                upchargeButtons.Add(upchargeButton6);

                UpchargeButton upchargeButton7 = new UpchargeButton();
                upchargeButton7.ButtonControl = btnItemUpcharge7;
                upchargeButton7.LabelDescription = itemUpchargeName7;
                upchargeButton7.LabelPrice = itemUpchargePrice7;
                upchargeButtons.Add(upchargeButton7);

                UpchargeButton upchargeButton8 = new UpchargeButton();
                upchargeButton8.ButtonControl = btnItemUpcharge8;
                upchargeButton8.LabelDescription = itemUpchargeName8;
                upchargeButton8.LabelPrice = itemUpchargePrice8;
                upchargeButtons.Add(upchargeButton8);

                UpchargeButton upchargeButton9 = new UpchargeButton();
                upchargeButton9.ButtonControl = btnItemUpcharge9;
                upchargeButton9.LabelDescription = itemUpchargeName9;
                upchargeButton9.LabelPrice = itemUpchargePrice9;
                upchargeButtons.Add(upchargeButton9);

                UpchargeButton upchargeButton10 = new UpchargeButton();
                upchargeButton10.ButtonControl = btnItemUpcharge10;
                upchargeButton10.LabelDescription = itemUpchargeName10;
                upchargeButton10.LabelPrice = itemUpchargePrice10;
                upchargeButtons.Add(upchargeButton10);

                UpchargeButton upchargeButton11 = new UpchargeButton();
                upchargeButton11.ButtonControl = btnItemUpcharge11;
                upchargeButton11.LabelDescription = itemUpchargeName11;
                upchargeButton11.LabelPrice = itemUpchargePrice11;
                upchargeButtons.Add(upchargeButton11);

                UpchargeButton upchargeButton12 = new UpchargeButton();
                upchargeButton12.ButtonControl = btnItemUpcharge12;
                upchargeButton12.LabelDescription = itemUpchargeName12;
                upchargeButton12.LabelPrice = itemUpchargePrice12;
                upchargeButtons.Add(upchargeButton12);

                UpchargeButton upchargeButton13 = new UpchargeButton();
                upchargeButton13.ButtonControl = btnItemUpcharge13;
                upchargeButton13.LabelDescription = itemUpchargeName13;
                upchargeButton13.LabelPrice = itemUpchargePrice13;
                upchargeButtons.Add(upchargeButton13);

                UpchargeButton upchargeButton14 = new UpchargeButton();
                upchargeButton14.ButtonControl = btnItemUpcharge14;
                upchargeButton14.LabelDescription = itemUpchargeName14;
                upchargeButton14.LabelPrice = itemUpchargePrice14;
                upchargeButtons.Add(upchargeButton14);

                UpchargeButton upchargeButton15 = new UpchargeButton();
                upchargeButton15.ButtonControl = btnItemUpcharge15;
                upchargeButton15.LabelDescription = itemUpchargeName15;
                upchargeButton15.LabelPrice = itemUpchargePrice15;
                upchargeButtons.Add(upchargeButton15);

                UpchargeButton upchargeButton16 = new UpchargeButton();
                upchargeButton16.ButtonControl = btnItemUpcharge16;
                upchargeButton16.LabelDescription = itemUpchargeName16;
                upchargeButton16.LabelPrice = itemUpchargePrice16;
                upchargeButtons.Add(upchargeButton16);

                UpchargeButton upchargeButton17 = new UpchargeButton();
                upchargeButton17.ButtonControl = btnItemUpcharge17;
                upchargeButton17.LabelDescription = itemUpchargeName17;
                upchargeButton17.LabelPrice = itemUpchargePrice17;
                upchargeButtons.Add(upchargeButton17);

                UpchargeButton upchargeButton18 = new UpchargeButton();
                upchargeButton18.ButtonControl = btnItemUpcharge18;
                upchargeButton18.LabelDescription = itemUpchargeName18;
                upchargeButton18.LabelPrice = itemUpchargePrice18;
                upchargeButtons.Add(upchargeButton18);

                UpchargeButton upchargeButton19 = new UpchargeButton();
                upchargeButton19.ButtonControl = btnItemUpcharge19;
                upchargeButton19.LabelDescription = itemUpchargeName19;
                upchargeButton19.LabelPrice = itemUpchargePrice19;
                upchargeButtons.Add(upchargeButton19);

                UpchargeButton upchargeButton20 = new UpchargeButton();
                upchargeButton20.ButtonControl = btnItemUpcharge20;
                upchargeButton20.LabelDescription = itemUpchargeName20;
                upchargeButton20.LabelPrice = itemUpchargePrice20;
                upchargeButtons.Add(upchargeButton20);

                UpchargeButton upchargeButton21 = new UpchargeButton();
                upchargeButton21.ButtonControl = btnItemUpcharge21;
                upchargeButton21.LabelDescription = itemUpchargeName21;
                upchargeButton21.LabelPrice = itemUpchargePrice21;
                upchargeButtons.Add(upchargeButton21);

                UpchargeButton upchargeButton22 = new UpchargeButton();
                upchargeButton22.ButtonControl = btnItemUpcharge22;
                upchargeButton22.LabelDescription = itemUpchargeName22;
                upchargeButton22.LabelPrice = itemUpchargePrice22;
                upchargeButtons.Add(upchargeButton22);
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a caller keeps going with whatever wrappers were
                // added before the failure.
                GlobalModules.writeMessageToFile("initializeItemUpchargeButton : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Rebuilds _itemUpchargeByGroup for the current item and the given group, fills the first
        /// page of slots, and resets paging to page 1. For the listed template groups it merges
        /// generic templates with item-specific overrides, while Option and Alteration read from
        /// upchargeOptions by drop item ID.
        /// </summary>
        private void displayItemUpcharges(int intItemUpchargeGroup)
        {
            // "-1" as the current item ID means no item is selected, and the same value marks
            // generic templates below, so nothing is loaded in that case.
            if (Page_CurrentItemID == "-1") return;
            try
            {
                string strUpchargeGroup = "";
                // Converts the group number into the group text stored on template rows. Option
                // has no case here, and its text is never used because the next switch skips the
                // template merge for Option.
                switch (intItemUpchargeGroup)
                {
                    case (int)ItemUpchargeGroup.Fabric: strUpchargeGroup = "Fabric"; break;
                    case (int)ItemUpchargeGroup.Color: strUpchargeGroup = "Color"; break;
                    case (int)ItemUpchargeGroup.Alteration: strUpchargeGroup = "Alteration"; break;
                    case (int)ItemUpchargeGroup.Brand : strUpchargeGroup = "Brand"; break;
                    case (int)ItemUpchargeGroup.Pattern: strUpchargeGroup = "Pattern"; break;
                }

                // Option and Alteration skip the template merge because their lists are built
                // further down from upchargeOptions.
                switch (intItemUpchargeGroup)
                {
                    case (int)ItemUpchargeGroup.Option:
                    case (int)ItemUpchargeGroup.Alteration: break;
                    default:
                        // Generic templates for the group are those with DropItemID "-1", ordered
                        // by DisplayOrder.
                        var query = (from itemUpcharge in upchargeTemplates
                                     where itemUpcharge.ItemUpchargeGroup == strUpchargeGroup && itemUpcharge.DropItemID == "-1"
                                     orderby itemUpcharge.DisplayOrder
                                     select itemUpcharge);

                        // Copies each template into a new ItemUpcharge, so the override step below
                        // can change price, ID and order without altering the shared
                        // upchargeTemplates entries.
                        _itemUpchargeByGroup = query.ToList().Select(m => new ItemUpcharge
                        {
                            ID = m.ID,
                            ItemOptionID = m.ItemOptionID,
                            ItemUpchargeGroup = m.ItemUpchargeGroup,
                            DropItemID = m.DropItemID,
                            Description = m.Description,
                            Comment = m.Comment,
                            Price = m.Price,
                            ExtraPieces = m.ExtraPieces,
                            ImagePath = m.ImagePath,
                            DisplayOrder = m.DisplayOrder,
                            CreateDate = m.CreateDate,
                            CreateEmpID = m.CreateEmpID,
                            Active = m.Active,
                            Modified = m.Modified,
                            Specific = m.Specific
                        }).ToList();

                        // Item-specific rows are templates in the same group whose DropItemID
                        // equals the current item.
                        var query1 = (from itemUpcharge in upchargeTemplates
                                      where itemUpcharge.ItemUpchargeGroup == strUpchargeGroup && itemUpcharge.DropItemID == Page_CurrentItemID
                                      orderby itemUpcharge.DisplayOrder
                                      select itemUpcharge);

                        onlySpecificUpchargeByGroup.Clear();
                        onlySpecificUpchargeByGroup = query1.ToList();
                        if (onlySpecificUpchargeByGroup.Count > 0)
                        {
                            foreach (var itemUpcharge in onlySpecificUpchargeByGroup)
                            {
                                // An override replaces the generic entry with the same
                                // Description. An item-specific row with no matching generic
                                // description is not added to the list.
                                var sameUpcharge = _itemUpchargeByGroup.Find(x => x.Description == itemUpcharge.Description);
                                if(sameUpcharge!= null)
                                {
                                    sameUpcharge.Price = itemUpcharge.Price;
                                    sameUpcharge.ID = itemUpcharge.ID;
                                    sameUpcharge.DropItemID = itemUpcharge.DropItemID;
                                    sameUpcharge.DisplayOrder = itemUpcharge.DisplayOrder;
                                    // Example: generic "Silk" at price 5 with DisplayOrder 3,
                                    // overridden by an item row "Silk" at price 8 with
                                    // DisplayOrder 1, appears as Silk at 8, marked Specific, and
                                    // moves to the front after the re-sort.
                                    sameUpcharge.Specific = true;
                                }
                            }
                            // A re-sort is needed because overrides carry their own DisplayOrder,
                            // which can differ from the generic order the list was built in.
                            _itemUpchargeByGroup = _itemUpchargeByGroup.OrderBy(upcharge => upcharge.DisplayOrder).ToList();
                        }
                        break;
                }

                // Options are looked up only by the current item ID and replace whatever the
                // template step produced.
                if (intItemUpchargeGroup == (int)ItemUpchargeGroup.Option)
                {
                    var query = from itemUpcharge in upchargeOptions
                                where itemUpcharge.DropItemID == Page_CurrentItemID
                                orderby itemUpcharge.DisplayOrder
                                select itemUpcharge;

                    _itemUpchargeByGroup = query.ToList();
                }
                else if (intItemUpchargeGroup == (int)ItemUpchargeGroup.Alteration)
                {
                    // The selected item's description is read from _itemsByGroup at the offset
                    // returned by currentNextNumberTimes24 plus intCurrentItemIndex, minus one.
                    // That description is then used to find the matching alteration item.
                    string strCurrentItemIDDesc = _itemsByGroup[(currentNextNumberTimes24() + intCurrentItemIndex) - 1].Description;
                    // getAlterationItemID may return "-99", "-89" or an empty string instead of a
                    // real ID. Whichever value it returns is used as the DropItemID filter below.
                    string strAlterationID = getAlterationItemID(strCurrentItemIDDesc);

                    var query = from itemUpcharge in upchargeOptions
                                where itemUpcharge.DropItemID == strAlterationID
                                orderby itemUpcharge.DisplayOrder
                                select itemUpcharge;

                    _itemUpchargeByGroup = query.ToList();
                }

                // Fills slots from the start of the list and stops after 23, because only 23 slots
                // exist. Later entries are reached through the next button.
                intCurrentUpchargeMaxNum = 0;
                foreach (ItemUpcharge itemUpcharge in _itemUpchargeByGroup)
                {
                    upchargeButtons[intCurrentUpchargeMaxNum].LabelDescription.Text = itemUpcharge.Description.ToString();
                    upchargeButtons[intCurrentUpchargeMaxNum].LabelPrice.Content = itemUpcharge.Price.ToString();
                    intCurrentUpchargeMaxNum++;

                    if (intCurrentUpchargeMaxNum >= 23) break;
                }

                
                // After the decrement, intCurrentUpchargeMaxNum holds the index of the last filled
                // slot: 22 for a full page, 4 for five entries, and -1 for an empty list.
                intCurrentUpchargeMaxNum--;
                // Example: 30 entries give 30 / 23 + 1 = 2 pages and enable both paging buttons,
                // while 23 or fewer entries give a single page with paging disabled.
                if (_itemUpchargeByGroup.Count > 23)
                {
                    btnUpchargeNext.IsEnabled = true;
                    btnUpchargePrev.IsEnabled = true;
                    intTotalUpchargePage = ((_itemUpchargeByGroup.Count / 23) + 1);
                }
                else
                {
                    btnUpchargeNext.IsEnabled = false;
                    btnUpchargePrev.IsEnabled = false;
                    intTotalUpchargePage = 1;
                }
                // Each rebuild starts on the first page. Callers that need another page save it
                // before calling this and replay next clicks afterwards.
                intCurrentUpchargePage = 1;
            }
            catch (Exception ex)
            {
                // Unlike initializeItemUpchargeButton, errors here are both logged and shown to
                // the user.
                GlobalModules.writeMessageToFile("itemPriceSetupEx5 : " + ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns the ItemID of the active Item row in category 30 whose Description matches, or a
        /// sentinel instead: "-99" when no row matches, "-89" when the row has no active options,
        /// and an empty string after an exception.
        /// </summary>
        private string getAlterationItemID(string parItemDescription)
        {
            String rtnValue = "";

            try
            {
                SqlConnection myConnection = new SqlConnection(connectionString);
                // Parameterised on @Description. Only the first returned row is used if several
                // match.
                SqlCommand myCommand = new SqlCommand("Select * " +
                                                            "From Item where ( Description = @Description and Active = 'True' and CategoryID = 30 )", myConnection);

                myCommand.CommandType = System.Data.CommandType.Text;
                // A null description is sent as DBNull, so the comparison matches no row and the
                // result is "-99".
                myCommand.Parameters.AddWithValue("@Description", (object)parItemDescription ?? DBNull.Value);


                SqlDataAdapter adapter = new SqlDataAdapter(myCommand);
                DataSet ds = new DataSet();

                // SqlDataAdapter.Fill opens the closed connection itself and closes it again when
                // done.
                adapter.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    rtnValue = ds.Tables[0].Rows[0]["ItemID"].ToString();
                    // getAlterationOptions returns -99 both when there are no rows and after an
                    // exception, so this check turns either case into "-89".
                    if (getAlterationOptions(rtnValue) <= 0) rtnValue = "-89";
                }
                else
                {
                    rtnValue = "-99";
                }

                myConnection.Close();
            }
            catch (Exception ex)
            {
                // rtnValue stays at its empty-string start value here, so callers receive "" after
                // a database error.
                GlobalModules.writeMessageToFile("dlgAlteration - getAlterationItemIDAgain : " + ex.Message.ToString());
                MessageBox.Show("dlgAlteration - getAlterationItemIDAgain : " + ex.Message.ToString());
            }

            return rtnValue;
        }

        /// <summary>
        /// Runs the same lookup as getAlterationItemID but does not check for options. It returns
        /// the ItemID, "-99" when there is no matching row, or an empty string after an exception.
        /// </summary>
        private string getAlterationItemID_2(string parItemDescription)
        {
            String rtnValue = "";

            try
            {
                SqlConnection myConnection = new SqlConnection(connectionString);
                SqlCommand myCommand = new SqlCommand("Select * " +
                                                            "From Item where ( Description = @Description and Active = 'True' and CategoryID = 30 )", myConnection);

                myCommand.CommandType = System.Data.CommandType.Text;
                myCommand.Parameters.AddWithValue("@Description", (object)parItemDescription ?? DBNull.Value);


                SqlDataAdapter adapter = new SqlDataAdapter(myCommand);
                DataSet ds = new DataSet();

                adapter.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    rtnValue = ds.Tables[0].Rows[0]["ItemID"].ToString();
                }
                else
                {
                    rtnValue = "-99";
                }

                myConnection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("dlgAlteration - getAlterationItemIDAgain : " + ex.Message.ToString());
                MessageBox.Show("dlgAlteration - getAlterationItemIDAgain : " + ex.Message.ToString());
            }

            return rtnValue;
        }

        /// <summary>
        /// Counts the active ItemOption rows whose DropItemID equals the given ID. The result is
        /// positive when rows exist and -99 otherwise.
        /// </summary>
        private int getAlterationOptions(string parAlterItemID)
        {
            int rtnValue = -99;

            try
            {
                SqlConnection myConnection = new SqlConnection(connectionString);
                SqlCommand myCommand = new SqlCommand("Select * " +
                                                            "From ItemOption where ( DropItemID = @DropItemID and Active = 'True' )", myConnection);

                myCommand.CommandType = System.Data.CommandType.Text;
                myCommand.Parameters.AddWithValue("@DropItemID", (object)parAlterItemID ?? DBNull.Value);


                SqlDataAdapter adapter = new SqlDataAdapter(myCommand);
                DataSet ds = new DataSet();

                adapter.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The count of filled rows is the whole result. The rows themselves are not
                    // read.
                    rtnValue = ds.Tables[0].Rows.Count;
                }
                else
                {
                    // Zero rows are reported as -99 rather than 0, so callers must test for a
                    // value of zero or less, not for equality with zero.
                    rtnValue = -99;
                }

                myConnection.Close();
            }
            catch (Exception ex)
            {
                // The error is only shown to the user, and rtnValue keeps its -99 start value.
                MessageBox.Show("dlgAlteration - getAlterationItemIDAgain : " + ex.Message.ToString());
            }

            return rtnValue;
        }

        /// <summary>
        /// Steps back one upcharge page and redraws it. Every page before the last one is full, so
        /// the previous page always fills all 23 slots.
        /// </summary>
        private void btnUpchargePrev_Click(object sender, RoutedEventArgs e)
        {
            // On page 1 there is nothing to go back to.
            if (intCurrentUpchargePage < 2)
            {
                return;
            }
            else
            {
                intCurrentUpchargePage--;
                // Slots are blanked before redrawing so that no text from the page being left
                // remains on screen.
                initializeItemUpchargeButton();
                if (intCurrentUpchargePage >= 1)
                {
                    // Example: going from page 3 to page 2 shows list indices 23 to 45 on slots 0
                    // to 22, and intCurrentUpchargeMaxNum ends at 46.
                    intCurrentUpchargeMaxNum = (intCurrentUpchargePage - 1) * 23;
                    for (int intIndex = 0; intIndex < 23; intIndex++)
                    {
                        upchargeButtons[intIndex].LabelDescription.Text = _itemUpchargeByGroup[intCurrentUpchargeMaxNum].Description.ToString();
                        upchargeButtons[intIndex].LabelPrice.Content = _itemUpchargeByGroup[intCurrentUpchargeMaxNum].Price.ToString();
                        intCurrentUpchargeMaxNum++;
                    }
                }
                else
                {
                    int lastItemNum = _itemUpchargeByGroup.Count - ((intCurrentUpchargePage - 1) * 23);
                    intCurrentUpchargeMaxNum = (intCurrentUpchargePage - 1) * 23;
                    for (int intIndex = 0; intIndex < lastItemNum; intIndex++)
                    {
                        upchargeButtons[intIndex].LabelDescription.Text = _itemUpchargeByGroup[intCurrentUpchargeMaxNum].Description.ToString();
                        upchargeButtons[intIndex].LabelPrice.Content = _itemUpchargeByGroup[intCurrentUpchargeMaxNum].Price.ToString();
                        intCurrentUpchargeMaxNum++;
                    }
                    intCurrentUpchargeMaxNum = intCurrentUpchargeMaxNum + 1;
                }

                return;

            }
        }

        /// <summary>
        /// Advances one upcharge page and redraws it, filling all 23 slots when enough entries
        /// remain and otherwise only the remainder.
        /// </summary>
        private void btnUpchargeNext_Click(object sender, RoutedEventArgs e)
        {
            // intTotalUpchargePage is set by displayItemUpcharges, so this stops on the last page
            // it computed.
            if (intTotalUpchargePage == intCurrentUpchargePage)
            {
                return;
            }
            intCurrentUpchargePage++;

            initializeItemUpchargeButton();
            // A full page is possible only when the list holds at least 23 × the new page number
            // entries.
            if ((23 * intCurrentUpchargePage) <= _itemUpchargeByGroup.Count)
            {
                intCurrentUpchargeMaxNum = (intCurrentUpchargePage - 1) * 23;
                for (int intIndex = 0; intIndex < 23; intIndex++)
                {
                    upchargeButtons[intIndex].LabelDescription.Text = _itemUpchargeByGroup[intCurrentUpchargeMaxNum].Description.ToString();
                    upchargeButtons[intIndex].LabelPrice.Content = _itemUpchargeByGroup[intCurrentUpchargeMaxNum].Price.ToString();
                    intCurrentUpchargeMaxNum++;
                }
            }
            else
            {
                // Example: 30 entries on page 2 give 30 - 23 = 7 entries, so list indices 23 to 29
                // go to slots 0 to 6 and the remaining slots stay blank.
                int lastItemNum = _itemUpchargeByGroup.Count - ((intCurrentUpchargePage - 1) * 23);
                intCurrentUpchargeMaxNum = (intCurrentUpchargePage - 1) * 23;
                for (int intIndex = 0; intIndex < lastItemNum; intIndex++)
                {
                    upchargeButtons[intIndex].LabelDescription.Text = _itemUpchargeByGroup[intCurrentUpchargeMaxNum].Description.ToString();
                    upchargeButtons[intIndex].LabelPrice.Content = _itemUpchargeByGroup[intCurrentUpchargeMaxNum].Price.ToString();
                    intCurrentUpchargeMaxNum++;
                }
                // This leaves intCurrentUpchargeMaxNum at the index of the last entry shown, which
                // is 29 in the example.
                intCurrentUpchargeMaxNum = intCurrentUpchargeMaxNum - 1;
            }

            return;
        }
        /// <summary>
        /// Handles a click on any of the 23 slots. In move mode, the first click picks the entry to
        /// move and the second click picks where it goes. Otherwise the click selects that entry
        /// for btnChangeUpcharge_Click.
        /// </summary>
        private void btnUpcharge_Click(object sender, RoutedEventArgs e)
        {
            if (_itemUpchargeByGroup == null) return;

            int intSelectedItemIndex = 0;
            Button btn = sender as Button;
            // The slot number is read from the button name after its first 15 characters, which is
            // the length of "btnItemUpcharge". For example, btnItemUpcharge7 gives 7.
            intSelectedItemIndex = Convert.ToInt32(btn.Name.ToString().Substring(15));

            // Ignores clicks on empty slots. Example: with 30 entries, slot 7 on page 2 maps to
            // list index 23 + 7 = 30, which is past the last index, 29.
            if(((intCurrentUpchargePage - 1) * 23 + intSelectedItemIndex) >= _itemUpchargeByGroup.Count)
            {
                return;
            }
            if (btnMoveUpcharge.IsChecked == true)
            {
                // MoveOldUpchargeIndex is -1 when no source is chosen yet. The first click stores
                // the slot and the zero-based page, so the source and target may be on different
                // pages.
                if (MoveOldUpchargeIndex == -1)
                {
                    MoveOldUpchargeIndex = intSelectedItemIndex;
                    MoveOldUpchargePageNo = intCurrentUpchargePage - 1;
                    return;
                }
                else
                {
                    MoveNewUpchargeIndex = intSelectedItemIndex;
                    MoveNewUpchargePageNo = intCurrentUpchargePage - 1;

                    // The target's current DisplayOrder is taken before the shift below overwrites
                    // it. The source then receives that value.
                    int intDisplayOrder = _itemUpchargeByGroup[(MoveNewUpchargePageNo * 23) + MoveNewUpchargeIndex].DisplayOrder;
                    // Every entry from the target to the second-to-last takes the next entry's
                    // order, and the last entry takes its own order plus one. Example: moving D in
                    // A1,B2,C3,D4 onto B gives B3, C4, D5, and then D gets 2, so the sort yields
                    // A,D,B,C.
                    for (int i = (MoveNewUpchargePageNo * 23) + MoveNewUpchargeIndex; i < _itemUpchargeByGroup.Count - 1; i++)
                    {
                        _itemUpchargeByGroup[i].DisplayOrder = _itemUpchargeByGroup[i + 1].DisplayOrder;
                        _itemUpchargeByGroup[i].Modified = "1";
                    }
                    _itemUpchargeByGroup[_itemUpchargeByGroup.Count - 1].DisplayOrder = _itemUpchargeByGroup[_itemUpchargeByGroup.Count - 1].DisplayOrder + 1;
                    _itemUpchargeByGroup[_itemUpchargeByGroup.Count - 1].Modified = "1";
                    // Setting the source after the shift means the source keeps the target's old
                    // order even when it was itself shifted, as D is in the example.
                    _itemUpchargeByGroup[(MoveOldUpchargePageNo * 23) + MoveOldUpchargeIndex].DisplayOrder = intDisplayOrder;
                    _itemUpchargeByGroup[(MoveOldUpchargePageNo * 23) + MoveOldUpchargeIndex].Modified = "1";

                    btnMoveUpcharge.IsChecked = false;
                    // Resetting both indices to -1 ends move mode, so the next move starts again
                    // with a source click.
                    MoveOldUpchargeIndex = -1;
                    MoveNewUpchargeIndex = -1;

                    // After sorting by the new orders, the entries are renumbered 1 to n, which
                    // closes gaps and duplicates. Every entry is flagged Modified "1" for
                    // UpdateUpchargeDisplayOrder.
                    _itemUpchargeByGroup.Sort((iu1, iu2) => iu1.DisplayOrder.CompareTo(iu2.DisplayOrder));

                    for (int i = 0; i < _itemUpchargeByGroup.Count; i++)
                    {
                        _itemUpchargeByGroup[i].DisplayOrder = i + 1;
                        _itemUpchargeByGroup[i].Modified = "1";
                    }

                    UpdateUpchargeDisplayOrder();


                    // The data is reloaded from the database after saving, and the view is then
                    // rebuilt to match it.
                    initializeItemSInfoFromDB();

                    // Clicking btnNext Page_CurrentItemPage minus one times returns the item grid
                    // to the page it showed before the reload.
                    int numberOfPage = Page_CurrentItemPage;
                    for (int r = 1; r < numberOfPage; r++)
                    {
                        btnNext.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    }

                    // The upcharge page is saved first because displayItemUpcharges resets it to
                    // 1. The saved page is then restored by replaying next clicks.
                    int intCurrentUpchargePageLocal = intCurrentUpchargePage;
                    displayItemUpcharges(Page_intItemUpchargeGroup);

                    for (int r = 1; r < intCurrentUpchargePageLocal; r++)
                    {
                        btnUpchargeNext.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    }

                    return;

                }
            }
            else
            {

                // Outside move mode, all slot colours are reset and only the clicked slot is
                // highlighted.
                setDefaultUpchargeButtonColor();
                btn.Background = Brushes.Transparent;
                // Only the slot number within the page is kept. btnChangeUpcharge_Click adds the
                // page offset to it.
                intCurrentUpchargeIndex = intSelectedItemIndex;
            }
        }

        /// <summary>
        /// Opens the change dialog for the selected entry, at list index (page - 1) × 23 plus the
        /// selected slot. On OK it saves the change and rebuilds the screen at the same item and
        /// upcharge pages.
        /// </summary>
        private void btnChangeUpcharge_Click(object sender, RoutedEventArgs e)
        {
            // The list may be empty, for example for an item with no options, so this returns
            // before the index is used.
            if (_itemUpchargeByGroup.Count == 0) return;

            try
            {
                dlgChangeUpcharge frmChangeUpcharge = null;
                // Option and Alteration entries open the dialog with the extra argument 1, while
                // template groups use the one-argument constructor.
                if (Page_intItemUpchargeGroup == (int)ItemUpchargeGroup.Option)
                {
                    frmChangeUpcharge = new dlgChangeUpcharge(_itemUpchargeByGroup[((intCurrentUpchargePage - 1) * 23) + intCurrentUpchargeIndex], 1);
                }
                else if (Page_intItemUpchargeGroup == (int)ItemUpchargeGroup.Alteration)
                {
                    frmChangeUpcharge = new dlgChangeUpcharge(_itemUpchargeByGroup[((intCurrentUpchargePage - 1) * 23) + intCurrentUpchargeIndex], 1);
                }
                else
                {
                    frmChangeUpcharge = new dlgChangeUpcharge(_itemUpchargeByGroup[((intCurrentUpchargePage - 1) * 23) + intCurrentUpchargeIndex]);
                }

                frmChangeUpcharge.Kinds = 2;
                // The dialog is a Windows Forms form. It is placed manually 200 pixels to the
                // right of the WPF main window's left edge, level with its top.
                frmChangeUpcharge.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                frmChangeUpcharge.Left = (int)System.Windows.Application.Current.MainWindow.Left + 200;
                frmChangeUpcharge.Top = (int)System.Windows.Application.Current.MainWindow.Top;
                frmChangeUpcharge.ShowDialog();

                if (frmChangeUpcharge.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // The DropItemID is read from the selected entry and passed on to
                    // updateUpchargeOption together with the entry's ID, the dialog's new values
                    // and the entry itself.
                    string strDropItemID = _itemUpchargeByGroup[((intCurrentUpchargePage - 1) * 23) + intCurrentUpchargeIndex].DropItemID;
                    updateUpchargeOption(_itemUpchargeByGroup[((intCurrentUpchargePage - 1) * 23) + intCurrentUpchargeIndex].ID,
                        frmChangeUpcharge.UpchargeDescription, frmChangeUpcharge.UpchargePrice, frmChangeUpcharge.UpchargePieces, strDropItemID, _itemUpchargeByGroup[((intCurrentUpchargePage - 1) * 23) + intCurrentUpchargeIndex]);

                    // The same reload-and-replay sequence as in move mode follows: first the item
                    // pages are replayed, then the upcharge page saved before displayItemUpcharges
                    // resets it.
                    initializeItemSInfoFromDB();


                    int numberOfPage = Page_CurrentItemPage;
                    for (int r = 1; r < numberOfPage; r++)
                    {
                        btnNext.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    }

                    int intCurrentUpchargePageLocal = intCurrentUpchargePage;
                    displayItemUpcharges(Page_intItemUpchargeGroup);

                    for (int r = 1; r < intCurrentUpchargePageLocal; r++)
                    {
                        btnUpchargeNext.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    }
                }

            }
            catch (Exception ex)
            {
                // Any error in opening the dialog, saving or rebuilding is logged and shown, and
                // the screen is left as it was at that point.
                GlobalModules.writeMessageToFile("ItemPriceSetup - btnChangeUpcharge_Click : " + ex.Message.ToString());
                MessageBox.Show("ItemPriceSetup - btnChangeUpcharge_Click : " + ex.Message.ToString());
            }

        }
        #endregion
    }
}
