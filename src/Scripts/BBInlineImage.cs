/*
 * Shows a named image as an inline block. The texture is loaded by name, sized from an "image size
 * <name>" config entry to fit fractions of the screen height and column width, and shifted within
 * the column according to page position. The usual order is setImage (through
 * performActionOnPrefabWithChunk), then prefabShouldShow, which sizes and positions the image or
 * falls back to a placeholder when no size is configured. widgetOutline is the border sized to the
 * fit, and widget sits just inside it. Particles named after the image spawn once the block
 * finishes moving in.
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;

public class BBInlineImage : BBBelreLinPrefab {
	public string imageName;
	public UIWidget widget;
	public UIWidget widgetOutline;
	
	public float widgetWidth;
	
	public Transform particleParent;
	protected string particlePrefix;
	
	public GameObject zoomButton;
	
	/// <summary>
	/// The result is the outline height plus the top and bottom padding, and setImagePosition
	/// refreshes that padding from config.
	/// </summary>
	public override float blockHeight() {
		return this.widgetOutline.transform.localScale.y + this.padding.top + this.padding.bottom;
	}
	
	public override BBMMPrefabLayer mmLayer() {
		return BBMMPrefabLayer.scrollBack;
	}
	
	public override void prefabShouldShow() {
		ConsoleText.Log("inline image should show: " + this.imageName);
		string rawSize = BBConfigManager.instance.stringForKey("image size " + this.imageName);
		if( rawSize == null ) {
			Debug.Log("CANNOT FIND IMAGE SIZE FOR: " + this.imageName);
			this.setPlaceholderImage();
			return;
		}
		
		this.setSizeFromRaw(rawSize);
		this.setImagePosition();
	}
	
	public void setImageColor(string color) {
		Color imageColor = BBConfigManager.colorWithString(color);
		
		if(this.widget != null) {
			this.widget.color = imageColor;
		}
	}
	
	/// <summary>
	/// An empty override, so presets passed in have no effect on this block.
	/// </summary>
	public override void setPrefabPreset(BBContentBlockPreset preset) {
		
	}
	
	public override bool performActionOnPrefabWithChunk(string action, BBHashTable chunk) {
		if(action == "image") { 
			this.setImage(chunk["value"] as string);
			return(true);
		}
		// "image", "avatarImage" and "location" are all handled the same way.
		if(action == "avatarImage") { 
			this.setImage(chunk["value"] as string);
			return(true);
		}
		if(action == "imageColor") {
			this.setImageColor(chunk["value"] as string);
			return(true);
		}
		
		if(action == "location") {
			this.setImage(chunk["value"] as string);
			return(true);
		}
		
		if(action == "combatImage") {
			this.setCombatImage(chunk["value"] as string);
			return(true);
		}
		
		// Flips the parent transform, not this object, by negating its x scale.
		if(action == "flipHoriz") {
			this.transform.parent.localScale = new Vector3(-this.transform.parent.localScale.x, this.transform.parent.localScale.y, this.transform.parent.localScale.z);
			return(true);
		}
		
		if(action == "flipVert") {
			this.transform.parent.localScale = new Vector3(this.transform.parent.localScale.x, -this.transform.parent.localScale.y, this.transform.parent.localScale.z);
			return(true);
		}
		
		if(action == "noborder") {
			this.widgetOutline.gameObject.SetActive(false);
			return(true);
		}
		
		return(false);
	}
	
	/// <summary>
	/// Sets the fixed name "combat", so prefabShouldShow looks up "image size combat", while
	/// particles use the texture name.
	/// </summary>
	public void setCombatImage(string textureName) {
		this.imageName = "combat";
		this.particlePrefix = textureName;
		this.SendMessage("updateCombatImage", textureName, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Appends the texture name to the GameObject's name. "forest.jpg" becomes imageName "forest",
	/// which is then used for the texture, the size key and the particle prefix.
	/// </summary>
	public virtual void setImage(string textureName) {
		this.name = this.name + textureName;
		//rip off any extensions
		this.imageName = textureName.Replace(".png", "").Replace(".jpg", "").Replace(".jpeg", "");
		
		if(this.widget != null) {
			this.widget.mainTexture = BBResourceLoader.imageWithName(this.imageName);
		}
		this.particlePrefix = this.imageName;
	}
	
	/// <summary>
	/// The size is applied only if "image size placeholder" exists, but the position and texture
	/// are set either way.
	/// </summary>
	public void setPlaceholderImage() {
		string rawSize = BBConfigManager.instance.stringForKey("image size placeholder");
		if( rawSize != null ) {
			this.setSizeFromRaw(rawSize);
		}
		
		this.setImagePosition();
		
		if(this.widget != null) {
			this.widget.mainTexture = BBResourceLoader.imageWithName("placeholder");
		}
	}
	
	public virtual void setImagePosition() {
		
		// Example of the vertical offset computed next: an outline 200 high with a top padding of
		// 10 gives y -110, so the image hangs below the origin.
		this.padding = BBConfigManager.instance.paddingForKey(this.configKeyForPreset( "padding"));
		
		//we need to move down
		float yPos = (this.widgetOutline.transform.localScale.y / -2f) - padding.top;
		
		float xPos = 0f;
		
		// For example, a column 600 wide and an image 300 wide leave 300, so right positions shift
		// by +150 and left positions by -150. Centre and all other positions stay at 0.
		float leftOverWidth = this.columnWidth - this.widgetWidth;
		
		if( pagePosition == BBMMPrefabPosition.rightThird || pagePosition == BBMMPrefabPosition.rightHalf || pagePosition == BBMMPrefabPosition.rightTwoThirds ) {
			//move to the right
			xPos = leftOverWidth / 2f;
		}
		
		if( pagePosition == BBMMPrefabPosition.leftThird || pagePosition == BBMMPrefabPosition.leftHalf || pagePosition == BBMMPrefabPosition.leftTwoThirds ) {
			//move to left
			xPos = leftOverWidth / -2f;
		}
		
		if(this.widget != null) {
			this.widget.transform.localPosition = new Vector3(xPos, yPos, this.widget.transform.localPosition.z); 
		}
		this.widgetOutline.transform.localPosition = new Vector3(xPos, yPos, this.widgetOutline.transform.localPosition.z);
		
		if(this.widget != null && this.widget.collider != null) {
			if(!BBConfigManager.instance.boolForKey("allow image zooming")) {
				this.widget.collider.enabled = false;
			} else {
				this.widget.collider.enabled = true;
			}
		}
		
		if(this.zoomButton != null) {
			if(BBConfigManager.instance.boolForKey("allow image zooming")) {
				this.zoomButton.SetActive(true);
			} else {
				this.zoomButton.SetActive(false);
			}
			if(this.zoomButton.activeSelf) {
				// Places the button at the outline's right edge, one widget height down.
				this.zoomButton.transform.localPosition = new Vector3(this.widgetOutline.transform.localScale.x / 2f, -this.widget.transform.localScale.y, this.zoomButton.transform.localPosition.z);
			}
			
			// Checked only when a zoom button exists, and it posts openImage straight away,
			// without the zooming check that openImage makes.
			if(BBConfigManager.instance.boolForKey("autolaunch image")) {
				BBNotificationServer.instance.postNotification("openImage", this.gameObject);
			}
		}
	}
	
	public virtual void setSizeFromRaw(string raw) {
		
		// The maximum height is a config fraction of the screen height. The maximum width is a
		// config fraction of the column width, then cut to half, a third or two thirds for
		// narrower positions, or raised by 10% for oversize.
		float maxHeight = BBConfigManager.instance.floatForKey(this.configKeyForPreset("max height")) * Screen.height;
		float maxWidth = BBConfigManager.instance.floatForKey(this.configKeyForPreset("max width")) *  this.columnWidth;
		
		
		if( this.pagePosition == BBMMPrefabPosition.centerHalf || this.pagePosition == BBMMPrefabPosition.rightHalf || this.pagePosition == BBMMPrefabPosition.leftHalf  ) {
			maxWidth = 0.5f * maxWidth;
		}
		
		if( this.pagePosition == BBMMPrefabPosition.centerThird || this.pagePosition == BBMMPrefabPosition.rightThird || this.pagePosition == BBMMPrefabPosition.leftThird ) {
			maxWidth = 0.33f * maxWidth;
		}
		
		if( this.pagePosition == BBMMPrefabPosition.centerTwoThirds || this.pagePosition == BBMMPrefabPosition.rightTwoThirds || this.pagePosition == BBMMPrefabPosition.leftTwoThirds ) {
			maxWidth = 0.66f * maxWidth;
		}
		if( this.pagePosition == BBMMPrefabPosition.oversize ) {
			maxWidth = (1.1f) * maxWidth;
		}
		
		if( raw == null ) {
			return;
		}
		
		// Expects "{w,h}", so "{640,480}" yields 640 and 480; any other number of pieces leaves
		// the sizes as they were.
		string bareRaw = raw.Replace("{","").Replace("}","");
		
		List<int> pieces = BBContentBlockPreset.splitInts(bareRaw, ",");
		
		if( pieces.Count == 2 ) {
			float width = pieces[0];
			float height = pieces[1];
			
			Vector3 originalAdjust = ResolutionAdjustment.resolutionScale(this.transform);
			originalAdjust = Vector3.one;
			
			Rect newFit = this.fitToSize(maxWidth, maxHeight, width, height);
			if(this.widget != null) {
				// The inner widget is 2 units smaller than the outline on each axis, which leaves
				// a visible border.
				this.widget.transform.localScale = new Vector3( (newFit.width / originalAdjust.x) - 2f ,	(newFit.height / originalAdjust.y) - 2f, transform.localScale.z / originalAdjust.z );
			}
			this.widgetOutline.transform.localScale = new Vector3( (newFit.width / originalAdjust.x) ,	(newFit.height / originalAdjust.y), transform.localScale.z / originalAdjust.z );
			
			if(this.particleParent != null) {
				this.particleParent.localScale = this.widgetOutline.transform.localScale;
			}
			
			// Stored for the left/right offset in setImagePosition, so sizing has to happen before
			// positioning.
			this.widgetWidth = newFit.width / originalAdjust.x;
			ConsoleText.Log("inline image setSizeFromRaw widgetWidth: " + this.widgetWidth);
		}
	}
	
	/// <summary>
	/// Matches the "moveInWillStart" message name and aligns the particle parent with the outline
	/// before the animation begins.
	/// </summary>
	private void moveInWillStart() {
		if(this.particleParent != null) {
			this.particleParent.localPosition = this.widgetOutline.transform.localPosition;
		}
	}
	
	public void moveInDidFinish() {
		if(this.particleParent != null) {
			BBParticleController.spawnEffect(this.imageName, this.particleParent);
		}
	}
	
	/// <summary>
	/// Fits to the height first, then to the width if the result is too wide, keeping the aspect
	/// ratio. With a maximum of 300x400 and an image of 640x480, the ratio 400/480 gives 533x400.
	/// That is wider than 300, so the ratio 300/640 gives 300x225 instead.
	/// </summary>
	public Rect fitToSize(float maxWidth, float maxHeight, float width, float height) {
		Rect theRect = new Rect(0f,0f,0f,0f);
		
		float currentRatio = maxHeight / height;
		
		theRect.width = width * currentRatio;
		theRect.height = height * currentRatio;
		
		if( theRect.width <= maxWidth ) {
			return(theRect);
		}
		
		//height needs to be too big, fit it to width
		currentRatio = maxWidth / width;
		
		theRect.width = width * currentRatio;
		theRect.height = height * currentRatio;
		
		return(theRect);
	}
	
	/// <summary>
	/// Posts openImage only when "allow image zooming" is set.
	/// </summary>
	public void openImage() {
		if(!BBConfigManager.instance.boolForKey("allow image zooming")) {
			return;
		}
		BBNotificationServer.instance.postNotification("openImage", this.gameObject);
	}
}
