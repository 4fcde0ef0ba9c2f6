/*
 * Shows a fixed-size dialog whose two labels are filled on Load from Application.ProductName and
 * ProductVersion. Its single Ok button is both AcceptButton and CancelButton, so Enter, Esc and a
 * click all close it with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MoviesCollection2
{
	/// <summary>
	/// Shows the program's name and version.
	/// </summary>
	public class About : Form
	{
		private IContainer components;
		internal Label lblProduct;
		internal Label lblVersion;
		internal Button btnOk;
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.lblProduct = new Label();
			this.lblVersion = new Label();
			this.btnOk = new Button();
			base.SuspendLayout();
			this.lblProduct.AutoSize = true;
			this.lblProduct.Font = new Font("Tahoma", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblProduct.Location = new Point(12, 15);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.Size = new Size(0, 23);
			this.lblProduct.TabIndex = 0;
			this.lblVersion.AutoSize = true;
			this.lblVersion.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblVersion.Location = new Point(14, 50);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new Size(0, 16);
			this.lblVersion.TabIndex = 1;
			this.btnOk.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Font = new Font("Verdana", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnOk.Location = new Point(198, 84);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new Size(94, 30);
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = "Ok";
			this.btnOk.UseVisualStyleBackColor = true;
			base.AcceptButton = this.btnOk;
			base.AutoScaleDimensions = new SizeF(7f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.btnOk;
			base.ClientSize = new Size(304, 126);
			base.Controls.Add(this.lblProduct);
			base.Controls.Add(this.lblVersion);
			base.Controls.Add(this.btnOk);
			this.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "About";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "About";
			base.Load += new System.EventHandler(this.About_Load);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		public About()
		{
			this.InitializeComponent();
		}
		private void About_Load(object sender, EventArgs e)
		{
			this.lblProduct.Text = Application.ProductName;
			this.lblVersion.Text = "Version " + Application.ProductVersion;
		}
	}
}
