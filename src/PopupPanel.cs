using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Single modal dialog reused for every prompt; each Choice overload rewires its buttons and
/// replays the open tween.
/// </summary>
public class PopupPanel : MonoBehaviour
{
    //Variables
    public Text Title;
    public Text Description;
    public Image IconImage;
    public Button YesButton;
    public Button NoButton;
    public Button OKButton;
    public GameObject ModalPanelObject;
    [HideInInspector]
    public bool IsShowing;

    [SerializeField]
    TweenScale tweenScale;
    static PopupPanel modalPanel;

    //Return modal panel
    public static PopupPanel Instance
    {
        get
        {
            //If there is not instance of a ModalPanel, then find one
            if (!modalPanel)
            {
                // Lazily found on first access; stays null, with an error logged, if no PopupPanel
                // is in the scene.
                modalPanel = FindObjectOfType(typeof(PopupPanel)) as PopupPanel;
                if (!modalPanel)
                    Debug.LogError("There needs to be one active ModalPanel script on a GameObject in your scene.");
            }
            return modalPanel;
        }
        set
        {
            modalPanel = value;
        }
    }
    // ** OKAY BUTTON ONLY ** //
    public void Choice(string title, string description, UnityAction cancelEvent)
    {
        tweenScale.onFinished -= Hide;
        //Activate modal panel object
        ModalPanelObject.SetActive(true);
        IsShowing = true;

        // Listeners are cleared first so handlers from an earlier dialog never fire on this one.
        OKButton.onClick.RemoveAllListeners();
        // ClosePanel is added before the caller's action, so the close tween starts before that
        // action runs.
        OKButton.onClick.AddListener(ClosePanel);
        if (cancelEvent != null)
        {
            OKButton.onClick.AddListener(cancelEvent);
        }

        //Set the title, infomation text and images
        Title.text = title;
        Description.text = description;
        IconImage.gameObject.SetActive(false);
        YesButton.gameObject.SetActive(false);
        NoButton.gameObject.SetActive(false);
        OKButton.gameObject.SetActive(true);

        //Play tween and place in front
        tweenScale.Play(true);
        // Moving to the last sibling draws the panel above its siblings in the same canvas.
        transform.SetAsLastSibling();
    }
    public void Choice(AudioClip audioToPlay, string title, string description, UnityAction cancelEvent)
    {
        Choice(title, description, cancelEvent);
        GameAudioController.PlaySound(audioToPlay);
    }

    // ** OKAY BUTTON ONLY WITH ICON IMAGE ** //
    public void Choice(string title, string description, Sprite iconImage, UnityAction cancelEvent)
    {
        tweenScale.onFinished -= Hide;
        //Activate modal panel object
        ModalPanelObject.SetActive(true);
        IsShowing = true;

        OKButton.onClick.RemoveAllListeners();
        OKButton.onClick.AddListener(ClosePanel);
        if (cancelEvent != null)
        {
            OKButton.onClick.AddListener(cancelEvent);
        }

        //Set the title, infomation text and images
        Title.text = title;
        Description.text = description;
        IconImage.sprite = iconImage;
        IconImage.gameObject.SetActive(true);
        YesButton.gameObject.SetActive(false);
        NoButton.gameObject.SetActive(false);
        OKButton.gameObject.SetActive(true);

        //Play tween and place in front
        tweenScale.Play(true);
        transform.SetAsLastSibling();
    }

    // ** YES AND NO BUTTONS ONLY ** //
    public void Choice(string title, string description, UnityAction yesEvent, UnityAction noEvent)
    {
        // Removes a Hide left subscribed by a close that was interrupted, so the close tween from
        // the previous dialog cannot hide this newly opened one.
        tweenScale.onFinished -= Hide;
        //Activate modal panel object
        ModalPanelObject.SetActive(true);
        IsShowing = true;

        YesButton.onClick.RemoveAllListeners();
        YesButton.onClick.AddListener(ClosePanel);
        if (yesEvent != null)
        {
            YesButton.onClick.AddListener(yesEvent);
        }

        NoButton.onClick.RemoveAllListeners();
        NoButton.onClick.AddListener(ClosePanel);
        if (noEvent != null)
        {
            NoButton.onClick.AddListener(noEvent);
        }

        //Set the title, infomation text and images
        Title.text = title;
        Description.text = description;
        IconImage.gameObject.SetActive(false);
        YesButton.gameObject.SetActive(true);
        NoButton.gameObject.SetActive(true);
        OKButton.gameObject.SetActive(false);

        //Play tween and place in front
        tweenScale.Play(true);
        transform.SetAsLastSibling();
    }

