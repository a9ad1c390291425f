// Stand-in for the path follower splineMove of the waypoint plugin, not its code: a straight path,
// along which it moves its object forward while enabled.
using UnityEngine;

namespace SWS
{
	public class splineMove : MonoBehaviour
	{
		public float speed = 5f;

		void Update()
		{
			transform.Translate(Vector3.forward * speed * Time.deltaTime);
		}
	}
}
