/*
 * Invokes BackEvent on each frame in which the Escape key goes down.
 */
using UnityEngine;
using UnityEngine.Events;

public class BackButtonHandler : MonoBehaviour
{
	public UnityEvent BackEvent = new UnityEvent();

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			BackEvent.Invoke();
		}
	}
}
