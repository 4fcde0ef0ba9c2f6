/*
 * Asks for one line of text: Ok and Enter end with DialogResult.OK, Cancel and Esc with Cancel.
 * The label starts empty and no title is set here.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MoviesCollection2
{
	/// <summary>
	/// Small dialog that asks for one line of text; Utility.InputBox shows it.
	/// </summary>
	public class InputBox : Form
	{
		private IContainer components;
		internal Label lblLabelText;
		internal TextBox txtInputBox;
		internal Button btnOk;
		internal Button btnCancel;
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
			this.lblLabelText = new Label();
			this.txtInputBox = new TextBox();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			base.SuspendLayout();
			this.lblLabelText.AutoSize = true;
			this.lblLabelText.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblLabelText.Location = new Point(12, 12);
			this.lblLabelText.Name = "lblLabelText";
			this.lblLabelText.Size = new Size(0, 16);
			this.lblLabelText.TabIndex = 0;
			this.txtInputBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.txtInputBox.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtInputBox.Location = new Point(15, 36);
			this.txtInputBox.Name = "txtInputBox";
			this.txtInputBox.Size = new Size(357, 23);
			this.txtInputBox.TabIndex = 1;
			this.btnOk.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Font = new Font("Verdana", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnOk.Location = new Point(178, 72);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new Size(94, 30);
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = "Ok";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Font = new Font("Verdana", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnCancel.Location = new Point(278, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(94, 30);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			base.AcceptButton = this.btnOk;
			base.AutoScaleDimensions = new SizeF(7f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.btnCancel;
			base.ClientSize = new Size(384, 114);
			base.Controls.Add(this.lblLabelText);
			base.Controls.Add(this.txtInputBox);
			base.Controls.Add(this.btnOk);
			base.Controls.Add(this.btnCancel);
			this.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "InputBox";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		public InputBox()
		{
			this.InitializeComponent();
		}
	}
}
