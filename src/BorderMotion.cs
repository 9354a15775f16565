/*
 * Only holds inspector-assigned sprite arrays and single sprites, grouped by motion, with no
 * behavior.
 */
using UnityEngine;

public class BorderMotion : MonoBehaviour {

	public Sprite[] stands;
	public Sprite[] jumps;
	public Sprite[] lands;
	public Sprite leftFall;
	public Sprite rightFall;
	public Sprite[] kanis;
	public Sprite[] prins;
}
