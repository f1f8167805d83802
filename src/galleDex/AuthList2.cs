/*
 * Permission checks against the current user's private and group authority sets, which are both
 * held in Static_Config. HasAuthority wraps GetAuthority and shows a warning box before returning
 * false.
 */
using System.Windows.Forms;

namespace galleDex
{
    public class AuthList2
    {
        public static bool HasAuthority(string name, string defValue)
        {
            if (GetAuthority(name, defValue)) return true;
            else
            {
                MessageBox.Show("无权限操作本项。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// The checks are combined with OR, private set first. An allow or AdminAuth 1 in either
        /// set grants access, so a group allow overrides a private denial.
        /// </summary>
        public static bool GetAuthority(string name, string defValue)
        {
            if (Static_Config.MyAuthPrivate.GetAuthority(name, defValue) == galleDex.AuthList.stAllow || Static_Config.MyAuthPrivate.AdminAuth == 1)
            {
                return true;
            }
            else
            {
                if (Static_Config.MyAuthGroup.GetAuthority(name, defValue) == galleDex.AuthList.stAllow || Static_Config.MyAuthGroup.AdminAuth == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }
}
