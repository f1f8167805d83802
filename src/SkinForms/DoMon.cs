/*
 * Records, in a local SQLite file, when each form is opened and closed. Every method opens its own
 * connection through Open, which also creates the table if it is missing, and frees that
 * connection before returning. The expected order is InitForm when a form opens, then either
 * CloseForm with the returned id when it closes, or DelId to drop the record instead. Connection
 * failures are silent: InitForm returns 0 and the other two methods do nothing.
 */
using System;
using System.Windows.Forms;
using quadaDex;
using quadaDex.Config;
using quadaDexDb;

namespace SkinForms
{
    /// <summary>
    /// 窗口使用记录：窗体、标题、打开和关闭时间，存在RySet.UserDbFolderPath文件夹中自己的SQLite文件FormMon.dat的FormMon表中
    /// (不放在RySet.DbConn设置库中：DbOp只在设置库文件不存在时建表)。
    /// </summary>
    public static class DoMon
    {
        private const string TableName = "FormMon";

        private static IDbInterface Open()
        {
            IDbInterface db = new SQLiteDataProvider();
            if (db.ConnDb(RySet.UserDbFolderPath + "\\FormMon.dat|") != RESULT_PARA.CONN_OK) return null;
            // Running CREATE TABLE IF NOT EXISTS on every open keeps the table present even when
            // the file was just created.
            db.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS " + TableName +
                " ([ID] INTEGER PRIMARY KEY,[FormName] TEXT,[Title] TEXT,[OpenTime] DATETIME,[CloseTime] DATETIME)");
            return db;
        }

        /// <summary>
        /// 记录窗口打开，返回记录ID，失败时返回0。
        /// </summary>
        public static int InitForm(Form form)
        {
            IDbInterface db = Open();
            if (db == null) return 0;
            RyQuickSQL rq = new RyQuickSQL(TableName);
            rq.AddField("FormName", form.GetType().FullName);
            rq.AddField("Title", form.Text);
            rq.AddField("OpenTime", DateTime.Now);
            int id = 0;
            if (db.ExecuteNonQuery(rq.GetInsertSQL(), rq) == 1)
            {
                // last_insert_rowid is read on the same connection as the insert, since SQLite
                // keeps it per connection; a second connection would not see it.
                var ds = db.ReadData("select last_insert_rowid()");
                if (ds.HaveData()) id = ds.Tables[0].Rows[0][0].ToInt();
            }
            db.Free();
            return id;
        }

        /// <summary>
        /// 删除记录(打开时间太短的窗口不记录)。
        /// </summary>
        public static void DelId(int id)
        {
            IDbInterface db = Open();
            if (db == null) return;
            RyQuickSQL rq = new RyQuickSQL(TableName);
            rq.AddParameter("@ID", id);
            db.ExecuteNonQuery("delete from " + TableName + " where ID=@ID", rq);
            db.Free();
        }

        /// <summary>
        /// 记录窗口关闭时间。
        /// </summary>
        public static void CloseForm(int id)
        {
            IDbInterface db = Open();
            if (db == null) return;
            RyQuickSQL rq = new RyQuickSQL(TableName);
            rq.AddField("CloseTime", DateTime.Now);
            rq.AddParameter("@ID", id);
            // The appended where clause limits the update to the one record opened by InitForm.
            db.ExecuteNonQuery(rq.GetUpdateSQL() + " where ID=@ID", rq);
            db.Free();
        }
    }
}
