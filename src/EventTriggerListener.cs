using UnityEngine.EventSystems;

namespace ixreVel
{
    /// <summary>
    /// 按下、抬起等事件的监听
    /// </summary>
    public class EventTriggerListener : EventTrigger
    {
    }
}
