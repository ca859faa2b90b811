/*
 * Blinks the button text, hiding it two seconds in and toggling it every 0.75 seconds, and loads
 * targetLevel on Space or a held left mouse button.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	public tk2dTextMesh button;
	private bool titleShown = true;
	public string targetLevel;
	
	// Use this for initialization
	void Start () 
	{
		InvokeRepeating("TitleBlink",2.0f,0.75f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			Application.LoadLevel (targetLevel);
		}
		if(Input.GetMouseButton (0))
		{
			Application.LoadLevel (targetLevel);
		}		
	}
	
	void TitleBlink()
	{
		// titleShown starts true, so the first call hides the text.
		titleShown = !titleShown;
		
		if(titleShown) 
		{
			button.renderer.enabled = true;
		}
		else 
		{
			button.renderer.enabled = false;
		}
	}
}
