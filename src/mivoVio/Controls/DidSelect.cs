/*
 * A text-style input for choosing one or more departments. When the base control raises
 * OnSelected, it opens a layered frmDivision seeded with the current id and text. Every check
 * change on that form is copied back into selectId and Text. When the form is disposed, the final
 * values are copied again, an empty name becomes the all-departments label, and OnDidSelected is
 * raised only if the form reports a change. The subForm field holds the open form between these
 * callbacks. If InitShowDid is set, an empty control is filled with the configured default
 * department once its handle exists.
 */
using DyAPI.API;
using quadaDex;
using ryControls;
using mivoVio.admin;
using System;
using System.ComponentModel;

namespace mivoVio.Controls
{
    public partial class DidSelect : DoubleText
    {
        /// <summary>
        /// Read only when the handle is created, so it must be set before the control is first
        /// shown.
        /// </summary>
        [Description("在初始化时是否显示部门名")]
        public bool InitShowDid { get; set; } = false;


        /// <summary>
        /// 是否是单部门模式
        /// </summary>
        [Description("是否是单部门模式")]
        public bool SingleSelected { get; set; } = true;

        /// <summary>
        /// 显示全部部门还是只显示自己部门和兼职部门
        /// </summary>
        [Description("显示全部部门还是只显示自己部门和兼职部门")]
        public bool OnlyJianzhi { get; set; } = true;
        /// <summary>
        /// Passed straight to frmDivision.OnlyHaveHt, where it drops departments with an empty
        /// backUrl and department 5.
        /// </summary>
        public bool OnlyHaveHt { get; set; } = false;



        private frmDivision subForm = null;
        public DidSelect()
        {
            this.OnSelected += DidSelect_OnSelected;
            this.HandleCreated += DidSelect_HandleCreated;
        }

        private void DidSelect_HandleCreated(object sender, EventArgs e)
        {
            if (InitShowDid)
            {
                // Only an empty control is filled, so an id set earlier through SetDidById is
                // kept.
                if (selectId.Length == 0 && this.SelectName.Length == 0)
                {
                    // Skipped in the designer, so design-time rendering does not read runtime
                    // configuration.
                    if (!DesignMode)
                    {
                        selectId = galleDex.Static_Config.DivisionDId_int.ToString();
                        this.SelectName = DidAPI.GetDidName(galleDex.Static_Config.DivisionDId_int);
                    }
                }
            }
        }

        /// <summary>
        /// 返回整形的部门ID
        /// </summary>
        public int Did_Int
        {
            get
            {
                // An empty selection returns -1 instead of parsing an empty string.
                if (this.selectId.Length == 0)
                {
                    return -1;
                }
                return this.selectId.ToInt();
            }
        }

        /// <summary>
        /// 返回enum的部门
        /// </summary>
        public DidAPI.DidEnum Did
        {
            get
            {
                return DidAPI.GetDid(Did_Int);
            }
        }

        /// <summary>
        /// For id lists; DidAPI.GetDidListName supplies the matching names, while the int overload
        /// below looks up a single name.
        /// </summary>
        public void SetDidById(string idlist)
        {
            this.selectId = idlist;
            this.SelectName = DidAPI.GetDidListName(idlist);
        }
        public void SetDidById(int id)
        {
            this.selectId = id.ToString();
            this.SelectName = DidAPI.GetDidName(id);
        }

        [Description("部门选择完毕后激发")]
        public new event EventHandler OnDidSelected;
        /// <summary>
        /// Each OnSelected builds a new form. The closures below read the subForm field, not a
        /// local, so they see it set to null after disposal.
        /// </summary>
        private void DidSelect_OnSelected(object sender, EventArgs e)
        {
            subForm = new frmDivision(true);
            subForm.Layered(this);
            subForm.SingleSelect = this.SingleSelected;
            subForm.m_selectDivisionDId = selectId;
            subForm.m_selectName = this.Text;
            subForm.OnlyJianzhi = this.OnlyJianzhi;
            subForm.OnlyHaveHt = OnlyHaveHt;
            subForm.OnCheckedChanged += (object sender2, EventArgs e2) =>
            {
                this.Text = subForm?.m_selectName;
                selectId = subForm?.m_selectDivisionDId;
            };
            // The final copy is done here because the OK button updates the form's id and name
            // without raising OnCheckedChanged, so in single-select mode the choice only reaches
            // this control on disposal.
            subForm.Disposed += (object a, EventArgs b) =>
            {
                if (subForm != null)
                {
                    this.Text = subForm?.m_selectName;
                    selectId = subForm?.m_selectDivisionDId;
                    // An empty selection, for example when no box is checked in multi-select mode,
                    // is shown as the all-departments label.
                    if (this.Text.Length == 0)
                    {
                        this.Text = "全部部门";
                    }
                    // IsChanged compares the ids the form loaded with the ids it ends with, so
                    // reopening and keeping the same department raises no event.
                    if (subForm.IsChanged)
                    {
                        OnDidSelected?.Invoke(this, EventArgs.Empty);
                    }
                }
                // Cleared so the next OnSelected starts fresh and late callbacks find no form.
                subForm = null;
            };
            subForm.Show();
        }
    }
}
