using System;
using UnityEngine;

/// <summary>
/// Opens (scales to one) or closes (scales to zero) its object over a short time.
/// </summary>
public class UIScaleAnimation : MonoBehaviour {

	private float scale = 1, target = 1;

	public void open () {
		target = 1;
	}

	public void close () {
		target = 0;
	}

	void Update () {
		float step = Time.deltaTime / 0.3f;
		scale = Math.Clamp (target, scale - step, scale + step);
		transform.localScale = new Vector3 (scale, scale, scale);
	}
}
