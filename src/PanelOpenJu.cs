/*
 * Offers a pre-game bonus before a round starts. One of two bonuses, extra people or a speed-up,
 * is picked at random, and a toggle on the ad button decides whether Start first plays a rewarded
 * ad. With the toggle on, only a rewarded view applies the bonus and starts the game; with it off,
 * the game starts without a bonus. The panel also places a feed ad sized and positioned from the
 * AdPage rect in per-mille of the screen. On destroy it closes that ad and loads the next one.
 */
using UnityEngine;
using UnityEngine.UI;
using lygame;

namespace ixreVel
{
    public class PanelOpenJu : BasePanel
    {
        GameData data;

        Transform chooseParent;
        Button btnStart;
        Button btnAD;
        int adType;     //0开局加人，1开局加速

        /// <summary>
        /// True while the ad button's checkmark (child 0) is shown; it starts true in _OnInit.
        /// </summary>
        bool isOpenAD;//开启广告
        int addPeopleCount;//增加人数
        int percentWidth; //宽度px 父窗口宽度的百分比（0-1000）
        int percentHeight;//高度px 父窗口高度的百分比（0-1000）
        int percentLeft;//横坐标px 父窗口左起横坐标的百分比（0-1000）
        int percentTop;//纵坐标px 父窗口上起纵坐标的百分比（0-1000）
        public PanelOpenJu()
        {
            ABpath("Panel/PanelOpenJu");
        }

        protected override void _OnInit()
        {
            data = Singleton<DataManager>.Instance.data;
            isOpenAD = true;
            chooseParent = m_myTran.Find("Panel/Image");
            btnStart = m_myTran.Find("Panel/btnStart").GetComponent<Button>();
            btnAD = m_myTran.Find("Panel/btnAD").GetComponent<Button>();

            // Random.Range with int bounds excludes the upper bound, so adType is 0 or 1 with
            // equal chance.
            adType = Random.Range(0, 2);
            if (adType == 0)
            {
                chooseParent.GetChild(0).gameObject.SetActive(true);
                chooseParent.GetChild(1).gameObject.SetActive(false);
                // Same formula as the main menu: for any level from 0 up the sum is at least 6, so
                // the clamp yields 6.
                addPeopleCount = 6 + data.currentLV / 10;
                addPeopleCount = Mathf.Clamp(addPeopleCount, 3, 6);
                chooseParent.GetChild(0).GetChild(1).GetComponent<Text>().text = "开局增加" + addPeopleCount + "个人";
            }
            else
            {
                chooseParent.GetChild(0).gameObject.SetActive(false);
                chooseParent.GetChild(1).gameObject.SetActive(true);
            }
            btnAD.transform.GetChild(0).gameObject.SetActive(true);
            // Positions must be computed before the feed ad is opened, because __OpenExpressAd
            // passes these fields.
            __Calculation();
            __OpenExpressAd();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnStart.onClick.AddListener(__BtnStart);
            btnAD.onClick.AddListener(__BtnADCtrl);
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        void __BtnStart()
        {
            ToolsManager.Instance.PlayAudio();
            if (isOpenAD)
            {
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
                    // A failed or unrewarded ad leaves the panel open and the game not started.
                    if (isReward)
                    {
                        __ADStart();
                    }
                };
                LyAds.openAd(Const.Instance.AdList[2], openCallBack, closedCallBack);
            }
            else
            {
                __CloseSelf();
                UIManager.Instance.ShowPanel<PanelGame>(panelLevel.Normal);
                GameCtrl.Instance.StartGame();
            }
        }



