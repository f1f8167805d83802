/*
 * A department picker form. On Load it reads Division ordered by sortIndex, filters rows by group
 * membership and backUrl, fills the list and preselects the ids passed in m_selectDivisionDId (a
 * single id, or a SplitStr-joined list in multi mode). UpdateDids rebuilds m_selectName and
 * m_selectDivisionDId from the selection or the checks. Check changes call it and raise
 * OnCheckedChanged, while OK and double-click call it and close the dialog only when an id exists.
 * IsChanged compares the final ids with those seen at load, and isProcUse mutes events while the
 * list is being filled.
 */
using quadaDex;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace mivoVio.admin
{
    public partial class frmDivision : RaUI.UI.LayeredForm.ILayeredForm
    {
        /// <summary>
        /// Passed to ModalForm.SetDialogResult when OK closes the form.
        /// </summary>
        public ModalForm mr { get; set; } = null;
        public override bool UFocus { get; set; } = true;
        public override bool MessageClose { get; set; } = true;
        public override bool MessageCloseSub { get; set; } = true;

        /// <summary>
        /// 控件是否是单选模式
        /// </summary>
        public bool SingleSelect { get; set; } = true;
        /// <summary>
        /// 单选模式的部门名称
        /// </summary>
        public string m_selectName { get; set; } = "";

        /// <summary>
        /// 单选模式的部门编号
        /// </summary>
        public string m_selectDivisionDId { get; set; } = "";
        /// <summary>
        /// 只显示兼职和自己的部门
        /// </summary>
        public bool OnlyJianzhi { get; set; } = true;
        public bool OnlyHaveHt { get; set; } = false;

        /// <summary>
        /// A snapshot of the ids at the end of Load, used as the baseline for IsChanged.
        /// </summary>
        string init_dids = "";
        /// <summary>
        /// 列表的分隔符,指多选模式下,列表的分隔符是啥
        /// </summary>
        [Description("分隔字符串")]
        public char SplitStr { get; set; } = ';';
        /// <summary>
        /// 部门选择构造函数
        /// </summary>
        /// <param name="IsLayered">控件是否是这种层叠模式(点击控件出来一个操作界面)</param>
        public frmDivision(bool IsLayered)
        {
            InitializeComponent();
            // In layered mode the caller positions the form; otherwise it gets a fixed border and
            // the two message-close flags are turned off.
            if (IsLayered)
            {
                this.StartPosition = FormStartPosition.Manual;
            }
            else
            {
                this.FormBorderStyle = FormBorderStyle.Fixed3D;
                this.MessageClose = false;
                this.MessageCloseSub = false;
            }
        }

        private void ListView1_DoubleClick(object sender, EventArgs e)
        {
            // Double-click goes through the same path as the OK button.
            this.btnOK.PerformClick();
        }

        /// <summary>
        /// True while Load fills the list, so setting li.Checked there does not run UpdateDids and
        /// overwrite the incoming selection halfway through.
        /// </summary>
        bool isProcUse = false;
        private void FrmDivision_Load(object sender, EventArgs e)
        {
            listView1.Items.Clear();
            // Checkboxes appear only in multi mode, and this must be set before items are added
            // and checked.
            listView1.CheckBoxes = !this.SingleSelect;
            listView1.Columns[0].Text = "部门(正在读取)";
            
            this.isProcUse = true;
            quadaDexDb.IDbInterface db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                System.Data.DataSet ds = db.ReadData("select * from Division order by sortIndex asc");

                for(int i=0;i<ds.Tables[0].Rows.Count;i++)
                {
                    System.Data.DataRow dr = ds.Tables[0].Rows[i];
                    int did = dr["dId"].ToInt();
                    // With OnlyJianzhi set, departments outside the user's groups are skipped;
                    // with it cleared, every row passes this test.
                    if (!galleDex.Static_Config.IsInGroupDid(did)&&this.OnlyJianzhi)
                    {
                        continue;
                    }
                    if (this.OnlyHaveHt)
                    {
                        // OnlyHaveHt also removes rows with an empty backUrl and department 5.
                        if(dr["backUrl"].ToString().Length==0|| did == 5)
                        {
                            continue;
                        }
                    }
                    ListViewItem li = listView1.Items.Add(dr["Name"].ToString());
                    li.Tag = dr["dId"].ToString();
                    if (!this.SingleSelect)
                    {
                        // Both sides are wrapped in commas so only whole ids match: "3;12" becomes
                        // ",3,12,", which contains ",12," but not ",1,".
                        if (VarExtension.IndexOfEx("," +this.m_selectDivisionDId.Replace(this.SplitStr, ',') + ",", "," +  did.ToString() + ",") >= 0)
                        {
                            li.Checked = true;
                        }
                    }
                    else
                    {
                        // Single mode needs an exact string match with the one incoming id.
                        if (this.m_selectDivisionDId == did.ToString())
                        {
                            li.Selected = true;
                        }
                    }
                }
            }
            // Taken after the loop, and also when the connection failed, so a failed load reports
            // no change.
            init_dids = m_selectDivisionDId;
            this.listView1.Columns[0].Text = "部门(" + listView1.Items.Count + ")";
            // Freed whether or not the connection succeeded.
            db.Free();
           this.isProcUse = false;
        }

        public bool IsChanged
        {
            get
            {
                return init_dids != this.m_selectDivisionDId;
            }
        }
        private void BtnOK_Click(object sender, EventArgs e)
        {
            UpdateDids();
            // With no id at all the form stays open. In single mode an empty selection keeps the
            // incoming id, so a preloaded department still closes the form.
            if ( this.m_selectDivisionDId.Length > 0)
            {
                ModalForm.SetDialogResult(this, this.mr, DialogResult.OK);
            }
        }

        public event EventHandler OnCheckedChanged;
        private void UpdateDids()
        {
            if (this.SingleSelect)
            {
                // No selected row leaves the previous name and id untouched.
                if(this.listView1.SelectedItems.Count>0)
                {
                    m_selectName = this.listView1.SelectedItems[0].Text;
                    m_selectDivisionDId = this.listView1.SelectedItems[0].Tag.ToString();
                }

            }
            else
            {
                string id = "";
                string names = "";
                for (int i = 0; i < listView1.Items.Count; i++)
                {
                    if (listView1.Items[i].Checked == true)
                    {
                        // Separators go only between items: checked ids 3 and 12 give "3;12", with
                        // the names joined the same way; nothing checked gives empty strings.
                        if (id.Length != 0)
                        {
                            id += this.SplitStr;
                            names += this.SplitStr;
                        }
                        id += listView1.Items[i].Tag.ToString();
                        names += listView1.Items[i].Text;
                    }
                }
                m_selectName = names;
                m_selectDivisionDId = id;
            }
        }
        private void listView1_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Ignores check events raised while Load is populating the list.
            if (!isProcUse)
            {
                UpdateDids();

                if (OnCheckedChanged != null)
                {
                    OnCheckedChanged(this, new EventArgs());
                }
            }
        }
    }
}
