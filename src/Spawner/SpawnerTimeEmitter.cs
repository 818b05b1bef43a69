/*
 * Spawns objects at a steady rate of BaseIntensity per second, scaled by factors derived from
 * Intensity and Count. Fractional objects carry over between frames.
 */
using PelsaLio.Common;
using UnityEngine;

namespace PelsaLio.Spawner
{
    public class SpawnerTimeEmitter : SpawnerEmitter
    {
        [Tooltip("objects per second")]
        public float BaseIntensity = 1;

        protected float currentIntensity;
        protected float currentSum;

        protected override void Awake()
        {
            base.Awake();
            onParametersUpdate();
        }
        
        protected override void onParametersUpdate()
        {
            base.onParametersUpdate();
            currentIntensity = BaseIntensity*NormilizedIntensityUtils.Get(Intensity)*NormilizedIntensityUtils.Get(Count);
        }

        // Update is called once per frame
        void Update()
        {
            currentSum += Time.deltaTime * currentIntensity;
            // Example: a rate of 2.5 per second and a 0.5 s frame add 1.25, so one object spawns
            // and 0.25 is kept. A sum of exactly 1 waits for the next frame.
            if (currentSum > 1)
            {
                int newObjectsCount = (int) currentSum;
                Spawner.Spawn(newObjectsCount);
                currentSum -= newObjectsCount;
            }
        }
    }
}
