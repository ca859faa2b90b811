using UnityEngine;

public class GameScene : MonoBehaviour 
{
    public HealthHandler player1;
    public HealthHandler player2;
		
	// Use this for initialization
	void Start () 
	{		
	}
	
	// Update is called once per frame
	void Update () 
	{
        // The match ends as soon as either player's health reaches zero or goes below it.
        if (player1.cHealth <= 0.0f || player2.cHealth <= 0.0f)
		{
			Application.LoadLevel ("Credits");
		}
	}
}
