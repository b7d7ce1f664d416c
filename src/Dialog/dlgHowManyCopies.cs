/*
 * Collects print settings in a modal dialog. The caller sets the public properties, Load copies
 * them onto the screen, and OK parses the boxes back into the properties before closing with
 * DialogResult.OK. A single keypad types into whichever number box last took focus. Outside
 * EditMode the edit group is hidden and only TotalCopies is read back from the screen.
 */
using System;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Drop
{
    /// <summary>
    /// Asks how many copies of the ticket to print. In EditMode it also asks which copy
    /// (WhatCopies: 1 customer, 2 store, 3 shirt slip), how many dry-clean and shirt tags, and
    /// whether the alteration price message prints. OK returns the values; Cancel stops printing.
    /// </summary>
    public partial class dlgHowManyCopies : Form
    {
        public bool EditMode { get; set; }
        public int TotalCopies { get; set; }
        public int WhatCopies { get; set; }
        public int NoDCTag { get; set; }
        public int NoShirtTag { get; set; }
        public int AlterationMessage { get; set; }
        public bool DCTag { get; set; }
        public bool ShirtTag { get; set; }

        public dlgHowManyCopies()
        {
            InitializeComponent();
            // These defaults hold only if the caller sets nothing before showing: one copy, store
            // copy.
            TotalCopies = 1;
            WhatCopies = 2;
        }

        private void dlgHowManyCopies_Load(object sender, EventArgs e)
        {
            txtCopies.Text = TotalCopies.ToString();
            txtDCTag.Text = NoDCTag.ToString();
            txtShirtTag.Text = NoShirtTag.ToString();
            // Only the value 1 checks the box; any other value leaves it unchecked.
            chkAlteration.Checked = (AlterationMessage == 1);
            rbCustomer.Checked = (WhatCopies == 1);
            rbStore.Checked = (WhatCopies == 2);
            rbShirt.Checked = (WhatCopies == 3);
            grpEdit.Visible = EditMode;
            // The keypad types into the copies box until txtNumber_Enter moves it to another
            // number box.
            keypad.Target = txtCopies;
            txtCopies.Focus();
        }

        private void txtNumber_Enter(object sender, EventArgs e)
        {
            keypad.Target = (TextBox)sender;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int copies, dcTag, shirtTag;
            // All three boxes must hold whole numbers of zero or more, even when the tag boxes are
            // hidden. A blank, non-numeric or negative entry shows a message and leaves the dialog
            // open with no property changed.
            if (!int.TryParse(txtCopies.Text, out copies) || copies < 0
                || !int.TryParse(txtDCTag.Text, out dcTag) || dcTag < 0
                || !int.TryParse(txtShirtTag.Text, out shirtTag) || shirtTag < 0)
            {
                dlgOK dlg = new dlgOK();
                dlg.StrInformation = "Please enter a number.";
                dlg.ShowDialog();
                return;
            }

            TotalCopies = copies;
            if (EditMode)
            {
                NoDCTag = dcTag;
                NoShirtTag = shirtTag;
                AlterationMessage = chkAlteration.Checked ? 1 : 0;
                // If no radio button is checked, WhatCopies keeps its earlier value.
                if (rbCustomer.Checked)
                    WhatCopies = 1;
                else if (rbStore.Checked)
                    WhatCopies = 2;
                else if (rbShirt.Checked)
                    WhatCopies = 3;
            }
            // The flags follow the stored counts, so outside EditMode they reflect what the caller
            // passed in; for example, NoDCTag 2 gives DCTag true.
            DCTag = NoDCTag > 0;
            ShirtTag = NoShirtTag > 0;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
