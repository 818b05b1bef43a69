using UnityEngine;

namespace PelsaLio.Spawner
{
    /// <summary>
    /// Source of the prototypes that a Spawner clones when no parameters name one.
    /// </summary>
    public interface IPtototypesProvider
    {
        GameObject GetRandom();
    }
}
