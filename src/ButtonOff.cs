/*
 * Shows the foreground image fully opaque on enable, hides it by zeroing its alpha with a click
 * sound, and can restore it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonOff : MonoBehaviour {

	public Image ForeGraund;
	public AudioSource sound;
	private Color color;

	void OnEnable(){
		color = Color.white;
		color.a = 1;
		ForeGraund.color = color;
		}
	public void ForeGraundOff(){
		color.a = 0;
		ForeGraund.color =color;
		sound.Play();
		}

	public void ForeGraundOn(){
		color.a = 1;
		ForeGraund.color = color;
		}
	}
