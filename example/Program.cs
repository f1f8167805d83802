using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FennoNo;
using galleDex;
using mivoVio.Controls;

namespace Example
{
    /// <summary>
    /// Loads a skin and opens a skinned window holding the department and user pickers and a
    /// button that shows the library's message box.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // The central database: the SQL Server stand-in that example/run.sh starts.
            Static_Config.Process_SQLCon = args.Length > 0 ? args[0]
                : "Data Source=127.0.0.1,14330;Initial Catalog=qoData;User ID=sa;Password=example;pooling=false";
            // The session a calling program sets once its user has signed in: the user's department
            // and one more (part-time) department; the pickers list these and their users.
            Static_Config.DivisionDId_int = 1;
            Static_Config.DidGroups = "2";
            SkinSetting.LoadSkin(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "skin.json"));
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }

    class MainForm : SKinForm
    {
        public MainForm()
        {
            Text = "Example";
            ClientSize = new Size(420, 200);
            RecordUseTime = false;
            var did = new DidSelect { Location = new Point(20, 50), Size = new Size(370, 24) };
            var user = new UserSelect { Location = new Point(20, 90), Size = new Size(370, 24), SingleSelected = false };
            var button = new Button { Text = "Show", Location = new Point(20, 130), Width = 100 };
            button.Click += (s, e) => Msg.ShowMsg("Department: " + did.Text + "\r\nUsers: " + user.Text, "Example");
            Controls.AddRange(new Control[] { did, user, button });
        }
    }
}
