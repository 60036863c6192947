/*
 * Dialog with one numbered row per message line, each a label, a text box and a check box used to
 * mark the line bold. SetMessages builds the rows, resizes the form, moves the inherited buttons
 * under them and fills the boxes; GetMessages and GetFormats then read the non-empty rows back as
 * two parallel lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using IntegrationCore;

namespace NorvoDor
{
    public class InputLines : InputAbsParent
    {
        /// <summary>
        /// AddRow appends to both lists together, so index i in each refers to the same row.
        /// </summary>
        private List<TextBox> txtInpLines;
        private List<CheckBox> chkInpLines;
        private int ROW_HEIGHT = 21;
        private int ROW_LBL_WIDTH = 95;
        private int ROW_TXT_WIDTH = 330;

        public InputLines()
        {
            InitializeComponent();
            txtInpLines = new List<TextBox>();
            chkInpLines = new List<CheckBox>();
        }

        private void AddRow(int rowNum)
        {
            Label lbl = new Label();
            TextBox txt = new TextBox();
            CheckBox chk = new CheckBox();
            // Rows are 23 pixels apart (ROW_HEIGHT + 2) below a 3-pixel margin; row 2 sits at y =
            // 23 * 2 + 3 = 49.
            int y = (((ROW_HEIGHT + 2) * rowNum)) + 3;

            lbl.Font = new System.Drawing.Font("Courier New", 9F);
            lbl.Location = new System.Drawing.Point(2, y);
            lbl.Name = "lblLine" + (rowNum + 1);
            lbl.Size = new System.Drawing.Size(ROW_LBL_WIDTH, ROW_HEIGHT);
            // Three tab indices per row in label, text, check order; row 1 uses 3, 4 and 5.
            lbl.TabIndex = 3 * rowNum;
            lbl.Text = (rowNum + 1) + ". Satır:";
            lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            txt.Font = new System.Drawing.Font("Courier New", 9F);
            txt.Location = new System.Drawing.Point(ROW_LBL_WIDTH + lbl.Location.X, y);
            txt.Name = "txtLine" + (rowNum + 1);
            txt.Size = new System.Drawing.Size(ROW_TXT_WIDTH, ROW_HEIGHT);
            txt.TabIndex = 3 * rowNum + 1;

            // Each control starts where the previous one ends: text box at x = 2 + 95 = 97, check
            // box at 97 + 330 = 427.
            chk.Location = new System.Drawing.Point(ROW_TXT_WIDTH + txt.Location.X, y);
            chk.Name = "chkLine" + (rowNum + 1);
            chk.Text = "B";
            chk.TabIndex = 3 * rowNum + 2;

            this.Controls.Add(lbl);
            this.Controls.Add(txt);
            this.Controls.Add(chk);

            txtInpLines.Add(txt);
            chkInpLines.Add(chk);
        }

        /// <summary>
        /// The base constructor has already created the buttons, so this only moves them and
        /// resizes the client area.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.btnCancel.Location = new System.Drawing.Point(275, 236);
            this.btnSubmit.Location = new System.Drawing.Point(356, 236);
            this.ClientSize = new System.Drawing.Size(434, 267);
            this.Name = "InputLines";
            this.ResumeLayout(false);
        }


        /// <summary>
        /// Rows exist only after this call, so both getters return empty lists before it.
        /// </summary>
        public void SetMessages(List<string> messages, int maxMsg, bool canBold)
        {
            for (int i = 0; i < maxMsg; i++)
            {
                AddRow(i);
                chkInpLines[i].Visible = canBold;
            }
            // With maxMsg = 4 the rows take 4 * 23 = 92 pixels, and the form becomes 92 plus the
            // button height plus 20 tall.
            this.Size = new Size(this.Size.Width, ((maxMsg * (this.ROW_HEIGHT + 2)) + btnSubmit.Height) + 20);
            btnCancel.Location = new Point(btnCancel.Location.X, (maxMsg * (this.ROW_HEIGHT + 2)));
            btnSubmit.Location = new Point(btnSubmit.Location.X, (maxMsg * (this.ROW_HEIGHT + 2)));
            for (int i = 0; i < messages.Count; i++)
            {
                // Messages beyond the number of rows are dropped; fewer messages leave the
                // remaining boxes empty.
                if (i >= txtInpLines.Count)
                {
                    break;
                }
                txtInpLines[i].Text = messages[i];
            }
        }

        /// <summary>
        /// Empty rows are skipped, as in GetFormats, so the two lists line up.
        /// </summary>
        public List<string> GetMessages()
        {
            List<string> messages = new List<string>();

            for(int i = 0; i < txtInpLines.Count; i++)
            {
                if(txtInpLines[i].Text.Length > 0)
                {
                    messages.Add(txtInpLines[i].Text);
                }
            }
            return messages;
        }

        /// <summary>
        /// Returns one entry per non-empty row, in step with GetMessages.
        /// </summary>
        public List<LineStyle> GetFormats()
        {
            List<LineStyle> ret = new List<LineStyle>();
            for (int i = 0; i < chkInpLines.Count; i++)
            {
                if (txtInpLines[i].Text.Length == 0)
                    continue;
                if (chkInpLines[i].Checked)
                {
                    ret.Add(LineStyle.Bold);
                }
                else
                {
                    ret.Add(LineStyle.Normal);
                }
            }
            return ret;
        }
    }
}
