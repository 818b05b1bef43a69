/*
 * Destroys the object as soon as its position leaves an axis-aligned box. The box corners come
 * from the serialized transforms when they are set, and from the public points otherwise.
 */
using UnityEngine;

namespace PelsaLio.ULWP.Behaviours
{
	public class DestroyOnOutOfBox : MonoBehaviour
	{
		public Vector3 PointFrom;
		public Vector3 PointTo;
		[SerializeField] protected Transform TransformFrom;
		[SerializeField] protected Transform TransformTo;

		/// <summary>
		/// The transforms are read only once, so moving them later does not move the box.
		/// </summary>
		private void Start()
		{
			if (TransformFrom != null)
			{
				PointFrom = TransformFrom.position;
			}
			if (TransformTo != null)
			{
				PointTo = TransformTo.position;
			}
		}
		private void Update()
		{
			Vector3 curPos = transform.position;
			// PointFrom must hold the minimum on every axis and PointTo the maximum, or the object
			// is destroyed at once; a point exactly on a face counts as inside.
			if (curPos.y < PointFrom.y
				|| curPos.y > PointTo.y
				|| curPos.x < PointFrom.x
				|| curPos.x > PointTo.x
				|| curPos.z < PointFrom.z
				|| curPos.z > PointTo.z
				)
			{
				Destroy(gameObject);
			}
		}
	}
}
