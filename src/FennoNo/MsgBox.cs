/*
 * Defines three skinned WinForms dialogs and a static Msg helper that shows the message dialog
 * modally. All Msg overloads end in the four-argument ShowMsg. That method fills FrmMessageBox's
 * label, stores the button set in ResultDg, places the buttons, centres the dialog over the
 * calling thread's active window (or the screen), then calls ShowDialog. FrmMessageBox's click
 * handlers turn the stored ResultDg into a DialogResult, so ResultDg has to be set before the
 * dialog is shown. FrmInputBox and FrmText keep their text controls in public fields, so code
 * outside the form can fill or read them.
 */
using RaUI;
using quadaDex;
using ryControls;
using galreNo = ryControls;
using System;
using System.Drawing;
using System.Windows.Forms;
using WinAPI;
namespace FennoNo;

/// <summary>
/// Single-line input dialog. The OK button reports its result through ModalForm instead of
/// assigning DialogResult itself.
/// </summary>
public class FrmInputBox : SKinForm
{
    #region UI

    /// <summary>
    /// Passed unchanged to ModalForm.SetDialogResult when OK is clicked. It stays null unless the
    /// caller assigns it first.
    /// </summary>
    public ModalForm mr { get; set; } = null;

    private System.Windows.Forms.Label label1;
    #endregion
    public FrmInputBox()
    {
        InitializeComponent();
    }

    private void BtnOK_Click(object sender, EventArgs e)
    {
        ModalForm.SetDialogResult(this, mr, DialogResult.OK);
    }


    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components = null;
    public galreNo.TextBoxEx2 TxtName;
    private galreNo.ButtonEx BtnOK;

    /// <summary>
    /// Frees the designer container only on an explicit dispose, then lets the base form release
    /// everything else.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose( disposing );
    }

    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmInputBox));
            this.TxtName = new galreNo.TextBoxEx2();
            this.label1 = new System.Windows.Forms.Label();
            this.BtnOK = new galreNo.ButtonEx();
            this.SuspendLayout();
            // 
            // TxtName
            // 
            this.TxtName.BackColor = System.Drawing.Color.White;
            this.TxtName.EmptyText = "";
            this.TxtName.Location = new System.Drawing.Point(13, 51);
            this.TxtName.MaxLength = 999999999;
            this.TxtName.Multiline = false;
            this.TxtName.Name = "TxtName";
            this.TxtName.OnlyNumeric = false;
            this.TxtName.PasswordChar = '\0';
            this.TxtName.ReadOnly = false;
            this.TxtName.SelectedText = "";
            this.TxtName.SelectionLength = 0;
            this.TxtName.SelectionStart = 0;
            this.TxtName.Size = new System.Drawing.Size(329, 21);
            this.TxtName.TabIndex = 0;
            this.TxtName.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.TxtName.ToolTip = "";
            this.TxtName.WordWrap = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 34);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "请输入内容...";
            // 
            // BtnOK
            // 
            this.BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnOK.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(76)))), ((int)(((byte)(95)))));
            this.BtnOK.Location = new System.Drawing.Point(268, 106);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(74, 31);
            this.BtnOK.TabIndex = 14;
            this.BtnOK.Text = "确定";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // FrmInputBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(353, 143);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.TxtName);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IconLeftMargin = 8;
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(160, 60);
            this.Name = "FrmInputBox";
            this.RecordUseTime = false;
            this.ShadowAValueDark = 50;
            this.ShadowWidth = 2;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "重命名";
            this.UseShadowToResize = true;
            this.ResumeLayout(false);
            this.PerformLayout();

    }
    #endregion        
}

/// <summary>
/// 消息提示窗体
/// </summary>
public class FrmMessageBox : SKinForm
{
    #region  函数


    public FrmMessageBox()
    {
        
        InitializeComponent();
    }

