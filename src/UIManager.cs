/*
 * Keeps at most one live panel per type. ShowPanel creates, instantiates and initializes a panel
 * only when none is stored, and HidePanel removes it from the map and destroys it. The constructor
 * builds the Canvas with its two layers, so the first Instance access creates them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ixreVel
{
    /// <summary>
    /// 面板管理：根节点 Canvas 下分 Normal、Window 两层
    /// </summary>
    public class UIManager : Singleton<UIManager>
    {
        Transform m_normal;
        Transform m_window;
        Dictionary<Type, BasePanel> m_panels = new Dictionary<Type, BasePanel>();

        public UIManager()
        {
            Transform canvas = new GameObject("Canvas").transform;
            m_normal = new GameObject("Normal").transform;
            m_normal.SetParent(canvas);
            m_window = new GameObject("Window").transform;
            m_window.SetParent(canvas);
        }

        /// <summary>
        /// 显示面板：第一次显示时加载并初始化，每次显示都调用 _OnShow
        /// </summary>
        public T ShowPanel<T>(panelLevel level = panelLevel.Normal) where T : BasePanel, new()
        {
            if (!m_panels.TryGetValue(typeof(T), out BasePanel panel))
            {
                panel = new T();
                // The level is used only when the panel is first loaded, and an already shown
                // panel keeps its layer.
                GameObject view = Object.Instantiate(Resources.Load<GameObject>(panel.m_path), level == panelLevel.Window ? m_window : m_normal);
                m_panels[typeof(T)] = panel;
                panel.__Init(view.transform);
            }
            panel.__Show();
            return (T)panel;
        }

        /// <summary>
        /// 关闭面板：销毁界面，下次显示重新创建
        /// </summary>
        public void HidePanel<T>() where T : BasePanel
        {
            // Hiding a panel that is not shown does nothing.
            if (m_panels.Remove(typeof(T), out BasePanel panel))
            {
                panel.__Hide();
            }
        }

        /// <summary>
        /// 设置红包金额
        /// </summary>
        public void SetRedEnvelopeCur(float cur, bool isOpen)
        {
            // Does nothing unless PanelRedEnvelope is currently shown.
            if (m_panels.TryGetValue(typeof(PanelRedEnvelope), out BasePanel panel))
            {
                ((PanelRedEnvelope)panel).SetRedEnvelopeCur(cur, isOpen);
            }
        }
    }
}
