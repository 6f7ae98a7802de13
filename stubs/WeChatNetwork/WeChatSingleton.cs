// Stand-in for the withdrawal server's client (WeChatNetwork): no server here, so it keeps in memory
// what each user has withdrawn. WeChatLogin answers with the user, under the server's own id, and
// that total; WeChatTakeBonus adds the amount to it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WeChatNetwork
{
    public class WeChatUser
    {
        public int user_id;
        public int total_amount;
    }

    public class WeChatResult
    {
        public int code;
        public string msg;
        public WeChatUser data;
    }

    public class WeChatSingleton
    {
        public static WeChatSingleton Instance { get; } = new WeChatSingleton();

        private readonly Dictionary<string, WeChatUser> m_users = new Dictionary<string, WeChatUser>();// by openId

        public void WeChatLogin(string openId, Action<WeChatResult> callback)
        {
            if (!m_users.TryGetValue(openId, out WeChatUser user))
            {
                user = m_users[openId] = new WeChatUser { user_id = m_users.Count + 1 };
            }
            callback(new WeChatResult { code = 0, msg = "ok", data = user });
        }

        /// <summary>amount is in hundredths of a yuan.</summary>
        public void WeChatTakeBonus(int userId, int amount, bool isWithdraw, Action<WeChatResult> callback)
        {
            WeChatUser user = m_users.Values.FirstOrDefault(u => u.user_id == userId);
            if (user == null)
            {
                callback(new WeChatResult { code = 1, msg = "no user" });
                return;
            }
            user.total_amount += amount;
            Debug.Log("WeChatTakeBonus " + userId + " " + amount);
            callback(new WeChatResult { code = 0, msg = "ok", data = user });
        }
    }
}
