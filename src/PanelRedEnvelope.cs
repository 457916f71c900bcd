/*
 * Red envelope panel with two states, obtainUI before opening and Show after.
 * UIManager.SetRedEnvelopeCur passes in the amount once the panel exists. Opening adds that amount
 * to the saved TotleRedMoney and saves at once, and either close button hides and destroys the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    /// <summary>
    /// 红包：obtainUI 未打开，Show 显示金额
    /// </summary>
    public class PanelRedEnvelope : BasePanel
    {
        GameObject m_panelBefore;
        GameObject m_panelAfter;
        Button m_btnOpen;
        Button m_btnClose;
        Button m_btnSure;
        Text m_txtMoney;

        HB_JsonData data;
        float m_money;

        public PanelRedEnvelope()
        {
            ABpath("Panel/PanelRedEnvelope");
        }

        protected override void _OnInit()
        {
            data = Singleton<HB_DataManager>.Instance.data;
            // The paths must match the prefab: a missing child makes Find return null and throws
            // during __Init.
            m_panelBefore = m_myTran.Find("obtainUI").gameObject;
            m_panelAfter = m_myTran.Find("Show").gameObject;
            m_btnOpen = m_myTran.Find("obtainUI/btnOpen").GetComponent<Button>();
            m_btnClose = m_myTran.Find("obtainUI/btnClose").GetComponent<Button>();
            m_btnSure = m_myTran.Find("Show/btnSure").GetComponent<Button>();
            m_txtMoney = m_myTran.Find("Show/CurTxt").GetComponent<Text>();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnOpen.onClick.AddListener(__Open);
            m_btnClose.onClick.AddListener(__Close);
            m_btnSure.onClick.AddListener(__Close);
        }

        /// <summary>
        /// 设置金额，isOpen 时直接显示已打开
        /// </summary>
        public void SetRedEnvelopeCur(float cur, bool isOpen)
        {
            m_money = cur;
            // Two decimals with a percent sign, so 2.5 shows as +2.50%.
            m_txtMoney.text = "+" + m_money.ToString("0.00") + "%";
            m_panelBefore.SetActive(!isOpen);
            m_panelAfter.SetActive(isOpen);
        }

        void __Open()
        {
            ToolsManager.Instance.PlayAudio();
            // If SetRedEnvelopeCur was never called, m_money is still 0 and nothing is added.
            data.TotleRedMoney += m_money;
            Singleton<HB_DataManager>.Instance.SaveByJson();
            m_panelBefore.SetActive(false);
            m_panelAfter.SetActive(true);
        }

        void __Close()
        {
            ToolsManager.Instance.PlayAudio();
            // The view is destroyed, and the next ShowPanel builds a new instance whose m_money
            // starts at 0.
            UIManager.Instance.HidePanel<PanelRedEnvelope>();
        }

        protected override void _RemoveAtAll()
        {

        }
    }
}
