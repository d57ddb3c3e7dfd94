using UnityEngine;

/// <summary>
/// The tyre effect of a ground material (GroundMaterial.particleEmitter); it has no behaviour of
/// its own.
/// </summary>
public class TireParticleEmitter : MonoBehaviour {
}
