namespace evranex.com.magic.view.externalComponents
{
    partial class LockScreenControler
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.eh = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // eh
            // 
            this.eh.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eh.Location = new System.Drawing.Point(0, 0);
            this.eh.Margin = new System.Windows.Forms.Padding(0);
            this.eh.Name = "eh";
            this.eh.Size = new System.Drawing.Size(865, 381);
            this.eh.TabIndex = 0;
            this.eh.Text = "elementHost1";
            this.eh.Child = null;
            // 
            // LockScreenControler
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.eh);
            this.Name = "LockScreenControler";
            this.Size = new System.Drawing.Size(865, 381);
            this.Load += new System.EventHandler(this.LockScreenControlerLoaded);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Integration.ElementHost eh;
    }
}
