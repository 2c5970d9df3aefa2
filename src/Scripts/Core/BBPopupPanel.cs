/*
 * A reusable modal popup with a text area, a set of buttons and input fields. The static accessors
 * find the MainPopupPanel and SecondaryPopupPanel scene objects by name and cache them. A caller
 * resets the popup, sets its content, button labels and actions, and enables any inputs. Then
 * show() lays it out and sends movePanelIn to this object, where BBPanelMover animates it and this
 * class pushes its gamepad responder. movePanelOut pops that responder again.
 */
using System;
using UnityEngine;

public class BBPopupPanel : MonoBehaviour {

	public GameObject buttonParent;
	public GameObject textParent;
	
	
	public BBTextMeshWordWrap textArea;
	public UISlicedSprite backgroundImageArea;
	
	public BBPopupButton[] buttons;
	/// <summary>
	/// Holds the highest button index configured since the last reset.
	/// </summary>
	public int buttonIndex = 0;
	public UIInput[] inputFields;
	
	
	private static BBPopupPanel secondaryPanel;
	private static BBPopupPanel mainPanel = null;	
	
	/// <summary>
	/// Vertical space reserved for each visible input field.
	/// </summary>
	public float inputHeight = 80.0f;
	
	InputResponder popupResponder = new InputResponder();
	
	/// <summary>
	/// Toggles the camera of every object tagged popupCamera; BBPanelMover calls this.
	/// </summary>
	public static void enablePopupCameras(bool enabled) {
		GameObject[] cameras = GameObject.FindGameObjectsWithTag("popupCamera");
		foreach (GameObject thisCamera in cameras) {
			thisCamera.camera.enabled = enabled;
		}
	}
	
	public static BBPopupPanel mainPopup() {
		// Unity's null test is also true for a destroyed object, so a destroyed cached panel is
		// looked up again.
		if (!mainPanel) {
			GameObject panel = GameObject.Find("MainPopupPanel");
			mainPanel = panel.GetComponent<BBPopupPanel>();
		}
		return mainPanel;
	}
	
	public static BBPopupPanel secondaryPopup() {
		if (!secondaryPanel) {
			GameObject panel = GameObject.Find("SecondaryPopupPanel");
			secondaryPanel = panel.GetComponent<BBPopupPanel>();
		}
		return secondaryPanel;
	}

	/// <summary>
	/// Parks the popup offscreen with everything hidden and maps gamepad A, B, up and down to this
	/// popup.
	/// </summary>
	void Awake() {
		this.park();
		
		popupResponder.actionOne = delegate () {
			buttonWasPressed("A");
		};
		
		popupResponder.actionTwo = delegate () {
			buttonWasPressed("B");
		};
		
		popupResponder.actionMoveDown = delegate () {
			downButton();
		};

		popupResponder.actionMoveUp = delegate () {
			upButton();
		};
	}


	private void park() {
		transform.localPosition = new Vector3(-10000.0f, 0.0f, transform.localPosition.z);
		this.reset();
	}

	/// <summary>
	/// Links every button to this popup's OnClick, so any button press hides the popup after its
	/// own action runs.
	/// </summary>
	private void bootstrap() {
		Action action = delegate() {
			this.OnClick();
		};
		
		for (int i = 0; i < buttons.Length; ++i) {
			buttons[i].parentAction = action;
		}
		
		this.reset();
	}
	
	private void test() {
		this.setMainContent("this is a test!");
		this.setButtonLabel(0, "OK!");
		this.setButtonAction(0, delegate () {
			Debug.Log("YAY!");
		});
		this.show();
	}

