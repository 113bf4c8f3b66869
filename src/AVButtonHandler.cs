using UnityEngine;

/// <summary>
/// AV button base class.
/// </summary>
public abstract class AVButtonHandler : MonoBehaviour
{
    /// <summary>
    /// Mouses up on the button.
    /// </summary>
    /// <param name="buttonName">Button name.</param>
    public abstract void MouseUp(string buttonName);

    /// <summary>
    /// Mouses down on the button.
    /// </summary>
    /// <param name="buttonName">Button name.</param>
    public virtual void MouseDown(string buttonName)
    {
    }
}
