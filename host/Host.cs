using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What a user does on the screen: taps, clicks, typing, held keys, waiting; and what the screen
/// shows. The command loop and the tests both act through it.
/// </summary>
public static class Host
{
    public const float Frame = 1f / 60f;

    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds && !Engine.quitRequested; t += Frame) Engine.Step(Frame);
    }

    public static View CurrentView() => Private<View>(SingletonMono<ViewManager>.I, "currentView");

    /// <summary>The open dialogs, top first.</summary>
    public static List<BaseDialog> Dialogs()
    {
        var list = Private<List<BaseDialog>>(SingletonMono<DialogManager>.I, "activeDialogs");
        return list == null ? new List<BaseDialog>() : Enumerable.Reverse(list).Where(d => d && d.gameObject.activeInHierarchy).ToList();
    }

    /// <summary>Calls a public method of the top dialog, else of the current view, or of a script in its children;
    /// through the button wired to it where there is one, refused while that button is hidden or greyed out.</summary>
    public static void Tap(string method, string arg = null)
    {
        var dialogs = Dialogs();
        Component screen = dialogs.Count > 0 ? dialogs[0] : (Component)CurrentView();
        var wired = screen.GetComponentsInChildren<OnClick>(true).FirstOrDefault(w => w.method == method && w.arg == arg);
        if (wired) Press(wired.GetComponent<Button>(), wired.name);
        else if (!screen.GetComponentsInChildren<MonoBehaviour>().Any(script => Call(script, method, arg)))
            throw new ArgumentException("no method " + method + " on " + screen.name);
    }

    /// <summary>Calls a public method by name with no argument or one, converted from text; false when the script has none.</summary>
    public static bool Call(MonoBehaviour script, string method, string arg)
    {
        var m = script.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
        m?.Invoke(script, arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType) });
        return m != null;
    }

    /// <summary>Invokes the onClick of the button at a path under the top dialog or the current view.</summary>
    public static void Click(string path) => Press(Find(path).GetComponent<Button>(), path);

    static void Press(Button button, string name)
    {
        if (!button.interactable || !button.gameObject.activeInHierarchy) throw new InvalidOperationException(name + " is not shown or not interactable");
        button.onClick.Invoke();
    }

    public static void Type(string path, string text) => Find(path).GetComponent<InputField>().text = text;

    /// <summary>Holds keys down together while frames run (0 seconds: one frame).</summary>
    public static void Hold(float seconds, params KeyCode[] keys)
    {
        foreach (var key in keys) Input.SetKey(key, true);
        Engine.Step(Frame);
        Wait(seconds - Frame);
        foreach (var key in keys) Input.SetKey(key, false);
    }

    static Transform Find(string path)
    {
        foreach (var screen in Dialogs().Cast<Component>().Append(CurrentView()).Where(s => s))
        {
            var t = Path(screen.transform, path);
            if (t != null) return t;
        }
        var parts = path.Split('/', 2);
        foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            var t = root.name != parts[0] ? null : parts.Length == 1 ? root.transform : Path(root.transform, parts[1]);
            if (t != null) return t;
        }
        throw new ArgumentException("nothing at " + path);
    }

    /// <summary>A path of child names under root; a part may pick the n-th of same-named children: "shopItem(Clone)#2".</summary>
    static Transform Path(Transform root, string path)
    {
        foreach (var part in path.Split('/'))
        {
            var bits = part.Split('#');
            root = root?.Cast<Transform>().Where(c => c.name == bits[0]).ElementAtOrDefault(bits.Length > 1 ? int.Parse(bits[1]) : 0);
        }
        return root;
    }

    /// <summary>The scene, the current view, the open dialogs and every active Text on them.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        var view = CurrentView();
        sb.AppendLine("== scene " + SceneManager.GetActiveScene().name + " | view " + (view ? view.GetType().Name + " (" + view.viewID + ")" : "-"));
        foreach (var dialog in Dialogs()) Texts(sb, "dialog " + dialog.dialogID, dialog.transform);
        if (view) Texts(sb, "view", view.transform);
        if (SingletonMono<InGameGUI>.I) Texts(sb, "battle", SingletonMono<InGameGUI>.I.transform);
        return sb.ToString();
    }

    static void Texts(StringBuilder sb, string title, Transform root)
    {
        sb.AppendLine("-- " + title);
        foreach (var text in root.GetComponentsInChildren<Text>())
            if (text.text.Length > 0) sb.AppendLine("  " + PathOf(text.transform, root) + ": " + text.text);
    }

    static string PathOf(Transform t, Transform root) => t == root ? "" : t.parent == root ? t.name : PathOf(t.parent, root) + "/" + t.name;

    static T Private<T>(object target, string field) => target == null ? default(T) :
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
}
