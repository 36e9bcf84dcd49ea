/*
 * Dialog with one text box. Its buttons set DialogResult OK or Cancel and also answer Enter and
 * Esc. CourseName returns the box's text as typed, untrimmed and possibly empty.
 */
using System;
using System.Windows.Forms;

namespace CourseWare
{
	/// <summary>
	/// Asks for the name of a new course; the course folder takes this name.
	/// </summary>
	public class SetCourseName : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox courseNameTB;
		private System.Windows.Forms.Button okBtn;
		private System.Windows.Forms.Button cancelBtn;

		public SetCourseName()
		{
			InitializeComponent();
		}

		public string CourseName
		{
			get { return courseNameTB.Text; }
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.courseNameTB = new System.Windows.Forms.TextBox();
			this.okBtn = new System.Windows.Forms.Button();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 18);
			this.label1.TabIndex = 0;
			this.label1.Text = "课件名称";
			// 
			// courseNameTB
			// 
			this.courseNameTB.Location = new System.Drawing.Point(80, 12);
			this.courseNameTB.Name = "courseNameTB";
			this.courseNameTB.Size = new System.Drawing.Size(200, 21);
			this.courseNameTB.TabIndex = 1;
			// 
			// okBtn
			// 
			this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okBtn.Location = new System.Drawing.Point(124, 46);
			this.okBtn.Name = "okBtn";
			this.okBtn.Size = new System.Drawing.Size(75, 23);
			this.okBtn.TabIndex = 2;
			this.okBtn.Text = "确定";
			// 
			// cancelBtn
			// 
			this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelBtn.Location = new System.Drawing.Point(205, 46);
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.Size = new System.Drawing.Size(75, 23);
			this.cancelBtn.TabIndex = 3;
			this.cancelBtn.Text = "取消";
			// 
			// SetCourseName
			// 
			this.AcceptButton = this.okBtn;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.cancelBtn;
			this.ClientSize = new System.Drawing.Size(294, 81);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.courseNameTB);
			this.Controls.Add(this.okBtn);
			this.Controls.Add(this.cancelBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SetCourseName";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "新建课件";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
