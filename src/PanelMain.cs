/*
 * Drives the main menu. It reads the shared GameData from DataManager, fills the gold, level, name
 * and start-bonus labels each time the panel is shown, and wires the buttons to the sound toggles,
 * settings popup, agreement pages, feedback, skins and game start. Sound changes and name edits
 * are written to that same data object and saved through SaveByJson at once. The bonus count
 * worked out in _OnShow is the value the rewarded-ad handler later passes to AddPeople. Starting
 * hides this panel and opens either the game panel or PanelOpenJu.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using lygame;

namespace ixreVel
{
    public class PanelMain : BasePanel
    {
        GameData data;
        Image imgSetBg;
        Image imgYYOpen, imgYYClose, imgYXOpen, imgYXClose;
        Button btnYinYue, btnYinXiao;
        Button btnSet;
        Text txtGold;    //金币
        Text txtLv;      //关卡
        Button btnProtocol;//用户协议
        Button btnPrivacy;//隐私政策
        Button btnFeedBack;//反馈
        Button btnAddPeople;//开局加人
        Button btnSkin;//皮肤
        Button btnStart;//开始游戏
        Text txtAddCount;//开局加人数量
        InputField inputName;//更改名称

        /// <summary>
        /// Number of extra people granted by the start-bonus ad. It is set in _OnShow and read when
        /// the ad reward arrives.
        /// </summary>
        int addPeopleCount;//增加人数
        GameObject feedBackPanel;

        public PanelMain()
        {
            ABpath("Panel/PanelMain");
        }
        protected override void _OnInit()
        {
            data = Singleton<DataManager>.Instance.data;
            // Every lookup below depends on the prefab's hierarchy paths. If a path is renamed,
            // Find returns null and the chained GetComponent call throws a NullReferenceException.
            imgSetBg = m_myTran.Find("Panel/imgSetBg").GetComponent<Image>();
            btnYinYue = m_myTran.Find("Panel/imgSetBg/btnYinYue").GetComponent<Button>();
            imgYYOpen = m_myTran.Find("Panel/imgSetBg/btnYinYue/imgYYOpen").GetComponent<Image>();
            imgYYClose = m_myTran.Find("Panel/imgSetBg/btnYinYue/imgYYClose").GetComponent<Image>();
            btnYinXiao = m_myTran.Find("Panel/imgSetBg/btnYinXiao").GetComponent<Button>();
            imgYXOpen = m_myTran.Find("Panel/imgSetBg/btnYinXiao/imgYXOpen").GetComponent<Image>();
            imgYXClose = m_myTran.Find("Panel/imgSetBg/btnYinXiao/imgYXClose").GetComponent<Image>();

            btnSet = m_myTran.Find("Panel/btnSet").GetComponent<Button>();
            txtGold = m_myTran.Find("Panel/imgGoldBg/txtGold").GetComponent<Text>();
            txtLv = m_myTran.Find("Panel/txtLv").GetComponent<Text>();
            btnProtocol = m_myTran.Find("Panel/btnProtocol").GetComponent<Button>();
            btnPrivacy = m_myTran.Find("Panel/btnPrivacy").GetComponent<Button>();
            btnFeedBack = m_myTran.Find("Panel/btnFeedBack").GetComponent<Button>();
            btnAddPeople = m_myTran.Find("Panel/btnAddPeople").GetComponent<Button>();
            txtAddCount = m_myTran.Find("Panel/btnAddPeople/txtAddCount").GetComponent<Text>();
            btnSkin = m_myTran.Find("Panel/btnSkin").GetComponent<Button>();
            btnStart = m_myTran.Find("Panel/btnStart").GetComponent<Button>();
            inputName = m_myTran.Find("Panel/inputName").GetComponent<InputField>();
            feedBackPanel = m_myTran.Find("Panel/feedBackPanel").gameObject;
            // Opens the ad at index 0 of the configured list with no callbacks, so its outcome is
            // not observed here.
            LyAds.openAd(Const.Instance.AdList[0]);
            //显示用户协议/隐私政策
            if (!LyGames.isShowUserAgreementBtn())
            {
                btnProtocol.gameObject.SetActive(false);
                btnPrivacy.gameObject.SetActive(false);
                btnFeedBack.gameObject.SetActive(false);
            }
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnYinYue.onClick.AddListener(__BtnYinYue);
            btnYinXiao.onClick.AddListener(__BtnYinXiao);
            btnSet.onClick.AddListener(__BtnSet);
            btnProtocol.onClick.AddListener(__BtnProtocol);
            btnPrivacy.onClick.AddListener(__BtnPrivacy);
            btnFeedBack.onClick.AddListener(__BtnFeedBack);
            btnAddPeople.onClick.AddListener(__BtnAddPeople);
            btnSkin.onClick.AddListener(__BtnSkin);
            btnStart.onClick.AddListener(__BtnStart);
            inputName.onEndEdit.AddListener(__OnEndEdit);
        }

        protected override void _OnShow()
        {
            base._OnShow();
            // PanelNewUser and PanelNoviceGuide pause the game by setting timeScale to 0, so
            // showing the menu puts game time back to normal speed.
            Time.timeScale = 1;
            // The settings popup always starts closed, and __BtnSet refreshes its icons when
            // opening it.
            imgSetBg.gameObject.SetActive(false);
            txtGold.text = data.golds + "";
            // Integer division adds one per ten levels, and the clamp then caps the result at 6.
            // For any level from 0 up the sum is at least 6, so level 25 gives 6 + 2 = 8, clamped
            // to 6.
            addPeopleCount = 6 + data.currentLV / 10;
            addPeopleCount = Mathf.Clamp(addPeopleCount, 3, 6);
            txtAddCount.text = "x" + addPeopleCount;
            inputName.text = data.playerName;
            txtLv.text = "第" + data.currentLV + "关";
        }
        /// <summary>
        /// 更新金币
        /// </summary>
        public void UpdateGold()
        {
            txtGold.text = data.golds + "";
        }
        /// <summary>
        /// 关闭返回
        /// </summary>
        void __CloseSelf()
        {
            UIManager.Instance.HidePanel<PanelMain>();
        }
        /// <summary>
        /// 更改名称
        /// </summary>
        void __OnEndEdit(string name)
        {
            // Runs on onEndEdit. The edited text becomes the player name and is saved immediately.
            data.playerName = name;
            Singleton<DataManager>.Instance.SaveByJson();
        }
        /// <summary>
        /// 音乐
        /// </summary>
        void __BtnYinYue()
        {
            ToolsManager.Instance.PlayAudio();
            // A value of 1 means music is on and any other value counts as off. A click from any
            // non-1 value therefore switches to 1 and restarts the background track.
            if (data.yinYueValue == 1)
            {
                data.yinYueValue = 0;
                ToolsManager.Instance.SwitchBgAudio(false);
            }
            else
            {
                data.yinYueValue = 1;
                ToolsManager.Instance.SwitchBgAudio(true);
                ToolsManager.Instance.PlayBgAudio();
            }
            // The new setting is saved before the icons are refreshed, and the icon pair always
            // ends with exactly one of open or close visible.
            Singleton<DataManager>.Instance.SaveByJson();
            imgYYOpen.gameObject.SetActive(data.yinYueValue == 1);
            imgYYClose.gameObject.SetActive(data.yinYueValue != 1);
        }
        /// <summary>
        /// 音效
        /// </summary>
        void __BtnYinXiao()
        {
            ToolsManager.Instance.PlayAudio();
            // Uses the same scheme as music, with 1 for on and anything else for off. Unlike
            // music, turning effects on plays nothing extra.
            if (data.yinXiaoValue == 1)
            {
                data.yinXiaoValue = 0;
                ToolsManager.Instance.SwitchAudio(false);
            }
            else
            {
                data.yinXiaoValue = 1;
                ToolsManager.Instance.SwitchAudio(true);
            }
            Singleton<DataManager>.Instance.SaveByJson();
            imgYXOpen.gameObject.SetActive(data.yinXiaoValue == 1);
            imgYXClose.gameObject.SetActive(data.yinXiaoValue != 1);
        }
        /// <summary>
        /// 设置
        /// </summary>
        void __BtnSet()
        {
            ToolsManager.Instance.PlayAudio();
            // Toggles the popup. Icon states are refreshed only when opening, because the two
            // toggle handlers keep them current while it is open.
            if (imgSetBg.gameObject.activeSelf)
            {
                imgSetBg.gameObject.SetActive(false);
            }
            else
            {
                imgSetBg.gameObject.SetActive(true);
                imgYYOpen.gameObject.SetActive(data.yinYueValue == 1);
                imgYYClose.gameObject.SetActive(data.yinYueValue != 1);
                imgYXOpen.gameObject.SetActive(data.yinXiaoValue == 1);
                imgYXClose.gameObject.SetActive(data.yinXiaoValue != 1);
            }
        }
        /// <summary>
        /// 用户协议
        /// </summary>
        void __BtnProtocol()
        {
            ToolsManager.Instance.PlayAudio();
            LyGames.openUserAgreement();
        }
        /// <summary>
        /// 隐私政策
        /// </summary>
        void __BtnPrivacy()
        {
            ToolsManager.Instance.PlayAudio();
            LyGames.openPrivacyPolicy();
        }
        /// <summary>
        /// 反馈
        /// </summary>
        void __BtnFeedBack()
        {
            ToolsManager.Instance.PlayAudio();
            feedBackPanel.SetActive(true);
        }
        /// <summary>
        /// 开局加人
        /// </summary>
        void __BtnAddPeople()
        {
            ToolsManager.Instance.PlayAudio();
            OpenAdResultCallback openCallBack = delegate (bool isSucces)
            {
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };
            // Only a rewarded close grants the bonus. The first entry of AllPlayerList gets
            // addPeopleCount extra people, using the value last set in _OnShow.
            OnAdClosedCallback closedCallBack = delegate (bool isReward)
            {
                if (isReward)
                {
                    GameCtrl.Instance.AllPlayerList[0].GetComponent<PlayerCtrl>().AddPeople(addPeopleCount);
                }
            };
            // Uses the ad at index 2 of the configured list, the same index PanelOpenJu uses for
            // its start bonus.
            LyAds.openAd(Const.Instance.AdList[2], openCallBack, closedCallBack);
        }
        /// <summary>
        /// 皮肤
        /// </summary>
        void __BtnSkin()
        {
            ToolsManager.Instance.PlayAudio();
            UIManager.Instance.ShowPanel<PanelSkin>(panelLevel.Normal);
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        void __BtnStart()
        {
            ToolsManager.Instance.PlayAudio();
            // The menu is hidden before choosing where to go, so both branches leave it closed.
            __CloseSelf();
            // A new player skips the bonus panel. The flag is cleared and saved first, so this
            // path runs once per save; then the game panel opens and play starts.
            if (data.isNewPlayer)
            {
                data.isNewPlayer = false;
                Singleton<DataManager>.Instance.SaveByJson();
                UIManager.Instance.ShowPanel<PanelGame>(panelLevel.Normal);
                GameCtrl.Instance.StartGame();
            }
            else
            {
                // Returning players go to PanelOpenJu, which offers an ad bonus and starts the
                // game itself.
                UIManager.Instance.ShowPanel<PanelOpenJu>(panelLevel.Normal);
            }
        }


        protected override void _RemoveAtAll()
        {

        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
        }
    }

}
