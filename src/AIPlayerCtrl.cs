using UnityEngine;

namespace ixreVel
{
    /// <summary>
    /// 电脑玩家
    /// </summary>
    public class AIPlayerCtrl : PlayerBase
    {
        /// <summary>
        /// HUD 上指向它的箭头
        /// </summary>
        public Transform arrow;
    }
}