    // ** YES, NO AND OK BUTTON ONLY ** //
    public void Choice(string title, string description, UnityAction yesEvent, UnityAction noEvent, UnityAction cancelEvent)
    {
        tweenScale.onFinished -= Hide;
        //Activate modal panel object
        ModalPanelObject.SetActive(true);
        IsShowing = true;

        YesButton.onClick.RemoveAllListeners();
        YesButton.onClick.AddListener(ClosePanel);
        // Unlike the shorter overloads, there is no null check here; the caller is expected to
        // supply all actions.
        YesButton.onClick.AddListener(yesEvent);

        NoButton.onClick.RemoveAllListeners();
        NoButton.onClick.AddListener(ClosePanel);
        NoButton.onClick.AddListener(noEvent);

        OKButton.onClick.RemoveAllListeners();
        OKButton.onClick.AddListener(ClosePanel);
        OKButton.onClick.AddListener(cancelEvent);

        //Set the title, infomation text and images
        Title.text = title;
        Description.text = description;
        IconImage.gameObject.SetActive(false);
        YesButton.gameObject.SetActive(true);
        NoButton.gameObject.SetActive(true);
        OKButton.gameObject.SetActive(true);

        //Play tween and place in front
        tweenScale.Play(true);
        transform.SetAsLastSibling();
    }

    // ** YES AND NO BUTTONS WITH ICON IMAGE ** //
    public void Choice(string title, string description, Sprite iconImage, UnityAction yesEvent, UnityAction noEvent)
    {
        tweenScale.onFinished -= Hide;
        //Activate modal panel object
        ModalPanelObject.SetActive(true);
        IsShowing = true;

        YesButton.onClick.RemoveAllListeners();
        YesButton.onClick.AddListener(ClosePanel);
        YesButton.onClick.AddListener(yesEvent);

        NoButton.onClick.RemoveAllListeners();
        NoButton.onClick.AddListener(ClosePanel);
        NoButton.onClick.AddListener(noEvent);

        //Set the title, infomation text and images
        Title.text = title;
        Description.text = description;
        IconImage.sprite = iconImage;
        IconImage.gameObject.SetActive(true);
        YesButton.gameObject.SetActive(true);
        NoButton.gameObject.SetActive(true);
        OKButton.gameObject.SetActive(false);

        //Play tween and place in front
        tweenScale.Play(true);
        transform.SetAsLastSibling();
    }

    // ** YES, NO AND OK BUTTONS WITH ICON IMAGE ** //
    public void Choice(string title, string description, Sprite iconImage, UnityAction yesEvent, UnityAction noEvent, UnityAction cancelEvent)
    {
        tweenScale.onFinished -= Hide;
        //Activate modal panel object
        ModalPanelObject.SetActive(true);
        IsShowing = true;

        YesButton.onClick.RemoveAllListeners();
        YesButton.onClick.AddListener(ClosePanel);
        YesButton.onClick.AddListener(yesEvent);

        NoButton.onClick.RemoveAllListeners();
        NoButton.onClick.AddListener(ClosePanel);
        NoButton.onClick.AddListener(noEvent);

        OKButton.onClick.RemoveAllListeners();
        OKButton.onClick.AddListener(ClosePanel);
        OKButton.onClick.AddListener(cancelEvent);

        //Set the title, infomation text and images
        Title.text = title;
        Description.text = description;
        IconImage.sprite = iconImage;
        IconImage.gameObject.SetActive(true);
        YesButton.gameObject.SetActive(true);
        NoButton.gameObject.SetActive(true);
        OKButton.gameObject.SetActive(true);

        //Play tween and place in front
        tweenScale.Play(true);
        transform.SetAsLastSibling();
    }

    //Close Modal Panel
    void ClosePanel()
    {
        // Hide runs only when the reverse tween finishes, so the panel stays active and IsShowing
        // stays true while it animates closed.
        tweenScale.onFinished += Hide;
        tweenScale.Play(false);
    }

    void Hide(UITweener tween)
    {
        // Hide the panel after the tween has finished
        ModalPanelObject.SetActive(false);
        IsShowing = false;
        // Unsubscribing keeps the next opening tween from hiding the panel as soon as it finishes.
        tweenScale.onFinished -= Hide;
    }
}
