using System;
using ZYSocket;

namespace zenmeNix
{
    /// <summary>
    /// 文字消息: 发给ReceiveUserId, 为空时发给所有人。登陆回复也用它: Type 1 成功, 2 被拒绝, 21 被挤下线
    /// </summary>
    [FormatClass(500)]
    public class Message
    {
        public int Type { get; set; }
        public string MessageStr { get; set; }
        public string ReceiveUserId { get; set; }
        public string UserId { get; set; }
    }

    /// <summary>
    /// 登陆请求, PassWord 为密码的MD5
    /// </summary>
    [FormatClass(1001)]
    public class Login
    {
        public string UserName { get; set; }
        public string PassWord { get; set; }
        public bool forceLogin { get; set; }
        public string SoftVer { get; set; }
        public int Ver { get; set; }
    }

    /// <summary>
    /// 心跳, 服务器以同一命令回复
    /// </summary>
    [FormatClass(800)]
    public class Ping
    {
        public DateTime UserSendTime { get; set; }
        public string UserId { get; set; }
    }

    /// <summary>
    /// 用户上线/下线通知
    /// </summary>
    [FormatClass(1102)]
    public class UserState
    {
        public string UserId { get; set; }
        public int OnlineState { get; set; }
        public string OnlineStateStr { get; set; }
    }
}
