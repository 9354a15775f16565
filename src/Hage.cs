/*
 * Keeps a row of 20 hair tufts arched over the head and thins them out under damage. setHusahusa
 * rebuilds all tufts at full health, and damage maps a horizontal position to one tuft, wearing it
 * down until Nukege is attached.
 */
using UnityEngine;

public class Hage : MonoBehaviour
{
	private GameObject[] kamitabaSprites;
	public GameObject eyemask;
	private float[] HPs;
	private int _hageLevel;

	public void setHusahusa (int hageLevel)
	{
		this._hageLevel = hageLevel;
		if (this.kamitabaSprites == null) {
			this.kamitabaSprites = new GameObject[20];
			this.HPs = new float[20];
		}
		var pos = new Vector3 ();
		for (var i = 0; i < 20; i++) {
			if (this.kamitabaSprites [i] != null) {
				Destroy(this.kamitabaSprites[i]);
			}
			this.kamitabaSprites[i] = null;
		}
		for (int i = 0; i < 20; i++) {
			this.HPs [i] = 20;

			var name = (_hageLevel == 2 || _hageLevel == 4) ? "KamitabaB" : "KamitabaA";
			var p = (GameObject)Object.Instantiate (Resources.Load (name), pos, Quaternion.identity);
			p.transform.parent = this.transform;
			// Tufts sit every 8°, from 10° for i 0 to 162° for i 19, on a radius of 3.4, with i 10
			// at the top.
			var angle = (i - 10) * 8 + 90;
			var t = angle * Mathf.PI / 180;
			pos.x = Mathf.Cos (t) * 3.4f;
			pos.y = Mathf.Sin (t) * 3.4f;
			pos.z = -2;
			p.transform.localPosition = pos;
			p.transform.localScale = new Vector3 (1, Random.Range (0.3f, 0.6f), 1);
			p.transform.localEulerAngles = new Vector3 (0, 0, Random.Range (-15f, 15f));
			this.kamitabaSprites [i] = p;
		}
	}

	public void damage (float drawCenter, float distance)
	{
		var borderDistance = distance * 100;
		// The cast truncates toward zero: drawCenter 0 maps to tuft 10, and 1.0 maps to (int)-7.5
		// + 10 = 3. Indexes outside 0..19 are ignored.
		var kamitabaIndex = (int)(drawCenter * -7.5f) + 10;
		if (kamitabaIndex < 0 || kamitabaIndex > 19) {
			return;
		}

		if (this.HPs [kamitabaIndex] <= 0) {
			return;
		}
			
		// Damage is the square of distance*100. A distance of 0.03 removes 9 of the 20 HP, so the
		// third such hit detaches the tuft.
		this.HPs [kamitabaIndex] -= borderDistance * borderDistance;
		if (this.HPs [kamitabaIndex] <= 0) {
			// The slot is cleared so a later setHusahusa does not destroy the detached tuft.
			this.kamitabaSprites [kamitabaIndex].AddComponent<Nukege> ();
			this.kamitabaSprites [kamitabaIndex] = null;
		}
	}
}
