/*
 * Eases this element's scale each frame toward either its starting scale or scaleButton; fromscale
 * and toscale pick the target, and the later call wins.
 */
using UnityEngine;

public class ButtonScaleAnim : MonoBehaviour {
	public float speedScale;
	private RectTransform Button;
	public Vector3 scaleButton =new Vector2 (1f,1f);
	private Vector3 scaleFrom;
	private bool from;
	private bool to;

	// Use this for initialization
	void Start () {
		Button = GetComponent <RectTransform>();
		scaleFrom = Button.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		if(from){
			// Lerp only approaches the target, so an exact match can take many frames; the flag
			// clears once it matches.
			if(Button.localScale == scaleFrom){
				from = false;}
			Button.localScale=Vector3.Lerp(Button.localScale,scaleFrom,Time.deltaTime*speedScale);
		}
		
		if(to){
			if(Button.localScale == scaleButton){
				to = false;}
			Button.localScale=Vector3.Lerp(Button.localScale,scaleButton,Time.deltaTime*speedScale);
		}
	}

	public void fromscale(){
		to = false;
		from = true;
	}
	
	public void toscale(){
		from = false;
		to = true;
	}
}
