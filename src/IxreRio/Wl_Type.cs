namespace IxreRio
{
    /// <summary>
    /// 网站来源状态,数值越大越优
    /// </summary>
    public enum Wl_Type
    {
        /// <summary>
        /// 超出提交时间，未检索
        /// </summary>
        OutDate = -1000,
        /// <summary>
        /// 打开失败
        /// </summary>
        OpenFail = -100,
        /// <summary>
        /// 导出时只需导出此条数据
        /// </summary>
        WaitCheck2 = 10,
        /// <summary>
        /// 非用户填入
        /// </summary>
        NoUserAnswer = -3,
        /// <summary>
        /// 检测后，未找到 援引网站
        /// </summary>
        Wl_UnFound = -2,
        /// <summary>
        /// 检测后，未找到落地网站
        /// </summary>
        UserUnFound = -1,
        /// <summary>
        /// 未检测
        /// </summary>
        UnCheck = 0,
        /// <summary>
        /// 用户回答
        /// </summary>
        UserAnswer = 1,
        /// <summary>
        /// 域名匹配
        /// </summary>
        HaveLink = 2,
        /// <summary>
        /// 站内关键词匹配
        /// </summary>
        HaveKeys = 3,
    }
}
