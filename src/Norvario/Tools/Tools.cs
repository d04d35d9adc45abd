using System;

namespace Norvario.SDK
{
    public class Tools
    {
        /// <summary>
        /// 当前时间戳 (秒, UTC)
        /// </summary>
        public static long Timestamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