        /// <summary>
        /// 广告开局
        /// </summary>
        void __ADStart()
        {
            // Applies the bonus chosen at init to the first entry of AllPlayerList before the game
            // starts.
            if (adType == 0)
            {
                GameCtrl.Instance.AllPlayerList[0].GetComponent<PlayerCtrl>().AddPeople(addPeopleCount);
            }
            else
            {
                GameCtrl.Instance.AllPlayerList[0].GetComponent<PlayerCtrl>().SpeedUp();
            }
            __CloseSelf();
            UIManager.Instance.ShowPanel<PanelGame>(panelLevel.Normal);
            GameCtrl.Instance.StartGame();
        }
        /// <summary>
        /// 广告开关
        /// </summary>
        void __BtnADCtrl()
        {
            ToolsManager.Instance.PlayAudio();
            if (isOpenAD)
            {
                isOpenAD = false;
                btnAD.transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                isOpenAD = true;
                btnAD.transform.GetChild(0).gameObject.SetActive(true);
            }
        }


        void __CloseSelf()
        {
            UIManager.Instance.HidePanel<PanelOpenJu>();
        }

        protected override void _RemoveAtAll()
        {

        }
        protected override void _OnDestroy()
        {
            __CloseExpressAd();
            base._OnDestroy();
        }

        /// <summary>
        /// 计算插屏广告坐标和比例
        /// </summary>
        void __Calculation()
        {
            RectTransform rt = m_myTran.Find("AdPage").GetComponent<RectTransform>();
            // Holds the full screen size, which the formulas below halve.
            Vector2 center = new Vector2(Screen.width, Screen.height);
            // Screens with a ratio of 1.77 or more use the second branch. For 1080x1920 with an
            // AdPage of 900x600: width = 900/1080*1000 = 833, and height = 600/2248*1000 = 266
            // because Screen.height cancels out. Left = (1080-900)/2/1080*1000 = 83, and top =
            // (960+106)/1920*1000 = 555. The first branch also scales width by 0.9, shifts left by
            // 62 px and shifts top by -16 px. The int casts truncate.
            if ((float)Screen.height / Screen.width < 1.77f)
            {
                percentWidth = (int)((rt.sizeDelta.x * (Screen.width / 1080f)) / Screen.width * 0.9f * 1000f);
                percentHeight = (int)((rt.sizeDelta.y * (Screen.height / 2248f)
                     / Screen.height) * 1000f);
                percentLeft = (int)(((center.x - rt.sizeDelta.x * (Screen.width / 1080f)) / 2 + 62) / Screen.width * 1000f);
                percentTop = (int)(((center.y) / 2 - 16) / Screen.height * 1000);
            }
            else
            {
                percentWidth = (int)((rt.sizeDelta.x * (Screen.width / 1080f)) / Screen.width * 1000f);
                percentHeight = (int)((rt.sizeDelta.y * (Screen.height / 2248f)
                    / Screen.height) * 1000f);
                percentLeft = (int)((center.x - rt.sizeDelta.x * (Screen.width / 1080f)) / 2 /
                    Screen.width * 1000f);
                percentTop = (int)(((center.y) / 2 + 106) / Screen.height * 1000);
            }
        }
        /// <summary>
        /// 打开广告
        /// </summary>
        void __OpenExpressAd()
        {
            OpenAdResultCallback openCallBack = delegate (bool isSucces)
            {
                if (!isSucces)
                {
                    Debug.Log("加载广告失败");
                }
                else
                {
                    Debug.Log("加载广告成功");
                }
            };
            OnAdClosedCallback closedCallBack = delegate (bool isReward)
            {
            };
            // The ad slot is named "express", the same name __CloseExpressAd and __LoadExpressAd
            // use.
            LyAds.openExpressAd("express", percentWidth, percentHeight, percentLeft, percentTop, openCallBack, closedCallBack);
        }
        /// <summary>
        /// 加载信息流广告
        /// </summary>
        void __LoadExpressAd()
        {
            LyAds.loadExpressAd("express", percentWidth, percentHeight);
        }
        /// <summary>
        /// 关闭信息流广告
        /// </summary>
        void __CloseExpressAd()
        {
            // After closing, the same slot is loaded again with the last computed width and
            // height.
            LyAds.closeAd("express");
            Debug.Log("关闭广告后直接再加载广告");
            __LoadExpressAd();
        }
    }

}
