/*
 * Dialog form for entering one decimal number: SetCustoms sets the caption, range and decimal
 * places, and GetValue reads the entered number.
 */
using System.Windows.Forms;
using System.Drawing;
using Settings;

namespace NorvoDor
{
  public class InputNumeric : InputAbsParent
  {
    public InputNumeric()
    {
      InitializeComponent();
    }

    public void SetCustoms(string definition, decimal minVal, decimal maxVal, int decimalPlaces)
    {
      lblDefinition.Text = definition;
      // NumericUpDown moves its current value into the new range, so the designer default of 1
      // shifts if minVal is above it.
      numerInput.Minimum = minVal;
      numerInput.Maximum = maxVal;
      numerInput.DecimalPlaces = decimalPlaces;
    }

    public decimal GetValue()
    {
      return numerInput.Value;
    }

    #region Kod Bloğu

    private Label lblDefinition;
    private NumericUpDown numerInput;

    private void InitializeComponent()
    {
      lblDefinition = new Label();
      numerInput = new NumericUpDown();
      ((System.ComponentModel.ISupportInitialize)(numerInput)).BeginInit();
      SuspendLayout();
      // 
      // btnCancel
      // 
      btnCancel.Location = new Point(103, 48);
      // 
      // btnSubmit
      // 
      btnSubmit.Location = new Point(184, 48);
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
      // numerInput
      // 
      numerInput.Font = new Font("Microsoft Sans Serif", 12F);
      numerInput.Location = new Point(138, 7);
      numerInput.Maximum = new decimal(new int[] 
                                       { 
                                         4000, 
                                         0, 
                                         0, 
                                         0
                                       });
          numerInput.Minimum = new decimal(new int[] 
                                           { 
                                             1, 
                                             0, 
                                             0, 
                                             0
                                           });
      numerInput.Name = "numerInput";
      numerInput.Size = new Size(116, 26);
      numerInput.TabIndex = 21;
      numerInput.Value = new decimal(new int[] 
                                     { 
                                       1, 
                                       0, 
                                       0, 
                                       0
                                     });
      // 
      // InputNumeric
      // 
      ClientSize = new Size(265, 75);
      Controls.Add(lblDefinition);
      Controls.Add(numerInput);
      Name = "InputNumeric";
      Controls.SetChildIndex(numerInput, 0);
      Controls.SetChildIndex(lblDefinition, 0);
      Controls.SetChildIndex(btnSubmit, 0);
      Controls.SetChildIndex(btnCancel, 0);
      ((System.ComponentModel.ISupportInitialize)(numerInput)).EndInit();
      ResumeLayout(false);
    }

    #endregion

  }
}
