using UnityEngine;

namespace Alrelix {
	public enum FollowType { Once }

	public enum FollowDirection { Forward }

	public class PathData {
		public Vector3 startPoint;
		public Vector3 endPoint;
		public Vector3[] points;
	}

	public class WaypointManager : MonoBehaviour {
		public static WaypointManager instance;

		void Awake () {
			instance = this;
		}

		/// <summary>
		/// The path is the child of that name; its waypoints are that child's children, in order.
		/// </summary>
		public PathData GetPathData( string name ) {
			var path = transform.Find( name );
			var data = new PathData();
			data.points = new Vector3[path.childCount];
			for ( int i = 0; i < data.points.Length; i++ )
				data.points[i] = path.GetChild( i ).position;
			data.startPoint = data.points[0];
			data.endPoint = data.points[data.points.Length - 1];
			return data;
		}
	}

	public static class PathExtensions {
		public static PathFollower FollowPath( this Transform transform, string name, float speed, FollowType type, FollowDirection direction ) {
			var follower = transform.gameObject.AddComponent<PathFollower>();
			follower.points = WaypointManager.instance.GetPathData( name ).points;
			follower.speed = speed;
			return follower;
		}
	}

	/// <summary>
	/// Moves its object along the points at speed units a second, and stops at the last one.
	/// </summary>
	public class PathFollower : MonoBehaviour {
		internal Vector3[] points;
		internal float speed;
		private int next;
		private bool flip;

		/// <summary>
		/// Mirrors the object to face the way it moves.
		/// </summary>
		public PathFollower Flip( bool flip ) {
			this.flip = flip;
			return this;
		}

		void Update () {
			var offset = this.points[this.next] - transform.position;
			var distance = (float)System.Math.Sqrt( offset.sqrMagnitude );
			var step = this.speed * Time.deltaTime;

			if ( this.flip && offset.x != 0 ) {
				var scale = transform.localScale;
				scale.x = System.Math.Abs( scale.x ) * System.Math.Sign( offset.x );
				transform.localScale = scale;
			}

			if ( distance > step ) {
				transform.position += offset * ( step / distance );
			} else {
				transform.position = this.points[this.next];
				if ( ++this.next == this.points.Length )
					Destroy( this );
			}
		}
	}
}
