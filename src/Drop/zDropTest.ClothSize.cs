using System.Windows.Controls;
using MainModule.Model;

namespace MainModule.Drop
{
    public partial class zDropTest
    {
        /// <summary>
        /// The colour, fabric, brand and starch lists that LoadClothSize fills for one item.
        /// </summary>
        internal ListBox lstColor = new ListBox();
        internal ListBox lstFabric = new ListBox();
        internal ListBox lstBrand = new ListBox();
        internal ListBox lstStarch = new ListBox();

        /// <summary>
        /// The ItemOption and ItemUpchargeTemplate rows this screen has read (ReadItemUpcharges,
        /// ReadItemUpchargesTemplate).
        /// </summary>
        private RowList<ItemUpcharge> objItemUpchargeDal => new RowList<ItemUpcharge>(itemUpcharges);
        private RowList<ItemUpchargeTemplate> objItemUpchargeTemplateDal => new RowList<ItemUpchargeTemplate>(itemUpchargesTemplate);
    }
}
