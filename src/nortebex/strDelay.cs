using System;

namespace nortebex
{
    /// <summary>
    /// 延时调用
    /// </summary>
    public class strDelay
    {
        /// <summary>
        /// Seconds left, cut by scaled deltaTime; zero or less fires the call.
        /// </summary>
        public float time;//剩余时间
        public Action callBack;
    }
}
