using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Modal message box with Yes, No and OK buttons. Each Choice overload rewires the buttons, sets
/// the text and which parts are visible, then scales the panel in.
/// </summary>
public class PopupPanelScaleCanvas : MonoBehaviour
{
	public Text Title, Description;
	public Image IconImage;
	public Button YesButton, NoButton, OKButton;
	public GameObject ModalPanelObject;	
	
	[SerializeField] private TweenScale tweenScale;
		
	[HideInInspector]
	 public bool IsShowing = false;

	private static PopupPanelScaleCanvas modalPanel;

	/// <summary>
	/// Finds the scene instance on first use and caches it. If no active instance exists it logs an
	/// error and returns null, so the caller's next member access fails.
	/// </summary>
	public static PopupPanelScaleCanvas Instance
	{
		get
		{
			if(!modalPanel)
			{
				
				modalPanel = FindObjectOfType(typeof (PopupPanelScaleCanvas)) as PopupPanelScaleCanvas;
				
				if(!modalPanel)
				{
					Debug.LogError("There needs to be one active ModalPanel script on a GameObject in your scene.");
				}
			}

			return modalPanel;
		}

		set
		{
			modalPanel = value;
		}
	}

	//This function activates the modal panel.
	public void Choice(string title, string description, UnityEngine.Events.UnityAction cancelEvent)
	{		
		tweenScale.onFinished -= Hide;
		ModalPanelObject.SetActive(true);
		IsShowing = true;
		
		//For each of the buttons, remove their onclick events and add a new one. This allows us to change what the button does depening on how we want to use the Panel.
		OKButton.onClick.RemoveAllListeners();
		OKButton.onClick.AddListener(ClosePanel);				
		if(cancelEvent != null)
			OKButton.onClick.AddListener(cancelEvent);

		//Set the Panel's text.
		Title.text = title;
		Description.text = description;
		
		IconImage.gameObject.SetActive(false);
        YesButton.gameObject.SetActive(false);
        NoButton.gameObject.SetActive(false);
		OKButton.gameObject.SetActive(true);
		
		// Plays the scale tween forward to open the panel.
		tweenScale.Play(true);	
		
		// Moving to the last sibling draws the panel above its siblings.
		transform.SetAsLastSibling();
    }
	
	//This function activates the modal panel.
	public void Choice(AudioClip audioToPlay, string title, string description, UnityEngine.Events.UnityAction cancelEvent)
	{		
		// The sound plays only after the panel has been set up and opened.
		Choice (title, description, cancelEvent);
		GameAudioController.PlaySound(audioToPlay);		
    }

	//Variants of the above function depending on what panels you want to be showing.
	public void Choice(string title, string description, Sprite iconImage, UnityEngine.Events.UnityAction cancelEvent)
	{
		tweenScale.onFinished -= Hide;
		ModalPanelObject.SetActive(true);
		IsShowing = true;
				
		//For each of the buttons, remove their onclick events and add a new one. This allows us to change what the button does depening on how we want to use the Panel.
		OKButton.onClick.RemoveAllListeners();
		OKButton.onClick.AddListener(ClosePanel);
		if(cancelEvent != null)
			OKButton.onClick.AddListener(cancelEvent);

		//Set the Panel's text.
		Title.text = title;
		Description.text = description;
		IconImage.sprite = iconImage;
			
		IconImage.gameObject.SetActive(true);
        YesButton.gameObject.SetActive(false);
        NoButton.gameObject.SetActive(false);
		OKButton.gameObject.SetActive(true);
		
		tweenScale.Play(true);
		
		transform.SetAsLastSibling();
	}

	//Variants of the above function depending on what panels you want to be showing.
	public void Choice(string title, string description, UnityEngine.Events.UnityAction yesEvent, UnityEngine.Events.UnityAction noEvent)
	{
		// If the panel is reopened while its close tween is still running, Hide is still attached.
		// It would then deactivate the panel as soon as the opening tween finishes.
		tweenScale.onFinished -= Hide;
		
		ModalPanelObject.SetActive(true);
		IsShowing = true;

		//For each of the buttons, remove their onclick events and add a new one. This allows us to change what the button does depening on how we want to use the Panel.
		YesButton.onClick.RemoveAllListeners();
		YesButton.onClick.AddListener(ClosePanel);
		if(yesEvent != null)
			YesButton.onClick.AddListener(yesEvent);
		
		NoButton.onClick.RemoveAllListeners();
		NoButton.onClick.AddListener(ClosePanel);
		if(noEvent != null)
			NoButton.onClick.AddListener(noEvent);
			
		//Set the Panel's text.
		Title.text = title;
		Description.text = description;
		
		IconImage.gameObject.SetActive(false);
        YesButton.gameObject.SetActive(true);
		NoButton.gameObject.SetActive(true);
		OKButton.gameObject.SetActive(false);
		
		tweenScale.Play(true);	
		
		transform.SetAsLastSibling();
	}

