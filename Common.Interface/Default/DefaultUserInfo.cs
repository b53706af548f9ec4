/*
 * Implements IUserInfo with auto-properties only; the Serializable attribute lets serializers that
 * honor it copy whole instances, and since no logic runs, values come back exactly as stored.
 */
using System;
using Common.Interface.User;

namespace Common.Interface.Default
{
    [Serializable]
    public class DefaultUserInfo : IUserInfo
    {
        public string UserID
        {
            get;set;
        }
        public string UserName
        {
            get;set;
        }
        /// <summary>
        /// Password and UserToken are kept as given and are serialized along with every other
        /// field.
        /// </summary>
        public string Password
        {
            get;set;
        }
        public string UserToken
        {
            get;set;
        }
        public string MCode
        {
            get;set;
        }
        public string PMCode
        {
            get;set;
        }
        public string EMail
        {
            get;set;
        }
        public bool IsRealEmail
        {
            get;set;
        }
        public string QQ
        {
            get;set;
        }
        public string Phone
        {
            get;set;
        }
        public bool IsRealPhone
        {
            get;set;
        }
        public int VipLevel
        {
            get;set;
        }
        public int VipValue
        {
            get;set;
        }
        public string Sex
        {
            get;set;
        }
        public string WXOpenID
        {
            get;set;
        }
        /// <summary>
        /// Starts at DateTime.MinValue when never assigned.
        /// </summary>
        public DateTime Birthday
        {
            get;set;
        }
        /// <summary>
        /// Money values are doubles, so sums such as 0.1 + 0.2 may not come out exact.
        /// </summary>
        public double TotalAmount
        {
            get;set;
        }
        public double RecommendRebate
        {
            get;set;
        }
        public double ActivityRebate
        {
            get;set;
        }
        public double TotalConsumption
        {
            get;set;
        }
        public double balance
        {
            get;set;
        }
        public double freezeAmount
        {
            get;set;
        }
        /// <summary>
        /// Stored on its own; the interface describes it as balance minus freezeAmount, but nothing
        /// here computes or checks that, so balance 100 and freezeAmount 30 yield 70 only if the
        /// caller sets it.
        /// </summary>
        public double availableAmount
        {
            get;set;
        }
        public double DrawAmount
        {
            get;set;
        }
        public int TuiJianCount
        {
            get;set;
        }
    }
}
