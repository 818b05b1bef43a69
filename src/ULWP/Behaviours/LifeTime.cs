/*
 * Destroys the object once the summed frame times exceed lifeTime seconds, so just over 1 s by
 * default.
 */
using UnityEngine;

namespace PelsaLio.ULWP.Behaviours
{
	public class LifeTime : MonoBehaviour
	{
		protected float timePassed;
		[SerializeField] protected float lifeTime = 1f;

		private void Update()
		{
			timePassed += Time.deltaTime;
			if (timePassed > lifeTime)
			{
				Destroy(gameObject);
			}
		}
	}
}
