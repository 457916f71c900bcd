namespace ixreVel
{
    /// <summary>
    /// 本地玩家
    /// </summary>
    public class PlayerCtrl : PlayerBase
    {
        /// <summary>
        /// 开局加速：聚人速度变为 1.5 倍
        /// </summary>
        public void SpeedUp()
        {
            speed *= 1.5f;
        }
    }
}
