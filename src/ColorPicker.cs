using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Samples a palette texture at the pointer position and applies that colour to both colour slots
/// of the car material.
/// </summary>
public class ColorPicker:MonoBehaviour
{
    //attrs
    public RawImage raw;
    //the canvas
    public Canvas canvas;
    //camera
    //used for scale overlay
    public Camera cam;
    private Color32 col = Color.white;
    public Material MatToChange;
    public void ChangeColour()
    {
        col = Color.white;
        Rect rect = raw.rectTransform.rect;
        Vector2 point = Input.mousePosition;
        //if our canvas is screenspace, we do it the normal way
        if (canvas.renderMode != RenderMode.ScreenSpaceOverlay)
            RectTransformUtility.ScreenPointToLocalPointInRectangle(raw.rectTransform, Input.mousePosition, cam, out point);
        else
            RectTransformUtility.ScreenPointToLocalPointInRectangle(raw.rectTransform, Input.mousePosition, null, out point);
        // Palette texture must be a readable Texture2D for GetPixel.
        Texture2D tex = raw.texture as Texture2D;
        // Converts the local point to a pixel relative to the rect corner; e.g. 50 units into a
        // 100 wide rect on a 256 pixel texture gives x = 128.
        int x = Mathf.Clamp((int)((point.x - rect.x) * tex.width / rect.width), 0, tex.width - 1);
        int y = Mathf.Clamp((int)((point.y - rect.y) * tex.height / rect.height), 0, tex.height - 1);
        col = tex.GetPixel(x, y);
        // Both _Color and _Color2 are set so the car stays one colour.
        MatToChange.SetColor("_Color", col);
        MatToChange.SetColor("_Color2", col);
    }
    public Color GetColour()
    {
        return col;
    }
    //update colour thing in case we want anything to do that
    public void SetCarToPalletteColor()
    {
        MatToChange.SetColor("_Color", col);
        MatToChange.SetColor("_Color2", col);
    }
    public void ForceColour(Color col)
    {
        this.col = col;
        MatToChange.SetColor("_Color", col);
        MatToChange.SetColor("_Color2", col);
    }
}
