/*
 * Holds an income summary report's figures as text properties, grouped by source and payment
 * method, plus drop amounts and piece counts. It has no logic, so whatever fills it sets and
 * formats every value, including totals.
 */
namespace MainModule.Report
{
    public class IncomeSummary
    {
        /// <summary>
        /// Each amount is a string, so no arithmetic or number formatting happens here, and an
        /// unset property stays null.
        /// </summary>
        public string strPickup_Cash { get; set; }
        public string strPickup_CC { get; set; }
        public string strPickup_Check { get; set; }
        public string strPickup_Total { get; set; }

        public string strPrepay_Cash { get; set; }
        public string strPrepay_CC { get; set; }
        public string strPrepay_Check { get; set; }
        public string strPrepay_Total { get; set; }
      
        public string strAccount_Cash { get; set; }
        public string strAccount_CC { get; set; }
        public string strAccount_Check { get; set; }
        public string strAccount_Total { get; set; }

        public string strOthers_Cash { get; set; }
        public string strOthers_CC { get; set; }
        public string strOthers_Check { get; set; }
        public string strOthers_Total { get; set; }

        /// <summary>
        /// These totals are stored, not derived from the rows above, and nothing here checks that
        /// they add up.
        /// </summary>
        public string strTotal_Cash { get; set; }
        public string strTotal_CC { get; set; }
        public string strTotal_Check { get; set; }

        public string strGrandTotal { get; set; }
        /// <summary>
        /// The period is free text like every other property.
        /// </summary>
        public string strPeriod { get; set; }

        public string strDCAmt_Drop { get; set; }
        public string strLDAmt_Drop { get; set; }
        public string strALAmt_Drop { get; set; }
        public string strPOAmt_Drop { get; set; }
        public string strOTAmt_Drop { get; set; }
        public string strDiscount_Drop { get; set; }
        public string strTax_Drop { get; set; }
        public string strTotalAmt_Drop { get; set; }

        /// <summary>
        /// Piece counts are strings too, kept apart from the drop amounts above, with their own
        /// stored total.
        /// </summary>
        public string strDCPcs_Drop { get; set; }
        public string strLDPcs_Drop { get; set; }
        public string strALPcs_Drop { get; set; }
        public string strPOPcs_Drop { get; set; }
        public string strOTPcs_Drop { get; set; }
        public string strTotalPcs_Drop { get; set; }
    }
}
