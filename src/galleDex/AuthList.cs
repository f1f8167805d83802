/*
 * Permission keys and permission values used by the authority checks in AuthList2. The string of
 * each n-prefixed constant is the name handed to GetAuthority, and stAllow is the only result that
 * grants access. Keys are grouped by feature area in regions. A member's string can differ from
 * its name: nSubmitTargetGame carries "AddTargetGame". So search for a key by its string value.
 * The class holds constants only and does no checking itself.
 */
using System;
using System.Windows.Forms;

namespace galleDex
{
    public class AuthList
    {
        /// <summary>
        /// AuthList2.GetAuthority grants access only when a lookup returns exactly this string. Any
        /// other result denies access unless AdminAuth is 1.
        /// </summary>
        public const String stAllow = "1";
        /// <summary>
        /// AuthList2 never compares against this value. Denial there is simply any result other
        /// than stAllow.
        /// </summary>
        public const String stDenied = "0";

        /// <summary>
        /// nDel and nDelProcess are looked up under separate strings, so granting one does not
        /// grant the other.
        /// </summary>
        public const String nDel = "Del";//删除所有上报过的数据的能力
        public const String nDelProcess = "DelProcess";//删除所有上报过的数据的能力

        /// <summary>
        /// These are const strings, so they are compiled into the code that uses them. A changed
        /// value reaches other assemblies only after those assemblies are rebuilt.
        /// </summary>
        public const String nEditMyUser = "EditMyUser";//修改自己的密码和全称的能力
        public const String nEditWebId = "EditWebId";//修改网站登录ID和登录密码的能力
        public const String nEditUserName = "EditUserName";//修改全称的能力
        public const String nEditHead = "EditHead";//修改头像
        public const String nEditDes = "EditDes";//修改签名
        public const String nSubmitGame = "SubmitGame";//录入系列赛事
        public const String nLookOtherPA = "LookOtherPA";//查看他人派班表的能力
        public const String nAnonymousMsg = "AnonymousMsg";//发送匿名玄机通知

        public const string nCaijiAizhan = "CaijiAizhan";//定时采集爱战资料
        public const string nAizhanRuleEdit = "AizhanRuleEdit";//编辑爱战采集规则
        public const string nCanNoTitle = "CanNoTitle";//新建悬浮窗和二维码不需要标题

        /// <summary>
        /// nHeadMan is an ordinary key. Nothing in AuthList2 gives it the blanket effect that
        /// AdminAuth has.
        /// </summary>
        public const string nDataAnaly = "DataAnaly";//数据分析权限
        public const string nHeadMan = "HeadMan";//部门负责人权限

        /// <summary>
        /// 日常检查一
        /// </summary>
        public const string nDailyCheck1 = "DailyCheck1";

        /// <summary>
        /// 日常检查二
        /// </summary>
        public const string nDailyCheck2 = "DailyCheck2";

        /// <summary>
        /// 日常检查三
        /// </summary>
        public const string nDailyCheck3 = "DailyCheck3";

        /// <summary>
        /// 添加积分权限
        /// </summary>
        public const string nAddScore = "AddScore";

        /// <summary>
        /// 删除积分权限
        /// </summary>
        public const string nDeleteScore = "DeleteScore";

        /// <summary>
        /// 审核积分
        /// </summary>
        public const string nAuditScore = "AuditScore";

        /// <summary>
        /// 取消审核积分
        /// </summary>
        public const string nCancelAuditScore = "CancelAuditScore";


        /// <summary>
        /// 新增热度词权限
        /// </summary>
        public const string nAddKey = "AddKey";

        /// <summary>
        /// 编辑热度词权限
        /// </summary>
        public const string nEditKey = "EditKey";

        /// <summary>
        /// 删除热度词权限
        /// </summary>
        public const string nDelKey = "DelKey";

        /// <summary>
        /// 新增多标题热度词权限
        /// </summary>
        public const string nAddTableKey = "AddTableKey";

        /// <summary>
        /// 编辑多标题热度词权限
        /// </summary>
        public const string nEditTableKey = "EditTableKey";

        /// <summary>
        /// 删除多标题热度词权限
        /// </summary>
        public const string nDelTableKey = "DelTableKey";

