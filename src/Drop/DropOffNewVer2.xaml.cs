/*
 * Holds the private state of a WPF user control as instance fields: counters, flags, prices,
 * dates, GUIDs, item and upcharge lists, and a SQL connection. Only a few fields have explicit
 * zero or false initializers. Every other field starts at its type's default: numbers read as
 * zero, bools as false, DateTimes as DateTime.MinValue, and references (lists included) as null
 * until code assigns them. The class implements IComponentConnector, the interface WPF uses to
 * connect XAML-named elements and events to a control.
 */
namespace MainModule.Drop
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Management;
    using System.Printing;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    using MainModule.Common;
    using MainModule.Model;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using POSLink;
    using Spire.Pdf;
    using zRCustomerList;
    using zBrCustomerList;

    public partial class DropOffNewVer2 : UserControl, IComponentConnector
    {
        /// <summary>
        /// The explicit zero matches decimal's default, so a read before any assignment yields 0.
        /// </summary>
        private decimal pickupAmount = 0;

        /// <summary>
        /// These int fields have no initializer and read as 0 until set.
        /// </summary>
        private int Page_intCurrentUpchargePanel;
        private int Page_intCurrentGroup;

        private int Page_intMergeOrSeperate;

        private bool Page_boEditDetailMode;
        private bool Page_boGridInvoiceTouched;

        private bool Page_keyPadClickStarted;


        private int Page_intDryCleaningPcs;
        private int Page_intAlterationPcs;
        private int Page_intHouseHoldPcs;
        private int Page_intOthersPcs;
        private int Page_customerID;

        private int Page_DueYear;

        private bool Page_boEditMode;

        private bool Page_boHoldMode;
        private bool Page_boQuickMode;
        private bool Page_boReprint;
        private int Page_intQuickTotalPcs;

        private int Page_intInvoicePID;

        private decimal Page_currentItemTaxRate;

        private decimal Page_PrepaidAmount;
        private decimal Page_PrepaidDiscountAmt;
        private int Page_PrepaidPayType;
        private decimal Page_PrepaidCredit;
        private bool Page_Alteration;

        private string Page_BusinessHour1;
        private string Page_BusinessHour2;
        private string Page_BusinessHour3;
        private string Page_BusinessHour4;
        /// <summary>
        /// Reads as DateTime.MinValue until assigned, so a comparison made before then treats it as
        /// earlier than any real date.
        /// </summary>
        private DateTime Page_DueDateTime;

        /// <summary>
        /// System.DateTime is the same type as the unqualified DateTime fields, so the full name
        /// changes nothing about how this field behaves.
        /// </summary>
        private System.DateTime Page_OriginalDropDateTime;
        /// <summary>
        /// These shirt price and starch upcharge amounts read as 0 until set, so a total summed
        /// earlier adds nothing for them.
        /// </summary>
        private decimal Page_ShirtDicPrice;
        private decimal Page_ShirtBoxUpcharge;
        private decimal Page_ShirtNoStarchUp;
        private decimal Page_ShirtLIStarchUp;
        private decimal Page_ShirtMDStarchUp;
        private decimal Page_ShirtHVStarchUp;
        private decimal Page_ShirtEHStarchUp;

        /// <summary>
        /// The explicit false is the same value a bool field gets by default.
        /// </summary>
        private bool Page_OneCopyFlag = false;

        private bool boSameDayService = false;

        private bool boPrepayDiscount = false;

        private decimal Page_EnvChargeFee;

        private DateTime dtDue;

        #region Private members

        private System.Windows.Controls.ScrollViewer _scrollViewer;
        private System.Guid slipGuid;
        private System.Guid slipItemGuid;
        private System.Guid currentSLipItemGUid;
        private System.Guid OLDSlipGuid;
        private System.Guid OLDSlipItemGuid;
        private int OLDEditVersion;
        /// <summary>
        /// Null until assigned, so reading Count or iterating it before then throws
        /// NullReferenceException.
        /// </summary>
        private List<Model.Item> _itemsByGroup;
        private int intCurrentItemMaxNum;
        private int intCurrentItemPageNo;
        /// <summary>
        /// Each upcharge list is a separate reference and starts null, so assigning one leaves the
        /// others null.
        /// </summary>
        private List<ItemUpcharge> itemUpchargesByItem;
        private List<ItemUpchargeTemplate> itemUpchargesTemplate;
        private List<ItemUpchargeTemplate> colorUpchargesByItem;
        private List<ItemUpchargeTemplate> brandUpchargesByItem;
        private List<ItemUpchargeTemplate> starchPatternUpchargesByItem;
        private List<ItemUpchargeTemplate> fabricUpchargesByItem;

        private CustomerSimply customer;

        private List<Model.SlipItemOption> slipItemOptions;

        private string customerProfileId;
        private string customerPaymentProfileId;
        private string customerShippingProfileID;
        private string cardExpDate;
        private DateTime dtt;

        private DateTime dtt2;

        private DateTime dtt3;
        private DateTime dtt4;

        /// <summary>
        /// A SqlConnection stays open from Open until Close or Dispose, so keeping it in a field
        /// lets one connection be used across several calls on this control.
        /// </summary>
        private System.Data.SqlClient.SqlConnection conNew;
        private decimal decStarchPrice;
        private int intCurrentItemUpchargeMaxNum;
        private int intCurrentColorMaxNum;
        private int intCurrentFabricMaxNum;
        private int intCurrentBrandMaxNum;
        private int intCurrentStarchMaxNum;
        /// <summary>
        /// These counters are set to 0 explicitly, the same value an int or decimal field has by
        /// default.
        /// </summary>
        private decimal DryCleanTotalAmtForDiscount = 0;
        private int EditCopies = 0;
        private int PrintAlterPriceMessage = 0;
        private int EditedNoDCTag = 0;
        private int EditedNoShirtTag = 0;
        /// <summary>
        /// A second set of piece counters, separate from the Page_int...Pcs fields above. Updating
        /// one set does not change the other.
        /// </summary>
        /// <summary>
        /// Starch counts and box counts are kept in parallel, one counter per level, for each of
        /// the five levels.
        /// </summary>
        /// <summary>
        /// Null until assigned, like the other lists.
        /// </summary>
        private List<string> InvoiceNosList;
        /// <summary>
        /// The false flag and zero amount match the defaults, so the discount reads as off and
        /// empty until assigned.
        /// </summary>
        private bool boExceptDiscount = false;
        private decimal decCurrentDiscountAmt = 0;

        #endregion Private members

    }
}
