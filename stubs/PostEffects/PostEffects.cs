// Stand-in for the device post-processing effects: there is no renderer here, so they only carry
// their enabled state.
using UnityEngine;

public class IOSPostEffects : MonoBehaviour
{
}

public class IOSPostEffectsFinalBlit : MonoBehaviour
{
}
