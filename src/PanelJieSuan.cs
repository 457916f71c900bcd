/*
 * Shows the end-of-round results: the top three entries of GameCtrl.RankArray and the player's own
 * row, each coloured by skin id, with gold from GameCtrl.GoldCount. On show, first place advances
 * gameData.currentLV and reports a finished level, while any other rank reports a failure; an
 * interstitial and an express ad are also opened. Claiming adds the base gold, or three times it
 * after a rewarded ad. Either claim then saves and hides the game and result panels. It then opens
 * PanelGetSkin for first place or PanelMain otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    public class PanelJieSuan : BasePanel
    {
        private GameData gameData;
        Button btnLingQu;
        Button btnADLingQu;
        Transform imgRankBg;
        Transform myRank;
        PlayerBase playerBase;
        Text txtADGoldCount;
        GameObject CaiDai;

        int percentWidth;
        int percentHeight;
        int percentLeft;
        int percentTop;
        /// <summary>
        /// Gold for the player's rank, read on each show. The plain claim adds it once, and the ad
        /// claim adds three times it instead.
        /// </summary>
        int goldCount;

        public void CheckIsGetGod()
        {
 
        }



        public void RefreshLevel()
        {
            __RefreshLevel();
        }

        public PanelJieSuan() : base()
        {
            ABpath("Panel/PanelJieSuan");
        }

        protected override void _OnInit()
        {
            gameData = Singleton<DataManager>.Instance.data;
            // The player is taken as the first entry of AllPlayerList, fetched once at init, so
            // every later show describes that same object.
            playerBase = MonoSingleton<GameCtrl>.Instance.AllPlayerList[0].GetComponent<PlayerBase>();
            btnLingQu = m_myTran.Find("Panel/btnLingQu").GetComponent<Button>();
            imgRankBg = m_myTran.Find("Panel/imgRankBg");
            myRank = m_myTran.Find("Panel/imgRankBg/myRank");
            btnADLingQu = m_myTran.Find("Panel/btnADLingQu").GetComponent<Button>();
            txtADGoldCount = m_myTran.Find("Panel/btnADLingQu/txtADGoldCount").GetComponent<Text>();
            CaiDai = m_myTran.Find("Panel/CaiDai").gameObject;
        }



        protected override void _AddEvent()
        {
            base._AddEvent();
            btnLingQu.onClick.AddListener(__BackHome);
            btnADLingQu.onClick.AddListener(__ADLingQu);
        }



        private void __RefreshLevel()
        {

        }

        protected override void _OnShow()
        {
            base._OnShow();
            lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[1]);
            // RankId is 1-based, so rank 1 reads GoldCount[0] and rank 3 reads GoldCount[2].
            goldCount = MonoSingleton<GameCtrl>.Instance.GoldCount[playerBase.RankId - 1];
            // Exactly three rows are filled, so RankArray and GoldCount need at least three
            // entries. Each imgRankBg child needs the name at child 1, the count at child 2 and
            // the gold at child 4.
            for (int i = 0; i < 3; i++)
            {
                imgRankBg.GetChild(i).GetChild(1).GetComponent<Text>().text = MonoSingleton<GameCtrl>.Instance.RankArray[i]._name;
                imgRankBg.GetChild(i).GetChild(1).GetComponent<Text>().color = MonoSingleton<GameCtrl>.Instance.colors[MonoSingleton<GameCtrl>.Instance.RankArray[i].SkinId];
                imgRankBg.GetChild(i).GetChild(2).GetComponent<Text>().text = MonoSingleton<GameCtrl>.Instance.RankArray[i].peopleList.Count + "";
                imgRankBg.GetChild(i).GetChild(2).GetComponent<Text>().color = MonoSingleton<GameCtrl>.Instance.colors[MonoSingleton<GameCtrl>.Instance.RankArray[i].SkinId];
                imgRankBg.GetChild(i).GetChild(4).GetComponent<Text>().text = "+" + MonoSingleton<GameCtrl>.Instance.GoldCount[i];
                imgRankBg.GetChild(i).GetChild(4).GetComponent<Text>().color = MonoSingleton<GameCtrl>.Instance.colors[MonoSingleton<GameCtrl>.Instance.RankArray[i].SkinId];
            }

            myRank.GetChild(0).GetComponent<Text>().text = playerBase.RankId + "";
            myRank.GetChild(0).GetComponent<Text>().color = MonoSingleton<GameCtrl>.Instance.colors[playerBase.SkinId];
            myRank.GetChild(1).GetComponent<Text>().text = playerBase._name;
            myRank.GetChild(1).GetComponent<Text>().color = MonoSingleton<GameCtrl>.Instance.colors[playerBase.SkinId];
            myRank.GetChild(2).GetComponent<Text>().text = playerBase.peopleList.Count + "";
            myRank.GetChild(2).GetComponent<Text>().color = MonoSingleton<GameCtrl>.Instance.colors[playerBase.SkinId];
            myRank.GetChild(4).GetComponent<Text>().text = "+" + goldCount;
            myRank.GetChild(4).GetComponent<Text>().color = MonoSingleton<GameCtrl>.Instance.colors[playerBase.SkinId];
            // Shows the amount that __ADLingQu credits; for example, a base of 50 shows +150.
            txtADGoldCount.text = "+" + (goldCount * 3);
            CaiDai.gameObject.SetActive(false);
            //解锁过关;
            if (playerBase.RankId == 1)
            {
                // The level advances and is saved on show, before any claim. finishLevel therefore
                // reports currentLV - 1; for example, clearing level 5 stores 6 and reports 5.
                gameData.currentLV++;
                Singleton<DataManager>.Instance.SaveByJson();
                CaiDai.gameObject.SetActive(true);
                ToolsManager.Instance.PlayAudio(8);
                lygame.LyAnalytics.finishLevel((gameData.currentLV - 1).ToString(), "");
            }
            else
            {
                // A failure reports the current, unchanged level.
                lygame.LyAnalytics.failLevel(gameData.currentLV.ToString(), "");
            }
            __Calculation();
            __OpenExpressAd();
        }
        /// <summary>
        /// 返回菜单
        /// </summary>
        private void __BackHome()
        {
            ToolsManager.Instance.PlayAudio(0);
            gameData.golds += goldCount;
            Singleton<DataManager>.Instance.SaveByJson();
            // Both panels are hidden before the next one opens, and the rank decides which panel
            // that is.
            UIManager.Instance.HidePanel<PanelGame>();
            UIManager.Instance.HidePanel<PanelJieSuan>();
            if (playerBase.RankId == 1)
            {
                UIManager.Instance.ShowPanel<PanelGetSkin>(panelLevel.Normal);
            }
            else
            {
                UIManager.Instance.ShowPanel<PanelMain>();
                MonoSingleton<GameCtrl>.Instance.Info();
            }
        }

        private void __ADLingQu()
        {
            ToolsManager.Instance.PlayAudio(0);
            lygame.OpenAdResultCallback openAdResultCallback = (bool isSucces) =>
            {
                if (!isSucces)
                {
                    lygame.LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };
            lygame.OnAdClosedCallback onAdClosedCallback = (bool isReward) =>
            {
                if (isReward)
                {
                    // This path credits only goldCount * 3, not the base amount plus the triple.
                    gameData.golds += goldCount * 3;
                    Singleton<DataManager>.Instance.SaveByJson();
                    UIManager.Instance.HidePanel<PanelGame>();
                    UIManager.Instance.HidePanel<PanelJieSuan>();
                    if (playerBase.RankId == 1)
                    {
                        UIManager.Instance.ShowPanel<PanelGetSkin>(panelLevel.Normal);
                    }
                    else
                    {
                        UIManager.Instance.ShowPanel<PanelMain>();
                        MonoSingleton<GameCtrl>.Instance.Info();
                    }
                }
            };
            lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[2], openAdResultCallback, onAdClosedCallback);
        }
        /// <summary>
        /// Nothing is registered here, so there is nothing to remove.
        /// </summary>
        protected override void _RemoveAtAll()
        {
            
        }
        protected override void _OnDestroy()
        {
            __CloseExpressAd();
            base._OnDestroy();
        }
        #region 广告
        private void __Calculation()
        {
            // Same placement math as in PanelGetSkin, read from this panel's own AdPage child.
            RectTransform panel = m_myTran.Find("AdPage").GetComponent<RectTransform>();
            Vector2 realScreenSize = new Vector2(1080 * Screen.width / 1080f, 1080 * Screen.height / 1080f);
            if ((float)Screen.height / Screen.width < 1.77f)
            {
                percentWidth = (int)(panel.sizeDelta.x * (Screen.width / 1080f) / Screen.width * 0.9f * 1000);
                percentHeight = (int)(panel.sizeDelta.y * (Screen.height / 2248f) / Screen.height * 1000);
                percentLeft = (int)(((realScreenSize.x - panel.sizeDelta.x * (Screen.width / 1080f)) / 2 + 62) / Screen.width * 1000);
                percentTop = (int)(((realScreenSize.y) / 2 - 16) / Screen.height * 1000);
                return;
            }
            percentWidth = (int)(panel.sizeDelta.x * (Screen.width / 1080f) / Screen.width * 1000);
            percentHeight = (int)(panel.sizeDelta.y * (Screen.height / 2248f) / Screen.height * 1000);
            percentLeft = (int)((realScreenSize.x - panel.sizeDelta.x * (Screen.width / 1080f)) / 2 / Screen.width * 1000);
            percentTop = (int)(((realScreenSize.y) / 2 + 106) / Screen.height * 1000);
        }
        private void __OpenExpressAd()
        {
            lygame.OpenAdResultCallback openAdResultCallback = (bool isSucces) =>
            {
                if (!isSucces)
                {
                    Debug.Log("加载广告失败");
                    return;
                }
                Debug.Log("加载广告成功");
            };
            lygame.OnAdClosedCallback onAdClosedCallback = (bool isReward) =>
            {
            };
            lygame.LyAds.openExpressAd("express", percentWidth, percentHeight,
                percentLeft, percentTop, openAdResultCallback, onAdClosedCallback);
        }
        private void __LoadExpressAd()
        {
            lygame.LyAds.loadExpressAd("express", percentWidth, percentHeight);
        }
        private void __CloseExpressAd()
        {   //关闭只代表view孔家，广告并不销毁，需要再次调用close才会销毁
            lygame.LyAds.closeAd("express");
            Debug.Log("关闭广告后直接再加载广告");
            __LoadExpressAd();

        }
        #endregion
    }
}
