/*
 * Maps Unity physics materials to per-surface driving data: grip, drag, surface kind and a tire
 * particle emitter.
 */
using UnityEngine;
using System;

[Serializable]
public class GroundMaterial
{
	public PhysicMaterial physicMaterial;
	public TireParticleEmitter particleEmitter;
	
	public enum SurfaceType {
		Hard,
		Soft
	}
	
	public SurfaceType surfaceType;
	
	public float grip = 1.0f;
	public float drag = 0.1f;
}

public class GroundMaterialManager : MonoBehaviour {

	public GroundMaterial[] groundMaterials = new GroundMaterial[0];


	/// <summary>
	/// Linear search by reference to the PhysicMaterial; the first matching entry wins, and null
	/// means the surface has no entry.
	/// </summary>
	public GroundMaterial GetGroundMaterial(PhysicMaterial physicMaterial)
	{
		int c = groundMaterials.Length;
		for (int i=0; i<c; ++i){
			if(groundMaterials[i].physicMaterial == physicMaterial){
				return groundMaterials[i];
			}
		}
		return null;
	}

}
