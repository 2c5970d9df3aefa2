/*
 * Drives one shared popup dialog made of a text label, an optional input field and buttons bound
 * to callbacks. Callers set contents, labels and actions, then call showPopup, which stacks the
 * pieces vertically, sizes the background widgets and animates the panel in. A press comes back
 * through buttonWasPressed, which recovers the button index from the object name, runs the stored
 * action and animates the panel out after 0.1 seconds.
 */
using UnityEngine;

public class BBUIPopupPanel : MonoBehaviour
{
	public GameObject[] widgetsToSize;
	public UIPanel panelToPop;
	
	public UILabel contentsLabel;
	public UIImageButton[] buttons;
	public UIInput inputField;
	
	public float panelWidth = 350;
	public int buttonCount = 1;
	public float inputHeight = 65;

	public int labelSidePadding = 10;
	public int topMargin = 10;
	public int bottomMargin = 10;
	public int gutterTwixtLabelAndButtons = 15;
	public int buttonPadding = 10;

	public float popTime1 = 0.5f;
	public float popTime2 = 0.1f;

	/// <summary>
	/// Indexed like buttons and allocated in Start, so setButtonAction before Start, or with an
	/// index out of range, throws.
	/// </summary>
	System.Action[] buttonActions;
	GameObject[] buttonTargets;
	bool targetsAreNotGameobjects;

	static BBUIPopupPanel sharedStaticPanel;
	/// <summary>
	/// Caches the first BBUIPopupPanel found in the scene. When there is none, it logs and returns
	/// null, and the next access searches again.
	/// </summary>
	public static BBUIPopupPanel sharedPopupPanel{
		get {
			if (sharedStaticPanel == null)
			{
				sharedStaticPanel = FindObjectOfType(typeof(BBUIPopupPanel)) as BBUIPopupPanel;
				if (sharedStaticPanel == null)
				{
					Debug.Log("Could not locate a BBUIPopupPanel object. You have to have exactly one BBUIPopupPanel in the scene.");
					return null;
				}
			}
			return sharedStaticPanel;
		}
	}
	
	void Start()
	{
		// Starts the panel at a tiny nonzero scale, so it stays collapsed until popup animates it
		// in.
		panelToPop.transform.localScale = new Vector3(float.Epsilon, float.Epsilon, float.Epsilon);
		
		buttonActions = new System.Action[buttons.Length];
		buttonTargets = new GameObject[buttons.Length];
		
		int i = 0;
		foreach(UIImageButton button in buttons)
		{
			buttonActions[i] = null;
			buttonTargets[i] = null;
			button.gameObject.name = "button_" + i++;

			UIButtonMessage buttonMessage = button.gameObject.GetComponent<UIButtonMessage>();
			if(buttonMessage == null)
			{
				print ("BUTTON IS MISSING UIBUTTONMESSAGE");
			}
			else
			{
				buttonMessage.target = gameObject;
				buttonMessage.functionName = "buttonWasPressed";
			}
		}

		inputField.gameObject.SetActive(false);
		
		// This overwrites the button_i names given above with one shared inactive name.
		unNameButtons();
	}
	
	public void testAction()
	{
		print ("this works!");
	}
	
	public void buttonWasPressed(GameObject button)
	{
		// parse the index of the button
		int buttonIndex = 0;
		// The index is the text after the single underscore, as set by setButtonLabel. A name
		// without exactly one underscore, such as InactivePopupButton, falls back to index 0.
		string[] buttonNameParts = button.name.Split("_"[0]);
		if(buttonNameParts.Length == 2)
		{
			buttonIndex = int.Parse(buttonNameParts[1]);
		}
		
		performAction(buttonIndex);
		// After this renaming, a second press before setButtonLabel runs again maps to action 0.
		unNameButtons();
		Invoke("unpop", 0.1f);
	}
	
