/*
 * Checks ClientJsonParse: a user record survives a trip to JSON and back, bad input gives null,
 * and GetDictionary fills only the members the target type has.
 */
using Common.Client;
using Common.Interface.Default;
using System;
using Xunit;

namespace Common.Tests
{
    public class ClientJsonParseTests
    {
        [Fact]
        public void UserInfoSurvivesToJsonAndFromJsonTo()
        {
            DefaultUserInfo user = new DefaultUserInfo { UserName = "li", IsRealEmail = true, VipLevel = 3, Birthday = new DateTime(1990, 5, 6), balance = 12.5 };
            DefaultUserInfo back = ClientJsonParse.FromJsonTo<DefaultUserInfo>(ClientJsonParse.ToJson(user));
            Assert.Equal("li", back.UserName);
            Assert.True(back.IsRealEmail);
            Assert.Equal(3, back.VipLevel);
            Assert.Equal(new DateTime(1990, 5, 6), back.Birthday);
            Assert.Equal(12.5, back.balance);
        }

        [Fact]
        public void FromJsonToGivesDefaultForEmptyOrBrokenText()
        {
            Assert.Null(ClientJsonParse.FromJsonTo<DefaultUserInfo>(""));
            // The second string stops after a member name, so parsing fails and the result is the
            // default, null.
            Assert.Null(ClientJsonParse.FromJsonTo<DefaultUserInfo>("{\"UserName\":"));
        }

        [Fact]
        public void GetDictionaryFillsTypeAndSkipsUnknownMembers()
        {
            // The Unknown member has no match on AssistConfig and must not cause a failure, and
            // Server stays null.
            AssistConfig config = (AssistConfig)ClientJsonParse.GetDictionary<AssistConfig>("{\"Name\":\"n1\",\"Unknown\":5,\"Server\":null}");
            Assert.Equal("n1", config.Name);
            Assert.Null(config.Server);
        }
    }
}