	//Variants of the above function depending on what panels you want to be showing.
	public void Choice(string title, string description, UnityEngine.Events.UnityAction yesEvent, UnityEngine.Events.UnityAction noEvent, UnityEngine.Events.UnityAction cancelEvent)
	{
		tweenScale.onFinished -= Hide;
		ModalPanelObject.SetActive(true);
		IsShowing = true;
				
		//For each of the buttons, remove their onclick events and add a new one. This allows us to change what the button does depening on how we want to use the Panel.
		YesButton.onClick.RemoveAllListeners();
		YesButton.onClick.AddListener(ClosePanel);
		YesButton.onClick.AddListener(yesEvent);
		
		NoButton.onClick.RemoveAllListeners();
		NoButton.onClick.AddListener(ClosePanel);
		NoButton.onClick.AddListener(noEvent);
		
		OKButton.onClick.RemoveAllListeners();
		OKButton.onClick.AddListener(ClosePanel);
		OKButton.onClick.AddListener(cancelEvent);

		//Set the Panel's text.
		Title.text = title;
		Description.text = description;

		IconImage.gameObject.SetActive(false);
        YesButton.gameObject.SetActive(true);
        NoButton.gameObject.SetActive(true);
		OKButton.gameObject.SetActive(true);
		
		tweenScale.Play(true);
		
		transform.SetAsLastSibling();
	}
	
	//Variants of the above function depending on what panels you want to be showing.
	public void Choice(string title, string description, Sprite iconImage, UnityEngine.Events.UnityAction yesEvent, UnityEngine.Events.UnityAction noEvent)
	{		
		tweenScale.onFinished -= Hide;
		ModalPanelObject.SetActive(true);
		IsShowing = true;
				
		//For each of the buttons, remove their onclick events and add a new one. This allows us to change what the button does depening on how we want to use the Panel.
		YesButton.onClick.RemoveAllListeners();
		YesButton.onClick.AddListener(ClosePanel);
		YesButton.onClick.AddListener(yesEvent);
		
		NoButton.onClick.RemoveAllListeners();
		NoButton.onClick.AddListener(ClosePanel);
		NoButton.onClick.AddListener(noEvent);

		//Set the Panel's text.
		Title.text = title;
		Description.text = description;
		IconImage.sprite = iconImage;
		
		IconImage.gameObject.SetActive(true);
        YesButton.gameObject.SetActive(true);
        NoButton.gameObject.SetActive(true);
		OKButton.gameObject.SetActive(false);
		
		tweenScale.Play(true);
		
		transform.SetAsLastSibling();
	}
	
	//Variants of the above function depending on what panels you want to be showing.
	public void Choice(string title, string description, Sprite iconImage, UnityEngine.Events.UnityAction yesEvent, UnityEngine.Events.UnityAction noEvent, UnityEngine.Events.UnityAction cancelEvent)
	{
		tweenScale.onFinished -= Hide;
		ModalPanelObject.SetActive(true);
		IsShowing = true;
				
		//For each of the buttons, remove their onclick events and add a new one. This allows us to change what the button does depening on how we want to use the Panel.
		YesButton.onClick.RemoveAllListeners();
		YesButton.onClick.AddListener(ClosePanel);
		YesButton.onClick.AddListener(yesEvent);
		
		NoButton.onClick.RemoveAllListeners();
		NoButton.onClick.AddListener(ClosePanel);
		NoButton.onClick.AddListener(noEvent);
		
		OKButton.onClick.RemoveAllListeners();
		OKButton.onClick.AddListener(ClosePanel);
		OKButton.onClick.AddListener(cancelEvent);

		//Set the Panel's text.
		Title.text = title;
		Description.text = description;
		IconImage.sprite = iconImage;
		
		IconImage.gameObject.SetActive(true);
        YesButton.gameObject.SetActive(true);
        NoButton.gameObject.SetActive(true);
		OKButton.gameObject.SetActive(true);
		
		tweenScale.Play(true);
		
		transform.SetAsLastSibling();
	}

	/// <summary>
	/// Hide is attached on every close, so the panel deactivates only after the reverse scale has
	/// finished, not on the click.
	/// </summary>
	private void ClosePanel()
	{
		tweenScale.onFinished += Hide;
		tweenScale.Play(false);
	}
	
	/// <summary>
	/// Runs when the tween finishes. It detaches itself so that a later opening tween does not hide
	/// the panel.
	/// </summary>
	private void Hide(UITweener tween)
	{
		ModalPanelObject.SetActive(false);
		IsShowing = false;
		
		tweenScale.onFinished -= Hide;
	}
}
