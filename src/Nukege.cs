/*
 * Drops a hair: each frame it moves along its own axes by a velocity that gains (-0.01, -0.08) per
 * second, spins with that velocity, and is destroyed past x -4 or y -5.
 */
using UnityEngine;

public class Nukege : MonoBehaviour {


	SpriteRenderer _renderer;
	
	float alpha;
	Vector3 moving;
	Vector3 addMoving;
	
	// Use this for initialization
	void Start () {
		_renderer = GetComponent<SpriteRenderer>();
		alpha = 0.0f;
		moving = new Vector3(0.000f, 0.00f, 0.0f);
		addMoving = new Vector3(-0.01f, -0.08f, 0.0f);
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(moving);
		moving += addMoving * Time.deltaTime;
		
		transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), moving.x * 20.0f);
		
		if (transform.position.x < -4.0f || transform.position.y < -5.0f) Destroy (gameObject);
	}
}
