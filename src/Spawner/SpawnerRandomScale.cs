/*
 * Gives each spawned object a random scale between ScaleFrom and ScaleTo. Both bounds are
 * multiplied by the factor NormilizedIntensityUtils.Get returns for ScaleFactor, so the slider
 * shifts the whole range together.
 */
using UnityEngine;
using PelsaLio.Common;

namespace PelsaLio.Spawner
{
    public class SpawnerRandomScale : MonoBehaviour, ISpawnParamatersConfigurator
    {
        public Vector3 ScaleFrom = Vector3.one;
        public Vector3 ScaleTo = Vector3.one;

        [Range(0, 1)] 
        public float ScaleFactor = 0.5f;

        public void Configure(SpawnParameters parameters)
        {
            parameters.Scale = new SpawnParameters.RandomScale(ScaleFrom * NormilizedIntensityUtils.Get(ScaleFactor),
                ScaleTo * NormilizedIntensityUtils.Get(ScaleFactor));
        }
    }
}
