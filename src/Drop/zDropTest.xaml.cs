/*
 * Declares the per-screen state and the control references of the zDropTest WPF UserControl. The
 * class is partial, so these fields are shared by every declaration of it. Private fields hold
 * counters, flags, money values, due-date values, GUIDs and lists of model objects such as Item,
 * ItemUpcharge, ItemUpchargeTemplate, SlipItem and SlipItemOption, plus one CustomerSimply and one
 * Slip. Internal fields point at controls laid out in fixed slot sets: 24 item slots with a next
 * button, five 15-slot panels (item upcharge, starch, fabric, color, brand) each with its own next
 * button, and two 8-slot rows inside grdUpchargeBoth. Only boSameDayService has an initializer, so
 * every other field starts at its type's default: 0, false, 0m, null, or the default struct value.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Net.NetworkInformation;
using System.Windows.Documents;
using MainModule.Model;
using Twilio;
using Twilio.Rest.Api.V2010.Account;
using Twilio.Types;

namespace MainModule.Drop
{
    /// <summary>
    /// zDropTest.xaml 的交互逻辑
    /// </summary>
    public partial class zDropTest : UserControl
    {
        /// <summary>
        /// Page_intCurrentUpchargePanel and Page_intCurrentGroup are plain ints, so both read 0
        /// until first assigned, and that cannot be told apart from a deliberate 0.
        /// </summary>
        private int Page_intCurrentUpchargePanel;
        private int Page_intCurrentGroup;
        private int Page_intMergeOrSeperate;
        /// <summary>
        /// These three flags start false and are independent of one another; the type puts no rule
        /// on which may be true together.
        /// </summary>
        private bool Page_boEditDetailMode;
        private bool Page_boGridInvoiceTouched;
        private bool Page_keyPadClickStarted;
        /// <summary>
        /// Six piece counters, one per category name, each starting at 0; int addition in C#'s
        /// default unchecked context wraps to a negative number past int.MaxValue instead of
        /// throwing.
        /// </summary>
        private int Page_intLaundryPcs;
        private int Page_intShirtPcs;
        private int Page_intDryCleaningPcs;
        private int Page_intAlterationPcs;
        private int Page_intHouseHoldPcs;
        private int Page_intOthersPcs;
        /// <summary>
        /// Page_customerID and Page_DueYear are ints whose unassigned value is also 0, so a 0 here
        /// does not by itself show whether a value was ever stored.
        /// </summary>
        private int Page_customerID;
        private int Page_DueYear;
        /// <summary>
        /// Three separate bools rather than one mode value, so nothing in their types stops two of
        /// them from being true at the same time.
        /// </summary>
        private bool Page_boEditMode;
        private bool Page_boHoldMode;
        private bool Page_boQuickMode;
        /// <summary>
        /// Starts at 0 like the other int fields.
        /// </summary>
        private int Page_intInvoicePID;
        /// <summary>
        /// A decimal rate holds a value such as 0.0825 exactly; multiplying 10.00m by 0.0825m gives
        /// 0.825000m, with the scale of the product being the sum of the operands' scales (2 + 4 =
        /// 6), and any rounding is left to the code that uses it.
        /// </summary>
        private decimal Page_currentItemTaxRate;
        /// <summary>
        /// Both start false until assigned.
        /// </summary>
        private bool Page_Alteration;
        private bool Page_boBox;
        /// <summary>
        /// Four business-hour strings that are null, not empty, until assigned, so reading Length
        /// or calling a method on one first throws NullReferenceException.
        /// </summary>
        private string Page_BusinessHour1;
        private string Page_BusinessHour2;
        private string Page_BusinessHour3;
        private string Page_BusinessHour4;
        /// <summary>
        /// A DateTime struct is never null; until assigned it holds DateTime.MinValue, not the
        /// current time.
        /// </summary>
        private DateTime Page_DueDateTime;
        /// <summary>
        /// Fields with no access modifier are private by C# default; this decimal starts at 0m.
        /// </summary>
        decimal Page_ShirtDicPrice;
        /// <summary>
        /// The initializer gives the same value the field would take without it, so both this flag
        /// and boPrepayDiscount start false.
        /// </summary>
        private Boolean boSameDayService = false;
        private bool boPrepayDiscount = false;
        /// <summary>
        /// dtDue is a second due-related DateTime beside Page_DueDateTime; both hold
        /// DateTime.MinValue until assigned, and nothing in their types keeps the two equal.
        /// </summary>
        private DateTime dtDue;
        /// <summary>
        /// Holds a ScrollViewer reference that stays null until assigned.
        /// </summary>
        private ScrollViewer _scrollViewer;
        /// <summary>
        /// Guid is a value type, so these three fields can never be null.
        /// </summary>
        private Guid slipGuid;
        private Guid slipItemGuid;
        private Guid currentSLipItemGUid;
        /// <summary>
        /// The OLD pair has the same types as slipGuid and slipItemGuid, with OLDEditVersion as an
        /// int beside them; assigning one Guid field to another copies the value, so later writes
        /// to slipGuid leave OLDSlipGuid unchanged.
        /// </summary>
        private Guid OLDSlipGuid;
        private Guid OLDSlipItemGuid;
        private int OLDEditVersion;

        /// <summary>
        /// _itemsByGroup is null until assigned, and intCurrentItemMaxNum and intCurrentItemPageNo
        /// start at 0; the item area below has 24 fixed slots and one btnNext.
        /// </summary>
        List<Item> _itemsByGroup;
        private int intCurrentItemMaxNum;
        private int intCurrentItemPageNo;

        /// <summary>
        /// itemUpchargesByItem uses ItemUpcharge, a different type from the ItemUpchargeTemplate
        /// lists that follow.
        /// </summary>
        List<ItemUpcharge> itemUpchargesByItem;

        /// <summary>
        /// The four per-item template lists are named for color, brand, starch pattern and fabric,
        /// matching four of the five 15-slot panels; every list field is null until assigned, so
        /// reading Count before assignment throws.
        /// </summary>
        List<ItemUpchargeTemplate> itemUpchargesTemplate;
        List<ItemUpchargeTemplate> colorUpchargesByItem;
        List<ItemUpchargeTemplate> brandUpchargesByItem;
        List<ItemUpchargeTemplate> starchPatternUpchargesByItem;
        List<ItemUpchargeTemplate> fabricUpchargesByItem;

        /// <summary>
        /// customer and slip are single references that are null until assigned.
        /// </summary>
        CustomerSimply customer;
        Slip slip;

        /// <summary>
        /// slipItems and slipItemOptions are separate lists, so nothing in their types ties an
        /// option to its item or keeps the two lists' order in step.
        /// </summary>
        List<SlipItem> slipItems;
        List<SlipItemOption> slipItemOptions;
        /// <summary>
        /// dtt, dtt2, dtt3 and dtt4 are DateTime values that hold DateTime.MinValue until assigned.
        /// </summary>
        DateTime dtt;

        DateTime dtt2;
        DateTime dtt3;
        DateTime dtt4;

        /// <summary>
        /// Starts at 0m.
        /// </summary>
        decimal decStarchPrice;

        /// <summary>
        /// Five max-number ints, one for each panel kind opened by btnItemUpcharge, btnColor,
        /// btnFabric, btnBrand and btnStarch; each of those panels has exactly 15 slots.
        /// </summary>
        private int intCurrentItemUpchargeMaxNum;
        private int intCurrentColorMaxNum;
        private int intCurrentFabricMaxNum;
        private int intCurrentBrandMaxNum;
        private int intCurrentStarchMaxNum;

        /// <summary>
        /// Both start at 0.
        /// </summary>
        int EditCopies;
        int PrintAlterPriceMessage;

        /// <summary>
        /// Five starch counters starting at 0; the starch panel grdStarch below has 15 slots, so
        /// these counters are not one-to-one with its slots.
        /// </summary>
        private int intNoStarch;
        private int intLgtStarch;
        private int intMedStarch;
        private int intHvyStarch;
        private int intExtHvyStarch;

        /// <summary>
        /// Fields marked internal can be read and written from anywhere in the same assembly, not
        /// only inside this class; each stays null until a control is assigned to it.
        /// </summary>
        internal Label lblCustomerInfo;
        internal Button btnReturn;
        internal Button btnHold;
        internal Button btnMore;
        internal Button btnClearAll;
        /// <summary>
        /// A ToggleButton keeps a checked state between clicks, unlike a plain Button; its
        /// IsChecked property is a nullable bool, so a three-state toggle can also report null.
        /// </summary>
        internal ToggleButton btnMerge;
        internal ToggleButton btnDC;
        internal ToggleButton btnLD;
        internal ToggleButton btnAL;
        internal ToggleButton btnPO;
        internal ToggleButton btnOT;
        /// <summary>
        /// Item slots come in fixed sets of four controls (Button, Image, TextBlock, Label)
        /// numbered 1 to 24, so showing a longer list needs btnNext to move to further slots.
        /// </summary>
        internal Button btnItem1;
        internal Image img1;
        internal TextBlock itemName1;
        internal Label itemPrice1;
        internal Button btnItem2;
        internal Image img2;
        internal TextBlock itemName2;
        internal Label itemPrice2;
        internal Button btnItem3;
        internal Image img3;
        internal TextBlock itemName3;
        internal Label itemPrice3;
        internal Button btnItem4;
        internal Image img4;
        internal TextBlock itemName4;
        internal Label itemPrice4;
        internal Button btnItem5;
        internal Image img5;
        internal TextBlock itemName5;
        internal Label itemPrice5;
        internal Button btnItem6;
        internal Image img6;
        internal TextBlock itemName6;
        internal Label itemPrice6;
        internal Button btnItem7;
        internal Image img7;
        internal TextBlock itemName7;
        internal Label itemPrice7;
        internal Button btnItem8;
        internal Image img8;
        internal TextBlock itemName8;
        internal Label itemPrice8;
        internal Button btnItem9;
        internal Image img9;
        internal TextBlock itemName9;
        internal Label itemPrice9;
        internal Button btnItem10;
        internal Image img10;
        internal TextBlock itemName10;
        internal Label itemPrice10;
        internal Button btnItem11;
        internal Image img11;
        internal TextBlock itemName11;
        internal Label itemPrice11;
        internal Button btnItem12;
        internal Image img12;
        internal TextBlock itemName12;
        internal Label itemPrice12;
        internal Button btnItem13;
        internal Image img13;
        internal TextBlock itemName13;
        internal Label itemPrice13;
        internal Button btnItem14;
        internal Image img14;
        internal TextBlock itemName14;
        internal Label itemPrice14;
        internal Button btnItem15;
        internal Image img15;
        internal TextBlock itemName15;
        internal Label itemPrice15;
        internal Button btnItem16;
        internal Image img16;
        internal TextBlock itemName16;
        internal Label itemPrice16;
        internal Button btnItem17;
        internal Image img17;
        internal TextBlock itemName17;
        internal Label itemPrice17;
        internal Button btnItem18;
        internal Image img18;
        internal TextBlock itemName18;
        internal Label itemPrice18;
        internal Button btnItem19;
        internal Image img19;
        internal TextBlock itemName19;
        internal Label itemPrice19;
        internal Button btnItem20;
        internal Image img20;
        internal TextBlock itemName20;
        internal Label itemPrice20;
        internal Button btnItem21;
        internal Image img21;
        internal TextBlock itemName21;
        internal Label itemPrice21;
        internal Button btnItem22;
        internal Image img22;
        internal TextBlock itemName22;
        internal Label itemPrice22;
        internal Button btnItem23;
        internal Image img23;
        internal TextBlock itemName23;
        internal Label itemPrice23;
        internal Button btnItem24;
        internal Image img24;
        internal TextBlock itemName24;
        internal Label itemPrice24;
        /// <summary>
        /// The single next button for the 24-slot item area.
        /// </summary>
        internal Button btnNext;
        /// <summary>
        /// Ten digit buttons, declared btn1 to btn9 then btn0, followed by lblCount and btnClear.
        /// </summary>
        internal Button btn1;
        internal Button btn2;
        internal Button btn3;
        internal Button btn4;
        internal Button btn5;
        internal Button btn6;
        internal Button btn7;
        internal Button btn8;
        internal Button btn9;
        internal Button btn0;
        internal Label lblCount;
        internal Button btnClear;
        /// <summary>
        /// These five buttons match the five 15-slot panels declared below: grdItemUpcharge,
        /// grdColor, grdFabric, grdStarch and grdBrand.
        /// </summary>
        internal Button btnItemUpcharge;
        internal Button btnColor;
        internal Button btnFabric;
        internal Button btnStarch;
        internal Button btnBrand;
        /// <summary>
        /// grdItemUpcharge holds 15 slots of three controls each (Button, TextBlock, Label),
        /// followed by its own next button.
        /// </summary>
        internal Grid grdItemUpcharge;
        internal Button btnItemUpcharge1;
        internal TextBlock ItemUpchargeName1;
        internal Label ItemUpchargePrice1;
        internal Button btnItemUpcharge2;
        internal TextBlock ItemUpchargeName2;
        internal Label ItemUpchargePrice2;
        internal Button btnItemUpcharge3;
        internal TextBlock ItemUpchargeName3;
        internal Label ItemUpchargePrice3;
        internal Button btnItemUpcharge4;
        internal TextBlock ItemUpchargeName4;
        internal Label ItemUpchargePrice4;
        internal Button btnItemUpcharge5;
        internal TextBlock ItemUpchargeName5;
        internal Label ItemUpchargePrice5;
        internal Button btnItemUpcharge6;
        internal TextBlock ItemUpchargeName6;
        internal Label ItemUpchargePrice6;
        internal Button btnItemUpcharge7;
        internal TextBlock ItemUpchargeName7;
        internal Label ItemUpchargePrice7;
        internal Button btnItemUpcharge8;
        internal TextBlock ItemUpchargeName8;
        internal Label ItemUpchargePrice8;
        internal Button btnItemUpcharge9;
        internal TextBlock ItemUpchargeName9;
        internal Label ItemUpchargePrice9;
        internal Button btnItemUpcharge10;
        internal TextBlock ItemUpchargeName10;
        internal Label ItemUpchargePrice10;
        internal Button btnItemUpcharge11;
        internal TextBlock ItemUpchargeName11;
        internal Label ItemUpchargePrice11;
        internal Button btnItemUpcharge12;
        internal TextBlock ItemUpchargeName12;
        internal Label ItemUpchargePrice12;
        internal Button btnItemUpcharge13;
        internal TextBlock ItemUpchargeName13;
        internal Label ItemUpchargePrice13;
        internal Button btnItemUpcharge14;
        internal TextBlock ItemUpchargeName14;
        internal Label ItemUpchargePrice14;
        internal Button btnItemUpcharge15;
        internal TextBlock ItemUpchargeName15;
        internal Label ItemUpchargePrice15;
        internal Button btnNext_ItemUpcharge;
        /// <summary>
        /// grdUpchargeBoth holds eight upcharge slots of three controls, then eight color slots of
        /// four controls each, and it has no next button of its own.
        /// </summary>
        internal Grid grdUpchargeBoth;
        internal Button btnBothItemUpcharge1;
        internal TextBlock bothItemUpchargeName1;
        internal Label bothItemUpchargePrice1;
        internal Button btnBothItemUpcharge2;
        internal TextBlock bothItemUpchargeName2;
        internal Label bothItemUpchargePrice2;
        internal Button btnBothItemUpcharge3;
        internal TextBlock bothItemUpchargeName3;
        internal Label bothItemUpchargePrice3;
        internal Button btnBothItemUpcharge4;
        internal TextBlock bothItemUpchargeName4;
        internal Label bothItemUpchargePrice4;
        internal Button btnBothItemUpcharge5;
        internal TextBlock bothItemUpchargeName5;
        internal Label bothItemUpchargePrice5;
        internal Button btnBothItemUpcharge6;
        internal TextBlock bothItemUpchargeName6;
        internal Label bothItemUpchargePrice6;
        internal Button btnBothItemUpcharge7;
        internal TextBlock bothItemUpchargeName7;
        internal Label bothItemUpchargePrice7;
        internal Button btnBothItemUpcharge8;
        internal TextBlock bothItemUpchargeName8;
        internal Label bothItemUpchargePrice8;
        /// <summary>
        /// Each color slot adds a Label named Panel before its name and price, in both this 8-slot
        /// row and the 15-slot grdColor panel.
        /// </summary>
        internal Button btnBothItemColor1;
        internal Label bothItemColorPanel1;
        internal TextBlock bothItemColorName1;
        internal Label bothItemColorPrice1;
        internal Button btnBothItemColor2;
        internal Label bothItemColorPanel2;
        internal TextBlock bothItemColorName2;
        internal Label bothItemColorPrice2;
        internal Button btnBothItemColor3;
        internal Label bothItemColorPanel3;
        internal TextBlock bothItemColorName3;
        internal Label bothItemColorPrice3;
        internal Button btnBothItemColor4;
        internal Label bothItemColorPanel4;
        internal TextBlock bothItemColorName4;
        internal Label bothItemColorPrice4;
        internal Button btnBothItemColor5;
        internal Label bothItemColorPanel5;
        internal TextBlock bothItemColorName5;
        internal Label bothItemColorPrice5;
        internal Button btnBothItemColor6;
        internal Label bothItemColorPanel6;
        internal TextBlock bothItemColorName6;
        internal Label bothItemColorPrice6;
        internal Button btnBothItemColor7;
        internal Label bothItemColorPanel7;
        internal TextBlock bothItemColorName7;
        internal Label bothItemColorPrice7;
        internal Button btnBothItemColor8;
        internal Label bothItemColorPanel8;
        internal TextBlock bothItemColorName8;
        internal Label bothItemColorPrice8;
        /// <summary>
        /// Buttons for the slip-level actions, declared before the due-date group.
        /// </summary>
        internal Button btnTemporaryItem;
        internal Button btnRedo;
        internal Button btnAlterationWithService;
        internal Button btnMemo;
        internal Button btnDiscount;
        internal Button btnPrint;
        internal Button btnPrepay;
        internal Button btnPickupFromDropOff;
        /// <summary>
        /// The due-date button comes with three separate labels for day, date and time.
        /// </summary>
        internal Button btnDueDate;
        internal Label lblDueDay;
        internal Label lblDueDate;
        internal Label lblDueTime;
        /// <summary>
        /// grdStarch has the same 15-slot, three-control layout as grdItemUpcharge.
        /// </summary>
        internal Grid grdStarch;
        internal Button btnItemStarch1;
        internal TextBlock ItemStarchName1;
        internal Label ItemStarchPrice1;
        internal Button btnItemStarch2;
        internal TextBlock ItemStarchName2;
        internal Label ItemStarchPrice2;
        internal Button btnItemStarch3;
        internal TextBlock ItemStarchName3;
        internal Label ItemStarchPrice3;
        internal Button btnItemStarch4;
        internal TextBlock ItemStarchName4;
        internal Label ItemStarchPrice4;
        internal Button btnItemStarch5;
        internal TextBlock ItemStarchName5;
        internal Label ItemStarchPrice5;
        internal Button btnItemStarch6;
        internal TextBlock ItemStarchName6;
        internal Label ItemStarchPrice6;
        internal Button btnItemStarch7;
        internal TextBlock ItemStarchName7;
        internal Label ItemStarchPrice7;
        internal Button btnItemStarch8;
        internal TextBlock ItemStarchName8;
        internal Label ItemStarchPrice8;
        internal Button btnItemStarch9;
        internal TextBlock ItemStarchName9;
        internal Label ItemStarchPrice9;
        internal Button btnItemStarch10;
        internal TextBlock ItemStarchName10;
        internal Label ItemStarchPrice10;
        internal Button btnItemStarch11;
        internal TextBlock ItemStarchName11;
        internal Label ItemStarchPrice11;
        internal Button btnItemStarch12;
        internal TextBlock ItemStarchName12;
        internal Label ItemStarchPrice12;
        internal Button btnItemStarch13;
        internal TextBlock ItemStarchName13;
        internal Label ItemStarchPrice13;
        internal Button btnItemStarch14;
        internal TextBlock ItemStarchName14;
        internal Label ItemStarchPrice14;
        internal Button btnItemStarch15;
        internal TextBlock ItemStarchName15;
        internal Label ItemStarchPrice15;
        /// <summary>
        /// Each 15-slot panel has its own next button rather than sharing one.
        /// </summary>
        internal Button btnNext_ItemStarch;
        /// <summary>
        /// grdFabric repeats the 15-slot, three-control layout.
        /// </summary>
        internal Grid grdFabric;
        internal Button btnItemFabric1;
        internal TextBlock ItemFabricName1;
        internal Label ItemFabricPrice1;
        internal Button btnItemFabric2;
        internal TextBlock ItemFabricName2;
        internal Label ItemFabricPrice2;
        internal Button btnItemFabric3;
        internal TextBlock ItemFabricName3;
        internal Label ItemFabricPrice3;
        internal Button btnItemFabric4;
        internal TextBlock ItemFabricName4;
        internal Label ItemFabricPrice4;
        internal Button btnItemFabric5;
        internal TextBlock ItemFabricName5;
        internal Label ItemFabricPrice5;
        internal Button btnItemFabric6;
        internal TextBlock ItemFabricName6;
        internal Label ItemFabricPrice6;
        internal Button btnItemFabric7;
        internal TextBlock ItemFabricName7;
        internal Label ItemFabricPrice7;
        internal Button btnItemFabric8;
        internal TextBlock ItemFabricName8;
        internal Label ItemFabricPrice8;
        internal Button btnItemFabric9;
        internal TextBlock ItemFabricName9;
        internal Label ItemFabricPrice9;
        internal Button btnItemFabric10;
        internal TextBlock ItemFabricName10;
        internal Label ItemFabricPrice10;
        internal Button btnItemFabric11;
        internal TextBlock ItemFabricName11;
        internal Label ItemFabricPrice11;
        internal Button btnItemFabric12;
        internal TextBlock ItemFabricName12;
        internal Label ItemFabricPrice12;
        internal Button btnItemFabric13;
        internal TextBlock ItemFabricName13;
        internal Label ItemFabricPrice13;
        internal Button btnItemFabric14;
        internal TextBlock ItemFabricName14;
        internal Label ItemFabricPrice14;
        internal Button btnItemFabric15;
        internal TextBlock ItemFabricName15;
        internal Label ItemFabricPrice15;
        /// <summary>
        /// The next button for the fabric panel.
        /// </summary>
        internal Button btnNext_Fabric;
        /// <summary>
        /// grdColor has 15 slots of four controls each, one more per slot than the other 15-slot
        /// panels.
        /// </summary>
        internal Grid grdColor;
        internal Button btnItemColor1;
        internal Label ItemColorPanel1;
        internal TextBlock ItemColorName1;
        internal Label ItemColorPrice1;
        internal Button btnItemColor2;
        internal Label ItemColorPanel2;
        internal TextBlock ItemColorName2;
        internal Label ItemColorPrice2;
        internal Button btnItemColor3;
        internal Label ItemColorPanel3;
        internal TextBlock ItemColorName3;
        internal Label ItemColorPrice3;
        internal Button btnItemColor4;
        internal Label ItemColorPanel4;
        internal TextBlock ItemColorName4;
        internal Label ItemColorPrice4;
        internal Button btnItemColor5;
        internal Label ItemColorPanel5;
        internal TextBlock ItemColorName5;
        internal Label ItemColorPrice5;
        internal Button btnItemColor6;
        internal Label ItemColorPanel6;
        internal TextBlock ItemColorName6;
        internal Label ItemColorPrice6;
        internal Button btnItemColor7;
        internal Label ItemColorPanel7;
        internal TextBlock ItemColorName7;
        internal Label ItemColorPrice7;
        internal Button btnItemColor8;
        internal Label ItemColorPanel8;
        internal TextBlock ItemColorName8;
        internal Label ItemColorPrice8;
        internal Button btnItemColor9;
        internal Label ItemColorPanel9;
        internal TextBlock ItemColorName9;
        internal Label ItemColorPrice9;
        internal Button btnItemColor10;
        internal Label ItemColorPanel10;
        internal TextBlock ItemColorName10;
        internal Label ItemColorPrice10;
        internal Button btnItemColor11;
        internal Label ItemColorPanel11;
        internal TextBlock ItemColorName11;
        internal Label ItemColorPrice11;
        internal Button btnItemColor12;
        internal Label ItemColorPanel12;
        internal TextBlock ItemColorName12;
        internal Label ItemColorPrice12;
        internal Button btnItemColor13;
        internal Label ItemColorPanel13;
        internal TextBlock ItemColorName13;
        internal Label ItemColorPrice13;
        internal Button btnItemColor14;
        internal Label ItemColorPanel14;
        internal TextBlock ItemColorName14;
        internal Label ItemColorPrice14;
        internal Button btnItemColor15;
        internal Label ItemColorPanel15;
        internal TextBlock ItemColorName15;
        internal Label ItemColorPrice15;
        /// <summary>
        /// The next button for the color panel.
        /// </summary>
        internal Button btnNext_ItemColor;
        /// <summary>
        /// grdBrand repeats the 15-slot, three-control layout and is the last of the five panels.
        /// </summary>
        internal Grid grdBrand;
        internal Button btnItemBrand1;
        internal TextBlock ItemBrandName1;
        internal Label ItemBrandPrice1;
        internal Button btnItemBrand2;
        internal TextBlock ItemBrandName2;
        internal Label ItemBrandPrice2;
        internal Button btnItemBrand3;
        internal TextBlock ItemBrandName3;
        internal Label ItemBrandPrice3;
        internal Button btnItemBrand4;
        internal TextBlock ItemBrandName4;
        internal Label ItemBrandPrice4;
        internal Button btnItemBrand5;
        internal TextBlock ItemBrandName5;
        internal Label ItemBrandPrice5;
        internal Button btnItemBrand6;
        internal TextBlock ItemBrandName6;
        internal Label ItemBrandPrice6;
        internal Button btnItemBrand7;
        internal TextBlock ItemBrandName7;
        internal Label ItemBrandPrice7;
        internal Button btnItemBrand8;
        internal TextBlock ItemBrandName8;
        internal Label ItemBrandPrice8;
        internal Button btnItemBrand9;
        internal TextBlock ItemBrandName9;
        internal Label ItemBrandPrice9;
        internal Button btnItemBrand10;
        internal TextBlock ItemBrandName10;
        internal Label ItemBrandPrice10;
        internal Button btnItemBrand11;
        internal TextBlock ItemBrandName11;
        internal Label ItemBrandPrice11;
        internal Button btnItemBrand12;
        internal TextBlock ItemBrandName12;
        internal Label ItemBrandPrice12;
        internal Button btnItemBrand13;
        internal TextBlock ItemBrandName13;
        internal Label ItemBrandPrice13;
        internal Button btnItemBrand14;
        internal TextBlock ItemBrandName14;
        internal Label ItemBrandPrice14;
        internal Button btnItemBrand15;
        internal TextBlock ItemBrandName15;
        internal Label ItemBrandPrice15;
        internal Button btnNext_ItemBrand;
        /// <summary>
        /// A single label declared between the brand panel and the invoice grid.
        /// </summary>
        internal Label lblCustomerOption;
        /// <summary>
        /// grdInvoice contains dgInvoice, a DataGrid, and the row-level buttons declared after it.
        /// </summary>
        internal Grid grdInvoice;
        internal DataGrid dgInvoice;
        /// <summary>
        /// Seven plain buttons for the invoice grid, followed by btnEditDetail.
        /// </summary>
        internal Button btnExpand;
        internal Button btnDelete;
        internal Button btnChangePrice;
        internal Button btnUp;
        internal Button btnPlus;
        internal Button btnMinus;
        internal Button btnDown;
        /// <summary>
        /// btnEditDetail is a ToggleButton, so it holds its own checked state apart from the bool
        /// fields above.
        /// </summary>
        internal ToggleButton btnEditDetail;
        /// <summary>
        /// Two sets of six total labels with different members: the set ending in 2 includes
        /// lblUpcharge2, while the unsuffixed set has lblMisc instead and adds lblTotalAmt.
        /// </summary>
        internal Label lblTotalAmt2;
        internal Label lblTotalPcs2;
        internal Label lblSubtotal2;
        internal Label lblUpcharge2;
        internal Label lblDiscount2;
        internal Label lblTax2;
        internal Label lblTotalPcs;
        internal Label lblSubtotal;
        internal Label lblDiscount;
        internal Label lblMisc;
        internal Label lblTax;
        internal Label lblTotalAmt;
        /// <summary>
        /// Four numbered labels, declared 02, 01, 03, 04.
        /// </summary>
        internal Label lbl02;
        internal Label lbl01;
        internal Label lbl03;
        internal Label lbl04;
        /// <summary>
        /// dgUpcharge is a second DataGrid, separate from dgInvoice.
        /// </summary>
        internal DataGrid dgUpcharge;
        /// <summary>
        /// The last two declarations are ToggleButtons, each keeping its own checked state.
        /// </summary>
        internal ToggleButton btnNoTag;
        internal ToggleButton btnNoDiscount;

    }
}
