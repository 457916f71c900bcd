/*
 * Skin picker in which child i of Panel/Skins is the button for skin i, and that button's first
 * child Text shows the skin's state from the save. Choosing an owned skin writes skinID to
 * GameData.json. Going back hides the panel and calls GameCtrl.Info, which rebuilds every player
 * so the new skin shows.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    /// <summary>
    /// 皮肤界面：Panel/Skins 下每个皮肤一个按钮，已拥有的可以选择使用
    /// </summary>
    public class PanelSkin : BasePanel
    {
        GameData data;
        Transform m_skins;
        Button m_btnBack;

        public PanelSkin()
        {
            ABpath("Panel/PanelSkin");
        }

        protected override void _OnInit()
        {
            data = Singleton<DataManager>.Instance.data;
            m_skins = m_myTran.Find("Panel/Skins");
            m_btnBack = m_myTran.Find("Panel/btnBack").GetComponent<Button>();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnBack.onClick.AddListener(__BtnBack);
            // Skin order follows the order of the children under Skins.
            for (int i = 0; i < m_skins.childCount; i++)
            {
                // The copy matters because a for loop shares one i across iterations: without it,
                // every lambda would see the final childCount.
                int skinId = i;
                m_skins.GetChild(i).GetComponent<Button>().onClick.AddListener(() => __BtnSkin(skinId));
            }
        }

        protected override void _OnShow()
        {
            base._OnShow();
            __Refresh();
        }

        /// <summary>
        /// 使用中 / 选择 / 进度
        /// </summary>
        void __Refresh()
        {
            // SkinList needs at least as many entries as Skins has children, or the indexing below
            // throws.
            for (int i = 0; i < m_skins.childCount; i++)
            {
                Text txtState = m_skins.GetChild(i).GetChild(0).GetComponent<Text>();
                if (i == data.skinID)
                {
                    txtState.text = "使用中";
                }
                else if (data.SkinList[i] == 100)
                {
                    txtState.text = "选择";
                }
                else
                {
                    // A skin still being earned shows its progress, so 40 shows as 40%.
                    txtState.text = data.SkinList[i] + "%";
                }
            }
        }

        /// <summary>
        /// 选择皮肤，未解锁的不响应
        /// </summary>
        void __BtnSkin(int skinId)
        {
            ToolsManager.Instance.PlayAudio();
            if (data.SkinList[skinId] != 100)
            {
                return;
            }
            data.skinID = skinId;
            Singleton<DataManager>.Instance.SaveByJson();
            __Refresh();
        }

        /// <summary>
        /// 返回，本地玩家换上皮肤
        /// </summary>
        void __BtnBack()
        {
            ToolsManager.Instance.PlayAudio();
            UIManager.Instance.HidePanel<PanelSkin>();
            // Info also resets the round clock and every player's people, not only the skins.
            GameCtrl.Instance.Info();
        }

        protected override void _RemoveAtAll()
        {

        }
    }
}
