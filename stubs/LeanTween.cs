// Stand-in for the LeanTween tweening library: the two tweens that the scripts start. Each runs as
// a component on the tweened object, advanced every frame with scaled time.
using System;
using UnityEngine;

public static class LeanTween
{
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		var transform = gameObject.transform;
		return LTDescr.Run(gameObject, transform.localScale, to, time, value => transform.localScale = value);
	}

	public static LTDescr moveY(GameObject gameObject, float to, float time)
	{
		var transform = gameObject.transform;
		var from = transform.position;
		return LTDescr.Run(gameObject, from, new Vector3(from.x, to), time, value =>
		{
			var position = transform.position;
			position.y = value.y;
			transform.position = position;
		});
	}
}

public class LTDescr : MonoBehaviour
{
	Vector3 from, to;
	float time, elapsed;
	int legs = 1;
	Action<Vector3> apply;

	internal static LTDescr Run(GameObject gameObject, Vector3 from, Vector3 to, float time, Action<Vector3> apply)
	{
		var tween = gameObject.AddComponent<LTDescr>();
		tween.from = from;
		tween.to = to;
		tween.time = time;
		tween.apply = apply;
		return tween;
	}

	// There and back, that many times.
	public LTDescr setLoopPingPong(int loops)
	{
		legs = loops * 2;
		return this;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		var done = Math.Min(elapsed / time, legs);
		var leg = (int)done;
		var part = done - leg;
		apply(from + (to - from) * (leg % 2 == 0 ? part : 1 - part));
		if (done >= legs)
			Destroy(this);
	}
}
