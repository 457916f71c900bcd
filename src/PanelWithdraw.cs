/*
 * A panel with only a prefab path. Its hooks are empty, so showing it just loads and activates
 * Panel/PanelWithdraw.
 */
namespace ixreVel
{
    /// <summary>
    /// 提现界面（暂无界面）
    /// </summary>
    public class PanelWithdraw : BasePanel
    {
        public PanelWithdraw()
        {
            ABpath("Panel/PanelWithdraw");
        }

        protected override void _OnInit()
        {

        }

        protected override void _RemoveAtAll()
        {

        }
    }
}
