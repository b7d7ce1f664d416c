/*
 * Fills four option lists for one item (color, fabric, brand, and a combined starch/pattern list)
 * by merging that item's own upcharge rows with shared template rows stored under DropItemID "-1".
 * Each group runs the same steps: query the item's rows, note their descriptions, query the
 * templates, append a copy of each template whose description the item lacks, then bind the merged
 * list to its control. Item rows come first in query order; template copies follow in ascending
 * DisplayOrder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MainModule.Model;
using System.Windows.Threading;
using System.Speech.Synthesis;
using System.Windows.Media;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for zDropTest.xaml
    /// </summary>
    public partial class zDropTest : UserControl
    {
        /// <summary>
        /// The item ID is turned into a string because DropItemID is compared as text in every
        /// query. Only the bound lists change here; template copies exist in memory as new
        /// ItemUpcharge objects.
        /// </summary>
        private void LoadClothSize(int intItemID)
        {
            //绑定Color
            List<ItemUpcharge> lstColorList = objItemUpchargeDal.Get(itemUpcharge => itemUpcharge.DropItemID == intItemID.ToString() && itemUpcharge.ItemUpchargeGroup == "Color").ToList();
            // These descriptions decide which templates the item already has. List.Contains uses
            // exact, case-sensitive string equality, so "red" does not hide a "Red" template. The
            // list is not updated inside the loop, so two templates that share a description are
            // both added.
            List<string> lstColorDescriptions = lstColorList.Select(itemUpcharge => itemUpcharge.Description).ToList();
            List<ItemUpchargeTemplate> lstColorTemplateList =
                   objItemUpchargeTemplateDal.Get(itemUpcharge => itemUpcharge.DropItemID == "-1" && itemUpcharge.ItemUpchargeGroup == "Color").ToList();
            // OrderBy is a stable sort, so templates with equal DisplayOrder keep their query
            // order. For example, an item row "Red" plus templates "Blue"(2), "Red"(1) and
            // "Green"(3) gives Red, Blue, Green.
            foreach (ItemUpchargeTemplate t in lstColorTemplateList.Where(itemUpcharge => itemUpcharge.DropItemID == "-1").OrderBy(itemUpcharge => itemUpcharge.DisplayOrder).ThenBy(itemUpcharge => itemUpcharge.DisplayOrder))
            {
                if (lstColorDescriptions.Contains(t.Description))
                    continue;
                // The copy keeps the template's group, charges and DisplayOrder but takes this
                // item's ID, so the control cannot tell it apart from a row stored for the item.
                lstColorList.Add(new ItemUpcharge()
                {
                    Description = t.Description,
                    DropItemID = intItemID.ToString(),
                    ItemUpchargeGroup = t.ItemUpchargeGroup,
                    Charge1 = t.Charge1,
                    Charge2 = t.Charge2,
                    Charge3 = t.Charge3,
                    Charge4 = t.Charge4,
                    DisplayOrder = t.DisplayOrder
                });
            }

            // Assigning ItemsSource replaces what the control shows. A plain List raises no change
            // events, so later additions only appear after it is assigned again.
            lstColor.ItemsSource = lstColorList;

            //绑定Fabric
            List<ItemUpcharge> lstFabricList = objItemUpchargeDal.Get(itemUpcharge => itemUpcharge.DropItemID == intItemID.ToString() && itemUpcharge.ItemUpchargeGroup == "Fabric").ToList();
            // Fabric follows the same merge, keyed on the "Fabric" group.
            List<string> lstFabricDescriptions = lstFabricList.Select(itemUpcharge => itemUpcharge.Description).ToList();
            List<ItemUpchargeTemplate> lstFabricTemplateList =
                    objItemUpchargeTemplateDal.Get(itemUpcharge => itemUpcharge.DropItemID == "-1" && itemUpcharge.ItemUpchargeGroup == "Fabric").ToList();
            foreach (ItemUpchargeTemplate t in lstFabricTemplateList.Where(itemUpcharge => itemUpcharge.DropItemID == "-1").OrderBy(itemUpcharge => itemUpcharge.DisplayOrder).ThenBy(itemUpcharge => itemUpcharge.DisplayOrder))
            {
                if (lstFabricDescriptions.Contains(t.Description))
                    continue;
                lstFabricList.Add(new ItemUpcharge()
                {
                    Description = t.Description,
                    DropItemID = intItemID.ToString(),
                    ItemUpchargeGroup = t.ItemUpchargeGroup,
                    Charge1 = t.Charge1,
                    Charge2 = t.Charge2,
                    Charge3 = t.Charge3,
                    Charge4 = t.Charge4,
                    DisplayOrder = t.DisplayOrder
                });
            }

            lstFabric.ItemsSource = lstFabricList;

            //绑定Brand
            List<ItemUpcharge> lstBrandList = objItemUpchargeDal.Get(itemUpcharge => itemUpcharge.DropItemID == intItemID.ToString() && itemUpcharge.ItemUpchargeGroup == "Brand").ToList();
            // Brand follows the same merge, keyed on the "Brand" group.
            List<string> lstBrandDescriptions = lstBrandList.Select(itemUpcharge => itemUpcharge.Description).ToList();
            List<ItemUpchargeTemplate> lstBrandTemplateList =
                    objItemUpchargeTemplateDal.Get(itemUpcharge => itemUpcharge.DropItemID == "-1" && itemUpcharge.ItemUpchargeGroup == "Brand").ToList();
            foreach (ItemUpchargeTemplate t in lstBrandTemplateList.Where(itemUpcharge => itemUpcharge.DropItemID == "-1").OrderBy(itemUpcharge => itemUpcharge.DisplayOrder).ThenBy(itemUpcharge => itemUpcharge.DisplayOrder))
            {
                if (lstBrandDescriptions.Contains(t.Description))
                    continue;
                lstBrandList.Add(new ItemUpcharge()
                {
                    Description = t.Description,
                    DropItemID = intItemID.ToString(),
                    ItemUpchargeGroup = t.ItemUpchargeGroup,
                    Charge1 = t.Charge1,
                    Charge2 = t.Charge2,
                    Charge3 = t.Charge3,
                    Charge4 = t.Charge4,
                    DisplayOrder = t.DisplayOrder
                });
            }
            lstBrand.ItemsSource = lstBrandList;

            //绑定Starch
            List<ItemUpcharge> lstStarchList = objItemUpchargeDal.Get(itemUpcharge => itemUpcharge.DropItemID == intItemID.ToString() && (itemUpcharge.ItemUpchargeGroup == "Starch" || itemUpcharge.ItemUpchargeGroup == "Pattern")).ToList();
            // Starch and Pattern rows share one list and one description set. A template from
            // either group is therefore skipped when the item has a row with that description in
            // either group. Each copy keeps its own template group.
            List<string> lstStarchDescriptions = lstStarchList.Select(itemUpcharge => itemUpcharge.Description).ToList();
            List<ItemUpchargeTemplate> lstStarchTemplateList =
                    objItemUpchargeTemplateDal.Get(itemUpcharge => itemUpcharge.DropItemID == "-1" && (itemUpcharge.ItemUpchargeGroup == "Starch" || itemUpcharge.ItemUpchargeGroup == "Pattern")).ToList();
            foreach (ItemUpchargeTemplate t in lstStarchTemplateList.Where(itemUpcharge => itemUpcharge.DropItemID == "-1").OrderBy(itemUpcharge => itemUpcharge.DisplayOrder).ThenBy(itemUpcharge => itemUpcharge.DisplayOrder))
            {
                if (lstStarchDescriptions.Contains(t.Description))
                    continue;
                lstStarchList.Add(new ItemUpcharge()
                {
                    Description = t.Description,
                    DropItemID = intItemID.ToString(),
                    ItemUpchargeGroup = t.ItemUpchargeGroup,
                    Charge1 = t.Charge1,
                    Charge2 = t.Charge2,
                    Charge3 = t.Charge3,
                    Charge4 = t.Charge4,
                    DisplayOrder = t.DisplayOrder
                });
            }
            // The lstStarch control shows both Starch and Pattern entries.
            lstStarch.ItemsSource = lstStarchList;
        }


    }
}
