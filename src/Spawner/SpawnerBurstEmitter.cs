/*
 * Fires a burst each time an accumulated timer passes a period. The count range and the period are
 * scaled by factors derived from the emitter's Count and Intensity.
 */
using PelsaLio.Common;
using UnityEngine;

namespace PelsaLio.Spawner
{
    public class SpawnerBurstEmitter : SpawnerEmitter
    {
        protected float currentPeriodicity;
        protected int currentCountFrom;
        protected int currentCountTo;
        protected float currentTime;
        public float Periodicity = 1;
        public int CountFrom = 1;
        public int CountTo = 1;
      
        protected override void Awake()
        {
            base.Awake();
            // Recomputes the derived values from the inspector fields, which are set without
            // passing through the property setters.
            onParametersUpdate();
        }
        
        /// <summary>
        /// The intensity result scales the counts, which are then truncated to int.
        /// </summary>
        protected override void onParametersUpdate()
        {
            base.onParametersUpdate();
            // The cast truncates toward zero: CountFrom 3 at a factor of 0.9 gives 2.7, stored as
            // 2.
            currentCountFrom = (int) (CountFrom * NormilizedIntensityUtils.Get(Count));
            currentCountTo = (int) (CountTo * NormilizedIntensityUtils.Get(Count));
            currentPeriodicity = Periodicity * NormilizedIntensityUtils.Get(Intensity);
        }

        // Update is called once per frame
        void Update()
        {
            currentTime += Time.deltaTime;

            if (currentTime > currentPeriodicity)
            {
                // Subtracting keeps the overshoot: with a period of 0.5 and a time of 0.6, 0.1
                // carries toward the next burst. At most one burst fires per frame.
                currentTime -= currentPeriodicity;
                // Integer Random.Range excludes the upper bound, so a burst holds currentCountFrom
                // up to currentCountTo minus one objects.
                Spawner.Spawn(Random.Range(currentCountFrom, currentCountTo));
            }
        }
    }
}
