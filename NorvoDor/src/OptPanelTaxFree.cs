/*
 * A Windows Forms option panel that collects a passenger's name, surname, address, country and the
 * number entered beside the passport label, each in an upper-casing text box, and exposes the
 * current text of each box through read-only properties.
 */
using System.Windows.Forms;

namespace NorvoDor
{
    public class OptPanelTaxFree : OptionPanel
    {
        #region Variables

        private Label lblPassengerName;
        private TextBox txtPassengerName;
        private Label lblPassengerAddress;
        private TextBox txtPassengerAddress;
        private Label lblCountry;
        private TextBox txtPassengerCountry;
        private Label lblPasswordNo;
        private TextBox txtPassengerSurname;
        private TextBox txtPasswordNo;

        #endregion

        #region OwnVariables

        /// <summary>
        /// Each property reads the box's live Text, so callers get whatever is typed at call time,
        /// already upper-cased and capped by that box's MaxLength.
        /// </summary>
        public string PassengerAddress { get { return this.txtPassengerAddress.Text; } }

        public string PassengerName { get { return this.txtPassengerName.Text; } }

        public string PassengerSurname { get { return this.txtPassengerSurname.Text; } }

        public string PassengerCountry { get { return this.txtPassengerCountry.Text; } }

        public string PasswordNo { get { return this.txtPasswordNo.Text; } }

        #endregion

        #region Operations

        public OptPanelTaxFree()
        {
            InitializeComponent();
        }

        #endregion

        #region InitializeComponent

        private void InitializeComponent()
        {
            this.txtPasswordNo = new System.Windows.Forms.TextBox();
            this.lblPasswordNo = new System.Windows.Forms.Label();
            this.txtPassengerName = new System.Windows.Forms.TextBox();
            this.lblPassengerAddress = new System.Windows.Forms.Label();
            this.txtPassengerAddress = new System.Windows.Forms.TextBox();
            this.lblCountry = new System.Windows.Forms.Label();
            this.lblPassengerName = new System.Windows.Forms.Label();
            this.txtPassengerCountry = new System.Windows.Forms.TextBox();
            this.txtPassengerSurname = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtPasswordNo
            // 
            this.txtPasswordNo.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtPasswordNo.Location = new System.Drawing.Point(109, 67);
            this.txtPasswordNo.MaxLength = 20;
            this.txtPasswordNo.Name = "txtPasswordNo";
            this.txtPasswordNo.Size = new System.Drawing.Size(195, 20);
            this.txtPasswordNo.TabIndex = 34;
            // 
            // lblPasswordNo
            // 
            this.lblPasswordNo.AutoSize = true;
            this.lblPasswordNo.Location = new System.Drawing.Point(3, 70);
            this.lblPasswordNo.Name = "lblPasswordNo";
            this.lblPasswordNo.Size = new System.Drawing.Size(96, 13);
            this.lblPasswordNo.TabIndex = 32;
            this.lblPasswordNo.Text = "Pasaport Numarası";
            // 
            // txtPassengerName
            // 
            this.txtPassengerName.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtPassengerName.Location = new System.Drawing.Point(109, 0);
            this.txtPassengerName.MaxLength = 20;
            this.txtPassengerName.Name = "txtPassengerName";
            this.txtPassengerName.Size = new System.Drawing.Size(129, 20);
            this.txtPassengerName.TabIndex = 28;
            // 
            // lblPassengerAddress
            // 
            this.lblPassengerAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblPassengerAddress.Location = new System.Drawing.Point(3, 21);
            this.lblPassengerAddress.Name = "lblPassengerAddress";
            this.lblPassengerAddress.Size = new System.Drawing.Size(100, 21);
            this.lblPassengerAddress.TabIndex = 30;
            this.lblPassengerAddress.Text = "Yolcu Adresi";
            this.lblPassengerAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPassengerAddress
            // 
            this.txtPassengerAddress.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtPassengerAddress.Location = new System.Drawing.Point(109, 21);
            this.txtPassengerAddress.MaxLength = 40;
            this.txtPassengerAddress.Name = "txtPassengerAddress";
            this.txtPassengerAddress.Size = new System.Drawing.Size(195, 20);
            this.txtPassengerAddress.TabIndex = 31;
            // 
            // lblCountry
            // 
            this.lblCountry.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblCountry.Location = new System.Drawing.Point(3, 47);
            this.lblCountry.Name = "lblCountry";
            this.lblCountry.Size = new System.Drawing.Size(100, 21);
            this.lblCountry.TabIndex = 26;
            this.lblCountry.Text = "Yolcunun Ülkesi :";
            this.lblCountry.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPassengerName
            // 
            this.lblPassengerName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblPassengerName.Location = new System.Drawing.Point(3, 0);
            this.lblPassengerName.Name = "lblPassengerName";
            this.lblPassengerName.Size = new System.Drawing.Size(109, 21);
            this.lblPassengerName.TabIndex = 25;
            this.lblPassengerName.Text = "Yolcu Adı /Soyadı:";
            this.lblPassengerName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPassengerCountry
            // 
            this.txtPassengerCountry.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtPassengerCountry.Location = new System.Drawing.Point(109, 44);
            this.txtPassengerCountry.MaxLength = 20;
            this.txtPassengerCountry.Name = "txtPassengerCountry";
            this.txtPassengerCountry.Size = new System.Drawing.Size(195, 20);
            this.txtPassengerCountry.TabIndex = 33;
            // 
            // txtPassengerSurname
            // 
            this.txtPassengerSurname.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtPassengerSurname.Location = new System.Drawing.Point(239, 0);
            this.txtPassengerSurname.MaxLength = 20;
            this.txtPassengerSurname.Name = "txtPassengerSurname";
            this.txtPassengerSurname.Size = new System.Drawing.Size(65, 20);
            this.txtPassengerSurname.TabIndex = 29;
            // 
            // OptPanelTaxFree
            // 
            this.BackColor = System.Drawing.Color.RosyBrown;
            this.Controls.Add(this.txtPassengerSurname);
            this.Controls.Add(this.txtPasswordNo);
            this.Controls.Add(this.lblPasswordNo);
            this.Controls.Add(this.txtPassengerName);
            this.Controls.Add(this.lblPassengerAddress);
            this.Controls.Add(this.txtPassengerAddress);
            this.Controls.Add(this.lblCountry);
            this.Controls.Add(this.lblPassengerName);
            this.Controls.Add(this.txtPassengerCountry);
            this.Name = "OptPanelTaxFree";
            this.Size = new System.Drawing.Size(310, 101);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
