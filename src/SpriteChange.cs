/*
 * Puts a sprite from a shared array on this object's SpriteRenderer or on another object's. It can
 * also report which array entry a target currently shows, returning -1 when the target has no
 * renderer or no match.
 */
using UnityEngine;

public class SpriteChange : MonoBehaviour {
	public Sprite[] sprites;
	private SpriteRenderer _renderer;

	public void setSprite(int index) {
		if (_renderer == null) {
			_renderer = GetComponent<SpriteRenderer>();
		}
		_renderer.sprite = sprites[index];
	}

	public void setSpriteTo(GameObject target, int index) {
		var renderer = target.GetComponent<SpriteRenderer>();
		if (renderer == null) {
			return;
		}
		renderer.sprite = sprites[index];
	}

	public int getSpriteIndex(GameObject target) {
		var renderer = target.GetComponent<SpriteRenderer>();
		if (renderer == null) {
			return -1;
		}
		for (int i = 0; i < sprites.Length; i++) {
			if (renderer.sprite == sprites[i]) {
				return i;
			}
		}
		return -1;
	}
}
