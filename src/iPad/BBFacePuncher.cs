/*
 * Sequences fists and kapows by timing them with Invoke. punch throws fist1 with a small shake and
 * pops one kapow at 0.2 s. doublePunch throws fist2 at once and fist1 at 0.45 s with the normal
 * shake, with kapows at 0.2 s and 0.4 s. epicPunch adds a kapow at 0.75 s and, through finalSmash,
 * a second fist2 punch at 0.8 s.
 */
using UnityEngine;

public class BBFacePuncher : MonoBehaviour
{
	public BBPuncher fist1;
	public BBPuncher fist2;

	public BBFacePunchingKapow kapow1;
	public BBFacePunchingKapow kapow2;
	public BBFacePunchingKapow kapow3;

	public void punch()
	{
		this.fist1.notification = "BBCameraShakeSmall";
		this.fist1.startPunch();

		base.Invoke("startKapow1", 0.2f);
	}

	public void startKapow1()
	{
		this.kapow1.showNewKapow();
	}

	public void startKapow2()
	{
		this.kapow2.showNewKapow();
	}

	public void startKapow3()
	{
		this.kapow3.showNewKapow();
	}

	public void doublePunch()
	{
		this.fist2.notification = "BBCameraShakeSmall";
		this.fist1.notification = "BBCameraShake";

		this.fist2.startPunch();
		this.fist1.Invoke("startPunch", 0.45f);

		base.Invoke("startKapow1", 0.2f);
		base.Invoke("startKapow2", 0.4f);
	}

	public void epicPunch()
	{
		this.fist2.notification = "BBCameraShakeSmall";
		this.fist1.notification = "BBCameraShakeSmall";

		this.fist2.startPunch();
		this.fist1.Invoke("startPunch", 0.35f);
		base.Invoke("finalSmash", 0.35f);

		base.Invoke("startKapow1", 0.2f);
		base.Invoke("startKapow2", 0.4f);
		base.Invoke("startKapow3", 0.75f);
	}

	public void finalSmash()
	{
		// Each fist posts its notification when its punch lands. This switch at 0.35 s therefore
		// also applies to fist2's first punch if that punch has not landed yet.
		this.fist2.notification = "BBCameraShakeBig";
		this.fist2.Invoke("startPunch", 0.45f);
	}
}
