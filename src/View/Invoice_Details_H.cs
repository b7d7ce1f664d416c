/*
 * Declares two plain data holders with no behavior: one for an invoice line with its slip item
 * options, and one for an edit history row. Prices, balances and dates are kept as strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using MainModule.Model;
using System.Data.SqlClient;

namespace MainModule.View
{
    class InvoiceDetailsH
    {
        public Guid InvID { get; set; }
        public string Category { get; set; }
        public int Pieces { get; set; }
        public string ItemDescription { get; set; }
        public string Price { get; set; }
        public string Balance { get; set; }
        /// <summary>
        /// Nothing here creates this list, so it stays null until a caller assigns one.
        /// </summary>
        public List<SlipItemOption> listSlipItemOptions { get; set; }

    }
    class EditedHistory 
    {
        public int PID { get; set; }
        public int No { get; set; }
        public string EditedDate { get; set; }
        public int Pieces { get; set; }
        public string Price { get; set; }


    }
}
