/*
 * Extension methods on Transform that position it, toggle and find children, restart NGUI tweeners
 * and set UILabel text.
 */
using UnityEngine;

public static class TransformUtil
{
    public static void SetLocalPositionX(this Transform t, Vector3 pos)
    {
        // Assigns the whole vector, so y and z also come from pos.
        t.localPosition = pos;
    }

    /// <summary>
    /// 隱藏所有子物件
    /// </summary>
    /// <param name="t"></param>
    public static void HideAllChilds(this Transform t)
    {
        // Only direct children are deactivated; deeper descendants keep their own active flag but
        // are hidden along with their parent.
        for (int i = 0; i < t.childCount; i++)
        {
            t.GetChild(i).gameObject.SetActive(false);
        }
    }

    public static void SetActive(this Transform t, bool value)
    {
        t.gameObject.SetActive(value);
    }

    public static bool HasChild(this Transform t, string childName)
    {
        return t.Find(childName) != null;
    }

    public static T FindChildComponent<T>(this Transform t, string childName) where T : new()
    {
        // Expects the child to exist, because Find returns null otherwise and GetComponent then
        // throws; use HasChild first when unsure.
        return t.Find(childName).GetComponent<T>();
    }

    public static void PlayerTweener(this Transform t)
    {
        UITweener tw = t.GetComponent<UITweener>();
        tw.ResetToBeginning();
        tw.PlayForward();
    }

    public static void PlayerTweener(this Transform t, EventDelegate.Callback onfinish)
    {
        UITweener tw = t.GetComponent<UITweener>();
        // The true flag adds the callback as one-shot, so it runs on the next finish and is then
        // removed.
        EventDelegate.Add(tw.onFinished, onfinish, true);
        tw.ResetToBeginning();
        tw.PlayForward();
    }

    public static void PlayerAllTweener(this Transform t)
    {
        UITweener[] tws = t.GetComponents<UITweener>();
        for (int i = 0; i < tws.Length; i++)
        {
            tws[i].ResetToBeginning();
            tws[i].PlayForward();
        }
    }

    public static void PlayerTweenScale(this Transform t)
    {
        // Reuses an existing TweenScale or adds one. It then copies from, to, duration and curve
        // from the shared template, so every caller scales alike.
        TweenScale ts = t.GetComponent<TweenScale>();
        if (ts == null)
        {
            ts = t.gameObject.AddComponent<TweenScale>();
        }

        TweenScale gts = UI_Common.Inst.GlobalTweenScale;
        
        ts.from = gts.from;
        ts.to = gts.to;
        ts.duration = gts.duration;
        ts.animationCurve = gts.animationCurve;
        ts.ResetToBeginning();
        ts.PlayForward();
    }


    public static void ResetLocalPos(this Transform t)
    {
        t.localPosition = Vector3.zero;
    }
    public static void ResetWorldPos(this Transform t)
    {
        t.position = Vector3.zero;
    }

    public static void SetNGUILabel(this Transform t, string text)
    {
        t.GetComponent<UILabel>().text = text;
    }
    public static void SetNGUILabel(this Transform t, ushort strID)
    {
        // The text is looked up by id through DataTableManager.
        t.GetComponent<UILabel>().text = DataTableManager.GetTableString(strID);
    }

}
