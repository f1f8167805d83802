/*
 * Passes a form's chosen result back to a caller, including forms shown without ShowDialog.
 */
using System.Windows.Forms;

namespace quadaDex
{
    /// <summary>
    /// 非模态显示的窗体通过它交回结果。
    /// </summary>
    public class ModalForm
    {
        public DialogResult DialogResult { get; set; } = DialogResult.None;

        /// <summary>
        /// 把结果交给mr(有时)，设置窗体的DialogResult，非模态显示的窗体随即关闭。
        /// </summary>
        public static void SetDialogResult(Form form, ModalForm mr, DialogResult result)
        {
            if (mr != null) mr.DialogResult = result;
            form.DialogResult = result;
            // A modal form closes itself once DialogResult is set, so only a non-modal one needs
            // Close.
            if (!form.Modal) form.Close();
        }
    }
}
