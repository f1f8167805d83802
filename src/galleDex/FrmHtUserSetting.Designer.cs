namespace galleDex
{
    partial class FrmHtUserSetting
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtUserId = new ryControls.TextBoxEx2();
            this.label2 = new System.Windows.Forms.Label();
            this.passWordText1 = new PassWordManager.PassWordText();
            this.BtnOK = new ryControls.ButtonEx();
            this.label3 = new System.Windows.Forms.Label();
            this.didSelect1 = new mivoVio.Controls.DidSelect();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(28, 79);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "账户ID:";
            // 
            // txtUserId
            // 
            this.txtUserId.BackColor = System.Drawing.Color.White;
            this.txtUserId.EmptyText = "";
            this.txtUserId.Location = new System.Drawing.Point(81, 74);
            this.txtUserId.MaxLength = 999999999;
            this.txtUserId.Multiline = false;
            this.txtUserId.Name = "txtUserId";
            this.txtUserId.OnlyNumeric = false;
            this.txtUserId.PasswordChar = '\0';
            this.txtUserId.ReadOnly = false;
            this.txtUserId.SelectedText = "";
            this.txtUserId.SelectionLength = 0;
            this.txtUserId.SelectionStart = 0;
            this.txtUserId.Size = new System.Drawing.Size(206, 21);
            this.txtUserId.TabIndex = 2;
            this.txtUserId.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtUserId.ToolTip = "";
            this.txtUserId.WordWrap = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(28, 119);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "密码:";
            // 
            // passWordText1
            // 
            this.passWordText1.BackColor = System.Drawing.Color.White;
            this.passWordText1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.passWordText1.Location = new System.Drawing.Point(81, 112);
            this.passWordText1.Name = "passWordText1";
            this.passWordText1.PassWord = "";
            this.passWordText1.Size = new System.Drawing.Size(206, 23);
            this.passWordText1.TabIndex = 5;
            // 
            // BtnOK
            // 
            this.BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnOK.BaseColor = System.Drawing.Color.FromArgb(51, 76, 95);
            this.BtnOK.Location = new System.Drawing.Point(222, 152);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(65, 27);
            this.BtnOK.TabIndex = 20;
            this.BtnOK.Text = "保存";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(28, 39);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 12);
            this.label3.TabIndex = 41;
            this.label3.Text = "部门:";
            // 
            // didSelect1
            // 
            this.didSelect1.BackColor = System.Drawing.Color.FromArgb(236, 239, 244);
            this.didSelect1.InitShowDid = true;
            this.didSelect1.Location = new System.Drawing.Point(81, 32);
            this.didSelect1.Name = "didSelect1";
            this.didSelect1.OnlyJianzhi = true;
            this.didSelect1.SelectName = "";
            this.didSelect1.SingleSelected = true;
            this.didSelect1.Size = new System.Drawing.Size(206, 27);
            this.didSelect1.TabIndex = 40;
            this.didSelect1.OnDidSelected += new System.EventHandler(this.DidSelect1_OnSelected);
            // 
            // FrmHtUserSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(319, 196);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.didSelect1);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.passWordText1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtUserId);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmHtUserSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "后台账号设置";
            this.Shown += new System.EventHandler(this.FrmHtUserSetting_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private ryControls.ButtonEx BtnOK;
        public mivoVio.Controls.DidSelect didSelect1;
        private System.Windows.Forms.Label label3;
        public ryControls.TextBoxEx2 txtUserId;
        public PassWordManager.PassWordText passWordText1;
    }
}
