using UnityEngine;

public class Credits : MonoBehaviour {		
	// Use this for initialization
	void Start () {		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			// Either a Space press or a held left mouse button returns to the main menu.
			Application.LoadLevel ("MainMenu");
		}
		if(Input.GetMouseButton (0))
		{
			Application.LoadLevel ("MainMenu");
		}
	}
}
