/*
 * Pops a kapow word. It picks a random string from a list filled from the combat kapows config
 * entry, or KA-POW! when the list is empty, plus a random color from colors and a random tilt
 * within 26 degrees either way. The word then scales from zero with overshoot over 0.25 s, holds
 * 0.85 s, fades its alpha out over 0.85 s and is hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BBFacePunchingKapow : MonoBehaviour
{
	public TextMesh kapowMesh;
	public Color[] colors;

	private List<string> kapows = new List<string>();

	public void Start()
	{
		// Kept hidden until the first showNewKapow call.
		this.kapowMesh.gameObject.SetActive(false);
	}

	public void showNewKapow()
	{
		// make sure we've got some kapows in the bag
		if (this.kapows.Count == 0)
			this.fillKapows();

		// first use one!
		if (this.kapows.Count == 0)
		{
			this.kapowMesh.text = "KA-POW!";
		}
		else
		{
			// The integer form of Random.Range excludes the upper bound, so any index from 0 to
			// Count - 1 can be chosen.
			this.kapowMesh.text = this.kapows[UnityEngine.Random.Range(0, this.kapows.Count)];
		}

		// set up a random color and rotation - hows about you get excited
		this.kapowMesh.color = this.colors[UnityEngine.Random.Range(0, this.colors.Length)];
		this.kapowMesh.gameObject.SetActive(true);

		// random rotation
		Vector3 kapowRotation = this.transform.localEulerAngles;
		kapowRotation.z = UnityEngine.Random.Range(-26.0f, 26.0f);
		this.transform.localEulerAngles = kapowRotation;

		// start enlarging and ANNOUNCING!
		this.transform.localScale = Vector3.zero;
		BBAnimationHelper.lerpMe(this, 0.25f,
		             (float lerpValue) => {
			             this.transform.localScale = BBAnimationHelper.lerpNoClamp(Vector3.zero, Vector3.one, lerpValue);
		             },
		             () => {
			             BBAnimationHelper.playAfterDelay(this, 0.85f,
			                                  () => {
				                 // Captured after the scale-up, so the fade keeps the chosen RGB
				                 // and only lowers alpha.
				                 Color theColor = this.kapowMesh.color;
				                 BBAnimationHelper.lerpMe(this, 0.85f,
				                                     (float lerpValue) => {
					                 theColor.a = Mathf.Lerp(1.0f, 0.0f, lerpValue);
					                 this.kapowMesh.color = theColor;
				                 },
				                 () => { this.kapowMesh.gameObject.SetActive(false); });
			             });
		             }, BBAnimationHelper.instance.overshoot);
	}

	private void fillKapows()
	{
		// Entries are never removed, so a filled list is reused on every later pop. If the config
		// yields nothing, the fill is retried on each call.
		this.kapows.AddRange(BBConfigManager.instance.stringArrayForKey("combat kapows"));
	}
}
