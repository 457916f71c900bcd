/*
 * Starts the game by building the level, showing PanelMain and playing music. After that, it calls
 * the registered callbacks once per frame in the order they were registered.
 */
using System;
using System.Collections.Generic;

namespace ixreVel
{
    /// <summary>
    /// 游戏入口：初始化关卡、打开主界面、播放背景音乐；统一驱动各面板注册的 Update
    /// </summary>
    public class MainManager : MonoSingleton<MainManager>
    {
        List<Action> m_updates = new List<Action>();

        void Start()
        {
            GameCtrl.Instance.Info();
            UIManager.Instance.ShowPanel<PanelMain>();
            ToolsManager.Instance.PlayBgAudio();
        }

        /// <summary>
        /// Registering an action twice makes it run twice per frame, and each UnregisterUpdate
        /// removes only one copy.
        /// </summary>
        public void RegisterUpdate(Action update)
        {
            m_updates.Add(update);
        }

        public void UnregisterUpdate(Action update)
        {
            m_updates.Remove(update);
        }

        void Update()
        {
            // 遍历副本，回调中可以注销自己
            foreach (Action update in m_updates.ToArray())
            {
                // Also skips callbacks that an earlier callback removed during the same frame.
                if (m_updates.Contains(update))
                {
                    update();
                }
            }
        }
    }
}
