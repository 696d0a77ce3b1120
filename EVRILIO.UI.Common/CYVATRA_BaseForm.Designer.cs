namespace EVRILIO.UI.Common
{
	partial class CYVATRA_BaseForm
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CYVATRA_BaseForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(1008, 730);
			this.KeyPreview = true;
			this.Name = "CYVATRA_BaseForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "BaseForm";
			this.Load += new System.EventHandler(this.BaseForm_Load);
			this.Shown += new System.EventHandler(this.CYVATRA_BaseForm_Shown);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CYVATRA_BaseForm_KeyDown);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
