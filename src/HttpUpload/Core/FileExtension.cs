/*
 * Declares named file kinds as an enum whose members carry fixed, distinct integer values rather
 * than sequential ones.
 */
using System.Windows.Forms;
using System.Web;
using System.Security.Cryptography;

namespace HttpUpload.Core
{
    public enum FileExtension
    {
        ICON = 10,
        JPG = 255216,
        GIF = 7173,
        PNG = 13780,
        SWF = 6787,
        RAR = 8297,
        ZIP = 8075,
        _7Z = 55122,
        WebP = 8273,
        BMP = 6677,
        VALIDFILE = 9999999,
    }
}
