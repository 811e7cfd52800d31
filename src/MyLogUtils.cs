/*
 * Logs each distinct method name once as an error, creating a persistent host object on first use.
 * The names are kept in a static list, which is emptied at 800 entries so the names can be logged
 * again. It also has a millisecond throttle, a delayed Invoke and a path builder for scene
 * objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MyLogUtils : MonoBehaviour
{

    /// <summary>
    /// Time in milliseconds of the last accepted call. It starts at 0, so the first check passes.
    /// </summary>
    private long old_time;

    private static bool need_log = true;

    private static List<string> method_list = new List<string>();

    /// <summary>
    /// Drops the oldest logged name and its count entry, so that name can be logged again.
    /// </summary>
    private void remove_method()
    {
        if (method_list.Count > 0)
        {
            if (method_call_count_dict.ContainsKey(method_list[0]))
            {
                method_call_count_dict.Remove(method_list[0]);
            }
            method_list.RemoveAt(0);
        }
    }

    private bool delay_time_method(long delay_time)
    {
        // Ticks count 100-nanosecond units, so dividing by 10000 gives milliseconds.
        long now_time = DateTime.Now.Ticks / 10000L;
        // For example, old 1000, now 1600 and delay 500 gives 600 > 500, so it returns true and
        // stores 1600.
        if (now_time - this.old_time > delay_time)
        {
            this.old_time = now_time;
            return true;
        }
        return false;
    }

    public void invoke_method(string method_name)
    {
        // Unity calls the named method on this component after 4 seconds.
        Invoke(method_name, 4f);
    }

    public static MyLogUtils mInstance;

    private static Dictionary<string, int> method_call_count_dict = new Dictionary<string, int>();

    private static List<string> method_blacklist = new List<string>();

    private string GetGameObjectPath(Transform transform)
    {
        string path = transform.name;
        // Walks up to the root, prefixing each parent name, for example "Root/Child/Leaf".
        while (transform.parent != null)
        {
            transform = transform.parent;
            path = transform.name + "/" + path;
        }
        return path;
    }

    public static void log_stack(string method_name)
    {
        if (!need_log)
        {
            return;
        }
        // DontDestroyOnLoad keeps the host object alive across scene loads.
        if (mInstance == null)
        {
            GameObject my_log=new GameObject("MyLogUtils");
            mInstance=my_log.AddComponent<MyLogUtils>();
            GameObject.DontDestroyOnLoad(my_log);
        }
        if (method_list.Contains(method_name))
        {
            return;
        }
        else
        {
            // The whole list is cleared, not trimmed.
            if (method_list.Count >= 800)
            {
                method_list.Clear();
            }
            method_list.Add (method_name);
            // Turns logging back on and passes Warning and above, so the following LogError is
            // shown.
            Debug.unityLogger.logEnabled = true;
            Debug.unityLogger.filterLogType = LogType.Warning;
            Debug.logger.logEnabled = true;
            Debug.logger.filterLogType = LogType.Warning;
            Debug.LogError ("调用了... " + method_name);
        }
    }
}
