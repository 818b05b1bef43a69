/*
 * Gives spawned objects a random rotation: each enabled axis gets an angle from 0 to 360 degrees,
 * drawn per object, and disabled axes stay at 0.
 */
using UnityEngine;

namespace PelsaLio.Spawner
{
    public class SpawnerRandomRotation : MonoBehaviour, ISpawnParamatersConfigurator
    {
        public bool RotateX;
        public bool RotateY;
        public bool RotateZ;

        public void Configure(SpawnParameters parameters)
        {
            var rot1 = new Vector3(0, 0, 0);
            var rot2 = new Vector3(RotateX ? 360 : 0, RotateY ? 360 : 0, RotateZ ? 360 : 0);
            parameters.Rotation = new SpawnParameters.RandomRotation(rot1, rot2);
        }
    }
}
