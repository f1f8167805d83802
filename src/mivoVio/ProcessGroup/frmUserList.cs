/*
 * Lists the enabled users from the users table as rows grouped by department and lets the user
 * pick one (single mode) or many (checkbox mode), returning the choice through userList,
 * userNickList and SelectedItem. LoadDb builds the WHERE clause from the scope properties and the
 * tagged checkboxes, reads the rows and fills the ObjectListView. Every checking path (item click,
 * Left key, header box and the menu items) goes through UpdateUser, so the semicolon-joined
 * strings follow the models' Checked flags. The shared isProcUse flag mutes the checkbox and
 * item-checked handlers while code itself changes state. The button, double click, Enter and
 * Ctrl+Z all end in BtnSelected_Click, which closes with OK only when userList is not empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using BrightIdeasSoftware;
using quadaDex;
using quadaDexDb;
using ryControls;

namespace mivoVio.ProcessGroup
{
    public partial class frmUserList : RaUI.UI.LayeredForm.ILayeredForm
    {
        /// <summary>
        /// IsLayered true lets the caller place the form, since StartPosition becomes Manual; false
        /// gives a fixed 3D border and turns both MessageClose flags off.
        /// </summary>
        public frmUserList(bool IsLayered)
        {
            InitializeComponent();

            // 48 pixels leaves room for the renderer's two text lines: the nickname as title and
            // the user id as description below it.
            objectListView1.RowHeight = 48;
            objectListView1.UseAlternatingBackColors = false;
            objectListView1.UseHotItem = false;

            OlvUser.Renderer = CreateDescribedTaskRenderer();

            olvChecked.AspectName = "Checked";
            // The checkbox column binds to Checked but shows no text, so only the box is drawn.
            olvChecked.AspectToStringConverter = delegate (object rowdata, object x)
            {
                return "";
            };
            OlvUser.AspectName = "NickName";
            OlvDes.AspectName = "Des";
            OlvState.AspectName = "State";
            OlvDid.AspectName = "DidName";


            // Runs after InitializeComponent, so it overrides the CenterParent start position set
            // there.
            if (IsLayered)
            {
                //设置起始位置
                StartPosition = FormStartPosition.Manual;
            }
            else
            {
                FormBorderStyle = FormBorderStyle.Fixed3D;
                MessageClose = false;
                MessageCloseSub = false;
            }
        }
        //联动增加跟踪
        public ModalForm Mr { get; set; } = null;
        //多选分隔符
        private string splitChar = ";";
        public string FromDidList { get; set; } = "";

        public override bool UFocus { get; set; } = false;
        public override bool MessageClose { get; set; } = true;
        public override bool MessageCloseSub { get; set; } = true;

        //用于保存处室ID-名称对应的字典
        private Dictionary<string, string> GroupDict { get; set; } = new Dictionary<string, string>();

        //仅可查看本处室成员
        public bool CanViewOther { get; set; } = false;
        // 用于保存多置选择的当前这一次的结果
        private List<UserInfo> SelectedList { get; set; } = new List<UserInfo>();
        /// <summary>
        /// Set only by SetSingleSelected; it decides whether BtnSelected_Click and UpdateUsers read
        /// the highlighted row instead of the accumulated userList.
        /// </summary>
        private bool SingleSelected = false;
        /// <summary>
        /// Raising isProcUse stops Chkwz_CheckedChange from reloading, so a caller that pre-checks
        /// boxes must call LoadDb afterwards for the filter to apply.
        /// </summary>
        public void CheckedOptional(CheckBox chk)
        {
            if (chk == null)
                return;
            isProcUse = true;
            chk.Checked = true;
            isProcUse = false;
        }
        public void CheckedOptional(string chk_tag)
        {
            if (chk_tag == null)
                return;
            if (chk_tag.Length == 0)
                return;
            isProcUse = true;
            // Scans only the form's direct child controls and checks the first one whose Tag
            // matches; ChkTSJY matches "投诉", not its caption text.
            for(var i = 0; i < Controls.Count; i++)
            {
                var c = Controls[i] as CheckBox;
                if (c != null)
                {
                    if(c.Tag!=null && c.Tag.ToString() == chk_tag)
                    {
                        c.Checked = true;
                        break;
                    }
                }
            }
            isProcUse = false;
        }
        /// <summary>
        /// 仅在指定的部门范围内显示，这个是给流程设计器的条件用，能实现限制指定部门才能接收
        /// </summary>
        public int OnlyShowDid { get; set; } = -1;
        /// <summary>
        /// Semicolon-joined user ids of the current choice; it may carry stray leading or trailing
        /// ';' after UpdateUser, so readers Trim(';').
        /// </summary>
        public string userList { get; set; } = "";
        /// <summary>
        /// Membership is tested with ";" + id + ";", so the list must also begin and end with ';'
        /// for its first and last ids to match.
        /// </summary>
        public string OnlyShowUserList { get; set; } = "";
        public string userNickList { get; set; } = "";
        /// <summary>
        /// The whereSQL fragment must start with " and" because it is appended right after
        /// "Enabled=1". Non-admins without CanViewOther get the department restriction, OnlyShowDid
        /// adds one exact department, and GetGroupSQL adds the checkbox keys.
        /// </summary>
        public void LoadDb(string whereSQL, string userList)
        {
            this.userList = userList;
            var sql = whereSQL;
            if (galleDex.Static_Config.MyAuthPrivate.AdminAuth != 1 && CanViewOther == false)
            {
                sql += galleDex.Static_Config.GetDidsSQL("DivisionDId");
            }
            //是否仅在某个部门内被选择
            if (OnlyShowDid >= 0)
            {
                sql += " and (DivisionDId=" + OnlyShowDid.ToString() + ")";
            }
            //增加处室的搜索条件，如果未设置，则不作限制
            sql += GetGroupSQL();
            // Holds isProcUse for the whole load so the ItemChecked events raised while rows are
            // filled are not mirrored into userList.
            isProcUse = true;
            objectListView1.ClearObjects();
            OlvUser.Text = "用户名(正在读取)";
            DataProvider dataProvider = new DataProvider();
            var db = galleDex.Static_Config.DataProvider();
            // db.Free runs whether or not the connection succeeds. On failure the list stays
            // cleared and the header then reads "用户(0)".
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == RESULT_PARA.CONN_OK)
            {
                var res = new List<UserInfo>();
                var dsUser = db.ReadData("select * from users where Enabled=1" + sql +
                    " order by DivisionDId desc,addTime asc");
                for (int i = 0; i < dsUser.Tables[0].Rows.Count; i++)
                {
                    var r = dsUser.Tables[0].Rows[i];
                    var userid = r["userId"].ToString();
                    if (userid == "ResServer")
                        continue;
                    //只显示范围内
                    if (OnlyShowUserList.Length > 0 && OnlyShowUserList.IndexOfEx(";" + userid + ";")<0)
                    {
                        continue;
                    }

                    //取到用户状态
                    var state = r["Online"].ToString();
                    if (state == "0") {
                        state = "不在线";
                    }
                    else if (state == "1") {
                        state = "在线";
                    }
                    else if (state == "2") {
                        state = "离开";
                    }
                    else if (state == "3") {
                        state = "忙碌";
                    }
                    else
                    {
                        state = "";
                    }

                    var did = r["DivisionDId"].ToString();
                    // FromDidList is comma-separated, and empty or "-1" means no limit. Example:
                    // "3,5" with did "5" gives ",3,5," containing ",5,", so the row is kept.
                    if (FromDidList.Length > 0 && FromDidList != "-1" && ("," + FromDidList + ",").IndexOfEx("," + did + ",") < 0)
                    {
                        continue;
                    }
                    //分组 只取到组的标题，不取内容
                    var groupName = "未知";
                    // GroupDict caches department names for the form's lifetime, so each distinct
                    // did costs one query. An empty did is queried as dId=0 but cached under the
                    // empty key.
                    if (GroupDict.ContainsKey(did))
                    {
                        groupName = GroupDict[did];
                    }
                    else
                    {
                        var dsGroup = db.ReadData("select Name from Division where dId=" + (did.Length == 0 ? "0" : did));
                        if (dataProvider.HaveData(dsGroup))
                        {
                            groupName = dsGroup.Tables[0].Rows[0][0].ToString();
                        }
                        GroupDict.Add(did, groupName);
                        dsGroup.Dispose();
                    }
                    // Pre-checks rows already in userList. Example: userList "u1;u2" and userid
                    // "u2" give ";u1;u2;", which contains ";u2;".
                    var chk = (splitChar + userList + splitChar).IndexOfEx(splitChar + userid + splitChar) >= 0;
                    var user = new UserInfo
                    {
                        UserId = userid,
                        NickName = r["nickname"].ToString(),
                        Des = r["Des"].ToString(),
                        Did = r["DivisionDId"].ToInt(),
                        DidName = groupName,
                        State = state,
                        Checked = chk
                    };
                    res.Add(user);
                }
                objectListView1.SetObjects(res);
            }
            db.Free();

            // The count comes from the view after SetObjects, so rows skipped by the filters above
            // are not counted.
            OlvUser.Text = "用户(" + objectListView1.GetItemCount() + ")";
            isProcUse = false;
        }
        /// <summary>
        /// Single mode hides the row and header checkboxes and removes the context menu, whose
        /// items all act on Checked flags.
        /// </summary>
        public void SetSingleSelected(bool isSingle)
        {
            olvChecked.HeaderCheckBox = !isSingle;
            olvChecked.Hideable = true;
            SingleSelected = isSingle;
            olvChecked.CheckBoxes = !isSingle;
            if (isSingle)
            {
                //在单选模式下
                //没有右键菜单
                objectListView1.ContextMenuStrip = null;
            }
            else
            {
                //设置右键菜单单
                objectListView1.ContextMenuStrip = ryContextMenuStrip1;
            }
        }
        /// <summary>
        /// Shared by LoadDb, CheckedOptional and both change handlers; while true,
        /// Chkwz_CheckedChange and objectListView1_ItemChecked return at once.
        /// </summary>
        bool isProcUse = false;
        private void FrmUserList_Load(object sender, EventArgs e)
        {
            // Groups rows by the department-name column; OlvDid is the one groupable column
            // besides olvChecked, which is not groupable either.
            objectListView1.PrimarySortColumn = OlvDid;
            objectListView1.BuildGroups();

            //菜单说明
            var pinMenuContent = new System.Text.StringBuilder();
            pinMenuContent.Append("在多选模式下的按键说明");
            pinMenuContent.Append("按键说明:");
            pinMenuContent.Append("     ←: 选择/不选择");
            pinMenuContent.Append("     Enter/(Ctrl+Z): 确定");
            pinMenuContent.Append("     ESC: 取消，关闭界面");
            pinMenuContent.Append("     Ctrl+A: 全选");
            toolTip1.SetToolTip(objectListView1, pinMenuContent.ToString());
        }
        #region 右键菜单使用
        private void 全选ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // ObjectsList is the full loaded set, not only the rows that pass the search filter,
            // so hidden users are checked too.
            var list = objectListView1.ObjectsList;
            for(var i = 0; i < list.Count; i++)
            {
                var user = (UserInfo)list[i];
                user.Checked = true;
                UpdateUser(user);
            }
            objectListView1.RefreshObjects(list);
            OnCheckedChanged?.Invoke(this, new EventArgs());
        }

        private void 反选ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var list = objectListView1.ObjectsList;
            for (var i = 0; i < list.Count; i++)
            {
                var user = (UserInfo)list[i];
                user.Checked = !user.Checked;
                UpdateUser(user);
            }
            objectListView1.RefreshObjects(list);
            OnCheckedChanged?.Invoke(this, new EventArgs());
        }
        #endregion
        public UserInfo SelectedItem { get; set; }
        /// <summary>
        /// 得到多选的结果
        /// </summary>
        public string GetUserNickName
        {
            // Trim removes the separators UpdateUser can leave at the ends. Example: ";Li;Wang;"
            // becomes "Li;Wang".
            get { return userNickList.Trim(';'); }
        }
        /// <summary>
        /// 选定按钮
        /// </summary>
        private void BtnSelected_Click(object sender, EventArgs e)
        {
            if (SingleSelected == true)
            {
                //单选模式
                if (objectListView1.SelectedItems.Count == 0)
                {
                    return;
                }
                // In single mode the highlighted row replaces any earlier checkbox result
                // entirely.
                var user = (UserInfo)objectListView1.SelectedObject;
                SelectedItem = user;
                userList = user.UserId;
                userNickList = user.NickName;
            }
            // The trim means that a value of just ";" left behind by unchecking still counts as
            // empty.
            if (userList.Trim(';').Length == 0)
            {
                MessageBox.Show("请至少选择一个用户！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                // Mr lets the result reach a ModalForm host as well as a plain dialog.
                ModalForm.SetDialogResult(this, Mr, DialogResult.OK);
            }
        }
        /// <summary>
        /// 用于过滤搜索结果的SQL
        /// 本方法扫描所有的复选框，如果被选中，则把key增加进来
        /// </summary>
        /// <returns></returns>
        private string GetGroupSQL()
        {
            // Checked boxes are OR-ed together. Example: chkwz and chkRes give " and (Keys like
            // '%|文章资讯|%' or Keys like '%|资源|%')"; with none checked it returns "" and the result
            // is unrestricted.
            string sql = "";
            foreach (var item in Controls)
            {
                var chk = item as CheckBox;
                if (chk == null)
                    continue;
                if (chk.Checked == false)
                    continue;
                var tag = chk.Tag?.ToString();
                if (tag == null)
                    continue;
                if (sql.Length == 0)
                    sql = "Keys like '%|" + tag + "|%'";
                else
                    sql = sql + " or Keys like '%|" + tag + "|%'";
            }
            if (sql.Length > 0)
                sql = " and (" + sql + ")";
            return sql;
        }
        /// <summary>
        /// 部门复选框事件
        /// </summary>
        private void Chkwz_CheckedChange(object sender, EventArgs e)
        {
            if (isProcUse == true)
                return;
            // Reloads from scratch but passes the current userList, so checks made before the
            // reload reappear on rows that are still included.
            LoadDb("", userList);
        }

        private DescribedTaskRenderer CreateDescribedTaskRenderer()
        {
            var renderer = new DescribedTaskRenderer();
            // The title comes from OlvUser's NickName aspect, and the gray description line shows
            // UserId.
            renderer.DescriptionAspectName = "UserId";

            renderer.UseCustomCheckboxImages = true;
            renderer.TitleFont = new Font("Tahoma", 11, FontStyle.Regular);
            renderer.DescriptionFont = new Font("Tahoma", 9);
            renderer.DescriptionColor = Color.Gray;
            renderer.TopSpace = 3;
            renderer.TitleDescriptionSpace = 5;
            renderer.UseGdiTextRendering = true;
            return renderer;
        }
        #region 选择该组
        private void 选择该组ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (objectListView1.SelectedItems.Count == 0)
                return;
            try
            {
                var list = new List<UserInfo>();
                var user = (UserInfo)objectListView1.SelectedObject;
                var groupName = user.DidName;
                // Walks Items, the rows currently displayed, so only users visible under the
                // search filter are added from the group.
                for(var i = 0; i < objectListView1.Items.Count; i++)
                {

                    var u = (UserInfo)objectListView1.GetModelObject(i);
                    if(u.DidName == groupName)
                    {
                        u.Checked = true;
                        list.Add(u);
                        UpdateUser(u);
                    }
                }
                
                // Any exception inside the try ends the loop silently, yet OnCheckedChanged below
                // still fires.
                objectListView1.RefreshObjects(list);
            }
            catch
            {

            }
            OnCheckedChanged?.Invoke(this, new EventArgs());
        }
        #endregion
        private void UpdateUser(UserInfo user)
        {
            if (user.Checked == false)
            {
                // Wrapping both strings in separators lets an id at either end match. Example:
                // "a;b" unchecking "b" gives ";a;b;" then ";a;".
                userList = (splitChar + userList + splitChar).Replace(splitChar + user.UserId + splitChar, splitChar);
                userNickList = (splitChar + userNickList + splitChar).Replace(splitChar + user.NickName + splitChar, splitChar);
            }
            else
            {
                // The duplicate check on the id keeps repeated checks from adding an id twice.
                // Example: ";a;" trimmed to "a" and appended with "c" gives "a;c".
                if ((splitChar + userList + splitChar).IndexOfEx(splitChar + user.UserId + splitChar) < 0)
                {
                    userList = userList.Trim(';') + splitChar + user.UserId;
                    userNickList = userNickList.Trim(';') + splitChar + user.NickName;
                }
            }
        }

        private void 全不选ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var list = objectListView1.ObjectsList;
            for (var i = 0; i < list.Count; i++)
            {
                var user = (UserInfo)list[i];
                user.Checked = false;
                UpdateUser(user);
            }
            objectListView1.RefreshObjects(list);
            OnCheckedChanged?.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Runs on FormClosing, so in single mode closing by Esc or the title bar still records the
        /// highlighted row as the result.
        /// </summary>
        private void UpdateUsers()
        {
            if (SingleSelected == true)
            {
                //单选模式
                if (objectListView1.SelectedItems.Count == 0)
                {
                    return;
                }
                var user = (UserInfo)objectListView1.SelectedObject;
                SelectedItem = user;
                userList = user.UserId;
                userNickList = user.NickName;
            }
            OnCheckedChanged?.Invoke(this, new EventArgs());
        }

        private void objectListView1_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (isProcUse == true)
                return;
            // ObjectListView fires this while it applies the Checked aspect during SetObjects and
            // RefreshObjects; isProcUse blocks that while loading. The model takes the item's new
            // state, which is mirrored into userList.
            var user = (UserInfo)objectListView1.GetModelObject(e.Item.Index);
            // The model takes the view's new check state so UpdateUser sees it.
            user.Checked = e.Item.Checked;
            UpdateUser(user);
            OnCheckedChanged?.Invoke(this, new EventArgs());
        }
        public event EventHandler OnCheckedChanged;

        private void objectListView1_DoubleClick(object sender, EventArgs e)
        {
            if (SingleSelected)
            {
                // Double click confirms only in single mode; in multi mode it does nothing.
                btnSelected.PerformClick();
            }
        }

        private void objectListView1_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Enter)
            {
                btnSelected.PerformClick();
            }
            else if(e.KeyCode == Keys.Left)
            {
                // Toggles the model and the view, and mirrors it into userList like a click.
                if (objectListView1.SelectedItems.Count == 0)
                    return;
                var user = (UserInfo)objectListView1.SelectedObject;
                user.Checked = !user.Checked;
                objectListView1.RefreshObject(user);
                UpdateUser(user);
                OnCheckedChanged?.Invoke(this, new EventArgs());
            }
            else if(e.KeyCode == Keys.Escape)
            {
                // Close raises FormClosing, which runs UpdateUsers before the form goes away.
                Close();
            }
            else if(e.KeyCode == Keys.A && e.Control)
            {
                全选ToolStripMenuItem.PerformClick();
            }
            else if(e.KeyCode == Keys.Z && e.Control)
            {
                btnSelected.PerformClick();
            }
        }

        /// <summary>
        /// An empty text sets AdditionalFilter to null and shows every row. Otherwise text is
        /// matched in the searchable columns, which are user and remark, since the designer turns
        /// Searchable off for department, state and the checkbox.
        /// </summary>
        public static void TimedFilter(ObjectListView olv, string txt)
        {
            if (olv == null)
                return;
            List<IModelFilter> filters = new List<IModelFilter>();
            if (!String.IsNullOrEmpty(txt))
                filters.Add(new TextMatchFilter(olv, txt));
            olv.AdditionalFilter = (filters.Count == 0) ? null : new CompositeAllFilter(filters);
        }
        private void TxtSearch_TextChanged2(object sender, EventArgs e)
        {
            TimedFilter(objectListView1, ((TextBoxEx2)sender).Text);
        }

        private void frmUserList_FormClosing(object sender, FormClosingEventArgs e)
        {
            UpdateUsers();
        }

        /// <summary>
        /// Uses the new header state, so every loaded row takes it and userList gains or loses each
        /// id.
        /// </summary>
        private void objectListView1_HeaderCheckBoxChanging(object sender, HeaderCheckBoxChangingEventArgs e)
        {
            var list = objectListView1.ObjectsList;
            for (var i = 0; i < list.Count; i++)
            {
                var user = (UserInfo)list[i];
                user.Checked = e.NewCheckState == CheckState.Checked;
                UpdateUser(user);
            }
            objectListView1.RefreshObjects(list);
            OnCheckedChanged?.Invoke(this, new EventArgs());

            
        }
    }
}
