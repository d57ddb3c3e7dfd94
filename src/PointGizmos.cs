/*
 * Draws a sphere gizmo of radius 0.5 at this object in the editor, using col.
 */
using UnityEngine;

public class PointGizmos : MonoBehaviour {
	public Color col=Color.white;
	void OnEnable () {
		col.a = 255;
		}
	
	void OnDrawGizmos (){
		Gizmos.color = col;
		Gizmos.DrawSphere(transform.position,0.5f);
	}
}
