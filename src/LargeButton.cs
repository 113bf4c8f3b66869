/*
 * Grows a button's hit area by creating or reusing an empty Text child stretched over the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class LargeButton : MonoBehaviour {
    public int extraPixels;
    public Text expansion;

    public void Expand() {
        if (!expansion) {
            GameObject obj = new GameObject("Expansion");
            obj.transform.SetParent(transform);
            expansion = obj.AddComponent<Text>();
        }
        expansion.text = string.Empty;
        RectTransform rect = expansion.GetComponent<RectTransform>();
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        // With the anchors stretched to the parent, sizeDelta adds extraPixels to both width and
        // height of the button's area.
        rect.sizeDelta = Vector2.one * extraPixels;
    }
}
