namespace PelsaLio.Spawner
{
    /// <summary>
    /// Fills parts of the parameters that a Spawner uses for each spawn batch.
    /// </summary>
    public interface ISpawnParamatersConfigurator
    {
        void Configure(SpawnParameters parameters);
    }
}
