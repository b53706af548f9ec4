using System;

namespace Common.Interface.User
{
    /// <summary>
    /// Every member is read-write, so nothing keeps the balance fields consistent with each other.
    /// </summary>
    public interface IUserInfo
    {
        /// <summary>
        /// 用户UID
        /// </summary>
        string UserID
        {
            get;set;
        }
        /// <summary>
        /// 用户名称
        /// </summary>
        string UserName
        {
            get;set;
        }
        /// <summary>
        /// PWD
        /// </summary>
        string Password
        {
            get;set;
        }
        /// <summary>
        /// 用户验证字串
        /// </summary>
        string UserToken
        {
            get;set;
        }
        /// <summary>
        /// 我的CODE
        /// </summary>
        string MCode
        {
            get;set;
        }
        /// <summary>
        /// 推荐人CODE
        /// </summary>
        string PMCode
        {
            get;set;
        }
        /// <summary>
        /// EMail
        /// </summary>
        string EMail
        {
            get;set;
        }
        /// <summary>
        /// 已验证EMail
        /// </summary>
        bool IsRealEmail
        {
            get;set;
        }
        /// <summary>
        /// QQ
        /// </summary>
        string QQ
        {
            get;set;
        }

        /// <summary>
        /// 手机
        /// </summary>
        string Phone
        {
            get;set;
        }
        /// <summary>
        /// 已验手机
        /// </summary>
        bool IsRealPhone
        {
            get;set;
        }
        /// <summary>
        /// VIP等级
        /// </summary>
        int VipLevel
        {
            get;set;
        }
        /// <summary>
        /// VIP活跃值
        /// </summary>
        int VipValue
        {
            get;set;
        }
        /// <summary>
        /// 性别（MAN,WOMAN）
        /// </summary>
        string Sex
        {
            // Other values besides MAN and WOMAN are not rejected here.
            get;set;
        }

		/// <summary>
		/// 微信OpenID
		/// </summary>
		string WXOpenID
		{
			get;set;
		}
        /// <summary>
        /// 生日
        /// </summary>
        DateTime Birthday
        {
            // Non-nullable, so an unknown birthday shows up as DateTime.MinValue unless the writer
            // chooses another value.
            get;set;
        }
        /// <summary>
        /// 累计充值金额
        /// </summary>
        double TotalAmount
        {
            get;set;
        }
        /// <summary>
        /// 累计推荐金额
        /// </summary>
        double RecommendRebate
        {
            get;set;
        }
        /// <summary>
        /// 累计活动金额
        /// </summary>
        double ActivityRebate
        {
            get;set;
        }
        /// <summary>
        /// 累计消费金额
        /// </summary>
        double TotalConsumption
        {
            get;set;
        }
        /// <summary>
        /// 现有余额
        /// </summary>
        double balance
        {
            get;set;
        }
        /// <summary>
        /// 冻结余额
        /// </summary>
        double freezeAmount
        {
            // Changing this without updating availableAmount leaves the two out of step.
            get;set;
        }
        /// <summary>
        /// 可用余额（余额 - 冻结余额）
        /// </summary>
        double availableAmount
        {
            // The setter accepts any value. Writers must recompute it, e.g. balance 50 and
            // freezeAmount 20 give 30, or it drifts from the other two fields.
            get;set;
        }
        /// <summary>
        /// 已提现金额
        /// </summary>
        double DrawAmount
        {
            get;set;
        }
        /// <summary>
        /// 推荐数
        /// </summary>
        int TuiJianCount
        {
            get;set;
        }
    }
}
