/*
 * Both methods have empty bodies, so the component has no effect.
 */
using UnityEngine;

namespace PelsaLio.ULWP.Behaviours
{
	public class ParallaxBehaviour : MonoBehaviour
	{
		private void Start()
		{

		}
		
		private void Update()
		{

		}
	}
}
