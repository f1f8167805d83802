/*
 * A text-style input for choosing users. OnSelected opens a layered frmUserList configured with
 * single or multi mode, the default category, the department filter and the current ids, then
 * loads it. Check changes copy the form's nickname list and user ids back at once. When the form
 * is disposed, the ids are normalised (multi-select lists are wrapped in ';'), names are joined
 * with NickNameSplitStr, and OnUserSelected is raised on every close. If InitShowUser is set, an
 * empty control starts with the signed-in user.
 */
using DyAPI.API;
using quadaDex;
using ryControls;
using mivoVio.ProcessGroup;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace mivoVio.Controls
{
    [Description("用户选择控件")]
    public partial class UserSelect : DoubleText
    {

        /// <summary>
        /// Display separator: the ',' from UserAPI and the ';' from the selector form are both
        /// replaced with this character in Text.
        /// </summary>
        [Description("用户姓名之间用啥区分")]
        public char NickNameSplitStr { get; set; } = ';';
        /// <summary>
        /// 在初始化时是否显示用户名
        /// </summary>
        [Description("在初始化时是否显示用户名")]
        public bool InitShowUser { get; set; } = false;

        /// <summary>
        /// 是否是单用户模式
        /// </summary>
        [Description("是否是单用户模式")]
        public bool SingleSelected { get; set; } = true;

        /// <summary>
        /// Copied onto the form's FromDidList before LoadDb is called.
        /// </summary>
        [Description("在选择用户时,只能选择指定部门的用户,为空则表示可以选择全部用户")]
        public string FromDidList { get; set; } = "";


        [Description("默认选择的分类")]
        public string DefaultCheckedType { get; set; } = "";

        public UserSelect()
        {
            this.OnSelected += UserSelect_OnSelected;
            this.HandleCreated += UserSelect_HandleCreated;
        }
        public void SetUserByUserId(string idlist)
        {
            this.selectId = idlist;
            // UserAPI returns names joined by commas, and each comma is swapped for the split
            // character, so "A,B" becomes "A;B" by default.
            this.SelectName = UserAPI.GetListNickName(idlist).Replace(',', NickNameSplitStr);
        }

        private void UserSelect_HandleCreated(object sender, EventArgs e)
        {
            if (!InitShowUser)
            {
                return;
            }
            // Only an empty control gets the current user, so values set earlier through
            // SetUserByUserId survive.
            if(selectId.Length == 0 && this.SelectName.Length == 0)
            {
                selectId = galleDex.Static_Config.MyAuthPrivate.UserId;
                this.SelectName = galleDex.Static_Config.MyAuthPrivate.UserName;
            }
        }


        [Description("用户选择完毕后激发")]
        public new event EventHandler OnUserSelected;
        private frmUserList subForm = null;
        private void UserSelect_OnSelected(object sender, EventArgs e)
        {
            subForm = new frmUserList(true);
            subForm.Layered(this);
            subForm.SetSingleSelected(this.SingleSelected);
            subForm.CheckedOptional(this.DefaultCheckedType);
            subForm.userList = selectId;
            // The nickname list is passed only when the id list has more than separators; a lone
            // ";" counts as empty.
            if (selectId != null && selectId.Trim(';').Length > 0)
            {
                // Commas in the displayed text become ';' for the form's nickname list.
                subForm.userNickList = this.Text.Replace(",", ";");
            }
            subForm.FromDidList = this.FromDidList;
            // Called only after every setting above has been copied to the form.
            subForm.LoadDb("", selectId);
            subForm.OnCheckedChanged += (object sender2, EventArgs e2) =>
            {
                if (subForm != null)
                {
                    this.Text = subForm?.GetUserNickName.Replace(';', NickNameSplitStr);
                    selectId = subForm?.userList;
                }
            };
            subForm.Disposed += (object a, EventArgs b) =>
            {
                if (subForm != null)
                {
                    // In single mode the id is taken as is; multi mode normalises it below.
                    if (SingleSelected)
                    {
                        selectId = subForm.userList;
                    }
                    else
                    {
                        if (subForm.userList != null && subForm.userList.Trim(';').Length > 0)
                        {
                            // Wraps the list so every id, including the first and last, sits
                            // between ';' characters: "u1;u2" becomes ";u1;u2;".
                            selectId = ";" + subForm.userList + ";";
                        }
                        else
                        {
                            // An empty multi selection is stored as ";", which the Trim(';') check
                            // at the top treats as nothing selected.
                            selectId = ";";
                        }
                    }
                    // Leading and trailing ';' are trimmed before the swap, so ";A;B;" is shown as
                    // "A;B" with the default separator.
                    this.Text = subForm.userNickList.Trim(';').Replace(';', NickNameSplitStr);
                }
                if (this.Text.Length == 0)
                {
                    this.Text = "全部用户";
                }
                // Raised on every close, even when nothing changed.
                OnUserSelected?.Invoke(this, EventArgs.Empty);
                subForm = null;
            };
            subForm.Show();
        }

        private void UserSelect_Enter(object sender, EventArgs e)
        {

        }
    }
}
