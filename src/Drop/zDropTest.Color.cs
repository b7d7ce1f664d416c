using System;
using System.Linq;
using System.Windows;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Drop
{
    public partial class zDropTest
    {
        /// <summary>
        /// Keeps the general colour rows (DropItemID "0") in display order, gives them this item's
        /// price where the item has a row of the same description, and shows them on the buttons.
        /// </summary>
        private void reorganizieColorUpchargeButtonByItem(int intItemID)
        {
            try
            {
                var orderedColorUpchargesByList = colorUpchargesByItem.Where(itemUpcharge => itemUpcharge.DropItemID == "0").OrderBy(itemUpcharge => itemUpcharge.DisplayOrder).ToList();

                foreach (ItemUpchargeTemplate itemUpcharge in colorUpchargesByItem.Where(itemUpcharge => itemUpcharge.DropItemID == intItemID.ToString().Trim()).OrderBy(itemUpcharge => itemUpcharge.DisplayOrder).ToList())
                {
                    foreach (ItemUpchargeTemplate itemUpcharge2 in orderedColorUpchargesByList)
                    {
                        if (itemUpcharge.Description == itemUpcharge2.Description)
                        {
                            itemUpcharge2.Price = itemUpcharge.Price;
                        }
                    }
                }

                colorUpchargesByItem = orderedColorUpchargesByList;
                assignColorsToButton();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off - reorganizieColorUpchargeButtonByItem : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reorganizieColorUpchargeButtonByItem : " + ex.Message.ToString());
            }
        }
    }
}
