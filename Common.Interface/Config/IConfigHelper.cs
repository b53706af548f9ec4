/*
 * Declares two EditConfig overloads taking a user, a price list, a GameAssistName and an index;
 * one adds an IntPtr handle first.
 */
using System;
using System.Collections.Generic;
using Common.Interface.Assist;
using Common.Interface.User;

namespace Common.Interface.Config
{
    public interface IConfigHelper
    {
        void EditConfig(IUserInfo userInfo, List<IAssistPrice> prices,string GameAssistName,string index);
        void EditConfig(IntPtr mainHandle, IUserInfo userInfo, List<IAssistPrice> prices, string GameAssistName, string index);
    }
}
