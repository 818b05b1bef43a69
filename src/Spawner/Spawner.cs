/*
 * Creates copies of prototype GameObjects and sets their position, rotation and scale from layered
 * sources. Each Spawn call first lets every parameter configurator fill a fresh SpawnParameters.
 * Then, per object, each property comes from the caller's parameters if set, otherwise from that
 * configured set. Every object configurator then runs on the result. Start gathers both kinds of
 * configurator, plus a prototype provider if none was assigned, from this object and its children.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PelsaLio.Spawner
{
    public class Spawner : MonoBehaviour, ISpawner
    {
        protected List<ISpawnParamatersConfigurator> spawnParametersConfigrators;
        protected List<ISpawnedObjectConfigurator> spawnedObjectConfigurators;

        [SerializeField]
        protected IPtototypesProvider prototypesProvider;

        protected string LOG_TAG
        {
            get
            {
                return "Spawner {" + this.name + "}: ";
            }
        }
        
        /// <summary>
        /// Created on first access, so code can add configurators before Start runs.
        /// </summary>
        public List<ISpawnParamatersConfigurator> SpawnParametersConfigrators
        {
            get
            {
                if (spawnParametersConfigrators == null)
                {
                    spawnParametersConfigrators = new List<ISpawnParamatersConfigurator>();
                }

                return spawnParametersConfigrators;
            }
        }

        public List<ISpawnedObjectConfigurator> SpawnedObjectConfigurators
        {
            get
            {
                if (spawnedObjectConfigurators == null)
                {
                    spawnedObjectConfigurators = new List<ISpawnedObjectConfigurator>();
                }

                return spawnedObjectConfigurators;
            }
        }

        public IPtototypesProvider PrototypesProvider
        {
            get => prototypesProvider;
            set => prototypesProvider = value;
        }

        /// <summary>
        /// The base version clones with Instantiate, so the copy keeps the prototype's own
        /// transform until the steps in Spawn change it.
        /// </summary>
        protected virtual GameObject ClonePrototype(GameObject prototype)
        {
            return Instantiate(prototype);
        }


        /// <summary>
        /// Configurators run in list order on one shared object, so a later one writing the same
        /// slot replaces an earlier one's strategy.
        /// </summary>
        protected virtual SpawnParameters getSpawnParameters()
        {
            var parameters = new SpawnParameters();

            foreach (var configrator in SpawnParametersConfigrators)
            {
                configrator.Configure(parameters);
            }

            return parameters;
        }

        public GameObject Spawn()
        {
            return Spawn(1)[0];
        }

        public List<GameObject> Spawn(int count)
        {
            return Spawn(count, null);
        }

        /// <summary>
        /// Caller parameters override the configured ones slot by slot. Passing only a Position
        /// keeps the configured rotation, scale and prototype.
        /// </summary>
        public List<GameObject> Spawn(int count, SpawnParameters parameters)
        {
            // Built once per call, but its strategies are asked again for every object, so random
            // strategies differ between objects of the same batch.
            var globalParameters = getSpawnParameters();
            var res = new List<GameObject>();
            for (int i = 0; i < count; i++)
            {
                GameObject prototype = null;
                // Prototype source order: caller parameters first, then configured parameters,
                // then a random pick from the provider.
                if (parameters != null && parameters.Prototype != null)
                {
                    prototype = parameters.Prototype.GetPrototype();
                }
                else if (globalParameters.Prototype != null)
                {
                    prototype = globalParameters.Prototype.GetPrototype();
                }
                else if (PrototypesProvider != null)
                {
                    prototype = PrototypesProvider.GetRandom();
                }
                
                var newObj = ClonePrototype(prototype);
                if (parameters != null && parameters.Position != null)
                {
                    newObj.transform.position = parameters.Position.GetPosition();
                }
                else if (globalParameters.Position != null)
                {
                    newObj.transform.position = globalParameters.Position.GetPosition();
                }

                // Rotate adds to the clone's existing rotation, inherited from the prototype,
                // rather than replacing it.
                if (parameters != null && parameters.Rotation != null)
                {
                    newObj.transform.Rotate(parameters.Rotation.GetRotation());
                }
                else if (globalParameters.Rotation != null)
                {
                    newObj.transform.Rotate(globalParameters.Rotation.GetRotation());
                }

                if (parameters != null && parameters.Scale != null)
                {
                    newObj.transform.localScale = parameters.Scale.GetScale();
                }
                else if (globalParameters.Scale != null)
                {
                    newObj.transform.localScale = globalParameters.Scale.GetScale();
                }

                // Run after the transform is set, so object configurators see the final position,
                // rotation and scale.
                foreach (var configrator in SpawnedObjectConfigurators)
                {
                    configrator.Configure(newObj);
                }
                
                res.Add(newObj);
            }

            return res;
        }
        
        // Start is called before the first frame update
        protected virtual void Start()
        {
            // GetComponentsInChildren also returns components on this GameObject itself. They are
            // appended after any configurators added earlier.
            foreach (var configrator in GetComponentsInChildren<ISpawnParamatersConfigurator>())
            {
                SpawnParametersConfigrators.Add(configrator);
            }
            
            foreach (var configrator in GetComponentsInChildren<ISpawnedObjectConfigurator>())
            {
                SpawnedObjectConfigurators.Add(configrator);
            }

            // An assigned provider is kept; only a missing one is looked up among this object and
            // its children.
            if (PrototypesProvider == null)
            {
                PrototypesProvider = GetComponentInChildren<IPtototypesProvider>();
            }
        }
    }
}
