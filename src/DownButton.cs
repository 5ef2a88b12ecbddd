/*
 * A Button that also reports whether a pointer is currently held on it, set on pointer down and
 * cleared on pointer up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DownButton : Button {
    public bool IsDown { get; private set; }

    public override void OnPointerDown(PointerEventData ev) {
        base.OnPointerDown(ev);
        IsDown = true;
    }

    public override void OnPointerUp(PointerEventData ev) {
        base.OnPointerUp(ev);
        IsDown = false;
    }
}
