/*
 * Plays a springy bounce on its transform. Over boingTime it samples ringCurve and uses the value
 * to blend position, Euler angles and scale between a rest pose and a boing pose. The blend is not
 * clamped, so curve values below 0 or above 1 push the transform past either pose.
 */
using UnityEngine;

public class BoingyWidget : MonoBehaviour
{
	public AnimationCurve ringCurve = null;
	public Vector3 restPosition = Vector3.zero;
	public Vector3 restOilers = Vector3.zero;
	public Vector3 restScale = Vector3.one;
	public Vector3 boingPosition = Vector3.zero;
	public Vector3 boingOilers = Vector3.zero;
	public Vector3 boingScale = Vector3.one;
	public float boingTime = 1.0f;

	private bool animateMode = false;
	private float animateTime = 0.0f;
	
	void Awake ()
	{
		this.moveToLerpPosition( 0.0f );
	}

	public void boing()
	{
		this.moveToLerpPosition( 0.0f );
		this.animateMode = true;
		this.animateTime = 0.0f;
	}

	/// <summary>
	/// A curve value of -0.7 with rest x 0 and boing x 10 puts x at -7.
	/// </summary>
	public void moveToLerpPosition( float lerpValue )
	{
		float lerp = this.ringCurve.Evaluate( lerpValue );

		this.transform.localPosition = this.lerpNoClamp( this.restPosition , this.boingPosition , lerp );
		this.transform.localEulerAngles = this.lerpNoClamp( this.restOilers , this.boingOilers , lerp ); 
		this.transform.localScale = this.lerpNoClamp( this.restScale , this.boingScale , lerp );
	}
	
	public void Update ()
	{
		if( this.animateMode == true )
		{
			// Once the elapsed time passes boingTime, the pose is set from the curve's value at 1
			// and the animation stops. Time advances after sampling, so the first frame samples 0.
			if( this.animateTime > this.boingTime )
			{
				this.moveToLerpPosition( 1.0f );
				this.animateMode = false;
				return;
			}
			else
			{
				this.moveToLerpPosition( Mathf.InverseLerp( 0.0f , this.boingTime , this.animateTime ) );
			}
			
			this.animateTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// setRestPosition and setBoingPosition record the current transform as the two poses.
	/// </summary>
	public void setRestPosition()
	{
		this.restPosition = this.transform.localPosition;
		this.restOilers = this.transform.localEulerAngles;
		this.restScale = this.transform.localScale;
	}

	public void setBoingPosition()
	{
		this.boingPosition = this.transform.localPosition;
		this.boingOilers = this.transform.localEulerAngles;
		this.boingScale = this.transform.localScale;
	}

	public void gotoBoingPosition()
	{
		this.transform.localPosition = this.boingPosition;
		this.transform.localEulerAngles = this.boingOilers;
		this.transform.localScale = this.boingScale;
	}

	/// <summary>
	/// Rebuilds the default curve: flat-tangent keys that swing to 1, -0.7, 0.5, -0.25 and 0.1
	/// before returning to 0, so the bounce ends at the rest pose.
	/// </summary>
	public void resetAnimationCurve()
	{
		this.ringCurve = new AnimationCurve();
		this.ringCurve.AddKey(new Keyframe(0,0,0,0));
		this.ringCurve.AddKey(new Keyframe(0.2f,1,0,0));
		this.ringCurve.AddKey(new Keyframe(0.4f,-0.7f,0,0));
		this.ringCurve.AddKey(new Keyframe(0.6f,0.5f,0,0));
		this.ringCurve.AddKey(new Keyframe(0.8f,-0.25f,0,0));
		this.ringCurve.AddKey(new Keyframe(0.9f,0.1f,0,0));
		this.ringCurve.AddKey(new Keyframe(1,0,0,0));


	}

	public float lerpNoClamp( float start , float end , float lerpValue )
	{
		float range = (end - start) * lerpValue;
		return start + range;
	}

	public Vector3 lerpNoClamp( Vector3 start, Vector3 end , float lerpValue )
	{
		return new Vector3( this.lerpNoClamp( start.x , end.x , lerpValue ) , this.lerpNoClamp( start.y , end.y , lerpValue ) , this.lerpNoClamp( start.z , end.z , lerpValue ) );
	}
}
