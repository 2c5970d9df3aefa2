/*
 * Flies a card from its placed position to this object, spinning it and scaling it along editable
 * curves. At the end it plays a hit effect and a sound and calls
 * BBTradingCardController.finishAnimatedCard. The card stays hidden from Start until
 * startAnimation runs.
 */
using UnityEngine;

public class GainCardAnimator : MonoBehaviour {
	
	public AnimationCurve xCurve;
	public AnimationCurve yCurve;
	public AnimationCurve scaleCurve;
	public ParticleSystem hitEffect;
	
	public float time;
	public GameObject animatedCard;
	
	
	public string soundName = "cardToMenuPlink";
	
	public float spinAmount = 720f;
	
	public void Start(){
		animatedCard.SetActive(false);
	}
	
	public void startAnimation(){
		
		
		
		BBTradingCardController.instance.tradingCardCamera.enabled = true;
		
		animatedCard.SetActive(true);
		
		float zPos = animatedCard.transform.localPosition.z;
		
		// Setting parent keeps world position, so after this zeroing and the move under this
		// object, the card's local position is its offset from this object; xStart and yStart
		// record that offset.
		animatedCard.transform.parent = transform.parent;
		
		animatedCard.transform.localScale = Vector3.one;
		animatedCard.transform.localPosition = Vector3.zero;
		
		animatedCard.transform.parent = transform;
		
		float spinAngle = 0;
		
		Vector3 cardPosition = animatedCard.transform.localPosition;
		
		float xStart = cardPosition.x;
		float yStart = cardPosition.y;
		
		cardPosition.z = zPos;
		
		Vector3 euler = animatedCard.transform.localEulerAngles;
		
		
		BBAnimationHelper.lerpMe(this, time, delegate(float lerpValue) {
			
			// A curve value of 1 puts the card at its start offset, and 0 puts it at this object's
			// origin.
			cardPosition.x = xCurve.Evaluate(lerpValue) * xStart;
			cardPosition.y = yCurve.Evaluate(lerpValue) * yStart;
			
			animatedCard.transform.localPosition = cardPosition;
			
			animatedCard.transform.localScale = Vector3.one * scaleCurve.Evaluate(lerpValue);
			
			
			
			// With spinAmount 720, the card makes two full turns over the animation.
			spinAngle = Mathf.Lerp(0f, spinAmount, lerpValue);
			euler.z = spinAngle;
			animatedCard.transform.localEulerAngles = euler;	
			
			
		}, delegate() {
			animatedCard.SetActive(false);
			
			hitEffect.gameObject.SetActive(true);
			hitEffect.Play(true);
			
			BBSoundFX.instance.playSound(soundName);
			
			BBTradingCardController.instance.finishAnimatedCard();
			
		});
		
	}
	
}
