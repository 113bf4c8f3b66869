/*
 * Plays a click sound whenever a Button is clicked, using the shared select sound unless an
 * override clip is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickSound : MonoBehaviour {

    [SerializeField]
    Button clickItem;
    [SerializeField]
    AudioClip overrideClip;

    AudioClip clickSound;
	
	void Start () {
        // GameAudioController.Instance must already exist when Start runs.
        clickSound = GameAudioController.Instance.ButtonSelect;

        // With no Button assigned, the listener goes on a Button on this same GameObject, so one
        // must be present there.
        if(clickItem == null)
            this.GetComponent<Button>().onClick.AddListener(() => Click());
        else
        {
            clickItem.onClick.AddListener(() => Click());
        }
	}

	void Click ()
    {
        if (overrideClip == null)
        {
            GameAudioController.PlaySound(clickSound);
        }
        else
        {
            GameAudioController.PlaySound(overrideClip);
        }
	}
}
