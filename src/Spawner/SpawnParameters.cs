/*
 * Describes how one spawned object is placed, turned, scaled and chosen, using four optional
 * strategy slots. Each slot is an abstract class with constant and random variants. Spawner asks
 * each set slot once per object, so random strategies give every object its own value. A null slot
 * makes the spawner fall back to another source or leave that property as the clone has it. Random
 * variants draw from Unity's global Random generator.
 */
using System.Collections.Generic;
using UnityEngine;
using DateTime = System.DateTime;

namespace PelsaLio.Spawner
{
    public class SpawnParameters
    {
        /// <summary>
        /// Each slot starts null, and the last assignment before Spawn reads it is the one used.
        /// </summary>
        public APosition Position { get; set; }
        public ARotation Rotation { get; set; }
        public AScale Scale { get; set; }
        public APrototype Prototype { get; set; }

        public abstract class APosition
        {
            public abstract Vector3 GetPosition();
        }

        public class PointPosition : APosition
        {
            protected Vector3 position;

            public PointPosition(Vector3 position)
            {
                this.position = position;
            }

            public override Vector3 GetPosition()
            {
                return position;
            }
        }
        
        /// <summary>
        /// Reads the transform's position on every call, so spawns follow the transform if it
        /// moves.
        /// </summary>
        public class TransformPosition : APosition
        {
            protected Transform transform;

            public TransformPosition(Transform transform)
            {
                this.transform = transform;
            }

            public override Vector3 GetPosition()
            {
                return transform.position;
            }
        }

        /// <summary>
        /// Picks a random point in the axis-aligned box spanned by two corners, drawing each axis
        /// separately.
        /// </summary>
        public class BoxPosition : APosition
        {
            protected Vector3 basePosition;
            protected Vector3 boxSize;

            public BoxPosition(Vector3 point1, Vector3 point2)
            {
                init(point1, point2);
            }

            public BoxPosition(Transform point1, Transform point2)
            {
                init(point1.position, point2.position);
            }

            protected void init(Vector3 point1, Vector3 point2)
            {
                basePosition = point1;
                // The size may be negative on any axis; the sum in GetPosition still lands between
                // the corners. Example: point1 (0,0,0) and point2 (2,-4,0) give x in [0,2], y in
                // [-4,0] and z always 0.
                boxSize = point2 - point1;
                // Reseeds Unity's global random generator from the current time on each
                // construction, which also changes the sequence seen by every other user of
                // Random.
                Random.InitState((int) DateTime.Now.Ticks);
            }

            public override Vector3 GetPosition()
            {
                return new Vector3(basePosition.x + Random.value * boxSize.x,
                    basePosition.y + Random.value * boxSize.y, basePosition.z + Random.value * boxSize.z);
            }
        }

        /// <summary>
        /// Returns points on the sphere's surface, always exactly radius from the centre, since
        /// Random.onUnitSphere has length one. A radius of zero always returns the centre.
        /// </summary>
        public class SpherePosition : APosition
        {
            protected float radius;
            protected Vector3 position;

            public SpherePosition(Vector3 position, float radius)
            {
                this.position = position;
                this.radius = radius;
            }

            /// <summary>
            /// Copies the transform's position once at construction, unlike TransformPosition.
            /// </summary>
            public SpherePosition(Transform transform, float radius)
            {
                this.position = transform.position;
                this.radius = radius;
            }

            public override Vector3 GetPosition()
            {
                return position + Random.onUnitSphere * radius;
            }
        }

        public abstract class ARotation
        {
            public abstract Vector3 GetRotation();
        }

        public class ConstantRotation : ARotation
        {
            protected Vector3 rotation;

            public ConstantRotation(Vector3 rotation)
            {
                this.rotation = rotation;
            }

            public override Vector3 GetRotation()
            {
                return rotation;
            }
        }

        public class RandomRotation : ARotation
        {
            protected Vector3 startRotation;
            protected Vector3 size;

            public RandomRotation(Vector3 rot1, Vector3 rot2)
            {
                startRotation = rot1;
                // Each Euler angle is drawn separately. Example: rot1 (0,0,0) and rot2 (0,360,0)
                // yield a random y angle from 0 to 360, with x and z fixed at 0.
                size = rot2 - rot1;
            }

            public override Vector3 GetRotation()
            {
                return new Vector3(startRotation.x + Random.value * size.x, startRotation.y + Random.value * size.y,
                    startRotation.z + Random.value * size.z);
            }
        }

        public abstract class AScale
        {
            public abstract Vector3 GetScale();
        }

        public class ConstantScale : AScale
        {
            protected Vector3 scale;

            public ConstantScale(Vector3 scale)
            {
                this.scale = scale;
            }

            public override Vector3 GetScale()
            {
                return scale;
            }
        }

        public class RandomScale : AScale
        {
            protected Vector3 startScale;
            protected Vector3 size;

            public RandomScale(Vector3 scaleFrom, Vector3 scaleTo)
            {
                startScale = scaleFrom;
                size = scaleTo - scaleFrom;
            }

            public override Vector3 GetScale()
            {
                // Each axis uses its own random value, so scaleFrom (1,1,1) and scaleTo (2,2,2)
                // can produce (1.3,1.9,1.1); proportions are not kept.
                return new Vector3(startScale.x + Random.value * size.x, startScale.y + Random.value * size.y,
                    startScale.z + Random.value * size.z);
            }
        }

        public abstract class APrototype
        {
            public abstract GameObject GetPrototype();
        }

        public class SinglePrototype : APrototype
        {
            protected GameObject prototype;

            public SinglePrototype(GameObject prototype)
            {
                this.prototype = prototype;
            }

            public override GameObject GetPrototype()
            {
                return prototype;
            }
        }

        public class RandomFromListPrototype : APrototype
        {
            protected List<GameObject> prototypes;

            public RandomFromListPrototype(List<GameObject> prototypes)
            {
                this.prototypes = prototypes;
            }

            public override GameObject GetPrototype()
            {
                // Random.Range with int bounds excludes the upper bound, so every index from 0 to
                // Count-1 has an equal chance.
                return prototypes[Random.Range(0, prototypes.Count)];
            }
        }

        public class RandomFromProviderPrototype : APrototype
        {
            protected IPtototypesProvider prototypesProvider;

            public RandomFromProviderPrototype(IPtototypesProvider prototypesProvider)
            {
                this.prototypesProvider = prototypesProvider;
            }

            public override GameObject GetPrototype()
            {
                return prototypesProvider.GetRandom();
            }
        }

    }
}
