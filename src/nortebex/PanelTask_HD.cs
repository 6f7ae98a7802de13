/*
 * Shows a scrollable list of task rows, labels each row from a fixed list of thirteen
 * descriptions, and keeps each row's progress bar, percentage and state icons in step with the
 * task arrays in HD_DataManager's data. _OnInit caches the rows in prefab order. _AddEvent wires
 * each row's claim button, draws the rows once, and registers a per-frame hook that redraws them
 * every 60 frames. Claiming a task plays a rewarded ad through welvabex.LyAds, and only a rewarded
 * close marks the task as claimed, saves it and opens Panel_HD. _RemoveAtAll unregisters the hook.
 */
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace nortebex
{
    public class PanelTask_HD : BasePanel
    {
        private Transform content;
        private Button _btnTest;
        private Button btnClose;
        private List<Button> btnADLings;
        /// <summary>
        /// Rows in their original prefab order. This list is never reordered, so index i stays task
        /// i even after __UpdateTaskInfo moves rows among siblings.
        /// </summary>
        private List<GameObject> items;
        private Transform imgFinger;
        /// <summary>
        /// Label texts by task index. _OnInit reads entry i for content child i, so the content may
        /// hold at most thirteen rows.
        /// </summary>
        private List<string> m_taskInfo;
        private HD_JsonData hD_JsonData;
        private float __money;

        public PanelTask_HD()
        {
            List<string> taskInfo = new List<string>();
            taskInfo.Add("累计在线5分钟");
            taskInfo.Add("累计开启5个红包");
            taskInfo.Add("累计通关5关");
            taskInfo.Add("前往寻宝3次");
            taskInfo.Add("领取5次在线红包");
            taskInfo.Add("进行一次签到");
            taskInfo.Add("参与摇奖5次");
            taskInfo.Add("摇奖中了1个幸运数字");
            taskInfo.Add("摇奖中了2个幸运数字");
            taskInfo.Add("摇奖中了3个幸运数字");
            taskInfo.Add("寻宝功能抵达终点1次");
            taskInfo.Add("寻宝功能提现1次");
            taskInfo.Add("摇奖功能提现1次");
            m_taskInfo = taskInfo;

            ABpath("Panel_HD/PanelTask_HD");
        }

        protected override void _OnInit()
        {
            hD_JsonData = Singleton<HD_DataManager>.Instance.data;
            content = m_myTran.Find("Bg/ScrollView/Viewport/Content");
            btnADLings = new List<Button>();
            items = new List<GameObject>();
            btnClose = m_myTran.Find("Bg/btnClose").GetComponent<Button>();
            imgFinger = m_myTran.Find("Bg/imgFinger");

            // Child 0 of each row holds its label text.
            for (int i = 0; i < content.childCount; i++)
            {
                content.GetChild(i).GetChild(0).GetComponent<Text>().text = m_taskInfo[i];
                items.Add(content.GetChild(i).gameObject);
            }
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnClose.onClick.AddListener(__BackHome);
            // Child 4 of each row is its claim button. This loop runs before __UpdateTaskInfo
            // reorders the rows at the end of this method, so btnADLings[i] belongs to items[i].
            // Each lambda captures its own loop-local btn, so each listener passes its own button.
            for (int i = 0; i < content.childCount; i++)
            {
                Button btn = content.GetChild(i).GetChild(4).GetComponent<Button>();
                btnADLings.Add(btn);
                btn.onClick.AddListener(() => { __BtnLingQu(btn); });

            }
            __UpdateTaskInfo();
            MainManager.Instance.RegisterUpdate(__UpdateInfo);
        }

        private void __BackHome()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.CheckTaskSchedule();
            UIManager.Instance.HidePanel<PanelTask_HD>();
        }

        private void __BtnLingQu(Button btn)
        {
            ToolsManager.Instance.PlayAudio(0);
            // The listener passes only the button, so the task index is recovered by matching it
            // against btnADLings.
            for (int i = 0; i < btnADLings.Count; i++)
            {
                if (btnADLings[i] == btn)
                {
                    Debug.Log("task_完成+" + i);

                    int index = i;
                    /*广告打开回调*/
                    welvabex.OpenAdResultCallback openAdResultCallback = delegate (bool isSuccess)
                    {
                        if (!isSuccess)
                        {
                            welvabex.LyGames.showToast("暂无视频广告，请稍后再试");
                        }
                    };

                    /*广告关闭回调*/
                    welvabex.OnAdClosedCallback onAdClosedCallback = delegate (bool isReward)
                    {
                        // Only a rewarded close changes state: the task becomes claimed (2) and is
                        // saved, HD_DataManager recomputes task types, and Panel_HD opens with
                        // ChooseHDType(6, 1). An ad that fails to open, or closes without a
                        // reward, leaves the task claimable.
                        if (isReward)
                        {
                            //修改数据
                            hD_JsonData.taskType[index] = 2;
                            Singleton<HD_DataManager>.Instance.SaveByJson();
                            Singleton<HD_DataManager>.Instance.UpdataTaskType();
                            // __UpdateInfo redraws only on frames whose count is a multiple of 60,
                            // so the row may change on the next such frame rather than here.
                            __UpdateInfo();
                            UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal);
                            UIManager.Instance.GetPanel<Panel_HD>().ChooseHDType(6, 1);

                        }             
                    };
                    welvabex.LyAds.openAd(Singleton<Const>.Instance.AdList[2], openAdResultCallback, onAdClosedCallback);

                }
            }

        }

        /// <summary>
        /// MainManager calls this every frame. It runs the full redraw once in every 60 frames.
        /// </summary>
        private void __UpdateInfo()
        {
            if (Time.frameCount % 60 == 0)
            {
                __UpdateTaskInfo();
            }
        }

        /// <summary>
        /// Progress is taskSld[i] / taskArray[i]: 3 of 5 gives fill 0.6 and "60%", and the int cast
        /// truncates, so 2 of 3 shows "66%". State 0 shows child 3, state 1 shows child 4 (the
        /// claim button), state 2 shows child 5. Any other value leaves the children as they are.
        /// </summary>
        private void __UpdateTaskInfo()
        {
            bool isLingQu = false;
            for (int i = 0; i < items.Count; i++)
            {
                float process = (float)hD_JsonData.taskSld[i] / Singleton<HD_DataManager>.Instance.taskArray[i];
                items[i].transform.GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = process;
                items[i].transform.GetChild(1).GetChild(1).GetComponent<Text>().text = (int)(process * 100) + "%";
                switch (hD_JsonData.taskType[i])
                {
                    case 0:
                        items[i].transform.GetChild(3).gameObject.SetActive(true);
                        items[i].transform.GetChild(4).gameObject.SetActive(false);
                        items[i].transform.GetChild(5).gameObject.SetActive(false);
                        break;
                    case 1:
                        items[i].transform.GetChild(4).gameObject.SetActive(true);
                        items[i].transform.GetChild(3).gameObject.SetActive(false);
                        items[i].transform.GetChild(5).gameObject.SetActive(false);
                        break;
                    case 2:
                        items[i].transform.GetChild(5).gameObject.SetActive(true);
                        items[i].transform.GetChild(3).gameObject.SetActive(false);
                        items[i].transform.GetChild(4).gameObject.SetActive(false);
                        break;
                    default:
                        break;
                }
                // Claimable rows move to the top and claimed rows to the bottom. The moves apply
                // in loop order, so the last claimable row processed ends up first.
                if (hD_JsonData.taskType[i] == 1)
                {
                    if (!isLingQu)
                    {
                        isLingQu = true;
                    }
                    items[i].transform.SetAsFirstSibling();
                }
                else if (hD_JsonData.taskType[i] == 2)
                {
                    items[i].transform.SetAsLastSibling();
                }
            }
            // The pointer image shows only while at least one task is claimable.
            imgFinger.gameObject.SetActive(isLingQu);
        }

        protected override void _RemoveAtAll()
        {
            MainManager.Instance.UnregisterUpdate(__UpdateInfo);
        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
        }

    }


}
