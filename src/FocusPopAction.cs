/*
 * Swings a UI element on an ellipse around its starting position, with radii from movePos; move
 * shows and starts it, and hide stops and deactivates it.
 */
using UnityEngine;

public class FocusPopAction : MonoBehaviour {

	public Vector3 movePos;

	private const float PI2 = 2.0f*Mathf.PI;
	private RectTransform rectTransform;
	private Vector3 firstPos;

	private bool moveEnabled = false;
	private float rad = 0;

	void Start () {

	}

	public void hide() {
		moveEnabled = false;
		gameObject.SetActive(false);
	}

	public void move() {
		if(rectTransform == null) {
			rectTransform = GetComponent<RectTransform>();
			// The centre is captured only on the first move, so later calls orbit the same point.
			firstPos = rectTransform.position;
		}
		moveEnabled = true;
		gameObject.SetActive(true);
	}
	
	void Update () {
		if(!moveEnabled) return;

		rad += Time.deltaTime*6.0f;
		if(rad > PI2) rad -= PI2;

		float xx = Mathf.Cos(rad)*movePos.x;
		float yy = Mathf.Sin(rad)*movePos.y;
		rectTransform.position = firstPos + new Vector3(xx,yy,0);
	}
}
