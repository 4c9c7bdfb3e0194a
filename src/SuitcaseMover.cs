/*
 * While control is on and the button is held, each frame puts the object's x at the pointer's
 * world x; y and z stay.
 */
using UnityEngine;

public class SuitcaseMover : MonoBehaviour
{
	public static SuitcaseMover instance;

	private bool isControlOn = true;

	void Awake()
	{
		instance = this;
	}

	public void ToggleControl(bool isOn)
	{
		isControlOn = isOn;
	}

	void Update()
	{
		if(isControlOn && Input.GetMouseButton(0))
		{
			var pos = transform.position;
			pos.x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
			transform.position = pos;
		}
	}
}
