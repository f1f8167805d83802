/*
 * Keeps a process-wide window theme in static properties and loads overrides for it from a JSON
 * file. LoadSkin reads the file's "skin" object and, for each key present, replaces the matching
 * theme value; a key that is missing or fails to parse keeps the current value. Minimise, maximise
 * and close box colours are parsed into their own static properties first and reach FormSkin only
 * when the Save*BtnSkin methods copy them over. If the file is missing, only those three copies
 * run, so the default box colours are applied. If the file has no "skin" key, nothing is changed.
 */
using MGdu.WinFormUI;
using Newtonsoft.Json.Linq;
using quadaDex;
using System.Drawing;
using System.IO;

namespace FennoNo;
public class SkinSetting
{
    /// <summary>
    /// The one shared theme object. LoadSkin and the Save methods modify it in place rather than
    /// replacing it.
    /// </summary>
    public static ThemeFormBase FormSkin { get; set; } = new ThemeForm();

    /// <summary>移动TabItem起始颜色</summary>
    public static Color TabMoveColorStart { get; set; }
    /// <summary>移动TabItem结束颜色</summary>
    public static Color TabMoveColorEnd { get; set; }

    /// <summary>最小化按钮字体颜色</summary>
    public static Color minForeColor { get; set; } = Color.Gray;
    /// <summary>最小化按钮背景颜色[鼠标悬停]</summary>
    public static Color minBackColorHover { get; set; } = Color.FromArgb(67, 139, 221);
    /// <summary>最小化按钮背景颜色[按下]</summary>
    public static Color minBackColorPressed { get; set; } = Color.FromArgb(50, 125, 210);

    /// <summary>
    /// The three foreground states all get the same colour, so the glyph never changes colour on
    /// hover or press. Only the hover and pressed backgrounds are set; the normal background is
    /// left as it was.
    /// </summary>
    public static void SaveCloseBtnSkin()
    {
        // ??= creates the colour table only when it is null, so an existing table is updated in
        // place.
        FormSkin.CloseBoxColor ??= new();

        //通用样式
        FormSkin.CloseBoxColor.ForeColorNormal = FormSkin.CloseBoxColor.ForeColorHover = FormSkin.CloseBoxColor
            .ForeColorPressed = closeForeColor;
        FormSkin.CloseBoxColor.BackColorHover = closeBackColorHover;
        FormSkin.CloseBoxColor.BackColorPressed = closeBackColorPressed;
    }
    /// <summary>
    /// Same pattern as SaveCloseBtnSkin, fed from the min* properties.
    /// </summary>
    public static void SaveMinBtnSkin()
    {
        FormSkin.MinBoxColor ??= new();

        //通用样式
        FormSkin.MinBoxColor.ForeColorNormal = FormSkin.MinBoxColor.ForeColorHover = FormSkin.MinBoxColor.ForeColorPressed = minForeColor;
        FormSkin.MinBoxColor.BackColorHover = minBackColorHover;
        FormSkin.MinBoxColor.BackColorPressed = minBackColorPressed;
    }
    /// <summary>最大化按钮字体颜色</summary>
    public static Color maxForeColor { get; set; } = Color.Gray;
    /// <summary>最大化按钮背景颜色[鼠标悬停]</summary>
    public static Color maxBackColorHover { get; set; } = Color.FromArgb(67, 139, 221);
    /// <summary>最大化按钮背景颜色[按下]</summary>
    public static Color maxBackColorPressed { get; set; } = Color.FromArgb(50, 125, 210);
    /// <summary>
    /// Same pattern again, fed from the max* properties.
    /// </summary>
    public static void SaveMaxBtnSkin()
    {
        FormSkin.MaxBoxColor ??= new();

        //通用样式
        FormSkin.MaxBoxColor.ForeColorNormal = FormSkin.MaxBoxColor.ForeColorHover = FormSkin.MaxBoxColor.ForeColorPressed = maxForeColor;
        FormSkin.MaxBoxColor.BackColorHover = maxBackColorHover;
        FormSkin.MaxBoxColor.BackColorPressed = maxBackColorPressed;
    }

    /// <summary>关闭按钮字体颜色</summary>
    public static Color closeForeColor { get; set; } = Color.Gray;
    /// <summary>关闭按钮背景颜色[鼠标悬停]</summary>
    public static Color closeBackColorHover { get; set; } = Color.FromArgb(217, 71, 71);
    /// <summary>关闭按钮背景颜色[按下]</summary>
    public static Color closeBackColorPressed { get; set; } = Color.FromArgb(188, 52, 52);

