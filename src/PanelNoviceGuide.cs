/*
 * Runs a three-step tutorial whose progress is kept in HB_JsonData flags and saved through
 * HB_DataManager. Game time is paused while a step waits for input. The first step's button
 * resumes time and reveals the second step. HideSecondStep resumes time and schedules the third
 * step fifteen seconds later. __ThirdStep pauses again until HideThirdStep. A player who already
 * finished the first step starts directly at the third step.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ixreVel
{
    public class PanelNoviceGuide : BasePanel
    {
        GameObject m_firstStep;
        GameObject m_secondStep;
        GameObject m_thirdStep;

        Button m_btnBuyCar;//购买车子
        EventTriggerListener m_btnPress;
        Button m_btnStart;//开球
        Button m_btnClose;//关闭
        Transform m_img;//手指图片

        HB_JsonData data;

        /// <summary>
        /// Public entry that ends the second step. The completion flag is saved before the delayed
        /// third step is scheduled.
        /// </summary>
        public void HideSecondStep()
        {
            m_secondStep.SetActive(false);
            Time.timeScale = 1;
            data.isCompleteSecondGuide = true;
            Singleton<HB_DataManager>.Instance.SaveByJson();
            ToolsManager.Instance.DelayCall(15, __ThirdStep);//15s引导红包页面赚钱

        }

        public void HideThirdStep()
        {
            // The third step is faded out and its children are hidden, but the root object stays
            // active. The child indices depend on the prefab's hierarchy order. Game time, paused
            // by __ThirdStep, resumes.
            Time.timeScale = 1;
            m_thirdStep.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            m_thirdStep.transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 0);
            m_thirdStep.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            m_thirdStep.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            m_thirdStep.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
            m_thirdStep.transform.GetChild(1).gameObject.SetActive(false);
            m_thirdStep.transform.GetChild(2).gameObject.SetActive(false);
        }


        Vector2 offsetY = new Vector2(0, 100);
        public PanelNoviceGuide()
        {
            ABpath("Panel/PanelNoviceGuide");
        }
        protected override void _OnInit()
        {
            data = Singleton<HB_DataManager>.Instance.data;
            m_firstStep = m_myTran.Find("first").gameObject;
            m_secondStep = m_myTran.Find("second").gameObject;
            m_thirdStep = m_myTran.Find("third").gameObject;

            m_btnBuyCar = m_myTran.Find("first/createBtn").GetComponent<Button>();
            m_img = m_myTran.Find("second/fingerImg");
            // If the first step was completed in an earlier session, it is skipped and the third
            // step is shown straight away.
            if (data.isCompleteFirstGuide)
            {
                m_firstStep.SetActive(false);
                m_thirdStep.SetActive(true);
            }
            // The panel always opens with game time paused.
            if (Time.timeScale != 0)
            {
                Time.timeScale = 0;
            }
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnBuyCar.onClick.AddListener(__BuyCar);
        }

        void __BuyCar()
        {
            // The flag is saved before the view changes, so reopening the guide later starts at
            // the third step.
            data.isCompleteFirstGuide = true;
            Singleton<HB_DataManager>.Instance.SaveByJson();
            m_firstStep.SetActive(false);
            m_secondStep.SetActive(true);
            __ShowSecondStep();
            Time.timeScale = 1;
        }
        /// <summary>
        /// 设置动画
        /// </summary>
        void __ShowSecondStep()
        {
        }
        /// <summary>
        /// 停止时间
        /// </summary>
        void __StopTime()
        {
            if (Time.timeScale != 0)
            {
                Time.timeScale = 0;
            }
        }
        /// <summary>
        /// 第三步引导
        /// </summary>
        void __ThirdStep()
        {
            // Pauses game time again while the third step waits for HideThirdStep.
            Time.timeScale = 0;
            m_thirdStep.SetActive(true);
        }
        protected override void _RemoveAtAll()
        {

        }


    }
}
