/*
 * Base for components that drive a Spawner over time. The setters clamp Intensity and Count to the
 * range 0 to 1, then call onParametersUpdate so subclasses can recompute their cached rates.
 */
using UnityEngine;

namespace PelsaLio.Spawner
{
    public abstract class SpawnerEmitter : MonoBehaviour
    {
        [SerializeField]
        protected Spawner spawner;

        [SerializeField, Range(0f, 1f)]
        protected float intensity = 0.5f;
        
        [SerializeField, Range(0f, 1f)]
        protected float count = 0.5f;


        public virtual float Intensity
        {
            get => intensity;
            set { 
                // Out-of-range values are clamped, so setting 1.5 stores 1 and setting -2 stores
                // 0.
                intensity = Mathf.Clamp(value, 0, 1);
                onParametersUpdate();
            }
        }

        public virtual float Count
        {
            get => count;
            set { 
                count = Mathf.Clamp(value, 0, 1);
                onParametersUpdate();
            }
        }
        
        public Spawner Spawner
        {
            get => spawner;
            set
            {
                spawner = value;
                onParametersUpdate();
            }
        }
        

        protected virtual void Awake()
        {
            if (Spawner == null)
            {
                // Searches this object and its ancestors. Assigning through the property also
                // triggers onParametersUpdate.
                Spawner = GetComponentInParent<Spawner>();
            }
        }

        protected virtual void onParametersUpdate()
        {
            
        }
    }
}
