/*
 * Lets the player raise currentCanBuyCarLv by one in exchange for a rewarded ad. _OnInit reads the
 * level once into carlv and shows it. The up button opens the AdList[2] ad, and only a rewarded
 * close writes carlv + 1 back, saves and hides the panel. The close button hides the panel without
 * changing anything.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    public class PanelGetLvUpCar : BasePanel
    {
        public int index;
        GameData _GameData;
        Text txtSpeed;
        Text txtIncome;
        Text txtCarLv;
        Image imgCar;
        /// <summary>
        /// Copy of currentCanBuyCarLv taken at init; the reward is computed from this copy, not
        /// from the live value.
        /// </summary>
        int carlv;
        int value = 5;
        Button btnUP;
        Button btnClose;


        public void RefreshLevel() => __RefreshLevel();

        public PanelGetLvUpCar() => ABpath("Panel/PanelGetLvUpCar");
        protected override void _OnInit()
        {
            _GameData = Singleton<DataManager>.Instance.data;
            btnUP = m_myTran.Find("bg/btnUP").GetComponent<Button>();
            txtCarLv = m_myTran.Find("bg/txtCarLv").GetComponent<Text>();
            txtSpeed = m_myTran.Find("bg/txtSpeed").GetComponent<Text>();
            txtIncome = m_myTran.Find("bg/txtIncome").GetComponent<Text>();
            btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();
            imgCar = m_myTran.Find("bg/imgCar").GetComponent<Image>();
            carlv = _GameData.currentCanBuyCarLv;
            txtCarLv.text = carlv + "";
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            btnUP.onClick.AddListener(__UP);
            btnClose.onClick.AddListener(__BackHome);
        }

        void __RefreshLevel()
        {

        }

        private void __BackHome()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelGetLvUpCar>();
        }

        private void __UP()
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
                    // E.g. carlv 3 stores 4; because carlv itself is not updated, a second reward
                    // in the same open panel would store 4 again.
                    _GameData.currentCanBuyCarLv = carlv + 1;
                    // Saved before hiding so the raised level persists.
                    Singleton<DataManager>.Instance.SaveByJson();
                    UIManager.Instance.HidePanel<PanelGetLvUpCar>();
                }
            };
            lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[2], OpenSucces, onAdClosed);
        }

        protected override void _RemoveAtAll()
        {

        }
    }
}
