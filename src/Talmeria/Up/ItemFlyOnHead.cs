/*
 * Plays a short effect on the object's renderer. ShowItemFly records the start rotation and local
 * position and shows the renderer. Update then raises the object by upDistance in local space over
 * playTime, spins it and fades the alpha of the material's _Color. It hides the object once the
 * time is up.
 */
using UnityEngine;

namespace Talmeria.Up
{
public class ItemFlyOnHead : UpBehaviour {

	public float rotationSpeed = 1.2f;
	public float fadeOutSpeed = 1.0f;
	public float upDistance = 25.0f;
	public float playTime = 0.8f;
	public bool destroyThisObject = true;

	bool isShow = false;
	float curTime = 0.0f;
	Vector3 startAngle;
	Vector3 startPos;
	Vector3 endPos;

	// Use this for initialization
	void Start () {
		isShow = false;
		GetComponent<Renderer>().enabled = false;
	}

	public void ShowItemFly()
	{
		GetComponent<Renderer>().enabled = true;
		isShow = true;
		curTime = 0.0f;
		startAngle = transform.eulerAngles;
		startPos = transform.localPosition;

		endPos = new Vector3(startPos.x, startPos.y + upDistance, startPos.z);

	}

	public void HideItemFly()
	{
		isShow = false;
		GetComponent<Renderer>().enabled = false;
	}

	// Update is called once per frame
	void Update () {
		if(isShow == false)
			return;

		transform.localPosition = Vector3.Lerp(startPos, endPos, curTime / playTime);
		// rotationSpeed counts turns per second around Y: 1.2 gives 432 degrees per second.
		startAngle.y += (Time.deltaTime * rotationSpeed * 360.0f);
		transform.eulerAngles = startAngle;

		Color col = GetComponent<Renderer>().material.GetColor("_Color");
		col.a = Mathf.Lerp(1.0f, 0.0f ,curTime / playTime);
		GetComponent<Renderer>().material.SetColor("_Color", col);

		// The check runs before curTime advances, so the last drawn frame already has t ≥ 1 (fully
		// raised and transparent).
		if(curTime >= playTime)
		{
			HideItemFly();
		}
		curTime += Time.deltaTime;
	}
}
}
