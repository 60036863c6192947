/*
 * Option panel that collects an invoice serial, a sequence number and an identity number, each
 * exposed as a read-only string property. For electronic invoices, IsElectronicInvoiceOrArchive
 * hides the serial and sequence fields and moves the identity field up to the top row.
 */
using System.Windows.Forms;
using Settings;
using System.Drawing;

namespace NorvoDor
{
  public class OptPanelInvoice : OptionPanel
  {
    public OptPanelInvoice()
    {
      InitializeComponent();
    }

    internal void IsElectronicInvoiceOrArchive(bool isElectronic)
    {
      // Passing false changes nothing, so once the fields are hidden they stay hidden.
      if (isElectronic)
      {
        this.lblSSNNumber.Location = new Point(3, 3);
        this.txtSSNNumber.Location = new Point(109, 5);

        this.lblInvoiceSerial.Visible = false;
        txtInvSerial.Visible = false;
        txtInvoiceNr.Visible = false;
      }
    }

    #region Kod Blogu

    private TextBox txtInvoiceNr;
    private Label lblSSNNumber;
    private Label lblInvoiceSerial;
    private TextBox txtSSNNumber;
    private TextBox txtInvSerial;
      
      public string InvoiceSerial {
         get { return txtInvSerial.Text; } 
      }

      public string InvoiceSeqNumber {
         get { return txtInvoiceNr.Text; } 
      }

      public string SSNNumber {
         get { return txtSSNNumber.Text; } 
      }

    private void InitializeComponent()
    {
      this.txtInvoiceNr = new System.Windows.Forms.TextBox();
      this.lblSSNNumber = new System.Windows.Forms.Label();
      this.lblInvoiceSerial = new System.Windows.Forms.Label();
      this.txtSSNNumber = new System.Windows.Forms.TextBox();
      this.txtInvSerial = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // txtInvoiceNr
      // 
      this.txtInvoiceNr.Location = new System.Drawing.Point(185, 5);
      this.txtInvoiceNr.MaxLength = 12;
      this.txtInvoiceNr.Name = "txtInvoiceNr";
      this.txtInvoiceNr.Size = new System.Drawing.Size(119, 20);
      this.txtInvoiceNr.TabIndex = 28;
      // 
      // lblSSNNumber
      // 
      this.lblSSNNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
      this.lblSSNNumber.Location = new System.Drawing.Point(3, 30);
      this.lblSSNNumber.Name = "lblSSNNumber";
      this.lblSSNNumber.Size = new System.Drawing.Size(100, 21);
      this.lblSSNNumber.TabIndex = 26;
      this.lblSSNNumber.Text = "VKN / TCKN";
      this.lblSSNNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblInvoiceSerial
      // 
      this.lblInvoiceSerial.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
      this.lblInvoiceSerial.Location = new System.Drawing.Point(3, 3);
      this.lblInvoiceSerial.Name = "lblInvoiceSerial";
      this.lblInvoiceSerial.Size = new System.Drawing.Size(100, 21);
      this.lblInvoiceSerial.TabIndex = 25;
      this.lblInvoiceSerial.Text = "Seri/Sıra No:";
      this.lblInvoiceSerial.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // txtSSNNumber
      // 
      this.txtSSNNumber.Location = new System.Drawing.Point(109, 31);
      this.txtSSNNumber.MaxLength = 11;
      this.txtSSNNumber.Name = "txtSSNNumber";
      this.txtSSNNumber.Size = new System.Drawing.Size(195, 20);
      this.txtSSNNumber.TabIndex = 29;
      // 
      // txtInvSerial
      // 
      this.txtInvSerial.Location = new System.Drawing.Point(109, 5);
      this.txtInvSerial.MaxLength = 6;
      this.txtInvSerial.Name = "txtInvSerial";
      this.txtInvSerial.Size = new System.Drawing.Size(73, 20);
      this.txtInvSerial.TabIndex = 27;
      // 
      // OptPanelInvoice
      // 
       this.BackColor = System.Drawing.Color.RosyBrown;
      this.Controls.Add(this.txtInvoiceNr);
      this.Controls.Add(this.lblSSNNumber);
      this.Controls.Add(this.lblInvoiceSerial);
      this.Controls.Add(this.txtSSNNumber);
      this.Controls.Add(this.txtInvSerial);
      this.Name = "OptPanelInvoice";
      this.Size = new System.Drawing.Size(310, 60);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }

}
