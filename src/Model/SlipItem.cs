/*
 * Holds one item line of a slip and the options attached to it, as plain mutable records with no
 * behavior. Every member is an auto-property with no validation, so the code that fills them must
 * keep totals, piece counts and cross-references consistent. Both classes carry [Serializable], so
 * the runtime serializer can copy or persist a whole item together with its option lists.
 */
using System;
using System.Collections.Generic;

namespace MainModule.Model
{
    /// <summary>
    /// The serializer walks every backing field, including both lists, so any type stored in them
    /// must also be serializable or serializing a populated item fails.
    /// </summary>
    [Serializable]
    public class SlipItem
    {
        /// <summary>
        /// Defaults to Guid.Empty until assigned; the class never generates one.
        /// </summary>
        public Guid ID
        {
            get; set;
        }

        public Guid InvoiceID
        {
            get; set;
        }
        /// <summary>
        /// A string here while SlipItemOption.InvoiceNo is an int, so comparing the two needs a
        /// conversion.
        /// </summary>
        public string InvoiceNo
        {
            get; set;
        }
        public int SerialNo
        {
            get; set;
        }
        public int SerialRefNo
        {
            get; set;
        }
        public int GroupID
        {
            get; set;
        }
        public int ItemID
        {
            get; set;
        }
        public string ItemDescription
        {
            get; set;
        }
        /// <summary>
        /// Nothing here relates Quantity, Pieces, UnitPieces and RemainPieces; for example, Pieces
        /// is not computed from Quantity times UnitPieces, so callers set each one.
        /// </summary>
        public int Quantity
        {
            get; set;
        }
        public int Pieces
        {
            get; set;
        }

        public int UnitPieces
        {
            get; set;
        }
        public decimal Subtotal
        {
            get; set;
        }

        /// <summary>
        /// Subtotal, SubtotalButAL and SubtotalAL are stored independently; no code here keeps the
        /// first equal to the sum of the other two.
        /// </summary>
        public decimal SubtotalButAL
        {
            get; set;
        }
        public decimal SubtotalAL
        {
            get; set;
        }

        public int ALCode
        {
            get; set;
        }
        public string ItemCode
        {
            get; set;
        }

        public decimal Discount
        {
            get; set;
        }
        public decimal Upcharge
        {
            get; set;
        }
        public decimal Tax
        {
            get; set;
        }
        public decimal Env
        {
            get; set;
        }
        /// <summary>
        /// Stored rather than derived from Subtotal, Discount, Upcharge, Tax and Env, so changing
        /// any of those leaves it stale until the caller recomputes it.
        /// </summary>
        public decimal FinalPrice
        {
            get; set;
        }
        public decimal UnitPrice
        {
            get; set;
        }

        /// <summary>
        /// These eight piece counts pair by prefix with the eight amount properties below; neither
        /// group is summed or checked against Pieces or Subtotal here.
        /// </summary>
        public int DCPcs
        {
            get; set;
        }
        public int LDPcs
        {
            get; set;
        }
        public int ALPcs
        {
            get; set;
        }
        public int POPcs
        {
            get; set;
        }
        public int OTPcs
        {
            get; set;
        }
        public int ShirtPcs
        {
            get; set;
        }

        public int ZZPcs
        {
            get; set;
        }

        public int WFPcs
        {
            get; set;
        }

        public decimal DCAmount
        {
            get; set;
        }
        public decimal LDAmount
        {
            get; set;
        }
        public decimal ALAmount
        {
            get; set;
        }
        public decimal POAmount
        {
            get; set;
        }
        public decimal OTAmount
        {
            get; set;
        }
        public decimal ShirtAmount
        {
            get; set;
        }

        public decimal ZZAmount
        {
            get; set;
        }

        public decimal WFAmount
        {
            get; set;
        }

        public decimal Payment
        {
            get; set;
        }

        /// <summary>
        /// An unset DateTime holds DateTime.MinValue rather than null, so tests for a missing date
        /// must compare against that value.
        /// </summary>
        public DateTime PickupDate
        {
            get; set;
        }

        public int PickupEmpID
        {
            get; set;
        }

        public DateTime CreateDate
        {
            get; set;
        }

        public int CreateEmpID
        {
            get; set;
        }

        public string Comment
        {
            get; set;
        }

        public int RemainPieces
        {
            get; set;
        }
        public bool IsFuturePrice
        {
            get; set;
        }
        public bool IsPictureTaken
        {
            get; set;
        }

        public bool IsSplit
        {
            get; set;
        }

        public bool IsSeperate
        {
            get; set;
        }

        public DateTime EditDate
        {
            get; set;
        }
        
        public int WorkCode
        {
            get; set;
        }
        public bool Active
        {
            get; set;
        }
        public bool Updated
        {
            get; set;
        }

        /// <summary>
        /// Defaults to 0, so an unset index looks the same as the first position.
        /// </summary>
        public int intButtonIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Neither list is initialized, so both are null on a new instance until a list is
        /// assigned.
        /// </summary>
        public List<SlipItemOption> listSlipItemOptions { get; set; }

        public List<AlterationOption> listAlterationItemOptions { get; set; }

        /// <summary>
        /// Text, unlike the decimal UnitPrice, so arithmetic on it needs parsing first.
        /// </summary>
        public string ByPoundUnitPrice { get; set; }
    }

    [Serializable]
    public class SlipItemOption
    {
        public int ID
        {
            get; set;
        }

        /// <summary>
        /// Same Guid type as SlipItem.ID; nothing here checks that the value matches any item.
        /// </summary>
        public Guid InvoiceItemID
        {
            get; set;
        }

        public string UpchargeGroupCode { get; set; }

        public int ItemOptionID
        {
            get; set;
        }

        public int InvoiceNo
        {
            get; set;
        }

        public int ItemSerialNo
        {
            get; set;
        }

        public string Description
        {
            get; set;
        }

        public int Quantity
        {
            get; set;
        }

        public string Comment
        {
            get; set;
        }
        /// <summary>
        /// Stored, not computed from Quantity and UnitPrice.
        /// </summary>
        public decimal Subtotal
        {
            get; set;
        }

        public decimal UnitPrice
        {
            get; set;
        }

        public int UnitPiece
        {
            get; set;
        }

        public bool IsStarch
        {
            get; set;
        }

        public bool IsAlteration
        {
            get; set;
        }

        public DateTime CreateDate
        {
            get; set;
        }

        public int CreateEmpID
        {
            get; set;
        }

        public bool isFuturePrice
        {
            get; set;
        }

        public DateTime EditDate
        {
            get; set;
        }

        public int Pieces
        {
            get; set;
        }

        public bool NoPrintPrice
        {
            get; set;
        }
    }
}
