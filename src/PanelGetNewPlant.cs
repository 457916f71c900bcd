/*
 * Shows the plant unlocked at currentPlayerLV and pauses the game while it is open. _OnInit plays
 * a sound and fills the name, attack interval and attack value from the plant config for that
 * level. It then loads the plant's sprite, opens the AdList[0] ad and sets Time.timeScale to 0.
 * Closing hides this panel and shows PanelRedEnvelope as a window with the amount from
 * HB_DataManager. _OnDestroy sets the time scale back to 1 and closes banner ads.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    public class PanelGetNewPlant : BasePanel
    {
        public Button btnClose;
        private GameData gameData;
        Text txtInterval;
        Text txtAttack;
        Text txtName;
        Image imgPlant;

        public void CheckIsGetGod()
        {
        }



        public void RefreshLevel() => __RefreshLevel();

        public PanelGetNewPlant() => ABpath("Panel/PanelGetNewPlant");
        protected override void _OnInit()
        {
            ToolsManager.Instance.PlayAudio(4);
            gameData = Singleton<DataManager>.Instance.data;
            btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();
            txtName = m_myTran.Find("bg/txtName").GetComponent<Text>();
            txtInterval = m_myTran.Find("bg/txtInterval").GetComponent<Text>();
            txtAttack = m_myTran.Find("bg/txtAttack").GetComponent<Text>();
            imgPlant = m_myTran.Find("bg/imgPlant").GetComponent<Image>();
            txtName.text = Singleton<BinDataReader>.Instance.GetPlantConfigData(gameData.currentPlayerLV).Name;
            txtInterval.text = "攻击间隔："+ Singleton<BinDataReader>.Instance.GetPlantConfigData(gameData.currentPlayerLV).AttackInterval;
            txtAttack.text = "攻击力："+ Singleton<BinDataReader>.Instance.GetPlantConfigData(gameData.currentPlayerLV).AttackValue;
            // The sprite index is the level minus one, so level 1 loads sprite 0 and level 5 loads
            // sprite 4.
            imgPlant.overrideSprite = Singleton<ResManager>.Instance.LoadPlantSprits(gameData.currentPlayerLV-1);
            lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[0]);
            Time.timeScale = 0;
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            btnClose.onClick.AddListener(__BackHome);
        }

        void __RefreshLevel()
        {

        }

        private void __BackHome()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelGetNewPlant>();
            UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Window);
            // The amount is read from HB_DataManager at click time, after PanelRedEnvelope has
            // been shown.
            UIManager.Instance.SetRedEnvelopeCur(Singleton<HB_DataManager>.Instance.GetRedEnvelopeAmount(),false);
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
