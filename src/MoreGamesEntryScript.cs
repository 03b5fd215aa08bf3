using UnityEngine;

public class MoreGamesEntryScript : MonoBehaviour {

	public string gameURL;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void Clicked(){
		Application.OpenURL(gameURL);
	}
}
