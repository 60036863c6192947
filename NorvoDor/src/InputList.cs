/*
 * Shows a modal picker with a caption and a dropdown, and GetValue returns the zero-based index of
 * the chosen item. The submit and cancel buttons come from the base dialog and are repositioned
 * here.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using IntegrationCore;

namespace NorvoDor
{
    public class InputList : InputAbsParent
    {
        private System.Windows.Forms.Label lblDefinition;
        private ComboBox cmbItems;

        public InputList()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public void SetCustoms(string definition, List<string> labels)
        {
            lblDefinition.Text      = definition;
            cmbItems.Items.AddRange(labels.ToArray());
            // Selecting index 0 needs at least one label, so an empty list makes this assignment
            // throw; a second call adds to the existing items instead of replacing them.
            cmbItems.SelectedIndex  = 0;
        }

        public int GetValue()
        {
            return cmbItems.SelectedIndex;
        }    

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblDefinition  = new System.Windows.Forms.Label();
            this.cmbItems       = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();

            // btnsys
            btnCancel.Location  = new System.Drawing.Point(133, 45);
            btnSubmit.Location  = new System.Drawing.Point(214, 45);

            // lblDefinition
            this.lblDefinition.Font     = new System.Drawing.Font("Microsoft Sans Serif", 12);
            this.lblDefinition.Location = new System.Drawing.Point(4, 9);
            this.lblDefinition.Name     = "lblDefinition";
            this.lblDefinition.Size     = new System.Drawing.Size(128, 24);
            this.lblDefinition.TabIndex = 22;
            this.lblDefinition.Text     = "Tanım: ";

            // cmbItems
            this.cmbItems.FormattingEnabled = true;
            this.cmbItems.Location = new System.Drawing.Point(133, 9);
            this.cmbItems.Name = "cmbItems";
            this.cmbItems.Size = new System.Drawing.Size(147, 21);
            this.cmbItems.TabIndex = 25;

            // InputList
            this.ClientSize = new System.Drawing.Size(292, 74);
            this.Controls.Add(this.cmbItems);
            this.Controls.Add(this.lblDefinition);
            this.Name = "InputList";
            this.Controls.SetChildIndex(this.lblDefinition, 0);
            this.Controls.SetChildIndex(this.cmbItems, 0);
            this.Controls.SetChildIndex(this.btnSubmit, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
