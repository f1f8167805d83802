using System.ComponentModel;
using System.Windows.Forms;

namespace PassWordManager
{
    /// <summary>
    /// 密码框: a text box that masks what is typed; PassWord is its text.
    /// </summary>
    public class PassWordText : TextBox
    {
        public PassWordText()
        {
            UseSystemPasswordChar = true;
        }

        /// <summary>密码</summary>
        [Description("密码")]
        public string PassWord
        {
            get => Text;
            set => Text = value ?? "";
        }
    }
}
