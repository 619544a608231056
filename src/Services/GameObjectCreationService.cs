using System;
using UnityEngine;

namespace SimuZen.Services
{
    public interface IGameObjectCreationService
    {
        /// <summary>Creates a copy of the prefab and hands it to onSpawn once it exists.</summary>
        void NetCreate(GameObject prefab, Action<GameObject> onSpawn);
    }

    public class GameObjectCreationService : IGameObjectCreationService
    {
        public void NetCreate(GameObject prefab, Action<GameObject> onSpawn)
        {
            onSpawn(UnityEngine.Object.Instantiate(prefab));
        }
    }
}
