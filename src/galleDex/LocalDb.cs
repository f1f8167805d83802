/*
 * Reads the stored back-end account for a department. When none is usable and prompting is
 * allowed, it asks for one through FrmHtUserSetting. An account counts as unusable when the stored
 * JSON is missing or either field is empty.
 */
using System;
using System.Windows.Forms;
using quadaDex;
using quadaDex.Config;

namespace galleDex
{
    /// <summary>
    /// 管理本地数据库
    /// </summary>
    public static class LocalDb
    {
        /// <summary>
        /// 读取后台用户，未设置时弹出设置界面
        /// </summary>
        /// <param name="silent">静默模式</param>
        /// <returns></returns>
        public static HtUser GetHtUser(int did, bool silent)
        {
            // Starts with empty strings. A silent call with nothing stored returns it unchanged.
            HtUser hu = new HtUser();
            String json = galleDex.SQLiteTables.DbOp.GetValueByName(RySet.DbConn, did + "_ht_user", galleDex.SQLiteTables.TableSet.TableName, "");
            if (json.Length == 0)
            {
                if (silent == false)
                {
                    FrmHtUserSetting uf = new FrmHtUserSetting();
                    // The dialog opens on the requested department, so the account is kept under its key.
                    uf.didSelect1.SetDidById(did);
                    if (uf.ShowDialog() == DialogResult.OK)
                    {
                        // The fields are read after ShowDialog returns but before Dispose. The
                        // dialog's OK handler has already saved them to the database.
                        hu.UserName = uf.txtUserId.Text;
                        hu.Password = uf.passWordText1.PassWord;
                    }
                    else
                    {
                        uf.Dispose();
                        return hu;
                    }
                    uf.Dispose();
                }
            }
            else
            {
                Json js = new Json(json);
                hu.UserName = js.GetJsonValue("username");
                hu.Password = js.GetJsonValue("password");

                // In silent mode a half-filled account is returned as stored, including its empty
                // field.
                if (hu.UserName.Length == 0 || hu.Password.Length == 0)
                {
                    if (silent == false)
                    {
                        FrmHtUserSetting uf = new FrmHtUserSetting();
                        uf.didSelect1.SetDidById(did);
                        if (uf.ShowDialog() == DialogResult.OK)
                        {
                            hu.UserName = uf.txtUserId.Text;
                            hu.Password = uf.passWordText1.PassWord;
                        }
                        else
                        {
                            uf.Dispose();
                            // Cancelling returns a fresh empty user, which discards the
                            // half-filled values read above.
                            return new HtUser();
                        }
                        uf.Dispose();
                    }
                }
            }
            return hu;
        }





    }

    /// <summary>
    /// 表示后台用户
    /// </summary>
    public class HtUser
    {
        /// <summary>
        /// The "" defaults let callers test Length without null checks.
        /// </summary>
        public string UserName { get; set; } = "";
        public string Password { get; set; } = "";
    }
}
