/*
 * Offers a coin reward for watching a rewarded ad while the game is paused. _OnInit opens the
 * AdList[0] ad and works out the reward from the plant config for currentCanBuyCarLv. It then
 * shows the formatted reward and sets Time.timeScale to 0. The get button opens the AdList[2] ad;
 * only a rewarded close adds the coins to the saved total and hides the panel. The close button
 * hides the panel with no reward, and _OnDestroy sets the time scale back to 1 and closes banner
 * ads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    public class PanelGetCoin : BasePanel
    {
        #region 控件对象
        Button m_btnGetCoin;
        Button m_btnClose;
        Text m_txtCount;
        ulong m_coinCount;
        private GameData data;
        #endregion
        public PanelGetCoin() => ABpath("Panel/PanelGetCoin");

        protected override void _OnInit()
        {
            lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[0]);
            data = Singleton<DataManager>.Instance.data;
            m_btnGetCoin = m_myTran.Find("bg/btnGet").GetComponent<Button>();
            m_btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();
            m_txtCount = m_myTran.Find("bg/txtCoins").GetComponent<Text>();
            // The reward is BasicCoins times 50 as a ulong, e.g. BasicCoins 120 gives 6000.
            m_coinCount = Singleton<BinDataReader>.Instance.GetPlantConfigData(data.currentCanBuyCarLv).BasicCoins * 50ul;
            m_txtCount.text = Singleton<NumberCol>.Instance.NumberFormat(m_coinCount);
            Time.timeScale = 0;
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnGetCoin.onClick.AddListener(__GetCoin);
            m_btnClose.onClick.AddListener(__CloseSelf);
        }

        void __GetCoin()
        {
            ToolsManager.Instance.PlayAudio(0);
            //广告回调方法
            lygame.OpenAdResultCallback OpenSucces = (isSucces) =>
            {
                if (!isSucces)
                {
                    //表示没有广告加载,提示用户
                    lygame.LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };
            //广告关闭回调方法
            lygame.OnAdClosedCallback onAdClosed = (isReward) =>
            {
                if (isReward)
                {
                    ToolsManager.Instance.PlayAudio(3);
                    // coinsCount is kept as a string, so it is parsed, increased and written back;
                    // Convert.ToUInt64 throws on text that is not an unsigned number.
                    data.coinsCount = (Convert.ToUInt64(data.coinsCount) + m_coinCount).ToString();
                    // Saved before the panel is hidden, so the new total persists.
                    Singleton<DataManager>.Instance.SaveByJson();
                    Singleton<HB_DataManager>.Instance.UpdateVedioData();
                    UIManager.Instance.HidePanel<PanelGetCoin>();
                }
            };
            lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[2], OpenSucces, onAdClosed);
        }
        private void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelGetCoin>();
        }
        protected override void _RemoveAtAll()
        {

        }
        protected override void _OnDestroy()
        {
            base._OnDestroy();
            // Sets the scale to 1, not to whatever it was before _OnInit set it to 0.
            Time.timeScale = 1;
            lygame.LyAds.closeAllBannerAd();
        }

    }
}
