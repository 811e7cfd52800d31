/*
 * Dialog base: a DialogIndex id, a texture list, and virtual Setup, WalkIn and WalkOut hooks that
 * do nothing by default.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseDialog : MonoBehaviour
{
    public DialogIndex dialogID;
    public List<Texture2D> texturesUnloadWhenDestroy = new List<Texture2D>();

    public Transform transform_ { get { return transform; } }

    public virtual void Setup(DialogParams dialogParams) { }

    public virtual void WalkIn() { }

    public virtual void WalkOut() { }
}
