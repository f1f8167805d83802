/*
 * Dialog that edits a back-end account for each department. It stores the username and password as
 * one JSON object under the key "<department id>_ht_user" in the settings table. It reloads from
 * that key when the form is shown and whenever another department is picked.
 */
using System;
using System.Windows.Forms;
using quadaDex;
using quadaDex.Config;
using galleDex.SQLiteTables;
using ryControls;

namespace galleDex
{
    public partial class FrmHtUserSetting : Form
    {
        public FrmHtUserSetting()
        {
            InitializeComponent();
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            Json js = new Json();
            js.Add("username", txtUserId.Text);
            js.Add("password", passWordText1.PassWord);

            // The key uses whichever department is selected at save time. Setting DialogResult
            // closes the modal dialog with OK, and LocalDb.GetHtUser then reads the fields.
            DbOp.SetSysNameValue(RySet.DbConn, didSelect1.Did_Int + "_ht_user", js.Text, TableSet.TableName);

            this.DialogResult = DialogResult.OK;
        }

        private void DidSelect1_OnSelected(object sender, EventArgs e)
        {
            Json js = new Json(DbOp.GetValueByName(RySet.DbConn, didSelect1.Did_Int + "_ht_user", TableSet.TableName, ""));
            txtUserId.Text = js.GetJsonValue("username");
            passWordText1.PassWord = js.GetJsonValue("password");
        }

        private void FrmHtUserSetting_Shown(object sender, EventArgs e)
        {
            Json js = new Json(DbOp.GetValueByName(RySet.DbConn, didSelect1.Did_Int + "_ht_user", TableSet.TableName, ""));
            txtUserId.Text = js.GetJsonValue("username");
            passWordText1.PassWord = js.GetJsonValue("password");
        }
    }
}
