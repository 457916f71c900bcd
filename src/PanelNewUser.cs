/*
 * Shows a one-time red-envelope reward for new users and pauses game time while it is open. The
 * user either closes the offer or watches a rewarded ad. A completed view switches from the offer
 * view to the result view and adds m_money to the saved total in HB_JsonData. Closing from the
 * result view then advances the progress index once the total reaches 100. _OnDestroy restores
 * game time and closes banner ads.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using lygame;

namespace ixreVel
{
    public class PanelNewUser : BasePanel
    {
        GameObject m_panelBefore;
        GameObject m_panelAfter;
        Button m_btnClose;
        Button m_btnOpen;
        Button m_btnSure;
        Text m_txtMoney;

        HB_JsonData data;
        /// <summary>
        /// Amount added to TotleRedMoney per reward, and shown formatted as "+20.00%".
        /// </summary>
        float m_money = 20;
        public PanelNewUser()
        {
            ABpath("Panel/PanelNewUser");
        }
        protected override void _OnInit()
        {
            data = Singleton<HB_DataManager>.Instance.data;
            m_panelBefore = m_myTran.Find("obtainUI").gameObject;
            m_panelAfter = m_myTran.Find("Show").gameObject;

            m_btnOpen = m_myTran.Find("obtainUI/btnOpen").GetComponent<Button>();
            m_btnClose = m_myTran.Find("obtainUI/btnClose").GetComponent<Button>();
            m_btnSure = m_myTran.Find("Show/btnSure").GetComponent<Button>();
            m_txtMoney = m_myTran.Find("Show/CurTxt").GetComponent<Text>();
            LyAds.openAd(Const.Instance.AdList[0]);
            // Pauses the game while the panel is open; _OnDestroy sets timeScale back to 1.
            Time.timeScale = 0;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnOpen.onClick.AddListener(__Open);
            m_btnSure.onClick.AddListener(__Close);
            m_btnClose.onClick.AddListener(__CloseBefore);
        }

        /// <summary>
        /// 关闭
        /// </summary>
        void __CloseBefore()
        {
            ToolsManager.Instance.PlayAudio();
            // Counts how often the offer was dismissed without watching the ad, and saves that
            // count.
            data.closePageCount++;
            Singleton<HB_DataManager>.Instance.SaveByJson();
            UIManager.Instance.HidePanel<PanelNewUser>();
        }
        void __Open()
        {
            ToolsManager.Instance.PlayAudio();
            OpenAdResultCallback openCallBack = delegate (bool isSucces)
            {
                if (!isSucces)
                {
                    //暂无视频广告，请稍后再试
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };
            OnAdClosedCallback closedCallBack = delegate (bool isReward)
            {
                // Only a rewarded close grants the money and clears isNewUser. Both changes are
                // saved before UpdateVedioData is called.
                if (isReward)
                {
                    m_panelBefore.SetActive(false);
                    m_panelAfter.SetActive(true);
                    m_txtMoney.text = "+" + m_money.ToString("0.00") + "%";
                    data.isNewUser = false;
                    data.TotleRedMoney += m_money;
                    Singleton<HB_DataManager>.Instance.SaveByJson();
                    Singleton<HB_DataManager>.Instance.UpdateVedioData();

                }
            };
            LyAds.openAd(Const.Instance.AdList[3], openCallBack, closedCallBack);
        }
        /// <summary>
        /// 关闭
        /// </summary>
        void __Close()
        {
            ToolsManager.Instance.PlayAudio();
            UIManager.Instance.HidePanel<PanelNewUser>();
            __CheckMoneySchedule();
        }
        /// <summary>
        /// 检测红包进度
        /// </summary>
        void __CheckMoneySchedule()
        {
            // When the total reaches 100 and the index is below 11, the index advances and the
            // total restarts at 0, so total 120 at index 3 becomes 0 at index 4. Once the index is
            // 11 or more, the total is pinned at 100. At index 10 with total 100, the index
            // becomes 11 and the total ends at 100.
            if (data.TotleRedMoney >= 100 && data.currentMoneyIndex < 11)
            {
                data.currentMoneyIndex++;
                data.TotleRedMoney = 0;
            }
            if (data.currentMoneyIndex >= 11)
            {
                data.TotleRedMoney = 100;
            }
        }

        protected override void _RemoveAtAll()
        {

        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
            Time.timeScale = 1;
            LyAds.closeAllBannerAd();
        }
    }

}
