/*
 * Formats numbers for display, and both methods truncate rather than round.
 */
namespace ixreVel
{
    /// <summary>
    /// 数字显示格式
    /// </summary>
    public class NumberCol
    {
        /// <summary>
        /// 秒数显示为 分:秒，不小于 00:00
        /// </summary>
        public string FenMiao(float seconds)
        {
            // 125.9 gives 02:05, and -3 gives 00:00.
            int s = seconds > 0 ? (int)seconds : 0;
            return (s / 60).ToString("00") + ":" + (s % 60).ToString("00");
        }

        /// <summary>
        /// 一万以下原样显示，之后为 1.23万、1.23亿（舍去第三位小数）
        /// </summary>
        public string NumberFormat(ulong n)
        {
            if (n < 10000)
            {
                return n.ToString();
            }
            if (n < 100000000)
            {
                // Integer division drops the last two digits first: 123456 / 100 = 1234, then /
                // 100.0 = 12.34, shown as 12.34万.
                return (n / 100 / 100.0).ToString("0.00") + "万";
            }
            // 123456789 / 1000000 = 123, then / 100.0 = 1.23, shown as 1.23亿.
            return (n / 1000000 / 100.0).ToString("0.00") + "亿";
        }
    }
}
