/*
 * Fixed dialog with one public path box and public OK and Cancel buttons, which set DialogResult
 * and answer Enter and Esc. The caller reads txtPath after OK.
 */
using System;
using System.Windows.Forms;

namespace FTP.NET
{
	/// <summary>
	/// The remote-folder dialog: an absolute path, or one relative to the remote pane's folder.
	/// </summary>
	public class FTPDirProps : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblPath;
		public System.Windows.Forms.TextBox txtPath;
		public System.Windows.Forms.Button OK;
		public System.Windows.Forms.Button Cancel;

		public FTPDirProps()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblPath = new System.Windows.Forms.Label();
			this.txtPath = new System.Windows.Forms.TextBox();
			this.OK = new System.Windows.Forms.Button();
			this.Cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblPath
			// 
			this.lblPath.Location = new System.Drawing.Point(12, 15);
			this.lblPath.Name = "lblPath";
			this.lblPath.Size = new System.Drawing.Size(60, 18);
			this.lblPath.TabIndex = 0;
			this.lblPath.Text = "远程路径";
			// 
			// txtPath
			// 
			this.txtPath.Location = new System.Drawing.Point(80, 12);
			this.txtPath.Name = "txtPath";
			this.txtPath.Size = new System.Drawing.Size(220, 21);
			this.txtPath.TabIndex = 1;
			// 
			// OK
			// 
			this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OK.Location = new System.Drawing.Point(144, 46);
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size(75, 23);
			this.OK.TabIndex = 2;
			this.OK.Text = "确定";
			// 
			// Cancel
			// 
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel.Location = new System.Drawing.Point(225, 46);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new System.Drawing.Size(75, 23);
			this.Cancel.TabIndex = 3;
			this.Cancel.Text = "取消";
			// 
			// FTPDirProps
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.Cancel;
			this.ClientSize = new System.Drawing.Size(314, 81);
			this.Controls.Add(this.lblPath);
			this.Controls.Add(this.txtPath);
			this.Controls.Add(this.OK);
			this.Controls.Add(this.Cancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FTPDirProps";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "选择远程路径";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
