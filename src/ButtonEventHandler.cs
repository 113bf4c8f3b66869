/*
 * Raises onTouchUpInside, passing this component as sender and null as the argument, each time
 * Unity sends OnClick to this object.
 */
using UnityEngine;

[AddComponentMenu("NGUI/AV/Button Event Handler")]
[RequireComponent(typeof(Collider))]
[ExecuteInEditMode]
public class ButtonEventHandler : MonoBehaviour {

    public event BtnEventHandle onTouchUpInside;

    protected virtual void OnTouchUpInside() {
        if (onTouchUpInside != null) {
            onTouchUpInside(this, null);
        }
    }

    void OnClick() {
        OnTouchUpInside();
    }

}
