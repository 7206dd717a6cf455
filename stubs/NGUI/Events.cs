// Stand-in for NGUI (Tasharen Entertainment's UI library for Unity): EventDelegate (the
// callback lists of buttons, toggles, inputs and tweens) and UIEventListener (callbacks fed by
// the messages that an object receives: OnClick, OnSelect). Written from
// the game's callers.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [System.NonSerialized] Callback mCachedCallback;

    /// <summary>Removed from its list after it has run once.</summary>
    public bool oneShot = false;

    public EventDelegate() { }

    public EventDelegate(Callback call) { Set(call); }

    public bool isValid
    {
        get { return mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
    }

    public void Set(Callback call)
    {
        mCachedCallback = call;
        mTarget = (call != null) ? call.Target as MonoBehaviour : null;
        mMethodName = (call != null) ? call.Method.Name : null;
    }

    /// <summary>Runs the callback, or the target's method of that name (by reflection).</summary>
    public bool Execute()
    {
        if (mCachedCallback != null)
        {
            mCachedCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        MethodInfo mi = mTarget.GetType().GetMethod(mMethodName,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        if (mi == null)
        {
            Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
            return false;
        }
        mi.Invoke(mTarget, null);
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return !isValid;
        Callback cb = obj as Callback;
        if (cb != null)
        {
            if (mCachedCallback != null) return mCachedCallback.Equals(cb);
            return mTarget == cb.Target as MonoBehaviour && mMethodName == cb.Method.Name;
        }
        EventDelegate del = obj as EventDelegate;
        if (del != null)
        {
            if (mCachedCallback != null || del.mCachedCallback != null)
                return mCachedCallback != null && mCachedCallback.Equals(del.mCachedCallback);
            return mTarget == del.mTarget && mMethodName == del.mMethodName;
        }
        return false;
    }

    public override int GetHashCode() { return mMethodName != null ? mMethodName.GetHashCode() : 0; }

    public override string ToString()
    {
        if (mTarget != null) return mTarget.GetType() + "/" + mMethodName;
        return mMethodName ?? "[delegate]";
    }

    /// <summary>Runs every delegate of the list; one-shot ones are removed after running.</summary>
    static public void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }

    /// <summary>Replaces the list's content with this callback.</summary>
    static public EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    static public EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    /// <summary>Adds the callback unless the list already holds it.</summary>
    static public EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        for (int i = 0; i < list.Count; ++i)
        {
            EventDelegate d = list[i];
            if (d != null && d.Equals(callback)) return d;
        }
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    static public bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
        {
            EventDelegate del = list[i];
            if (del != null && del.Equals(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}

/// <summary>
/// Turns the messages that its object receives (OnClick, OnPress, OnSelect, OnDrag...) into
/// delegate calls. Added to an object with UIEventListener.Get(go).
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onSelect;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }

    /// <summary>The listener of the object, added if it has none.</summary>
    static public UIEventListener Get(GameObject go)
    {
        UIEventListener listener = NGUITools.GetOptional<UIEventListener>(go);
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
