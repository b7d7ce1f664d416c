/*
 * Picks which sub-grid label to show for a drop item by checking upcharge groups in a fixed
 * priority order and returning the first group the item has. The lookups alternate between
 * itemUpcharges and itemUpchargesTemplate, both members of this partial class. The result is an
 * empty string when no group matches.
 */
using MainModule.Model;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MainModule.Drop
{
    public partial class DropOffNewVer2 : UserControl
    {
        public string DetermineSubGridContent(ItemUpcharge itemUpchargeInput)
        {

            // Parsing and re-formatting normalizes the id, so an input of "007" matches only
            // entries whose DropItemID is "7". A non-numeric or null id throws before any lookup
            // runs.
            int intItemID = int.Parse(itemUpchargeInput.DropItemID);
            var query = from itemUpcharge in itemUpcharges
                        where itemUpcharge.DropItemID == intItemID.ToString() && itemUpcharge.ItemUpchargeGroup == "Color"
                        select itemUpcharge;

            // The order of the checks sets the priority: an item with both Color and Size entries
            // yields "Color". Group names are compared case-sensitively.
            if (query.Count() > 0)
            {
                return "Color";
            }

            // This check, like the Special, Irregular and Repair checks, reads
            // itemUpchargesTemplate rather than itemUpcharges.
            var query2 = from itemUpcharge in itemUpchargesTemplate
                         where itemUpcharge.DropItemID == intItemID.ToString() && itemUpcharge.ItemUpchargeGroup == "Size"
                         select itemUpcharge;

            if (query2.Any())
            {
                return ("Size");
            }

            var query3 = from itemUpcharge in itemUpcharges
                         where itemUpcharge.DropItemID == intItemID.ToString() && itemUpcharge.ItemUpchargeGroup == "Fabric"
                         select itemUpcharge;

            if (query3.Count() > 0)
            {

                return "Fabric";
            }

            var query4 = from itemUpcharge in itemUpchargesTemplate
                         where itemUpcharge.DropItemID == intItemID.ToString() && itemUpcharge.ItemUpchargeGroup == "Special"
                         select itemUpcharge;

            if (query4.Any())
            {
                return "Special";
            }

            var query5 = from itemUpcharge in itemUpcharges
                         where itemUpcharge.DropItemID == intItemID.ToString() && itemUpcharge.ItemUpchargeGroup == "Brand"
                         select itemUpcharge;

            if (query5.Count() > 0)
            {
                return "Brand";
            }

            var query6 = from itemUpcharge in itemUpchargesTemplate
                         where itemUpcharge.DropItemID == intItemID.ToString() && itemUpcharge.ItemUpchargeGroup == "Irregular"
                         select itemUpcharge;

            if (query6.Any())
            {
                // The label returned here differs from the group name it stands for.
                return "Irregular or loss charge";
            }

            // Starch and Pattern entries share one label, so either one alone is enough to return
            // "Optional".
            var query7 = from itemUpcharge in itemUpcharges
                         where itemUpcharge.DropItemID == intItemID.ToString() && (itemUpcharge.ItemUpchargeGroup == "Starch" || itemUpcharge.ItemUpchargeGroup == "Pattern")
                         select itemUpcharge;

            if (query7.Count() > 0)
            {
                return "Optional";
            }

            var query8 = from itemUpcharge in itemUpchargesTemplate
                         where itemUpcharge.DropItemID == intItemID.ToString() && itemUpcharge.ItemUpchargeGroup == "Repair"
                         select itemUpcharge;

            if (query8.Any())
            {
                return "Repair";
            }
            // Reached only when none of the eight checks found an entry for the normalized id.
            return "";
        }
    }
}
