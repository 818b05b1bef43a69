using UnityEngine;

namespace PelsaLio.Spawner
{
    /// <summary>
    /// Adjusts each clone after the Spawner has placed it.
    /// </summary>
    public interface ISpawnedObjectConfigurator
    {
        void Configure(GameObject spawnedObject);
    }
}
