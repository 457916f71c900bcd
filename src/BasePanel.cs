/*
 * Base for every panel that UIManager loads: the subclass constructor sets the prefab path through
 * ABpath, __Init keeps the instantiated transform, __Show activates it and calls _OnShow, and
 * __Hide runs the teardown hooks and destroys the object. A hidden panel must therefore be rebuilt
 * before it can be shown again.
 */
using UnityEngine;

namespace ixreVel
{
    /// <summary>
    /// 面板基类：UIManager 加载 ABpath 的预制体，按 _OnInit、_AddEvent、_OnShow 的顺序调用
    /// </summary>
    public abstract class BasePanel
    {
        public string m_path;
        public Transform m_myTran;

        protected void ABpath(string path)
        {
            m_path = path;
        }

        internal void __Init(Transform tran)
        {
            m_myTran = tran;
            // Subclasses look up their child objects in _OnInit, so it must run before _AddEvent
            // attaches listeners to them.
            _OnInit();
            _AddEvent();
        }

        internal void __Show()
        {
            m_myTran.gameObject.SetActive(true);
            _OnShow();
        }

        internal void __Hide()
        {
            _RemoveAtAll();
            _OnDestroy();
            Object.Destroy(m_myTran.gameObject);
        }

        protected abstract void _OnInit();
        protected virtual void _AddEvent() { }
        protected virtual void _OnShow() { }
        protected abstract void _RemoveAtAll();
        protected virtual void _OnDestroy() { }
    }
}
