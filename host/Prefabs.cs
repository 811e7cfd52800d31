using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds prefabs as the Unity editor would hold them: a GameObject with the script, and every
/// reference field the script reads filled with a blank placeholder child named after the field.
/// </summary>
public static class Prefabs
{
    /// <summary>A new object with the component, its reference fields filled.</summary>
    public static T Make<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        var c = typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
        if (c is UnityEngine.UI.Selectable s) s.image = go.AddComponent<UnityEngine.UI.Image>();
        Fill(c);
        return c;
    }

    /// <summary>Fills the empty public and [SerializeField] reference fields of a game script.</summary>
    public static void Fill(object target, Transform parent = null, string prefix = "")
    {
        parent = parent ?? (target as Component)?.transform;
        for (var type = target.GetType(); type != null && type.Assembly == typeof(GameManager).Assembly; type = type.BaseType)
        {
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (f.GetCustomAttribute<HideInInspector>() != null || f.IsNotSerialized || f.GetValue(target) != null) continue;
                var value = Placeholder(f.FieldType, prefix + f.Name, parent);
                if (value != null) f.SetValue(target, value);
            }
        }
    }

    static object Placeholder(Type type, string name, Transform parent)
    {
        if (type == typeof(Sprite)) return new Sprite { name = name };
        if (type == typeof(Material)) return new Material { name = name };
        if (type == typeof(AudioClip)) return new AudioClip { name = name };
        if (type == typeof(GameObject)) return Make<Transform>(name, parent).gameObject;
        if (typeof(Component).IsAssignableFrom(type))
            return typeof(Prefabs).GetMethod("Make").MakeGenericMethod(type).Invoke(null, new object[] { name, parent });
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (!type.IsSerializable || type.Assembly != typeof(GameManager).Assembly || type.IsEnum || type.IsValueType) return null;
        var item = Activator.CreateInstance(type);
        Fill(item, parent, name + ".");
        return item;
    }

    /// <summary>Wires a button to a handler of the screen, as the scene's inspector would (a Button is added where the code holds a GameObject).</summary>
    public static void Wire(GameObject go, MonoBehaviour target, string method, string arg = null)
    {
        if (!go.GetComponent<UnityEngine.UI.Button>()) go.AddComponent<UnityEngine.UI.Button>().image = go.AddComponent<UnityEngine.UI.Image>();
        var wire = go.AddComponent<OnClick>();
        wire.target = target;
        wire.method = method;
        wire.arg = arg;
    }

    /// <summary>An array field filled with count placeholders, named field0, field1, ...</summary>
    public static void Fill(Component target, string field, int count)
    {
        var f = target.GetType().GetField(field);
        var array = Array.CreateInstance(f.FieldType.GetElementType(), count);
        for (int i = 0; i < count; i++) array.SetValue(Placeholder(array.GetType().GetElementType(), field + i, target.transform), i);
        f.SetValue(target, array);
    }
}

/// <summary>
/// Host-side: the handler a button calls, by name with its argument, as Unity's onClick does.
/// A null target: the code adds the listener itself (ArcadeView), the pair only names the button.
/// </summary>
public class OnClick : MonoBehaviour
{
    public MonoBehaviour target;
    public string method, arg;

    void Awake()
    {
        if (target) GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => Host.Call(target, method, arg));
    }
}
