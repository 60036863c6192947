/*
 * Base dialog that creates a cancel and a submit button, colours the form and both buttons, and
 * centres itself over its parent. Submit runs the overridable OnSubmitForm, which by default
 * closes with OK, while cancel always closes with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorvoDor
{
    public class InputAbsParent : Form
    {
        protected Button btnCancel;
        protected Button btnSubmit;

        public InputAbsParent()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterParent;
            BackColor = Color.FromArgb(255, 200, 150, 150);
            btnCancel.BackColor = Color.FromArgb(255, 250, 0, 0);
            btnSubmit.BackColor = Color.FromArgb(255, 10, 180, 10);
        }

        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(275, 226);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 26;
            this.btnCancel.Text = "İptal";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSubmit
            // 
            this.btnSubmit.Location = new System.Drawing.Point(356, 226);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(75, 23);
            this.btnSubmit.TabIndex = 25;
            this.btnSubmit.Text = "Tamam";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // InputForm
            // 
            this.ClientSize = new System.Drawing.Size(443, 261);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSubmit);
            this.Name = "InputForm";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Hook for subclasses; an override that skips the base call leaves the dialog open.
        /// </summary>
        protected virtual void OnSubmitForm()
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnSubmit_Click(object sender, EventArgs e)
        {
            OnSubmitForm();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

    }
}
