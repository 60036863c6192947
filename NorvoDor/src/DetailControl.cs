/*
 * Base user control that holds a title, set by subclasses through SetTitle and read through Title,
 * with a placeholder default. It offers a shared button style and an empty virtual OnSelected hook
 * for subclasses.
 */
using System.Windows.Forms;
using IntegrationCore;
using System.Drawing;

namespace NorvoDor
{
    public class DetailControl : UserControl
    {
        string title = "Form başlığı";
        public DetailControl()
        {
            InitializeComponent();

        }
        protected void SetTitle(string title)
        {
            this.title = title;
        }
        public string Title
        {
            get { return title; }
        }

        protected void SetButtonStyle(Button btn  )
        {
            // An alpha of 50 out of 255 leaves the background mostly transparent over the parent's
            // colour.
            btn.BackColor = Color.FromArgb(50, 60, 40, 140);
            btn.ForeColor = Color.Blue;
        }


     
      

       

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DetailControl
            // 
            this.BackColor = System.Drawing.Color.RosyBrown;
            this.Name = "DetailControl";
            this.Size = new System.Drawing.Size(971, 585);
            this.ResumeLayout(false);

        }


        public virtual void OnSelected()
        {
           
        }


       
    }
}
