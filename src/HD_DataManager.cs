/*
 * Keeps the player's save in one JSON file under the persistent data path. The constructor reads
 * that file or starts a fresh HD_JsonData, and SaveByJson writes the whole object back. Task
 * progress lives in data.taskSld and data.taskType, indexed in step with the targets in taskArray.
 * UpdateTask counts one step and saves, while UpdataTaskType only marks finished tasks as
 * claimable in memory, without saving. Dates are compared as local yyyy-MM-dd strings.
 */
using System;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// 存档管理：读写 HD_JsonData，日期与任务进度
/// </summary>
public class HD_DataManager
{
    public HD_JsonData data;

    //每个任务的目标次数，与任务说明一一对应
    public int[] taskArray = new int[] { 5, 5, 5, 3, 5, 1, 5, 1, 1, 1, 1, 1, 1 };

    private string m_path;

    public HD_DataManager()
    {
        m_path = Path.Combine(Application.persistentDataPath, "HD_JsonData.json");
        if (File.Exists(m_path))
        {
            data = JsonMapper.ToObject<HD_JsonData>(File.ReadAllText(m_path));
        }
        else
        {
            data = new HD_JsonData();
        }
    }

    /// <summary>
    /// 保存存档
    /// </summary>
    public void SaveByJson()
    {
        File.WriteAllText(m_path, JsonMapper.ToJson(data));
    }

    /// <summary>
    /// 今天的日期
    /// </summary>
    public string GetToday()
    {
        return DateTime.Now.ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// 是否是今天
    /// </summary>
    public bool JudgeTime(string date)
    {
        return date == GetToday();
    }

    /// <summary>
    /// 记录日期  1 登录日期
    /// </summary>
    public void UpdateTime(int type)
    {
        if (type == 1)
        {
            data.dayLoadDate = GetToday();
        }
    }

    /// <summary>
    /// 任务进度加一，达到目标变为可领取；已完成返回 false
    /// </summary>
    public bool UpdateTask(int index)
    {
        // Example: task 3 has target 3. From progress 2, a call makes it 3, sets taskType[3] to 1
        // and saves; any further call returns false and saves nothing.
        if (data.taskSld[index] >= taskArray[index])
        {
            return false;
        }
        data.taskSld[index]++;
        if (data.taskSld[index] >= taskArray[index])
        {
            data.taskType[index] = 1;
        }
        SaveByJson();
        return true;
    }

    /// <summary>
    /// 刷新任务状态：未领取且达到目标的变为可领取
    /// </summary>
    public void UpdataTaskType()
    {
        for (int i = 0; i < data.taskType.Length; i++)
        {
            if (data.taskType[i] == 0 && data.taskSld[i] >= taskArray[i])
            {
                data.taskType[i] = 1;
            }
        }
    }

    /// <summary>
    /// 提现条件次数增加
    /// </summary>
    public void AddWithdrawReq(int count)
    {
        data.withdrawReq += count;
        SaveByJson();
    }
}