	/// <summary>
	/// Both this and performActionOnStoryLink end by running the stored action for the index when
	/// it is non-null. Each hands off to the other only when targetsAreNotGameobjects points there,
	/// so they cannot call each other in a loop.
	/// </summary>
	public void performAction(int actionIndex)
	{
		if(targetsAreNotGameobjects)
		{
			Debug.Log("targetsAreNotGameobjects" + actionIndex);
			performActionOnStoryLink(actionIndex);
		}
		else
		{
			if(buttonActions[actionIndex] != null)
				buttonActions[actionIndex]();	
		}
	}
	
	public void performActionOnStoryLink(int actionIndex)
	{
		if(!targetsAreNotGameobjects)
		{
			performAction(actionIndex);
		}
		else
		{
			if(buttonActions[actionIndex] != null)
				buttonActions[actionIndex]();
		}
	}
	
	public void setButtonAction(int buttonIndex, System.Action completion)
	{
		buttonActions[buttonIndex] = completion;
		targetsAreNotGameobjects = false;
	}
	
	public void setInputLabel(string label)
	{
		inputField.gameObject.SetActive(true);

		// Every UILabel that is a direct child of the input gets the text; deeper labels are not
		// reached.
		foreach(Transform childTransform in inputField.gameObject.transform)
		{
			UILabel label_ = childTransform.gameObject.GetComponent<UILabel>();
			if(label_ != null)
			{
				label_.text = label;
			}
		}
	}

	public string inputString()
	{
		foreach(Transform childTransform in inputField.gameObject.transform)
		{
			UILabel label_ = childTransform.gameObject.GetComponent<UILabel>();
			if(label_ != null)
			{
				return label_.text;
			}
		}
		return null;
	}
	
	public void setButtonLabel(int buttonIndex, string label)
	{
		// Indexes past the last button are ignored, but a negative index throws.
		if(buttonIndex >= buttons.Length)
			return;
		
		UIImageButton button = buttons[buttonIndex];

		// Adds the _index suffix that buttonWasPressed parses to pick the action.
		button.gameObject.name = "AutoplayPopupButton_" + buttonIndex;

		foreach(Transform childTransform in button.gameObject.transform)
		{
			UILabel buttonLabel = childTransform.gameObject.GetComponent<UILabel>();
			if(buttonLabel != null)
			{
				buttonLabel.text = label;
			}
		}
	}
	
	public void appendPopupContents(string newContents)
	{
		contentsLabel.text = contentsLabel.text + newContents;
		// Wrap width is the panel width less side padding, truncated to int; the defaults give
		// 340.
		contentsLabel.lineWidth = (int)panelWidth - labelSidePadding;
		contentsLabel.MarkAsChanged();
	}
	
	public void setPopupContents(string newContents)
	{
		contentsLabel.text = newContents;
		contentsLabel.lineWidth = (int)panelWidth - labelSidePadding;
		contentsLabel.MarkAsChanged();
	}
	
	public void showPopup()
	{
		resizeFrame();
		popup();
	}
	
