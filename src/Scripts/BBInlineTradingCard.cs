/*
 * Shows a card packet block that is stretched to the row width and lowered by half its visible
 * height. Each time the block is shown, one randomly chosen peep object is switched on. "showCard"
 * is accepted without changes, and other actions go to the base class.
 */
using System;
using UnityEngine;
using AssemblyCSharp;

public class BBInlineTradingCard : BBBelreLinPrefab {
	public UIWidget backdrop;
	public GameObject backdropHolder;
	public GameObject widgetHolder;

	public Transform particleParent;

	public GameObject[] peeps;
	
	public float heightFactor = 0.8f;
	
	public override float blockHeight() {
		return this.backdrop.transform.localScale.y * this.heightFactor;
	}	
		
	public override BBMMPrefabLayer mmLayer() {
		return BBMMPrefabLayer.scrollBack;
	}
	
	
	public override void prefabShouldShow() {
		//scale to fit the width of the row
		float prefabWidth = this.backdrop.transform.localScale.x;
		float effWidth = this.effectiveScreenWidth();
		
		float factor = effWidth / prefabWidth;
		
		this.backdrop.transform.localScale = this.backdrop.transform.localScale * factor;
		
		//move down so we're at the bottom of the object
		float effectiveHeight = this.backdrop.transform.localScale.y * this.heightFactor;
		
		Vector3 offset = Vector3.zero;
		offset.y -= effectiveHeight / 2f;
		
		this.backdropHolder.transform.localPosition = offset;
		this.widgetHolder.transform.localPosition = offset;
			

		
		//turn PEEP on
		this.peeps[UnityEngine.Random.Range(0, this.peeps.Length)].SetActive(true);
		
		if(this.particleParent != null) {
			this.particleParent.localScale = this.backdrop.transform.localScale;
			this.particleParent.localPosition = this.backdropHolder.transform.localPosition;
		}
	}
	
	public override bool performActionOnPrefabWithChunk(string action, BBHashTable chunk)
	{
		if(action == "showCard" ) {
			return true;
		} else if( base.performActionOnPrefabWithChunk( action, chunk ) ) {
			return true;
		}
		
		return(false);
	}
	
	/// <summary>
	/// Hides the widget holder while leaving the backdrop visible.
	/// </summary>
	public void hidePacket() {
		this.widgetHolder.SetActive(false);
	}
	
}
