/*
 * Instance depends on Awake, which Unity runs inside AddComponent, to set m_instance. A subclass
 * that overrides Awake must call base.Awake, as GameCtrl and ToolsManager do.
 */
using UnityEngine;

namespace ixreVel
{
    /// <summary>
    /// 挂在物体上的单例：Awake 时记下自己；没有时新建一个以类型命名的物体并挂上
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        static T m_instance;

        public static T Instance
        {
            get
            {
                if (!m_instance)
                {
                    new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return m_instance;
            }
        }

        protected virtual void Awake()
        {
            m_instance = (T)this;
        }
    }
}