	/// <summary>
	/// The message reaches both BBPanelMover.movePanelOut and this class's movePanelOut.
	/// </summary>
	public void OnClick() {
		Debug.Log("ONCLICK IN PARENTLSKJD");
		this.SendMessage("movePanelOut", SendMessageOptions.DontRequireReceiver);
	}
	
	
	/// <summary>
	/// Moves the text block up to make room for the visible inputs. With both inputs visible and
	/// inputHeight 80, text sits at y=175, input 0 at 120 and input 1 at 40. The method needs at
	/// least two entries in inputFields.
	/// </summary>
	public void layoutPanel() {
		Vector3 position = Vector3.zero;
		Vector3 inputPosition = Vector3.zero;
		Vector3 inputPosition2 = Vector3.zero;
		
		if (inputFields[0].gameObject.activeSelf) {
			position.y += inputHeight;
			inputPosition.y += inputHeight/2;
			inputFields[0].gameObject.transform.localPosition = inputPosition;
		}
		
		if (inputFields[1].gameObject.activeSelf) {
			position.y += inputHeight;
			inputPosition.y += inputHeight;
			inputPosition2.y += inputHeight/2;
			inputFields[0].gameObject.transform.localPosition = inputPosition;
			inputFields[1].gameObject.transform.localPosition = inputPosition2;
			
		}
		
		position.y += 15.0f;
		this.textParent.transform.localPosition = position;
		this.buttonParent.transform.localPosition = Vector3.zero;
		this.textArea.SendMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
	}
	
	
	public void show() {
		this.layoutPanel();
		this.buttons[0].setGamepadSelected(true);
		this.SendMessage("movePanelIn", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Receives the same message that animates the panel in, and routes gamepad input to this
	/// popup.
	/// </summary>
	public void movePanelIn() {
		GamepadController.instance.pushResponder(popupResponder);
	}

	public void movePanelOut() {
		GamepadController.instance.popResponder(popupResponder);
	}
	
	
	/// <summary>
	/// Deactivates every button and input. Each button must be set again afterwards, because
	/// setButtonLabel and setButtonAction are what reactivate it.
	/// </summary>
	public void reset() {
		this.buttonIndex = 0;
		for (int i = 0; i < this.buttons.Length; ++i) {
			this.buttons[i].gameObject.SetActive(false);
		}
		
		for (int i = 0; i < this.inputFields.Length; ++i) {
			this.inputFields[i].gameObject.SetActive(false);
		}
	}

	public void setInputPlaceholder(string content, int index) {
		inputFields[index].label.text = content;
	}

	/// <summary>
	/// Returns the text of the first UILabel among the field's direct children. It returns null
	/// when the index is past the array or no such label exists.
	/// </summary>
	public string inputString(int inputIndex) {
		if(this.inputFields.Length <= inputIndex) {
			return null;
		}
		foreach(Transform t in this.inputFields[inputIndex].gameObject.transform){
			UILabel label = t.gameObject.GetComponent<UILabel>();
			if (label != null) {
				return label.text;
			}
		}
		return null;
	}

	public void showInput(int index) {
		this.inputFields[index].gameObject.SetActive(true);
	}

	
	public void setMainContent(string label) {
		this.textArea.setContent(label);
	}
	
	/// <summary>
	/// An index beyond the button array is ignored.
	/// </summary>
	public void setButtonLabel(int index, string label) {
		if (this.buttons.Length <= index) {
			return;
		}
		this.buttons[index].setLabel(label);
		this.buttons[index].setGamepadSelected(false);
		this.buttons[index].gameObject.SetActive(true);
		if (index > this.buttonIndex) {
			this.buttonIndex = index;
		}
	}
	
	public void setButtonAction(int index, Action theAction) {
		if (this.buttons.Length <= index) {
			return;
		}
		this.buttons[index].theAction = theAction;
		this.buttons[index].gameObject.SetActive(true);
		if (index > this.buttonIndex) {
			this.buttonIndex = index;
		}
	}
	
	/// <summary>
	/// Only A has an effect, and it always clicks button 0; B is just logged.
	/// </summary>
	public void buttonWasPressed(string buttonKey) {
		Debug.Log("button! " + buttonKey);
		if (buttonKey == "A") {
			this.buttons[0].OnClick();
		}
	}
	
	public void upButton() {
		Debug.Log("upButton! ");
	}
	
	public void downButton() {
		Debug.Log("downButton! ");
	}
}
