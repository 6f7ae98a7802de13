/*
 * Base for UI panels with a fixed lifecycle. A subclass stores its asset path through ABpath, as
 * the panels here do in their constructors. Create then loads the GameObject through UIManager at
 * the given level and runs the hooks _OnInit, _OnShow and _AddEvent in that order. DestroyMyself
 * runs _OnDestroy, destroys the object and clears the reference, while RemoveAtAll is a separate
 * hook for subclass cleanup such as unregistering updates.
 */
using UnityEngine;

namespace nortebex
{
    public class BasePanel:IBasePanel
    {
        public GameObject m_myGo;
        public Transform m_myTran;//自己的对象
        protected MainMono Com;//公共脚本

        protected string m_path;//地址
        protected panelLevel m_level;//界面层级

        #region//供外部调用函数
        /// <summary>
        /// 设置路径
        /// </summary>
        /// <param name="str"></param>
        public void ABpath(string str)
        {
            m_path = str;
        }
        /// <summary>
        /// 设置层级
        /// </summary>
        /// <param name="_level"></param>
        public void SetLevel(panelLevel _level)
        {
            m_level = _level;
        }
        /// <summary>
        /// 创建本身
        /// </summary>
        /// <param name="_level"></param>
        public void Create(panelLevel _level)
        {
            // Uses the path from ABpath; m_level set by SetLevel is not consulted here, only the
            // argument.
            __CreateMyself(m_path, _level);
        }
        /// <summary>
        /// 销毁所有
        /// </summary>
        public void RemoveAtAll()
        {
            _RemoveAtAll();
        }
        /// <summary>
        /// 销毁自己
        /// </summary>
        public void DestroyMyself()
        {
            _DestroyMyself();
        }
        /// <summary>
        /// 设置公共脚本
        /// </summary>
        public void SetCom(MainMono com)
        {
            Com = com;
        }

        /// <summary>
        /// 界面显示
        /// </summary>
        public void OnShow()
        {
            _OnShow();

        }
        #endregion

        /// <summary>
        /// 创建本身
        /// </summary>
        protected virtual void __CreateMyself(string str,panelLevel level)
        {
            
            // Loads only when no instance exists, so a second Create reuses the object but still
            // reruns all three hooks.
            if (m_myGo==null)
            {
                m_myGo = UIManager.Instance.CreatePanel(str, level);
                m_myTran = m_myGo.transform;
            }
            // Order matters: _OnInit caches the child references that _OnShow and _AddEvent then
            // use.
            _OnInit();
            _OnShow();
          
            _AddEvent();
        }
        protected virtual void _OnInit()
        {
        }
        protected virtual void _OnShow()
        {

        }
        protected virtual void _RemoveAtAll()
        {
        }

        /// <summary>
        /// 添加监听方法
        /// </summary>
        protected virtual void _AddEvent()
        {

        }

        protected virtual void _OnDestroy()
        {
        }
        protected virtual void _DestroyMyself()
        {
            // The hook runs first, while m_myGo still exists; clearing the field afterwards lets a
            // later Create load a fresh copy.
            _OnDestroy();
            UnityEngine.Object.Destroy(m_myGo);
            m_myGo = null;
        }
    }
}
