/*
 * Holds a serialized list of prototypes, each tagged with an id, and hands them out by random
 * pick, by index or by id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PelsaLio.Spawner
{
    public class SpawnerPrototypes : MonoBehaviour,  IPtototypesProvider
    {
        [System.Serializable]
        public class Prototype
        {
            public string id;
            public GameObject prototype;
        }
        
        [SerializeField]
        protected List<Prototype> prototypes = new List<Prototype>();

        public List<Prototype> Prototypes => prototypes;

        public GameObject GetRandom()
        {
            // The upper bound is excluded, so every entry from 0 to Count-1 can be picked with an
            // equal chance.
            return Prototypes[Random.Range(0, Count())].prototype;
        }

        public int Count()
        {
            return Prototypes.Count;
        }

        public GameObject Get(int index)
        {
            return Prototypes[index].prototype;
        }
        
        /// <summary>
        /// A linear search that returns the first entry whose id matches. A duplicated id hides
        /// later entries with the same id, and null comes back when none matches.
        /// </summary>
        public GameObject Get(string id)
        {
            foreach (var prototype in Prototypes)
            {
                if(prototype.id.Equals(id))
                    return prototype.prototype;
            }

            return null;
        }
    }
}
