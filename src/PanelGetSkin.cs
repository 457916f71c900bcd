/*
 * Runs a reward panel that either advances one locked skin or offers gold. On each show it picks
 * the first skin in lockSkin whose progress in gameData.SkinList is below 100. It then adds 20 to
 * that progress, saves, and animates the fill image. When every listed skin is at 100 or more, it
 * shows the gold panel instead. Three rewarded-ad buttons act on that state: one adds another 20
 * to the skin, one unlocks and selects it, and one adds 500 gold. __Update mirrors the fill as a
 * percent label from its registration in _OnShow until _RemoveAtAll, and the express ad is sized
 * by __Calculation just before it opens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ixreVel
{
    public class PanelGetSkin : BasePanel
    {
        private GameData gameData;
        GameObject _panelSkin, _panelGold;
        Image imgSkinDi, imgSkin;
        Button btnADAdd;
        Button btnBack;
        Button btnADAddGold;
        Button btnADUnLock;

        /// <summary>
        /// Skin indices offered here, checked in this order. Each must be a valid index both into
        /// gameData.SkinList and into the array returned by LoadSkinSprits.
        /// </summary>
        int[] lockSkin = new int[] { 2, 4, 6, 8 };
        /// <summary>
        /// Skin being advanced while the panel is open. _OnShow sets it to -1 when no listed skin
        /// is below 100, and the skin ad handlers index SkinList with it.
        /// </summary>
        int skinIndex = 0;
        Text txtSld;
        /// <summary>
        /// The four percent fields hold the express-ad placement in thousandths of the screen.
        /// __Calculation fills them, and openExpressAd and loadExpressAd read them.
        /// </summary>
        int percentWidth;
        int percentHeight;
        int percentLeft;
        int percentTop;

        public PanelGetSkin() : base()
        {
            ABpath("Panel/PanelGetSkin");
        }

        protected override void _OnInit()
        {
            gameData = Singleton<DataManager>.Instance.data;

            _panelSkin = m_myTran.Find("Panel").gameObject;
            _panelGold = m_myTran.Find("PanelGold").gameObject;
            imgSkinDi = m_myTran.Find("Panel/imgSkinDi").GetComponent<Image>();
            imgSkin = m_myTran.Find("Panel/imgSkin").GetComponent<Image>();
            btnADAdd = m_myTran.Find("Panel/btnADAdd").GetComponent<Button>();
            btnADUnLock = m_myTran.Find("Panel/btnADUnLock").GetComponent<Button>();
            btnBack = m_myTran.Find("btnBack").GetComponent<Button>();
            btnADAddGold = m_myTran.Find("PanelGold/btnADAddGold").GetComponent<Button>();
            txtSld = m_myTran.Find("Panel/txtSld").GetComponent<Text>();

            ToolsManager.Instance.PlayAudio(3);
        }



        protected override void _OnShow()
        {
            base._OnShow();
            // -1 means no listed skin is left. The loop stops at the first skin below 100; for
            // example, progress 2:100 and 4:40 picks skin 4.
            skinIndex = -1;
            for (int i = 0; i < lockSkin.Length; i++)
            {
                if (gameData.SkinList[lockSkin[i]] < 100)
                {
                    skinIndex = lockSkin[i];
                    break;
                }
            }
            // Hidden by default, so it appears only when this show's increment completes the skin.
            btnADUnLock.gameObject.SetActive(false);
            if (skinIndex >= 0)
            {
                _panelSkin.SetActive(true);
                _panelGold.SetActive(false);
                imgSkinDi.overrideSprite = Singleton<ResManager>.Instance.LoadSkinSprits()[skinIndex];
                imgSkin.overrideSprite = Singleton<ResManager>.Instance.LoadSkinSprits()[skinIndex];
                imgSkinDi.SetNativeSize();
                imgSkin.SetNativeSize();
                // The fill starts at the stored progress before the increment. For example, 40
                // gives 0.4, then the tween runs to 0.6 while SkinList becomes 60.
                imgSkin.fillAmount = gameData.SkinList[skinIndex] / 100f;
                float amount = imgSkin.fillAmount;
                Debug.Log(amount + " 000value");
                gameData.SkinList[skinIndex] += 20;
                Singleton<DataManager>.Instance.SaveByJson();
                // SetUpdate(true) runs the tween on unscaled time, so it still animates when
                // Time.timeScale is 0.
                imgSkin.DOFillAmount(amount + 0.2f, 2f).SetUpdate(true);
                // Only an exact 100 shows the unlock button. Stored progress is then reset to 0,
                // so the skin stays locked unless UnlockSkin later writes 100.
                if (gameData.SkinList[skinIndex] == 100)
                {
                    btnADUnLock.gameObject.SetActive(true);
                    gameData.SkinList[skinIndex] = 0;
                    Singleton<DataManager>.Instance.SaveByJson();
                }
            }
            else
            {
                _panelSkin.SetActive(false);
                _panelGold.SetActive(true);
            }

            // Registered on every show and unregistered in _RemoveAtAll, so both must stay paired.
            MainManager.Instance.RegisterUpdate(__Update);
            // __Calculation has to run before __OpenExpressAd, which reads the percent fields it
            // sets.
            __Calculation();
            __OpenExpressAd();
        }



        private void __Update()
        {
            // The percent is truncated; for example, a fill of 0.598 shows 59%.
            txtSld.text = (int)(imgSkin.fillAmount * 100) + "%";
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnADAdd.onClick.AddListener(__BtnADAdd);
            btnBack.onClick.AddListener(__BtnBack);
            btnADAddGold.onClick.AddListener(__BtnADAddGold);
            btnADUnLock.onClick.AddListener(__BtnUnlock);
        }

        private void __BtnBack()
        {
            ToolsManager.Instance.PlayAudio(0);
            __CloseSelf();
            UIManager.Instance.ShowPanel<PanelMain>();
            MonoSingleton<GameCtrl>.Instance.Info();
        }

        private void __BtnUnlock()
        {
            ToolsManager.Instance.PlayAudio(0);
            // Shows a toast when no rewarded ad could be opened. The reward itself runs only from
            // the close callback, and only when isReward is true.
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
                    UnlockSkin();
                }
            };
            lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[2], openAdResultCallback, onAdClosedCallback);
        }

        void UnlockSkin()
        {
            // Writing 100 makes _OnShow skip this skin on later shows, and skinID selects it.
            gameData.SkinList[skinIndex] = 100;
            gameData.skinID = skinIndex;
            Singleton<DataManager>.Instance.SaveByJson();
            __CloseSelf();
            UIManager.Instance.ShowPanel<PanelMain>();
            MonoSingleton<GameCtrl>.Instance.Info();
        }

        private void __BtnADAdd()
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
                    ADGetSkin();
                }
            };
            lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[2], openAdResultCallback, onAdClosedCallback);
        }
        private void __BtnADAddGold()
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
                    ADGetGold();
                }
            };
            lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[2], openAdResultCallback, onAdClosedCallback);
        }

        void ADGetSkin()
        {
            // The fill is reset to the saved progress before adding 20, so each tween starts from
            // the stored value even if an earlier animation was cut short.
            imgSkin.fillAmount = gameData.SkinList[skinIndex] / 100f;
            float amount = imgSkin.fillAmount;
            gameData.SkinList[skinIndex] += 20;
            Singleton<DataManager>.Instance.SaveByJson();
            imgSkin.DOFillAmount(amount + 0.2f, 1f).OnComplete(() =>
            {
                // Checked only after the 1 s tween completes. For example, 60 to 80 closes the
                // panel back to PanelMain, while 80 to 100 swaps the ad button for the unlock
                // button and keeps the panel open.
                if (gameData.SkinList[skinIndex] == 100)
                {
                    btnADAdd.gameObject.SetActive(false);
                    btnADUnLock.gameObject.SetActive(true);
                    gameData.SkinList[skinIndex] = 0;
                    Singleton<DataManager>.Instance.SaveByJson();
                }
                else
                {
                    __CloseSelf();
                    UIManager.Instance.ShowPanel<PanelMain>();
                    MonoSingleton<GameCtrl>.Instance.Info();
                }
            }).SetUpdate(true);
        }
        void ADGetGold()
        {
            // A fixed 500 gold, saved at once before the panel closes.
            gameData.golds += 500;
            Singleton<DataManager>.Instance.SaveByJson();
            __CloseSelf();
            UIManager.Instance.ShowPanel<PanelMain>();
            MonoSingleton<GameCtrl>.Instance.Info();
        }

        private void __CloseSelf()
        {
            UIManager.Instance.HidePanel<PanelGetSkin>();
        }
        protected override void _RemoveAtAll()
        {
            MainManager.Instance.UnregisterUpdate(__Update);
        }
        protected override void _OnDestroy()
        {
            __CloseExpressAd();
            base._OnDestroy();
        }


        #region 广告
        /// <summary>
        /// Converts the AdPage rect into thousandths of the screen. The width is scaled by
        /// Screen.width/1080 and the height by Screen.height/2248, and realScreenSize reduces to
        /// the screen size in pixels. For a 1080x2248 screen with a 900x600 AdPage, the second
        /// branch gives width 833, height 266, left (1080-900)/2/1080*1000=83 and top
        /// (1124+106)/2248*1000=547.
        /// </summary>
        private void __Calculation()
        {
            RectTransform panel = m_myTran.Find("AdPage").GetComponent<RectTransform>();
            Vector2 realScreenSize = new Vector2(1080 * Screen.width / 1080f, 1080 * Screen.height / 1080f);
            // Screens whose height/width is below 1.77 take this branch. The width is cut to 90%,
            // and left and top get fixed pixel offsets before the conversion.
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
            // Uses whatever sizes the last __Calculation left in the fields.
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
