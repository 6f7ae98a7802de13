/*
 * Tracks left-button presses to pick 3D objects on layer 8 and reports each finished drag gesture.
 * Init registers __Update with MainManager, which then runs it every frame. A press is first
 * checked against the EventSystem, so taps on UI are ignored; otherwise a ray from the main camera
 * selects a collider within 100 units and records the screen position. On release, the held
 * transform and the start and end screen positions go to MainManager.MouseUp, and the state is
 * cleared for the next press. GetIsPicking exposes whether a pick is in progress.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace nortebex
{
    /// <summary>
    /// 按钮生成处理
    /// </summary>
    public class MousePosHandle
    {
        private MainMono Com;//公共脚本
        private Vector2 m_v2Scene;//屏幕大小
        private bool m_isDraw;//是否绘制
        private Transform dragGameObject;//鼠标拖拽对象
        private LayerMask canDrag;//可以拖拽的层级
        private Vector3 offset;//拾取物体的偏移距离   
        private bool isPicking = false;//是否拖拽  
        private Vector3 targetScreenPoint;//目标物体投影屏幕坐标  
        private Vector3 m_v3LastPos;//上一次坐标
        private bool m_isEnterUI; //是否进入UI

        private Vector3 startPos;

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            __Init();
        }
        /// <summary>
        /// 设置公共脚本
        /// </summary>
        /// <param name="com"></param>
        public void SetCom(MainMono com)
        {
            __SetCom(com);
        }
        /// <summary>
        /// 移除所有
        /// </summary>
        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }

        public bool GetIsPicking()
        {
            return isPicking;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void __Init()
        {
            MainManager.Instance.RegisterUpdate(__Update);
            m_v2Scene = new Vector2(Screen.width,Screen.height);
            // Bit mask that selects only layer 8 for the raycast.
            canDrag = 1 << 8;
        }
        /// <summary>
        /// 设置公共脚本
        /// </summary>
        /// <param name="com"></param>
        public void __SetCom(MainMono com)
        {
            Com = com;

        }
        /// <summary>
        /// 更新方法
        /// </summary>
        void __Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The UI test happens once per press; its result then gates picking, per-frame
                // handling and release reporting until the button goes up.
                __EnterUICheck();
                if (!m_isEnterUI)
                {
                    CheckGameObject();
                }
            }

            if (!m_isEnterUI)
            {
                if (isPicking)//如果被选中  
                {
                    Vector3 v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z);
                    Vector3 curPosition = Camera.main.ScreenToWorldPoint(v3);
                  
                }
            }
          

            if (Input.GetMouseButtonUp(0))
            {
                // Cleared first, so picking always ends on release whatever the UI result was.
                isPicking = false;
                if (!m_isEnterUI)
                {
                    if (dragGameObject != null)
                    {
                        Debug.Log("开始位置：" + startPos + "  结束位置"+Input.mousePosition);  
                        MainManager.Instance.MouseUp(dragGameObject, startPos, Input.mousePosition);
                        // Reset so the next press records a new start position in CheckGameObject.
                        startPos = Vector3.zero;
                        dragGameObject = null;
                    }
                }
                // Reset on every release so the next press re-tests for UI.
                m_isEnterUI = false;
            }

            if (isPicking)
            {
                // Reads dragGameObject only while isPicking, which CheckGameObject sets together
                // with it.
                m_v3LastPos = dragGameObject.position;
            }
        }
        /// <summary>
        /// 点击拖拽位置是否是UI
        /// </summary>
        void __EnterUICheck()
        {
            if (Input.touchCount > 0)
            {
                // With touches, the first touch's fingerId is passed, because the parameterless
                // overload tests the mouse pointer.
                int touchid = Input.GetTouch(0).fingerId;
                m_isEnterUI=EventSystem.current.IsPointerOverGameObject(touchid);
            }
            else
            {
                m_isEnterUI = EventSystem.current.IsPointerOverGameObject();
            }
        }

        bool CheckGameObject()
        {
            RaycastHit raycastHit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray,out raycastHit,100,canDrag))
            {
                isPicking = true;
                // The start position is kept only when nothing is held; release clears
                // dragGameObject, so normally each press records its own start.
                if (dragGameObject == null)
                {
                    startPos = Input.mousePosition;
                }
                dragGameObject = raycastHit.collider.gameObject.transform;
                // The object's screen-space depth is kept in targetScreenPoint.z so the mouse can
                // be converted back to world space at that depth.
                targetScreenPoint = Camera.main.WorldToScreenPoint(dragGameObject.position); 

                return true;
            }

            return false;
        }
     

        /// <summary>
        /// 清空所有
        /// </summary>
        void __RemoveAtAll()
        {
            
        }
    }
}
