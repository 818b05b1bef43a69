/*
 * Gives each spawned object a random sprite from the list, set on the first SpriteRenderer found
 * on the object or its children.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PelsaLio.Spawner
{
    public class SpawnerRandomSprite : MonoBehaviour, ISpawnedObjectConfigurator
    {
        public List<Sprite> Sprites = new List<Sprite>();


        public void Configure(GameObject spawnedObject)
        {
            spawnedObject.GetComponentInChildren<SpriteRenderer>().sprite = Sprites[Random.Range(0, Sprites.Count)];
        }
    }
}
