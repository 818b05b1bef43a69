/*
 * Configures spawns at random points in the box between two transforms, whose positions are read
 * each time Configure runs.
 */
using UnityEngine;


namespace PelsaLio.Spawner
{
    public class SpawnerBoxPosition : MonoBehaviour, ISpawnParamatersConfigurator
    {
        public Transform PositionFrom;
        public Transform PositioTo;

        public void Configure(SpawnParameters parameters)
        {
            parameters.Position = new SpawnParameters.BoxPosition(PositionFrom, PositioTo);
        }
    }
}
