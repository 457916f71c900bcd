/*
 * Drives the in-match HUD. _OnInit caches the panel's controls and takes entry 0 of
 * GameCtrl.AllPlayerList as the local player, then registers __Update with MainManager. Each
 * __Update refreshes the kill count, the match time, the top-three ranking and the local player's
 * row. It also moves one title label over each living player. _OnShow fills the gold and name
 * fields and hands each AI player an arrow transform. The ad button grants OpenWuDi on a rewarded
 * close, and _RemoveAtAll unregisters the update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ixreVel
{
    public class PanelGame : BasePanel
    {

        #region 控件对象
        public Text txtTime;
        private HB_JsonData data;
        private GameData _GameData;
        private Transform Arrows;
        private Transform Titles;
        private Text txtGold;
        private Text txtKillCount;
        /// <summary>
        /// Local player's PlayerBase, taken from AllPlayerList[0] at init; the rank row, the kill
        /// count and the ad reward all use it.
        /// </summary>
        private PlayerBase playerBase;
        private Transform rank;
        private Text txtName1;
        private Text txtName2;
        private Text txtName3;
        private Text txtMyRank;
        private Text txtMyName;
        private Text txtPeopleCount1;
        private Text txtPeopleCount2;
        private Text txtPeopleCount3;
        private Text txtMyPeopleCount;
        /// <summary>
        /// One Text per child of Titles, in child order; texts[i] must describe the same player as
        /// AllScriptList[i] and AllPlayerList[i] in __Update.
        /// </summary>
        List<Text> texts = new List<Text>();
        /// <summary>
        /// World-space offset added to a player's position so that its title sits 1.5 units above
        /// it.
        /// </summary>
        private Vector3 v3L = new Vector3(0, 1.5f, 0);
        private Vector3 v3Wts;
        private Vector3 followPos;
        private Camera uiCamera;
        private GameObject imgKillTip;
        private Button btnADDun;
        strDelay str;
        /// <summary>
        /// Current kill-tip scale tween, kept so a new tip can stop the previous one.
        /// </summary>
        private Tweener tweener;

        #endregion

        public void CheckIsGetGod()
        {
        }

        public void RefreshLevel() => __RefreshLevel();

        public void Pass(bool isPass)
        {
        }

        public void UpdateUI()
        {
        }

        public PanelGame() => ABpath("Panel/PanelGame");

        protected override void _OnInit()
        {
            data = Singleton<HB_DataManager>.Instance.data;
            // Cleared before refilling so a repeated init does not append a second set of labels
            // and shift every index.
            texts.Clear();
            _GameData = Singleton<DataManager>.Instance.data;
            txtTime = m_myTran.Find("Panel/imgTimeBg/txtTime").GetComponent<Text>();
            Arrows = m_myTran.Find("Panel/Arrows");
            Titles = m_myTran.Find("Panel/Titles");
            txtGold = m_myTran.Find("Panel/imgGoldBg/txtGold").GetComponent<Text>();
            txtKillCount = m_myTran.Find("Panel/imgKillBg/txtKillCount").GetComponent<Text>();
            // AllPlayerList must already be filled when the panel initialises, and its entry 0 is
            // treated as the local player.
            playerBase = MonoSingleton<GameCtrl>.Instance.AllPlayerList[0].GetComponent<PlayerBase>();
            rank = m_myTran.Find("Panel/rank");
            txtName1 = rank.Find("rank1/txtName").GetComponent<Text>();
            txtName2 = rank.Find("rank2/txtName").GetComponent<Text>();
            txtName3 = rank.Find("rank3/txtName").GetComponent<Text>();
            txtPeopleCount1 = rank.Find("rank1/txtPeopleCount").GetComponent<Text>();
            txtPeopleCount2 = rank.Find("rank2/txtPeopleCount").GetComponent<Text>();
            txtPeopleCount3 = rank.Find("rank3/txtPeopleCount").GetComponent<Text>();
            txtMyRank = m_myTran.Find("Panel/myRank/txtMyRank").GetComponent<Text>();
            txtMyName = m_myTran.Find("Panel/myRank/txtMyName").GetComponent<Text>();
            txtMyPeopleCount = m_myTran.Find("Panel/myRank/txtMyPeopleCount").GetComponent<Text>();
            btnADDun = m_myTran.Find("Panel/btnADDun").GetComponent<Button>();
            imgKillTip = m_myTran.Find("Panel/imgKillTip").gameObject;
            for (int i = 0; i < Titles.childCount; i++)
            {
                // Each title's first child holds its Text.
                texts.Add(Titles.GetChild(i).GetChild(0).GetComponent<Text>());
            }
            uiCamera = MonoSingleton<GameCtrl>.Instance.UICamera;
            // From here on, __Update runs on every MainManager tick until _RemoveAtAll unregisters
            // it.
            MainManager.Instance.RegisterUpdate(__Update);

        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnADDun.onClick.AddListener(__BtnADDun);
        }
        protected override void _OnShow()
        {
            base._OnShow();
            txtGold.text = _GameData.golds + "";
            txtMyName.text = _GameData.playerName;
            
            for (int i = 0; i < MonoSingleton<GameCtrl>.Instance.AllPlayerList.Count; i++)
            {
                // Player 0 is the local player and gets no arrow; AI player i receives Arrows
                // child i-1, so Arrows needs at least Count-1 children.
                if (i > 0)
                {
                    MonoSingleton<GameCtrl>.Instance.AllPlayerList[i].GetComponent<AIPlayerCtrl>().arrow = Arrows.GetChild(i - 1);
                }
            }
        }
        public void KillTip(int index)
        {
            // The sprite is taken at index + 8 of the skin sprite array, e.g. index 2 uses element
            // 10.
            imgKillTip.transform.GetChild(0).GetComponent<Image>().overrideSprite = Singleton<ResManager>.Instance.LoadSkinSprits()[index + 8];
            imgKillTip.transform.localScale = Vector3.one * 2;
            // Killing the running tween stops its OnComplete from hiding the tip that is about to
            // be shown again.
            if (tweener != null) { tweener.Kill(); }
            // Shrinks from scale 2 to 1 over one second, then hides the tip; SetUpdate(true) lets
            // it run even while Time.timeScale is 0.
            tweener = imgKillTip.transform.DOScale(1, 1)
                .SetEase(Ease.OutQuint)
                .SetUpdate(true)
                .OnComplete(() => { imgKillTip.SetActive(false); });
            imgKillTip.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
            imgKillTip.SetActive(true);
        }
        private void YinCangKill()
        {
            if (imgKillTip)
            {
                imgKillTip.SetActive(false);
            }
        }

        void __BtnADDun()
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
                    // Only a rewarded close calls OpenWuDi on the local player; a skipped ad
                    // changes nothing.
                    playerBase.OpenWuDi();
                }
            };
            lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[2], OpenSucces, onAdClosed);
        }

        void __RefreshLevel()
        {
        }
        void __UpdateRank()
        {
            // Reads RankArray[0], [1] and [2] directly, so RankArray must hold at least three
            // entries; each row is coloured from colors indexed by that entry's SkinId.
            txtName1.text = MonoSingleton<GameCtrl>.Instance.RankArray[0]._name;
            txtName1.color = MonoSingleton<GameCtrl>.Instance.colors[MonoSingleton<GameCtrl>.Instance.RankArray[0].SkinId];
            txtPeopleCount1.text = MonoSingleton<GameCtrl>.Instance.RankArray[0].peopleList.Count + "";
            txtPeopleCount1.color = MonoSingleton<GameCtrl>.Instance.colors[MonoSingleton<GameCtrl>.Instance.RankArray[0].SkinId];
            txtName2.text = MonoSingleton<GameCtrl>.Instance.RankArray[1]._name;
            txtName2.color = MonoSingleton<GameCtrl>.Instance.colors[MonoSingleton<GameCtrl>.Instance.RankArray[1].SkinId];
            txtPeopleCount2.text = MonoSingleton<GameCtrl>.Instance.RankArray[1].peopleList.Count + "";
            txtPeopleCount2.color = MonoSingleton<GameCtrl>.Instance.colors[MonoSingleton<GameCtrl>.Instance.RankArray[1].SkinId];
            txtName3.text = MonoSingleton<GameCtrl>.Instance.RankArray[2]._name;
            txtName3.color = MonoSingleton<GameCtrl>.Instance.colors[MonoSingleton<GameCtrl>.Instance.RankArray[2].SkinId];
            txtPeopleCount3.text = MonoSingleton<GameCtrl>.Instance.RankArray[2].peopleList.Count + "";
            txtPeopleCount3.color = MonoSingleton<GameCtrl>.Instance.colors[MonoSingleton<GameCtrl>.Instance.RankArray[2].SkinId];

            // The local row shows RankId as stored, whether or not the player is in the top three.
            txtMyRank.text = playerBase.RankId + "";
            txtMyRank.color = MonoSingleton<GameCtrl>.Instance.colors[playerBase.SkinId];
            txtMyName.color = MonoSingleton<GameCtrl>.Instance.colors[playerBase.SkinId];
            txtMyPeopleCount.text = playerBase.peopleList.Count + "";
            txtMyPeopleCount.color = MonoSingleton<GameCtrl>.Instance.colors[playerBase.SkinId];
        }
        void __Update()
        {

            txtKillCount.text = playerBase.killCount + "";
            txtTime.text = Singleton<NumberCol>.Instance.FenMiao(MonoSingleton<GameCtrl>.Instance.AllTime);
            __UpdateRank();
            // Titles child i, texts[i], AllScriptList[i] and AllPlayerList[i] must all describe
            // the same player, so those lists need at least Titles.childCount entries.
            for (int i = 0; i < Titles.childCount; i++)
            {
                if (MonoSingleton<GameCtrl>.Instance.AllScriptList[i].isDie)
                {
                    // Scaling to zero hides a dead player's title while leaving the child in
                    // place, so the indices stay aligned.
                    Titles.GetChild(i).transform.localScale = Vector3.zero;
                }
                else
                {
                    Titles.GetChild(i).transform.localScale = Vector3.one;
                    // Projects the point 1.5 units above the player through the main camera into
                    // screen space.
                    v3Wts = Camera.main.WorldToScreenPoint(MonoSingleton<GameCtrl>.Instance.AllPlayerList[i].transform.position + v3L);
                    // Maps the screen point onto the plane of the title's own RectTransform
                    // through the UI camera; if that fails, the title keeps its last position.
                    if (RectTransformUtility.ScreenPointToWorldPointInRectangle(Titles.GetChild(i).GetComponent<RectTransform>(), v3Wts, uiCamera, out followPos))
                    {
                        Titles.GetChild(i).transform.position = followPos;
                    }
                    texts[i].color = MonoSingleton<GameCtrl>.Instance.colors[MonoSingleton<GameCtrl>.Instance.AllScriptList[i].SkinId];
                    // The label is the player's name, a line break, then the size of that player's
                    // peopleList.
                    texts[i].text = MonoSingleton<GameCtrl>.Instance.AllScriptList[i]._name + "\n" + MonoSingleton<GameCtrl>.Instance.AllScriptList[i].peopleList.Count;
                }
            }
        }
        private void __WithdrawBtn()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.ShowPanel<PanelWithdraw>(panelLevel.Window);
        }
        protected override void _RemoveAtAll()
        {
            // Pairs with RegisterUpdate in _OnInit; without it, __Update would keep writing to
            // this panel's controls after removal.
            MainManager.Instance.UnregisterUpdate(__Update);
        }
        protected override void _OnDestroy()
        {
            base._OnDestroy();
            if (str != null)
            {
                ToolsManager.Instance.RemoveAllDelay(str);
            }
        }
    }
}
