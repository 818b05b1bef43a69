/*
 * Places spawns on the surface of a sphere of radius R around where the Position transform is when
 * Configure runs.
 */
using UnityEngine;


namespace PelsaLio.Spawner
{
    public class SpawnerSpherePosition : MonoBehaviour, ISpawnParamatersConfigurator
    {
        public Transform Position;
        public float R;

        public void Configure(SpawnParameters parameters)
        {
            parameters.Position = new SpawnParameters.SpherePosition(Position, R);
        }
    }
}
