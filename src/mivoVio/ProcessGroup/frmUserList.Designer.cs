namespace mivoVio.ProcessGroup
{
    partial class frmUserList
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUserList));
            this.ryContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.全选ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.全不选ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.反选ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.选择该组ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chkwz = new System.Windows.Forms.CheckBox();
            this.chkRes = new System.Windows.Forms.CheckBox();
            this.chkZT = new System.Windows.Forms.CheckBox();
            this.chkSY = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.chkReport = new System.Windows.Forms.CheckBox();
            this.ChkTSJY = new System.Windows.Forms.CheckBox();
            this.ChkZhuguan = new System.Windows.Forms.CheckBox();
            this.btnSelected = new ryControls.ButtonEx();
            this.objectListView1 = new BrightIdeasSoftware.ObjectListView();
            this.olvChecked = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.OlvUser = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.OlvDes = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.OlvDid = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.OlvState = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.TxtSearch = new ryControls.TextBoxEx2();
            this.ryContextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.objectListView1)).BeginInit();
            this.SuspendLayout();
            // 
            // ryContextMenuStrip1
            // 
            this.ryContextMenuStrip1.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.ryContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.全选ToolStripMenuItem,
            this.全不选ToolStripMenuItem,
            this.反选ToolStripMenuItem,
            this.选择该组ToolStripMenuItem});
            this.ryContextMenuStrip1.Name = "ryContextMenuStrip1";
            this.ryContextMenuStrip1.Size = new System.Drawing.Size(135, 100);
            // 
            // 全选ToolStripMenuItem
            // 
            this.全选ToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.全选ToolStripMenuItem.Name = "全选ToolStripMenuItem";
            this.全选ToolStripMenuItem.Size = new System.Drawing.Size(134, 24);
            this.全选ToolStripMenuItem.Text = "全选";
            this.全选ToolStripMenuItem.Click += new System.EventHandler(this.全选ToolStripMenuItem_Click);
            // 
            // 全不选ToolStripMenuItem
            // 
            this.全不选ToolStripMenuItem.Name = "全不选ToolStripMenuItem";
            this.全不选ToolStripMenuItem.Size = new System.Drawing.Size(134, 24);
            this.全不选ToolStripMenuItem.Text = "全不选";
            this.全不选ToolStripMenuItem.Click += new System.EventHandler(this.全不选ToolStripMenuItem_Click);
            // 
            // 反选ToolStripMenuItem
            // 
            this.反选ToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.反选ToolStripMenuItem.Name = "反选ToolStripMenuItem";
            this.反选ToolStripMenuItem.Size = new System.Drawing.Size(134, 24);
            this.反选ToolStripMenuItem.Text = "反选";
            this.反选ToolStripMenuItem.Click += new System.EventHandler(this.反选ToolStripMenuItem_Click);
            // 
            // 选择该组ToolStripMenuItem
            // 
            this.选择该组ToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.选择该组ToolStripMenuItem.Name = "选择该组ToolStripMenuItem";
            this.选择该组ToolStripMenuItem.Size = new System.Drawing.Size(134, 24);
            this.选择该组ToolStripMenuItem.Text = "选择该组";
            this.选择该组ToolStripMenuItem.Click += new System.EventHandler(this.选择该组ToolStripMenuItem_Click);
            // 
            // chkwz
            // 
            this.chkwz.AutoSize = true;
            this.chkwz.Location = new System.Drawing.Point(12, 12);
            this.chkwz.Name = "chkwz";
            this.chkwz.Size = new System.Drawing.Size(72, 16);
            this.chkwz.TabIndex = 3;
            this.chkwz.Tag = "文章资讯";
            this.chkwz.Text = "文章资讯";
            this.chkwz.UseVisualStyleBackColor = true;
            this.chkwz.CheckedChanged += new System.EventHandler(this.Chkwz_CheckedChange);
            // 
            // chkRes
            // 
            this.chkRes.AutoSize = true;
            this.chkRes.Location = new System.Drawing.Point(90, 12);
            this.chkRes.Name = "chkRes";
            this.chkRes.Size = new System.Drawing.Size(48, 16);
            this.chkRes.TabIndex = 4;
            this.chkRes.Tag = "资源";
            this.chkRes.Text = "资源";
            this.chkRes.UseVisualStyleBackColor = true;
            this.chkRes.CheckedChanged += new System.EventHandler(this.Chkwz_CheckedChange);
            // 
            // chkZT
            // 
            this.chkZT.AutoSize = true;
            this.chkZT.Location = new System.Drawing.Point(144, 12);
            this.chkZT.Name = "chkZT";
            this.chkZT.Size = new System.Drawing.Size(48, 16);
            this.chkZT.TabIndex = 6;
            this.chkZT.Tag = "专题";
            this.chkZT.Text = "专题";
            this.chkZT.UseVisualStyleBackColor = true;
            this.chkZT.CheckedChanged += new System.EventHandler(this.Chkwz_CheckedChange);
            // 
            // chkSY
            // 
            this.chkSY.AutoSize = true;
            this.chkSY.Location = new System.Drawing.Point(204, 12);
            this.chkSY.Name = "chkSY";
            this.chkSY.Size = new System.Drawing.Size(48, 16);
            this.chkSY.TabIndex = 9;
            this.chkSY.Tag = "预约";
            this.chkSY.Text = "预约";
            this.chkSY.UseVisualStyleBackColor = true;
            this.chkSY.CheckedChanged += new System.EventHandler(this.Chkwz_CheckedChange);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 10000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            // 
            // chkReport
            // 
            this.chkReport.AutoSize = true;
            this.chkReport.Location = new System.Drawing.Point(258, 12);
            this.chkReport.Name = "chkReport";
            this.chkReport.Size = new System.Drawing.Size(48, 16);
            this.chkReport.TabIndex = 10;
            this.chkReport.Tag = "报表";
            this.chkReport.Text = "报表";
            this.chkReport.UseVisualStyleBackColor = true;
            this.chkReport.CheckedChanged += new System.EventHandler(this.Chkwz_CheckedChange);
            // 
            // ChkTSJY
            // 
            this.ChkTSJY.AutoSize = true;
            this.ChkTSJY.Location = new System.Drawing.Point(312, 12);
            this.ChkTSJY.Name = "ChkTSJY";
            this.ChkTSJY.Size = new System.Drawing.Size(72, 16);
            this.ChkTSJY.TabIndex = 11;
            this.ChkTSJY.Tag = "投诉";
            this.ChkTSJY.Text = "投诉建议";
            this.ChkTSJY.UseVisualStyleBackColor = true;
            this.ChkTSJY.CheckedChanged += new System.EventHandler(this.Chkwz_CheckedChange);
            // 
            // ChkZhuguan
            // 
            this.ChkZhuguan.AutoSize = true;
            this.ChkZhuguan.Location = new System.Drawing.Point(390, 12);
            this.ChkZhuguan.Name = "ChkZhuguan";
            this.ChkZhuguan.Size = new System.Drawing.Size(72, 16);
            this.ChkZhuguan.TabIndex = 12;
            this.ChkZhuguan.Tag = "主管";
            this.ChkZhuguan.Text = "部门主管";
            this.ChkZhuguan.UseVisualStyleBackColor = true;
            this.ChkZhuguan.CheckedChanged += new System.EventHandler(this.Chkwz_CheckedChange);
            // 
            // btnSelected
            // 
            this.btnSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelected.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(76)))), ((int)(((byte)(95)))));
            this.btnSelected.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSelected.Location = new System.Drawing.Point(551, 445);
            this.btnSelected.Name = "btnSelected";
            this.btnSelected.Size = new System.Drawing.Size(84, 28);
            this.btnSelected.TabIndex = 101;
            this.btnSelected.Text = "选定";
            this.btnSelected.UseVisualStyleBackColor = true;
            this.btnSelected.Click += new System.EventHandler(this.BtnSelected_Click);
            // 
            // objectListView1
            // 
            this.objectListView1.AllColumns.Add(this.olvChecked);
            this.objectListView1.AllColumns.Add(this.OlvUser);
            this.objectListView1.AllColumns.Add(this.OlvDes);
            this.objectListView1.AllColumns.Add(this.OlvDid);
            this.objectListView1.AllColumns.Add(this.OlvState);
            this.objectListView1.AllowColumnReorder = true;
            this.objectListView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.objectListView1.CellEditUseWholeCell = false;
            this.objectListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvChecked,
            this.OlvUser,
            this.OlvDes,
            this.OlvDid,
            this.OlvState});
            this.objectListView1.ContextMenuStrip = this.ryContextMenuStrip1;
            this.objectListView1.Cursor = System.Windows.Forms.Cursors.Default;
            this.objectListView1.FullRowSelect = true;
            this.objectListView1.HideSelection = false;
            this.objectListView1.Location = new System.Drawing.Point(12, 34);
            this.objectListView1.MultiSelect = false;
            this.objectListView1.Name = "objectListView1";
            this.objectListView1.ShowGroups = true;
            this.objectListView1.ShowItemCountOnGroups = true;
            this.objectListView1.ShowItemToolTips = true;
            this.objectListView1.Size = new System.Drawing.Size(623, 407);
            this.objectListView1.SortGroupItemsByPrimaryColumn = false;
            this.objectListView1.TabIndex = 102;
            this.objectListView1.UseCompatibleStateImageBehavior = false;
            this.objectListView1.UseFilterIndicator = true;
            this.objectListView1.UseFiltering = true;
            this.objectListView1.View = System.Windows.Forms.View.Details;
            this.objectListView1.HeaderCheckBoxChanging += new System.EventHandler<BrightIdeasSoftware.HeaderCheckBoxChangingEventArgs>(this.objectListView1_HeaderCheckBoxChanging);
            this.objectListView1.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.objectListView1_ItemChecked);
            this.objectListView1.DoubleClick += new System.EventHandler(this.objectListView1_DoubleClick);
            this.objectListView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.objectListView1_KeyDown);
            // 
            // olvChecked
            // 
            this.olvChecked.CheckBoxes = true;
            this.olvChecked.Groupable = false;
            this.olvChecked.HeaderCheckBox = true;
            this.olvChecked.Hideable = false;
            this.olvChecked.MaximumWidth = 28;
            this.olvChecked.MinimumWidth = 28;
            this.olvChecked.Searchable = false;
            this.olvChecked.ShowTextInHeader = false;
            this.olvChecked.Sortable = false;
            this.olvChecked.Text = "";
            this.olvChecked.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvChecked.UseFiltering = false;
            this.olvChecked.Width = 28;
            // 
            // OlvUser
            // 
            this.OlvUser.Groupable = false;
            this.OlvUser.Text = "用户";
            this.OlvUser.Width = 120;
            // 
            // OlvDes
            // 
            this.OlvDes.Groupable = false;
            this.OlvDes.Text = "备注";
            this.OlvDes.Width = 300;
            // 
            // OlvDid
            // 
            this.OlvDid.Searchable = false;
            this.OlvDid.Text = "所属部门";
            this.OlvDid.Width = 80;
            // 
            // OlvState
            // 
            this.OlvState.Groupable = false;
            this.OlvState.Searchable = false;
            this.OlvState.Text = "状态";
            this.OlvState.Width = 70;
            // 
            // TxtSearch
            // 
            this.TxtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtSearch.BackColor = System.Drawing.Color.White;
            this.TxtSearch.EmptyText = "请输入内容搜索";
            this.TxtSearch.Location = new System.Drawing.Point(492, 7);
            this.TxtSearch.MaxLength = 999999999;
            this.TxtSearch.Multiline = false;
            this.TxtSearch.Name = "TxtSearch";
            this.TxtSearch.OnlyNumeric = false;
            this.TxtSearch.PasswordChar = '\0';
            this.TxtSearch.ReadOnly = false;
            this.TxtSearch.SelectedText = "";
            this.TxtSearch.SelectionLength = 0;
            this.TxtSearch.SelectionStart = 0;
            this.TxtSearch.Size = new System.Drawing.Size(143, 24);
            this.TxtSearch.TabIndex = 103;
            this.TxtSearch.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.TxtSearch.ToolTip = "";
            this.TxtSearch.WordWrap = true;
            this.TxtSearch.TextChanged2 += new System.EventHandler(this.TxtSearch_TextChanged2);
            // 
            // frmUserList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(647, 478);
            this.Controls.Add(this.TxtSearch);
            this.Controls.Add(this.objectListView1);
            this.Controls.Add(this.btnSelected);
            this.Controls.Add(this.ChkZhuguan);
            this.Controls.Add(this.ChkTSJY);
            this.Controls.Add(this.chkReport);
            this.Controls.Add(this.chkSY);
            this.Controls.Add(this.chkZT);
            this.Controls.Add(this.chkRes);
            this.Controls.Add(this.chkwz);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(160, 60);
            this.Name = "frmUserList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "用户列表";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmUserList_FormClosing);
            this.Load += new System.EventHandler(this.FrmUserList_Load);
            this.ryContextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.objectListView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ContextMenuStrip ryContextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 全选ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 反选ToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripMenuItem 选择该组ToolStripMenuItem;
        public System.Windows.Forms.CheckBox ChkTSJY;
        public System.Windows.Forms.CheckBox chkReport;
        public System.Windows.Forms.CheckBox chkSY;
        public System.Windows.Forms.CheckBox ChkZhuguan;
        public System.Windows.Forms.CheckBox chkwz;
        public System.Windows.Forms.CheckBox chkRes;
        public System.Windows.Forms.CheckBox chkZT;
        private ryControls.ButtonEx btnSelected;
        private BrightIdeasSoftware.ObjectListView objectListView1;
        private BrightIdeasSoftware.OLVColumn OlvUser;
        private BrightIdeasSoftware.OLVColumn OlvDes;
        private BrightIdeasSoftware.OLVColumn OlvState;
        private BrightIdeasSoftware.OLVColumn olvChecked;
        private System.Windows.Forms.ToolStripMenuItem 全不选ToolStripMenuItem;
        private BrightIdeasSoftware.OLVColumn OlvDid;
        private ryControls.TextBoxEx2 TxtSearch;
    }
}
