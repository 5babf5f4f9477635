// Stand-in for Unity's Standard Assets: the engine's renderer and physics aren't rebuilt, so these
// are the fields that the scripts set and the namespaces that they import. ArabicSupport and
// ZKWCryptoPlayerPrefs are plug-ins that the scripts only import.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
    }
}

namespace UnityStandardAssets.Effects
{
    public class ExplosionPhysicsForce : MonoBehaviour
    {
        public float explosionForce;
    }

    public class ParticleSystemMultiplier : MonoBehaviour
    {
        public float multiplier;
    }
}

namespace UnityStandardAssets.Cameras { }

namespace UnityStandardAssets.Vehicles.Car { }

namespace UnityStandardAssets.Characters.FirstPerson { }

namespace ArabicSupport { }

namespace ZKWCryptoPlayerPrefs { }
