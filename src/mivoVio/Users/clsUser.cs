/*
 * Checks a user id and password against the users table and returns 1 for a match, 0 for no match
 * (optionally showing a message box), and -1 when the database connection fails.
 */
using quadaDex;
using System;
using System.Linq;
using System.Windows.Forms;

namespace mivoVio.Users
{
    class clsUser
    {
        #region 登陆模块・・・
        public static int Login(string userId, string Pwd, bool showMsg)
        {
            // Used only to test whether the returned DataSet contains rows.
            quadaDexDb.DataProvider rdb = new quadaDexDb.DataProvider();
            quadaDexDb.IDbInterface db = new quadaDexDb.SqlDataProvider();
            if (db.ConnDb(SocketManager.SQLConnStr) == quadaDexDb.RESULT_PARA.CONN_OK)//使用这个进行数据库的连接
            {
                // Null inputs become empty strings, and each single quote is doubled so it stays
                // inside the quoted SQL literal.
                string safeUserId = (userId ?? "").Replace("'", "''");
                string safePwd = (Pwd ?? "").Replace("'", "''");
                System.Data.DataSet ds = db.ReadData("select * from users where userId='" + safeUserId + "' and pwd='" + safePwd + "'");
                if (rdb.HaveData(ds))
                {
                    // Free is called on each of the three return paths before returning.
                    db.Free();
                    return 1;
                }
                else
                {
                    if (showMsg)
                    {
                        MessageBox.Show("用户名或密码错误！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    db.Free();
                    return 0;
                }
            }
            else
            {
                db.Free();
                return -1;
            }
        }



        #endregion
    }
}