        #region 文章生成系统

        /// <summary>
        /// Each article object has its own Add, Edit and Del keys. ViewAllArticle is a separate key
        /// and is granted independently of those three.
        /// </summary>
        public const string nAddArticle = "AddArticle";
        public const string nEditArticle = "EditArticle";
        public const string nDelArticle = "DelArticle";
        public const string nAddArticleGroup = "AddArticleGroup";
        public const string nEditArticleGroup = "EditArticleGroup";
        public const string nDelArticleGroup = "DelArticleGroup";
        public const string nViewAllArticle = "ViewAllArticle";

        #endregion

        #region 小功能系统

        public const string nAddTip = "AddTip";
        public const string nEditTip = "EditTip";
        public const string nDelTip = "DelTip";

        #endregion

        #region 下单系统

        /// <summary>
        /// nAddOrder and nAddNoAuditOrder are distinct keys. GetAuthority looks up one name per
        /// call, so holding one does not imply the other.
        /// </summary>
        public const string nAddOrder = "AddOrder";
        /// <summary>
        /// 新增未审核订单
        /// </summary>
        public const string nAddNoAuditOrder = "AddNoAuditOrder";
        public const string nEditOrder = "EditOrder";
        public const string nDelOrder = "DelOrder";
        /// <summary>
        /// 指定责任人
        /// </summary>
        public const string nSetOrder = "SetOrder";
        /// <summary>
        /// 标记订单状态
        /// </summary>
        public const string nMarkOrder = "MarkOrder";


        #endregion

        #region 拉资源

        /// <summary>
        /// Each resource object has its own Add, Edit and Del key. A check names exactly one of
        /// them, so a user may be able to add a record without being able to delete it.
        /// </summary>
        public const string nAddRecSeat = "AddRecSeat";
        public const string nEditRecSeat = "EditRecSeat";
        public const string nDelRecSeat = "DelRecSeat";

        public const string nAddCompany = "AddCompany";
        public const string nEditCompany = "EditCompany";
        public const string nDelCompany = "DelCompany";

        #endregion

        #region 资源库

        public const string nAddGame = "AddGame";
        public const string nEditGame = "EditGame";
        public const string nDelGame = "DelGame";

        public const string nAddContact = "AddContact";
        public const string nEditContact = "EditContact";
        public const string nDelContact = "DelContact";

        #endregion

        #region 对方责任人
        /// <summary>
        /// 提交对方责任
        /// </summary>
        public const string DutyAdmin = "DutyAdmin";

        /// <summary>
        /// 认领对方责任
        /// </summary>
        public const string DutyPerson = "DutyPerson";
        #endregion



        /// <summary>
        /// 提交新的核心中小场次
        /// </summary>
        public const string nSubmitTargetGame = "AddTargetGame";

        /// <summary>
        /// 核心中小正式赛事标准
        /// </summary>
        public const string nTargetRule = "TargetRule";


        /// <summary>
        /// The Hezuo keys add three actions beyond Add, Edit and Del, and each of these is checked
        /// under its own string.
        /// </summary>
        public const string nAddHezuoGame = "AddHezuoGame";
        public const string nEditHezuoGame = "EditHezuoGame";
        public const string nDelHezuoGame = "DelHezuoGame";
        public const string nXiajiaHezuo = "XiajiaHezuo";
        public const string nChuliHezuo = "ChuliHezuo";
        public const string nMarkHezuo = "MarkHezuo";//标记始发站点拒单：责任人单走线路、指定第二线路。

        /// <summary>
        /// AuthList2 checks only the exact key it is given, so the broader nDataAnaly key does not
        /// grant these KeyAnaly_ keys.
        /// </summary>
        public const string nKeyAnaly_InputData = "KeyAnaly_InputData";//数据分析核心词录入数据权限
        public const string nKeyAnaly_DelData = "KeyAnaly_DelData";//数据分析核心词删除数据权限
        public const string nKeyAnaly_EditBlack = "KeyAnaly_EditBlack";//数据分析核心词编辑黑名单权限
        public const string nKeyAnaly_MarkData = "KeyAnaly_MarkData";//数据分析核心词标记计算排名权限



    }
}
