/*
 * Runs a looping fireworks show on a notification. StartFireworks sets the active flag and calls
 * playFirework. Each call launches one randomly chosen particle system and then schedules the next
 * call after a random delay. EndFireworks and BBSectionWillChange end the loop by stopping this
 * component's coroutines and clearing the flag.
 */
using UnityEngine;

public class Fireworks : MonoBehaviour {
	public ParticleSystem[] fireworks;
	public bool fireworksAreActive;
	public float delayMax = 2.0f;
	public string soundName = "fireworksExplode";

	void Start () {
		// Registers for the section-change notification here, so a subclass that overrides
		// setupObservers still keeps it.
		BBNotificationServer.instance.addObserver(gameObject, "BBSectionWillChange");
		setupObservers();
	}

	public virtual void setupObservers () {
		BBNotificationServer.instance.addObserver(gameObject, "StartFireworks");
		BBNotificationServer.instance.addObserver(gameObject, "EndFireworks");
	}

	public void StartFireworks () {
		startParticles();
	}

	public void EndFireworks () {
		endParticles();
	}

	public void startParticles () {
		fireworksAreActive = true;
		playFirework();
	}

	public void BBSectionWillChange () {
		StopAllCoroutines();
		fireworksAreActive = false;
	}

	public void endParticles () {
		StopAllCoroutines();
		fireworksAreActive = false;
	}

	void playFirework () {
		// The spread is 80% of half the screen on each side of the centre; a 1920-wide screen
		// gives x in -768..768.
		float maxX = (Screen.width / 2.0f) * 0.8f;
		float maxY = (Screen.height / 2.0f) * 0.8f;
		Vector3 position = Vector3.zero;
		position.x = Random.Range(-maxX, maxX);
		position.y = Random.Range(-maxY, maxY);

		// Picks any element; an empty fireworks array makes this index lookup throw.
		ParticleSystem newFirework = fireworks[Random.Range(0, fireworks.Length)];
		newFirework.gameObject.transform.localPosition = position;
		newFirework.gameObject.SetActive(true);
		newFirework.Play(true);

		// The delay is in 0..delayMax, and the pitch lands between 0.75 and 1.65.
		float delay = Random.value * delayMax;
		float pitch = 1.0f + Random.Range (-0.25f, 0.65f);
		BBSoundFX.instance.playSoundWithPitch(soundName, pitch);

		// Calls itself again, so the show keeps going until the pending call is stopped.
		BBAnimationHelper.playAfterDelay(this, delay, () => {
			playFirework();
		});
	}

	public void playSound() {
		BBSoundFX.instance.playSoundWithPitch(soundName, 1.0f);
	}

	////////////////////////////////////
	// PARTICLE SYSTEM CONTROL
	////////////////////////////////////
	public void startAllSystems () {
		for (int i=0; i < fireworks.Length; i++) {
			ParticleSystem aFirework = fireworks [i];
			aFirework.gameObject.SetActive (true);
			aFirework.Play (true);
		}
	}

	public void stopAllSystems () {
		for (int i=0; i < fireworks.Length; i++) {
			ParticleSystem ps = fireworks [i];
			ps.Stop (true);
			ps.gameObject.SetActive (false);
		}
	}


}
