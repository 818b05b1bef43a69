/*
 * Destroys the object when one coordinate of its position passes Value: below it for LESS, above
 * it for MORE. Start picks the axis and direction once and stores the test as a delegate that
 * Update calls each frame.
 */
using UnityEngine;

namespace PelsaLio.ULWP.Behaviours
{
	public class DestroyOnOutOfPlane : MonoBehaviour
	{
		
		public enum EPlane
		{
			X,
			Y,
			Z
		}
		public enum EWorkType
		{
			MORE,
			LESS
		}

		public EPlane Plane = EPlane.Y;
		public EWorkType WorkType = EWorkType.LESS;
		public float Value = -10;
		
		protected delegate bool CheckCondition();

		protected CheckCondition condition;

		private void Update()
		{
			if (condition())
			{
				Destroy(gameObject);
			}
		}

		/// <summary>
		/// Plane and WorkType are read only here, but each lambda reads Value on every call, so
		/// later changes to Value still take effect.
		/// </summary>
		private void Start()
		{
			switch (Plane)
			{
				case EPlane.X:
					if (WorkType == EWorkType.LESS)
					{
						condition = () => transform.position.x < Value;
					}
					else
					{
						condition = () => transform.position.x > Value;
					}
					break;
				case EPlane.Y:
					if (WorkType == EWorkType.LESS)
					{
						condition = () => transform.position.y < Value;
					}
					else
					{
						condition = () => transform.position.y > Value;
					}
					break;
				case EPlane.Z:
					if (WorkType == EWorkType.LESS)
					{
						condition = () => transform.position.z < Value;
					}
					else
					{
						condition = () => transform.position.z > Value;
					}
					break;
			}
		}
	}
}
