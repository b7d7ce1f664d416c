/*
 * Declares the instance state of one part of a partial UserControl class: piece counters, mode
 * flags, price and upcharge amounts, slip identifiers and item lists. Only private fields appear
 * here, with no methods. Fields without an initializer start at their type's default value, and
 * each control instance keeps its own copy.
 */
using POSLink;
using Spire.Pdf;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Linq.Expressions;
using System.Windows.Threading;
using System.Runtime.InteropServices;

namespace MainModule.Drop
{
    /// <summary>
    /// DropOff2.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DropOff2 : UserControl
    {
        decimal pickupAmount = 0;
        int Page_intCurrentUpchargePanel = 0;
        int Page_intCurrentGroup = 0;
        int Page_intMergeOrSeperate = 0;
        bool Page_boEditDetailMode = false;
        bool Page_boGridInvoiceTouched = false;
        bool Page_keyPadClickStarted = false;

        int Page_intLaundryPcs = 0;
        int Page_intShirtPcs = 0;
        int Page_intBoxPcs = 0;
        int Page_intHHPcs = 0;
        int Page_intDryCleaningPcs = 0;
        int Page_intAlterationPcs = 0;
        int Page_intHouseHoldPcs = 0;
        int Page_intOthersPcs = 0;
        int Page_customerID = 0;
        int Page_DueYear = 0;
        bool Page_boEditMode = false;
        bool Page_boHoldMode = false;
        bool Page_boQuickMode = false;
        int Page_intQuickTotalPcs = 0;
        int Page_intInvoicePID = 0;
        decimal Page_currentItemTaxRate = 0.0M;
        decimal Page_PrepaidAmount = 0.0M;
        decimal Page_PrepaidDiscountAmt = 0.0M;
        int Page_PrepaidPayType = 0;
        bool Page_Alteration = false;
        bool Page_boBox = false;

        /// <summary>
        /// These start as empty strings rather than null, so string operations on them do not throw
        /// before they are assigned.
        /// </summary>
        string Page_BusinessHour1 = "";
        string Page_BusinessHour2 = "";
        string Page_BusinessHour3 = "";
        string Page_BusinessHour4 = "";

        /// <summary>
        /// The initializer runs once, when the control is constructed. The default is therefore one
        /// day after General.GetCurrentDateTime at that moment, not at the time the field is read.
        /// </summary>
        DateTime Page_DueDateTime = General.GetCurrentDateTime().AddDays(1);
        /// <summary>
        /// new DateTime() yields the same value as default(DateTime), matching the unassigned dtDue
        /// below.
        /// </summary>
        DateTime Page_OriginalDropDateTime = new DateTime();

        decimal Page_ShirtDicPrice = 0.0M;
        decimal Page_ShirtBoxUpcharge = 0.0M;
        decimal Page_ShirtNoStarchUp = 0.0M;
        decimal Page_ShirtLIStarchUp = 0.0M;
        decimal Page_ShirtMDStarchUp = 0.0M;
        decimal Page_ShirtHVStarchUp = 0.0M;
        decimal Page_ShirtEHStarchUp = 0.0M;

        bool Page_OneCopyFlag = false;

        bool boSameDayService = false;
        bool boPrepayDiscount = false;

        DateTime dtDue;

        ScrollViewer _scrollViewer;

        /// <summary>
        /// These Guid fields have no initializer, so they hold Guid.Empty until assigned;
        /// OLDEditVersion likewise starts at 0.
        /// </summary>
        Guid slipGuid;
        Guid slipItemGuid;
        Guid currentSLipItemGUid;
        Guid OLDSlipGuid;
        Guid OLDSlipItemGuid;
        int OLDEditVersion;

        /// <summary>
        /// Starts as an empty list, unlike the list fields below, so it can be enumerated or added
        /// to right away.
        /// </summary>
        List<Item> _itemsByGroup = new List<Item>();

        int intCurrentItemMaxNum = 0;
        int intCurrentItemPageNo = 0;

        /// <summary>
        /// These six lists have no initializer and stay null until assigned. Calling members on
        /// them before that throws NullReferenceException.
        /// </summary>
        List<ItemUpcharge> itemUpchargesByItem;
        List<ItemUpchargeTemplate> itemUpchargesTemplate;
        List<ItemUpchargeTemplate> colorUpchargesByItem;
        List<ItemUpchargeTemplate> brandUpchargesByItem;
        List<ItemUpchargeTemplate> starchPatternUpchargesByItem;
        List<ItemUpchargeTemplate> fabricUpchargesByItem;

        /// <summary>
        /// customer and slip are null until assigned.
        /// </summary>
        CustomerSimply customer;
        Slip slip;
         
        /// <summary>
        /// Also null until assigned, like the upcharge lists above.
        /// </summary>
        List<SlipItem> slipItems;
        List<SlipItemOption> slipItemOptions;

        /// <summary>
        /// One declaration creates four DateTime fields, each holding default(DateTime).
        /// </summary>
        DateTime dtt, dtt2, dtt3, dtt4;

        decimal decStarchPrice = 0.0M;

        int intCurrentItemUpchargeMaxNum = 0;
        int intCurrentColorMaxNum = 0;
        int intCurrentFabricMaxNum = 0;
        int intCurrentBrandMaxNum = 0;
        int intCurrentStarchMaxNum = 0;

        decimal DryCleanTotalAmtForDiscount = 0;

        /// <summary>
        /// No initializers, so these four counters start at 0.
        /// </summary>
        int EditCopies;
        int PrintAlterPriceMessage;

        int EditedNoDCTag;
        int EditedNoShirtTag;

        #region [ Hardware - Customer Display (VFD) ]
        /// <summary>
        /// These counters are separate fields from the similarly named Page_int…Pcs fields above.
        /// Both sets start at zero, and nothing here keeps them in step.
        /// </summary>
        int Page_DryCleaningPcs = 0;
        int Page_LaundryPcs = 0;
        int Page_ShirtPcs = 0;
        int Page_HHPcs = 0;
        int Page_PressPcs = 0;
        int Page_AlterationPcs = 0;
        int Page_HouseHoldPcs = 0;
        int Page_OthersPcs = 0;

        /// <summary>
        /// Five starch counters, one per level, each starting at 0.
        /// </summary>
        int intNoStarch = 0;
        int intLgtStarch = 0;
        int intMedStarch = 0;
        int intHvyStarch = 0;
        int intExtHvyStarch = 0;

        /// <summary>
        /// Five box counters mirroring the starch counters above, each starting at 0.
        /// </summary>
        int intNoBox = 0;
        int intLgtBox = 0;
        int intMedBox = 0;
        int intHvyBox = 0;
        int intExtHvyBox = 0;
        #endregion
        #region [ Discount Process (Except Discount) ]
        //Except Discount 처리를 위한 변수 boExceptDiscount, decCurrentDiscountAmt
        //Except Discount 처리를 위한 구문(1/2) - 해당 Discount가 별도로 적용되지 않았는지 체크
        bool boExceptDiscount = false;
        decimal decCurrentDiscountAmt = 0;
        #endregion
    }
}
