/*
 * Animates an integer UILabel from one score to the next and plays queued scores in turn. AddCount
 * queues a target and OnUpdate writes the interpolated count. On finish, Reset takes the next
 * queued score and restarts, or settles when the queue is empty. The label text holds the state,
 * since value both parses it and writes it.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 計數器動畫輸出
/// </summary>
[AddComponentMenu("NGUI/Tween/Tween Count")]
public class TweenCount : UITweener
{
    public UILabel uiText;
    public float from;
    public float to;
    bool isFinish = false;

    /// <summary>
    /// 完成計數 回呼事件
    /// </summary>
    public delegate void OnCompleteHandler();

    public event OnCompleteHandler OnCompleteEvent;

    Queue<int> scoreQueue = new Queue<int>();

    public float value
    {
        get
        {
            if (uiText != null)
                return int.Parse(uiText.text);
            return 0f;
        }
        set
        {
            if (uiText != null)
                uiText.text = ((int)value).ToString();
        }
    }

    public int score
    {
        get
        {
            return (int)to;
        }
    }

    /// <summary>
    /// 初始化所有資料
    /// </summary>
    public void Init()
    {
        from = to = value = 0f;
        isFinish = false;
        scoreQueue.Clear();
    }

    /// <summary>
    /// 尾數計數器重新計數 佇列無分數時結束
    /// </summary>
    public void Reset()
    {
        from = value;
        if (scoreQueue.Count > 0)
        {
            to = scoreQueue.Dequeue();
            ResetToBeginning();
            enabled = true;
        }
        else
        {
            to = value;
        }
    }

    /// <summary>
    /// 新增分數到計算器
    /// </summary>
    /// <param name="count"></param>
    public void AddCount(int count)
    {
        scoreQueue.Enqueue(count);
        // isFinish turns true at the first finished run and only Init clears it. Before that, a
        // new score waits for the running count to end; after it, AddCount restarts the count at
        // once.
        if (isFinish)
            Reset();
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // For example, from 10, to 50 and factor 0.25 give 20, and the label shows only the
        // integer part.
        value = from * (1f - factor) + (to * factor);
        if (isFinished)
        {
            isFinish = isFinished;
            Reset();

            if (OnCompleteEvent != null)
                OnCompleteEvent();
        }
    }

    static public TweenCount Begin(GameObject go, float duration)
    {
        TweenCount comp = UITweener.Begin<TweenCount>(go, duration);
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

}
