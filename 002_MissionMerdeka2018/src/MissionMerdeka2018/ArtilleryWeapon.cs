/*
 * Wraps a projectile weapon as a switchable artillery piece; Fire passes straight through to the
 * weapon. The piece switches itself off once every operator entity is either null or destroyed.
 */
using UnityEngine;

namespace MissionMerdeka2018 {

    public class ArtilleryWeapon : SwitchableObject {

        public ProjectileWeapon projectileWeapon;
        public Entity[] operators;

        protected override void Start()
        {
            base.Start();

            for (var i = 0; i < operators.Length; i++) {
                operators[i].DeathEvent += OnOperatorDestroyed;
            }
        }

        public void Fire()
        {
            projectileWeapon.Fire();
        }

        /// <summary>
        /// Runs on each operator's death. Any operator still alive keeps the piece on, and null
        /// entries count as gone.
        /// </summary>
        private void OnOperatorDestroyed(Entity entity, Entity attacker)
        {
            bool shouldSwitchOff = true;
            for (var i = 0; i < operators.Length; i++) {
                if (operators[i] != null && !operators[i].isDestroyed) {
                    shouldSwitchOff = false;
                    break;
                }
            }

            if (shouldSwitchOff) {
                isOn = false;
            }
        }

    }

}