    /// <summary>
    /// 读取皮肤设置
    /// </summary>
    /// <param name="path">设置文件路径</param>
    public static void LoadSkin(string path)
    {
        // With no file, the default colours above are still pushed onto FormSkin, so the boxes are
        // styled either way.
        if (!File.Exists(path))
        {
            SaveMinBtnSkin();
            SaveMaxBtnSkin();
            SaveCloseBtnSkin();
            return;
        }

        //读取皮肤文件
        var sp = JObject.Parse(PelvaBex.ReadAllText(path));
        var skin = sp["skin"];
        // A file without a "skin" entry returns before any Save call, leaving FormSkin as it was.
        if (skin == null) return;
        // Re-parses the token's text as an object. If "skin" is not a JSON object, for example a
        // plain string, JObject.Parse throws here.
        var jo = JObject.Parse(skin.ToString());
        #region 工具方法

        // A missing key yields an empty string, which every Parse* helper below treats as "keep
        // the default".
        string getProp(string id)
        {
            var o = jo[id];
            if (o == null) return "";
            return o.ToString();
        }

        // Accepts any text ColorTranslator.FromHtml understands; for example, "#438BDD" gives (67,
        // 139, 221). Text it cannot parse throws, and the catch returns defColor.
        Color ParseColor(string id, Color defColor)
        {
            try
            {
                var v = getProp(id);
                if (v.Length == 0) return defColor;
                return ColorTranslator.FromHtml(v);
            }
            catch { }
            return defColor;
        }
        // The default goes both to ToInt and to the catch, so bad text falls back either way.
        int ParseInt(string id, int defValue)
        {
            try
            {
                var v = getProp(id);
                if (v.Length == 0) return defValue;
                return v.ToInt(defValue);
            }
            catch { }
            return defValue;
        }
        // Same fallback scheme as ParseInt, for true/false values.
        bool ParseBool(string id, bool defValue)
        {
            try
            {
                var v = getProp(id);
                if (v.Length == 0) return defValue;
                return v.ToBool(defValue);
            }
            catch { }
            return defValue;
        }
        #endregion
        // This local shadows the static property but refers to the same object, so every write
        // below changes the shared theme.
        var FormSkin = SkinSetting.FormSkin;
        FormSkin.CaptionBackColorTop = ParseColor("CaptionBackColorTop", FormSkin.CaptionBackColorTop);
        FormSkin.CaptionBackColorBottom = ParseColor("CaptionBackColorBottom", FormSkin.CaptionBackColorBottom);
        FormSkin.CaptionTextColor = ParseColor("CaptionTextColor", FormSkin.CaptionTextColor);

        FormSkin.IconLeftMargin = ParseInt("IconLeftMargin", FormSkin.IconLeftMargin);
        // One number sets both sides. "IconSize": 20 gives 20x20; without the key, the current
        // width is used for both sides.
        int _IconSize = ParseInt("IconSize", FormSkin.IconSize.Width);
        FormSkin.IconSize = new Size(_IconSize, _IconSize);
        FormSkin.CaptionHeight = ParseInt("CaptionHeight", FormSkin.CaptionHeight);

        // These nine colours only update the static properties. FormSkin sees them after the Save
        // calls below.
        minForeColor = ParseColor("minForeColor", minForeColor);
        minBackColorHover = ParseColor("minBackColorHover", minBackColorHover);
        minBackColorPressed = ParseColor("minBackColorPressed", minBackColorPressed);

        maxForeColor = ParseColor("maxForeColor", maxForeColor);
        maxBackColorHover = ParseColor("maxBackColorHover", maxBackColorHover);
        maxBackColorPressed = ParseColor("maxBackColorPressed", maxBackColorPressed);

        closeForeColor = ParseColor("closeForeColor", closeForeColor);
        closeBackColorHover = ParseColor("closeBackColorHover", closeBackColorHover);
        closeBackColorPressed = ParseColor("closeBackColorPressed", closeBackColorPressed);

        // These Save calls must come after the parsing above, or the file's box colours would
        // never reach FormSkin.
        SaveMinBtnSkin();
        SaveMaxBtnSkin();
        SaveCloseBtnSkin();

        //边框

        FormSkin.BorderWidth = ParseInt("BorderWidth", FormSkin.BorderWidth);
        // The border and shadow keys use the same names as the FormSkin properties they fill.
        FormSkin.FormBackColor = ParseColor("FormBackColor", FormSkin.FormBackColor);
        FormSkin.FormBorderOutterColor = ParseColor("FormBorderOutterColor", FormSkin.FormBorderOutterColor);
        FormSkin.FormBorderInnerColor = ParseColor("FormBorderInnerColor", FormSkin.FormBorderInnerColor);
        FormSkin.FormBorderInmostColor = ParseColor("FormBorderInmostColor", FormSkin.FormBorderInmostColor);
        // ShowShadow is read with ParseBool, so a value ToBool cannot convert keeps the current
        // setting.
        FormSkin.ShowShadow = ParseBool("ShowShadow", FormSkin.ShowShadow);
        FormSkin.ShadowWidth = ParseInt("ShadowWidth", FormSkin.ShadowWidth);
        FormSkin.ShadowColor = ParseColor("ShadowColor", FormSkin.ShadowColor);
        FormSkin.ShadowAValueDark = ParseInt("ShadowAValueDark", FormSkin.ShadowAValueDark);
        FormSkin.ShadowAValueLight = ParseInt("ShadowAValueLight", FormSkin.ShadowAValueLight);

        //MDI选中色
        FormSkin.Mdi_TabActiveBackColorTop = ParseColor("TabActiveBackColorTop", FormSkin.Mdi_TabActiveBackColorTop);
        // Like the line above, the JSON key lacks the property's Mdi_ prefix, so the file must use
        // TabActiveBackColorBottom.
        FormSkin.Mdi_TabActiveBackColorBottom = ParseColor("TabActiveBackColorBottom", FormSkin.Mdi_TabActiveBackColorBottom);
        //MDI非选中，普通背景色
        FormSkin.Mdi_TabDeactiveBackColorTop = ParseColor("TabDeactiveBackColorTop", FormSkin.Mdi_TabDeactiveBackColorTop);
        FormSkin.Mdi_TabDeactiveBackColorBottom = ParseColor("TabDeactiveBackColorBottom", FormSkin.Mdi_TabDeactiveBackColorBottom);
        //移动TabItem样式
        TabMoveColorStart = ParseColor("TabMoveColorStart", TabMoveColorStart);
        // Neither TabMove colour has an initialiser, so without these keys both stay Color.Empty.
        TabMoveColorEnd = ParseColor("TabMoveColorEnd", TabMoveColorEnd);
    }
}