    /// <summary>
    /// When shown modally, setting DialogResult ends ShowDialog. YesNo gives Yes, RetryCancel
    /// gives Retry; every other button set gives OK. When not modal, the form closes without
    /// setting a result.
    /// </summary>
    private void BtnYes_Click(object sender, EventArgs e)
    {
        if (Modal)
        {
            switch (ResultDg)
            {
                case MessageBoxButtons.YesNo:
                    DialogResult = DialogResult.Yes;
                    break;
                case MessageBoxButtons.RetryCancel:
                    DialogResult = DialogResult.Retry;
                    break;
                default:
                    DialogResult = DialogResult.OK;
                    break;
            }
        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// Assigning DialogResult on a modally shown form ends ShowDialog with that value. YesNo maps
    /// to No, and every other button set, including OKCancel and RetryCancel, maps to Cancel.
    /// </summary>
    private void BtnCancel_Click(object sender, EventArgs e)
    {
        switch (ResultDg)
        {
            case MessageBoxButtons.YesNo:
                DialogResult = DialogResult.No;
                break;
            default:
                DialogResult = DialogResult.Cancel;
                break;
        }
    }
    #endregion
    /// <summary>
    /// Recomputes the label's layout and repaints it at once, so the new text is drawn at its
    /// updated size.
    /// </summary>
    private void LblMsg_TextChanged(object sender, EventArgs e)
    {
        this.lblMsg.UpdateInfo();
        this.lblMsg.Refresh();
    }

    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// These three controls are public because Msg.ShowMsg sets the message text, moves the buttons
    /// and hides or relabels them from outside the form.
    /// </summary>
    public ButtonEx btnCancel;
    public ButtonEx btnYes;
    public galreNo.LabelTx lblMsg;
    private System.Windows.Forms.Panel panel1;

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMessageBox));
        this.lblMsg = new galreNo.LabelTx();
        this.btnCancel = new galreNo.ButtonEx();
        this.btnYes = new galreNo.ButtonEx();
        this.panel1 = new System.Windows.Forms.Panel();
        this.panel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // lblMsg
        // 
        this.lblMsg.BackColor = System.Drawing.Color.Transparent;
        this.lblMsg.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.lblMsg.LineDistance = 5;
        this.lblMsg.Location = new System.Drawing.Point(3, 9);
        this.lblMsg.Name = "lblMsg";
        this.lblMsg.Size = new System.Drawing.Size(440, 21);
        this.lblMsg.TabIndex = 85;
        this.lblMsg.Text = "提示";
        this.lblMsg.TextChanged += new System.EventHandler(this.LblMsg_TextChanged);
        // 
        // btnCancel
        // 
        this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.btnCancel.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(60)))), ((int)(((byte)(162)))));
        this.btnCancel.ColorGradient = true;
        this.btnCancel.Location = new System.Drawing.Point(401, 213);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(65, 27);
        this.btnCancel.TabIndex = 84;
        this.btnCancel.Text = "取消";
        this.btnCancel.UseVisualStyleBackColor = true;
        this.btnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
        // 
        // btnYes
        // 
        this.btnYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.btnYes.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(60)))), ((int)(((byte)(162)))));
        this.btnYes.ColorGradient = true;
        this.btnYes.Location = new System.Drawing.Point(330, 213);
        this.btnYes.Name = "btnYes";
        this.btnYes.Size = new System.Drawing.Size(65, 27);
        this.btnYes.TabIndex = 83;
        this.btnYes.Text = "确定";
        this.btnYes.UseVisualStyleBackColor = true;
        this.btnYes.Click += new System.EventHandler(this.BtnYes_Click);
        // 
        // panel1
        // 
        this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.panel1.AutoScroll = true;
        this.panel1.Controls.Add(this.lblMsg);
        this.panel1.Location = new System.Drawing.Point(9, 30);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(455, 177);
        this.panel1.TabIndex = 86;
        // 
        // FrmMessageBox
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(471, 244);
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.btnYes);
        this.GMFormIcon = ((System.Drawing.Image)(resources.GetObject("$this.GMFormIcon")));
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FrmMessageBox";
        this.RecordUseTime = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.TopMost = true;
        this.panel1.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    #endregion


    #region 属性
    /// <summary>关闭按钮的结果</summary>
    public DialogResult CloseBtnResult { get; set; } = DialogResult.Cancel;

    /// <summary>组合按钮的值，确定哪种按钮样式</summary>
    public MessageBoxButtons ResultDg { get; set; } = MessageBoxButtons.OKCancel;

    #endregion
}

/// <summary>
/// Multi-line text window. Its save button ends a modal ShowDialog with OK, and RtText is public
/// for the caller to fill and read.
/// </summary>
public class FrmText : SKinForm
{
    private ButtonEx BtnOK;
    public galreNo.Controls.RichTextBox2 RtText;

    private System.ComponentModel.IContainer components = null;

    public FrmText()
    {
        InitializeComponent();
    }

    private void BtnOK_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.OK;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
                components.Dispose();
        }
        base.Dispose(disposing);
    }


    #region Windows Form Designer generated code

    /// <summary>
    /// 设计器支持所需的方法 - 不要
    /// 使用代码编辑器修改此方法的内容。
    /// </summary>
    private void InitializeComponent()
    {
        this.RtText = new galreNo.Controls.RichTextBox2();
        this.BtnOK = new galreNo.ButtonEx();
        this.SuspendLayout();
        // 
        // RtText
        // 
        this.RtText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.RtText.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.RtText.DetectUrls = false;
        this.RtText.EmptyText = "";
        this.RtText.Location = new System.Drawing.Point(4, 30);
        this.RtText.Name = "RtText";
        this.RtText.OnlyInputText = true;
        this.RtText.Size = new System.Drawing.Size(533, 450);
        this.RtText.TabIndex = 0;
        this.RtText.Text = "";
        // 
        // BtnOK
        // 
        this.BtnOK.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(76)))), ((int)(((byte)(95)))));
        this.BtnOK.Location = new System.Drawing.Point(464, 484);
        this.BtnOK.Name = "BtnOK";
        this.BtnOK.Size = new System.Drawing.Size(72, 29);
        this.BtnOK.TabIndex = 1;
        this.BtnOK.Text = "保存";
        this.BtnOK.UseVisualStyleBackColor = true;
        this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
        // 
        // FrmText
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(541, 519);
        this.Controls.Add(this.BtnOK);
        this.Controls.Add(this.RtText);
        this.Location = new System.Drawing.Point(0, 0);
        this.Name = "FrmText";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "输入数据";
        this.ResumeLayout(false);

    }

    #endregion
}

