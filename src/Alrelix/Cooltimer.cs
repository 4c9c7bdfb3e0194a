/*
 * Counts a cooldown down each frame, then invokes the callback and destroys itself; Set reuses any
 * timer already on the object, replacing its time and callback.
 */
using UnityEngine;

namespace Alrelix {
	public class Cooltimer : MonoBehaviour {
		public float cooltime;
		public System.Action onFinished;

		public static Cooltimer Set( Component component, float cooltime, System.Action onFinished ) {
			var tCooltimer = component.GetComponent<Cooltimer>();
			if ( tCooltimer == null )
				tCooltimer = component.gameObject.AddComponent<Cooltimer>();

			tCooltimer.cooltime = cooltime;
			tCooltimer.onFinished = onFinished;

			return tCooltimer;

		}

		void Update () {
			// Clamped at zero so it never goes negative.
			this.cooltime = Mathf.Max( 0, this.cooltime - Time.smoothDeltaTime );

			if ( this.cooltime <= 0 ) {
				if ( this.onFinished != null )
					this.onFinished();

				Destroy(this);
			}
		}
	}
}
