/*
 * Swings the object between two Euler offsets applied on top of its starting rotation, repeating
 * every Period seconds. Each frame maps the elapsed time to a 0..1 weight and rotates by
 * RotationFrom plus that fraction of the span to RotationTo. Each setter refreshes the cached
 * start and span.
 */
using UnityEngine;

namespace PelsaLio.ULWP.Behaviours
{
	public class PendulumRotation : MonoBehaviour
	{
		public enum EWorkType
		{
			LINEAR,
			SIN
		}
		
		public float Period
		{ 
			get
			{
				return period;
			}
			set
			{
				period = value;
				onRotationValuesUpdate();
			}
		}
		public Vector3 RotationFrom
		{
			get
			{
				return rotationFrom;
			}
			set
			{
				rotationFrom = value;
				onRotationValuesUpdate();
			}
		}
		public Vector3 RotationTo
		{
			get
			{
				return rotationTo;
			}
			set
			{
				rotationTo = value;
				onRotationValuesUpdate();
			}
		}
		public EWorkType WorkType
		{
			get
			{
				return workType;
			}
			set
			{
				workType = value;
				onRotationValuesUpdate();
			}
		}

		protected void onRotationValuesUpdate()
		{
			rotationStart = RotationFrom;
			rotationLength = RotationTo - RotationFrom;
		}

		protected Quaternion baseRotation;
		protected Vector3 rotationStart;
		protected Vector3 rotationLength;

		protected float lifeTime;
		[SerializeField] protected float period = 1f;
		[SerializeField] protected Vector3 rotationFrom = Vector3.zero;
		[SerializeField] protected Vector3 rotationTo = Vector3.zero;
		[SerializeField] protected EWorkType workType = EWorkType.SIN;

		private void Start()
		{
			baseRotation = transform.rotation;

			onRotationValuesUpdate();
		}

		private void Update()
		{
			lifeTime += Time.deltaTime;
			// The argument is the phase within the cycle, in the range 0..1; with Period 2 and 3 s
			// elapsed, it is 0.5.
			var normalizedRotation = getNormalizedRotation(lifeTime % Period / Period);

			// Resetting to baseRotation before each Rotate keeps the offsets from adding up across
			// frames.
			transform.rotation = baseRotation;
			transform.Rotate(rotationStart + rotationLength * normalizedRotation);
		}

		protected virtual float getNormalizedRotation(float normilizedTime)
		{
			switch (WorkType)
			{
				case EWorkType.LINEAR:

					if (normilizedTime < .5f)
					{
						return normilizedTime * 2f;
					}
					return 1f - (normilizedTime - .5f) * 2f;

				case EWorkType.SIN:

					// The sine weight starts at 0.5 and peaks at 1 after a quarter period, so
					// motion begins midway between the two rotations.
					return .5f + Mathf.Sin(Mathf.PI * 2f * normilizedTime) / 2f;

			}
			return normilizedTime;
		}
	}
}
