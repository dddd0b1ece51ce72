/*
 * Instantiates the canvas prefab once in Awake as a root object with no parent, so each spawner in
 * the scene adds one interface canvas.
 */
using UnityEngine;

namespace IxtaRio.LowPolyShooterPack.Interface
{
    public class CanvasSpawner : MonoBehaviour
    {
        #region FIELDS SERIALIZED

        [Header("Settings")] 
        
        [Tooltip("Canvas prefab spawned at start. Displays the player's user interface.")]
        [SerializeField]
        private GameObject canvasPrefab;

        #endregion

        #region UNITY

        private void Awake()
        {
            Instantiate(canvasPrefab);
        }

        #endregion
    }
}
