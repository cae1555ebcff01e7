/*
 * Holds only a reference to a bullet's child light particle system.
 */
using UnityEngine;

namespace Monster.Component {
    public class BulletCopmonent : MonoBehaviour {

        public ParticleSystem childLightEff;

        public BulletCopmonent() {
        }
    }
}
