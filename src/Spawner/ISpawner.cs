namespace PelsaLio.Spawner
{
    /// <summary>
    /// A component that spawns objects; Spawner is the one implementation.
    /// </summary>
    public interface ISpawner
    {
    }
}