/// <summary>
/// The two- and three-argument overloads and ShowMsgUI pass Asterisk as the icon. The five-argument
/// overload drops its last argument and forwards the rest.
/// </summary>
public static class Msg
{

    public static DialogResult ShowMsg(string msgText, string title)
    {
        return ShowMsg(msgText, title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }

    public static DialogResult ShowMsg(string msgText, string title, MessageBoxButtons button)
    {
        return ShowMsg(msgText, title, button, MessageBoxIcon.Asterisk);
    }

    public static DialogResult ShowMsgUI(string msgText, string title, MessageBoxButtons button)
    {
        return ShowMsg(msgText, title, button, MessageBoxIcon.Asterisk);
    }

    public static DialogResult ShowMsg(string msgText, string title, MessageBoxButtons button, MessageBoxIcon Icon,
        MessageBoxDefaultButton defaultButton)
    {
        return ShowMsg(msgText, title, button, Icon);
    }

    public static DialogResult ShowMsg(string msgText, string title, MessageBoxButtons button, MessageBoxIcon Icon)
    {
        var dlg = new FrmMessageBox { Text = title };
        dlg.lblMsg.Text = msgText;
        dlg.lblMsg.UpdateInfo();
        // The click handlers read ResultDg to pick the DialogResult, so it must match the button
        // layout chosen below.
        dlg.ResultDg = button;
        switch (button)
        {
            case MessageBoxButtons.OK:
                // With the 471x244 client area and 65x27 buttons, the lone button lands at
                // (471-65-8, 244-27-8) = (398, 209), an 8-pixel margin from the bottom-right
                // corner.
                dlg.btnYes.Location = new Point(dlg.ClientSize.Width - dlg.btnYes.Width - 8,
                    dlg.ClientSize.Height - dlg.btnYes.Height - 8);
                dlg.btnCancel.Visible = false;
                break;
            case MessageBoxButtons.OKCancel:
            case MessageBoxButtons.YesNo:
                // Cancel takes the bottom-right slot at (398, 209). Yes then sits one button width
                // plus 8 pixels to its left, at (325, 209).
                dlg.btnCancel.Location = new Point(dlg.ClientSize.Width - dlg.btnYes.Width - 8,
                    dlg.ClientSize.Height - dlg.btnYes.Height - 8);
                dlg.btnYes.Location = new Point(dlg.btnCancel.Left - dlg.btnYes.Width - 8, dlg.btnCancel.Top);
                break;
            case MessageBoxButtons.RetryCancel:
                dlg.btnCancel.Location = new Point(dlg.ClientSize.Width - dlg.btnYes.Width - 8,
                    dlg.ClientSize.Height - dlg.btnYes.Height - 8);
                dlg.btnYes.Location = new Point(dlg.btnCancel.Left - dlg.btnYes.Width - 8, dlg.btnCancel.Top);
                // Only the caption changes here. BtnYes_Click returns Retry because ResultDg is
                // RetryCancel.
                dlg.btnYes.Text = "重试";
                break;
            default:
                // Any other button set, such as YesNoCancel, shows a single button whose click
                // gives OK.
                dlg.btnYes.Location = new Point(dlg.ClientSize.Width - dlg.btnYes.Width - 8,
                    dlg.ClientSize.Height - dlg.btnYes.Height - 8);
                dlg.btnCancel.Visible = false;
                break;
        }

        dlg.TopMost = true;
        // GetActiveWindow gives the active window attached to the calling thread. Only a form with
        // that exact handle is used to centre the dialog.
        var hnd = User32.GetActiveWindow();
        bool isCenter = false;
        for (var i = 0; i < Application.OpenForms.Count; i++)
        {
            // Forms owned by another thread are skipped, since reading their Handle from here
            // would be a cross-thread call.
            if (Application.OpenForms[i].InvokeRequired) continue;
            if (Application.OpenForms[i].Handle == hnd)
            {
                var fr = Application.OpenForms[i];
                // For example, a 800x600 form at (100,100) and a 500x280 dialog give a location of
                // (100+150, 100+160) = (250, 260).
                dlg.Location = new Point(fr.Left + (fr.Width - dlg.Width) / 2,
                    fr.Top + (fr.Height - dlg.Height) / 2);
                isCenter = true;
            }
        }

        // When a form was matched, the designer's Manual start position keeps the computed
        // Location. Otherwise the dialog is centred on the screen.
        if (!isCenter) dlg.StartPosition = FormStartPosition.CenterScreen;
        // The using block disposes the dialog after ShowDialog returns, and the result is passed
        // back to the caller.
        using (dlg) return dlg.ShowDialog();

    }
}
