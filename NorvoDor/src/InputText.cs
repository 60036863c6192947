/*
 * Collects one line of text under a caption: SetCustoms sets the caption, length limit and
 * optional masking, and GetValue returns whatever is currently in the box.
 */
using System.Windows.Forms;
using System.Drawing;
using Settings;

namespace NorvoDor
{
  public class InputText : InputAbsParent
  {
    public InputText()
    {
      InitializeComponent();
      StartPosition = FormStartPosition.CenterParent;
    }

    /// <summary>
    /// Masking can be turned on but a false call never clears an earlier mask. Zero MaxLength means
    /// no limit.
    /// </summary>
    public void SetCustoms(string definition, int maxLength, bool passChar)
    {
      lblDefinition.Text = definition;
      if (passChar)
        txtInput.PasswordChar = '*';
      txtInput.MaxLength = maxLength;
    }

    public string GetValue()
    {
      return txtInput.Text;
    }

    #region Kod Bloğu

    private Label lblDefinition;
    private TextBox txtInput;

    /// <summary>
    /// The cancel and submit buttons come from the base class; this method only moves them below
    /// the text box and brings them to the front of the control order.
    /// </summary>
    private void InitializeComponent()
    {
      lblDefinition = new Label();
      txtInput = new TextBox();
      SuspendLayout();
      // 
      // btnCancel
      // 
      btnCancel.Location = new Point(187, 48);
      // 
      // btnSubmit
      // 
      btnSubmit.Location = new Point(268, 48);
      // 
      // lblDefinition
      // 
      lblDefinition.Font = new Font("Microsoft Sans Serif", 12F);
      lblDefinition.Location = new Point(4, 9);
      lblDefinition.Name = "lblDefinition";
      lblDefinition.Size = new Size(128, 24);
      lblDefinition.TabIndex = 22;
      lblDefinition.Text = "Tanım: ";
      // 
      // txtInput
      // 
      txtInput.Font = new Font("Microsoft Sans Serif", 11F);
      txtInput.Location = new Point(138, 9);
      txtInput.Name = "txtInput";
      txtInput.Size = new Size(205, 24);
      txtInput.TabIndex = 25;
      // 
      // InputText
      // 
      ClientSize = new Size(347, 77);
      Controls.Add(txtInput);
      Controls.Add(lblDefinition);
      Name = "InputText";
      Controls.SetChildIndex(lblDefinition, 0);
      Controls.SetChildIndex(txtInput, 0);
      Controls.SetChildIndex(btnSubmit, 0);
      Controls.SetChildIndex(btnCancel, 0);
      ResumeLayout(false);
      PerformLayout();

    }

    #endregion

  }
}
