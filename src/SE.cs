/*
 * Plays this object's AudioSource clip, using Play for looping clips and overlapping one-shots for
 * the others.
 */
using UnityEngine;

public class SE : MonoBehaviour {
	private AudioSource _source;

	public void playSE() {
		if (_source.loop) {
			_source.Play();
		}
		else {
			_source.PlayOneShot(_source.clip);
		}
	}

	public void stopSE() {
		_source.Stop();
	}

	private void Start() {
		_source = GetComponent<AudioSource>();
	}
}