	/// <summary>
	/// Sums the stack height, then walks a cursor down from the top, centring label, input and
	/// buttons in their slots. With the defaults, a 100-high label and one 50-high button give a
	/// total of 195. The label centre lands at 37.5, the button centre at -52.5, and the cursor
	/// stops at -87.5, ten above the bottom edge.
	/// </summary>
	public void resizeFrame()
	{
		// figure out how much vertical space there is between the label and the buttons/edges
		float totalContentsHeight = topMargin; // top margin is gonna live in here no matter what

		UIFont contentsFont = contentsLabel.font;
		// The printed height is converted into the panel's units by the label's y scale.
		Vector2 printedSize = contentsFont.CalculatePrintedSize(contentsLabel.processedText, false, UIFont.SymbolStyle.Uncolored);
		printedSize.y *= contentsLabel.transform.localScale.y;
		totalContentsHeight += printedSize.y;

		totalContentsHeight += gutterTwixtLabelAndButtons;

		if(inputField.gameObject.activeSelf == true)
		{
			totalContentsHeight += inputHeight;
			totalContentsHeight += gutterTwixtLabelAndButtons;
		}

		// buttonCount spells out how many of our button placeholders are gonna show
		for(int i = 0; i < buttonCount; i++)
		{
			// Buttons are taken in array order, so a buttonCount above buttons.Length throws here.
			// A button's height is its target's y scale times its own.
			UIImageButton button = buttons[i];
			totalContentsHeight += button.target.cachedTransform.localScale.y * button.transform.localScale.y;
			totalContentsHeight += buttonPadding;
			button.gameObject.SetActive(true);
		}
		
		totalContentsHeight += bottomMargin; // bottom margin is gonna live in here no matter what

		// we gotta deactivate dem buttons which are non-existant
		for(int i = buttonCount; i < buttons.Length; i++)
		{
			UIImageButton button = buttons[i];
			button.gameObject.SetActive(false);
		}
		
		// now adjust our frame(s) to reflect our data!
		Vector3 labelPos = Vector3.zero;
		labelPos.z = -1; // just in case
		labelPos.y += totalContentsHeight / 2;
		labelPos.y -= topMargin;
		labelPos.y -= printedSize.y / 2;
		contentsLabel.cachedTransform.localPosition = labelPos;
		
		// move the vertical slider down by half the size of the label
		labelPos.y -= printedSize.y / 2;

		// move it down by the gutter because we wanna put some space between label and whatever comes below it
		if(inputField.gameObject.activeSelf == true)
		{
			labelPos.y -= gutterTwixtLabelAndButtons;
			labelPos.y -= inputHeight / 2;
			
			inputField.gameObject.transform.localPosition = labelPos;

			labelPos.y -= inputHeight / 2;		
		}

		labelPos.y -= gutterTwixtLabelAndButtons;
		for(int i = 0; i < buttonCount; ++i)
		{			
			UIImageButton button = buttons[i];

			float thisHeight = button.target.cachedTransform.localScale.y * button.transform.localScale.y;
			labelPos.y -= thisHeight / 2;
			button.transform.localPosition = labelPos;
			labelPos.y -= thisHeight / 2;
			
			if(i < buttonCount)
				labelPos.y -= buttonPadding;
		}
		
		// Each background object is scaled to the panel width and stacked height, through the
		// cached transform when it is a UIWidget.
		foreach(GameObject widgetObject in widgetsToSize) {
			
			UIWidget widget = widgetObject.GetComponent<UIWidget>();
			
			if(widget != null) {
				widget.cachedTransform.localScale = new Vector3(panelWidth, totalContentsHeight, 1);				
			}else{
				widgetObject.transform.localScale = new Vector3(panelWidth, totalContentsHeight, 1);
			}
			
		}
		
		
		
		// before we're done, ask the body if we're going to go offscreen
		Vector3 bodyPos = this.transform.localPosition;
		// Only the top edge is tested, against half the screen height in pixels. For example,
		// height 800 at y 0 on a 720 screen gives edge 400 and limit 360, so y moves to -20 and
		// then -30.
		float bodyEdge = bodyPos.y + totalContentsHeight / 2;
		
		float screenLimit =  Screen.height / 2f;
		if(bodyEdge >= screenLimit){
			float offset = bodyEdge - screenLimit;
			bodyPos.y -= offset / 2;
			bodyPos.y -= 10;
			this.transform.localPosition = bodyPos;			
		}
		
		markPanel();
	}
	
	public void popup()
	{
		BBPopupper.lerpPop(panelToPop.transform);
	}
	
	public void unNameButtons()
	{
		foreach(UIImageButton button in buttons)
		{
			button.gameObject.name = "InactivePopupButton";
		}
	}
	
	public void unpop()
	{
		inputField.gameObject.SetActive(false);
		BBPopupper.lerpUnpop(panelToPop.transform);
	}
	
	public void markPanel()
	{
		// DontRequireReceiver lets children without a MarkAsChanged method be skipped without
		// errors.
		panelToPop.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
	}
}
