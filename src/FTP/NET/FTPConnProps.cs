/*
 * Fixed dialog whose text boxes and buttons are public, so the caller reads host, user name and
 * password straight from them after OK. The password box shows asterisks.
 */
using System;
using System.Windows.Forms;

namespace FTP.NET
{
	/// <summary>
	/// The connect dialog: host, port, user name and password.
	/// </summary>
	public class FTPConnProps : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblHost;
		private System.Windows.Forms.Label lblPort;
		private System.Windows.Forms.Label lblUsername;
		private System.Windows.Forms.Label lblPassword;
		public System.Windows.Forms.TextBox txtHost;
		/// <summary>
		/// The port stays plain text; any conversion to a number happens in the caller.
		/// </summary>
		public System.Windows.Forms.TextBox txtPort;
		public System.Windows.Forms.TextBox txtUsername;
		public System.Windows.Forms.TextBox txtPassword;
		public System.Windows.Forms.Button OK;
		public System.Windows.Forms.Button Cancel;

		public FTPConnProps()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblHost = new System.Windows.Forms.Label();
			this.lblPort = new System.Windows.Forms.Label();
			this.lblUsername = new System.Windows.Forms.Label();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtHost = new System.Windows.Forms.TextBox();
			this.txtPort = new System.Windows.Forms.TextBox();
			this.txtUsername = new System.Windows.Forms.TextBox();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.OK = new System.Windows.Forms.Button();
			this.Cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblHost
			// 
			this.lblHost.Location = new System.Drawing.Point(12, 15);
			this.lblHost.Name = "lblHost";
			this.lblHost.Size = new System.Drawing.Size(60, 18);
			this.lblHost.TabIndex = 0;
			this.lblHost.Text = "主机";
			// 
			// txtHost
			// 
			this.txtHost.Location = new System.Drawing.Point(80, 12);
			this.txtHost.Name = "txtHost";
			this.txtHost.Size = new System.Drawing.Size(160, 21);
			this.txtHost.TabIndex = 1;
			// 
			// lblPort
			// 
			this.lblPort.Location = new System.Drawing.Point(12, 42);
			this.lblPort.Name = "lblPort";
			this.lblPort.Size = new System.Drawing.Size(60, 18);
			this.lblPort.TabIndex = 2;
			this.lblPort.Text = "端口";
			// 
			// txtPort
			// 
			this.txtPort.Location = new System.Drawing.Point(80, 39);
			this.txtPort.Name = "txtPort";
			this.txtPort.Size = new System.Drawing.Size(60, 21);
			this.txtPort.TabIndex = 3;
			// 
			// lblUsername
			// 
			this.lblUsername.Location = new System.Drawing.Point(12, 69);
			this.lblUsername.Name = "lblUsername";
			this.lblUsername.Size = new System.Drawing.Size(60, 18);
			this.lblUsername.TabIndex = 4;
			this.lblUsername.Text = "用户名";
			// 
			// txtUsername
			// 
			this.txtUsername.Location = new System.Drawing.Point(80, 66);
			this.txtUsername.Name = "txtUsername";
			this.txtUsername.Size = new System.Drawing.Size(160, 21);
			this.txtUsername.TabIndex = 5;
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(12, 96);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(60, 18);
			this.lblPassword.TabIndex = 6;
			this.lblPassword.Text = "密码";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(80, 93);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(160, 21);
			this.txtPassword.TabIndex = 7;
			// 
			// OK
			// 
			this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OK.Location = new System.Drawing.Point(84, 128);
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size(75, 23);
			this.OK.TabIndex = 8;
			this.OK.Text = "确定";
			// 
			// Cancel
			// 
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel.Location = new System.Drawing.Point(165, 128);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new System.Drawing.Size(75, 23);
			this.Cancel.TabIndex = 9;
			this.Cancel.Text = "取消";
			// 
			// FTPConnProps
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.Cancel;
			this.ClientSize = new System.Drawing.Size(254, 163);
			this.Controls.Add(this.lblHost);
			this.Controls.Add(this.txtHost);
			this.Controls.Add(this.lblPort);
			this.Controls.Add(this.txtPort);
			this.Controls.Add(this.lblUsername);
			this.Controls.Add(this.txtUsername);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.OK);
			this.Controls.Add(this.Cancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FTPConnProps";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "连接服务器";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
