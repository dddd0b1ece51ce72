using offline.move;
using offline.weapon;
using UnityEngine;

namespace IxtaRio.LowPolyShooterPack.Interface
{
    /// <summary>
    /// Base of the HUD elements. The character is the player tagged "Player" and the equipped
    /// weapon its weaponcontroller; Tick runs every frame.
    /// </summary>
    public abstract class Element : MonoBehaviour
    {
        protected MoveMent playerCharacter;
        protected weaponcontroller equippedWeapon;

        protected virtual void Awake()
        {
            playerCharacter = GameObject.FindGameObjectWithTag("Player").GetComponent<MoveMent>();
            equippedWeapon = playerCharacter.weapon;
        }

        private void Update() => Tick();

        protected abstract void Tick();
    }
}
