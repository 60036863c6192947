/*
 * Shows a modal dialog with a bordered, centred message label above the cancel and submit buttons
 * inherited from InputAbsParent. ShowMessage builds the dialog, puts the detail text in the label
 * through SetCustoms and returns the DialogResult of ShowDialog.
 */
using System.Windows.Forms;
using System.Drawing;
namespace NorvoDor
{
    public class InputConfirm : InputAbsParent
    {
        private Label lblDescription;
        public InputConfirm()
        {
            // InitializeComponent must run first because it creates lblDescription, which the
            // styling lines below would otherwise reach as null.
            InitializeComponent();
            // Alpha 255 keeps the yellow fully opaque.
            lblDescription.BackColor = Color.FromArgb(255, 240, 240, 0);
            lblDescription.ForeColor = Color.DarkBlue;
            lblDescription.Font = new Font("Comic Sans Serif", 16);
        }

        private void InitializeComponent()
        {
            this.lblDescription = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(63, 68);
            // 
            // btnSubmit
            // 
            this.btnSubmit.Location = new System.Drawing.Point(144, 68);
            // 
            // lblDescription
            // 
            this.lblDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblDescription.Location = new System.Drawing.Point(2, 3);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(249, 58);
            this.lblDescription.TabIndex = 28;
            this.lblDescription.Text = "Description";
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // InputConfirm
            // 
            this.ClientSize = new System.Drawing.Size(255, 92);
            this.Controls.Add(this.lblDescription);
            this.Name = "InputConfirm";
            this.Controls.SetChildIndex(this.btnSubmit, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.lblDescription, 0);
            this.ResumeLayout(false);

        }

        public void SetCustoms(string caption, string message)
        {
            this.lblDescription.Text = message;
        }

        /// <summary>
        /// It blocks until the dialog closes.
        /// </summary>
        public static DialogResult ShowMessage(string caption, string detail)
        {
            using (InputConfirm objInput = new InputConfirm())
            {
                objInput.SetCustoms(caption, detail);
                return objInput.ShowDialog();
            }
        }

    }
}
