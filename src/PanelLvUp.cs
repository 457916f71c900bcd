/*
 * Level-up popup that shows the coin reward configured for gameData.PlayerLV, formatted by
 * NumberCol. Confirming adds that reward to the string-stored coinsCount, saves, and hides the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    public class PanelLvUp : BasePanel
    {
        public Button btnSure;
        GameData _GameData;
        Text txtCoins;

        public void CheckIsGetGod()
        {

        }

        public void RefreshLevel()
        {
            __RefreshLevel();
        }

        public PanelLvUp() : base()
        {
            ABpath("Panel/PanelLvUp");
        }

        protected override void _OnInit()
        {
            _GameData = Singleton<DataManager>.Instance.data;
            btnSure = m_myTran.Find("bg/btnSure").GetComponent<Button>();
            txtCoins = m_myTran.Find("bg/txtCoins").GetComponent<Text>();
        }

        protected override void _OnShow()
        {
            base._OnShow();
            // The text is computed on each show from PlayerLV, the level that __BackHome pays.
            txtCoins.text = Singleton<NumberCol>.Instance.NumberFormat(Singleton<BinDataReader>.Instance.GetExpConfigData(_GameData.PlayerLV).CoinReward);
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnSure.onClick.AddListener(__BackHome);
        }

        private void __RefreshLevel()
        {

        }

        /// <summary>
        /// 返回菜单
        /// </summary>
        private void __BackHome()
        {
            ToolsManager.Instance.PlayAudio(3);
            // coinsCount is a decimal string that is parsed to UInt64, summed and written back;
            // for example, "1200" plus 300 becomes "1500". PlayerLV is read again here, so the
            // shown amount matches the paid amount only while it stays unchanged.
            _GameData.coinsCount = (System.Convert.ToUInt64(_GameData.coinsCount) + Singleton<BinDataReader>.Instance.GetExpConfigData(_GameData.PlayerLV).CoinReward).ToString();
            Singleton<DataManager>.Instance.SaveByJson();
            UIManager.Instance.HidePanel<PanelLvUp>();
        }
        protected override void _RemoveAtAll()
        {
            
        }
    }
}
