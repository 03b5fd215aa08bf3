/*
 * Drives the shop-sign menu through an animator integer (0 reset, 1 open, 2 closed) and passes
 * game start, customer removal and the return to the menu to GameScript on the object found by
 * name.
 */
using UnityEngine;
using UnityEngine.UI;


public class StoreMenuFunction : MonoBehaviour {

	Animator anim;
	public Animator butAnim;
	public Button buttonScript;
	
	
	void Start () {
	
		anim = GetComponent<Animator>();
		
	}
	
	
	void Update () {
		
		
			
	}
	
	
	/// <summary>
	/// Opening also swings the object named Button, re-enables the sign animator, plays the flip
	/// sound unless effects are off and hides the main menu; signFlipped stays true until
	/// CloseTheStore.
	/// </summary>
	public void OpenTheStore(){
		
		
		Debug.Log("OPEN");
		Animator signButtonAnim = GameObject.Find("Button").GetComponent<Animator>();
		signButtonAnim.Play("SwingSign");
		anim.SetInteger("menuState", 1);	
		butAnim.SetBool("isDisabled", false);
		
		if( !GlobalsScript.SFXOff)
		{
			GlobalsScript.audio2.PlayOneShot(GlobalsScript.SignFlipSound);
		}
		
		GlobalsScript.signFlipped = true;
		
		GameObject.Find("MainGameObject").GetComponent<GameScript>().mainMenu.SetActive(false);
			
	}
	
	public void CloseTheStore(){
		
		Debug.Log("CLOSED");
		
		anim.SetInteger("menuState", 2);
		GlobalsScript.signFlipped = false;
		
	}
	
	
	public void ResetTheStore(){
		
		Debug.Log("RESET STORE");
		anim.SetInteger("menuState", 0);
		butAnim.SetBool("isDisabled", false);
	
		
	}
	
	public void StartTheGame()
	{
		Debug.Log("START THE GAME");
		GameObject.Find("MainGameObject").GetComponent<GameScript>().StartGame(true);
	}
	
	public void RemoveTheCustomers()
	{
		GameObject.Find("MainGameObject").GetComponent<GameScript>().RemoveCustomers();
	}
	
	public void ShowMainMenu()
	{
		
		GameObject.Find("MainGameObject").GetComponent<GameScript>().BackToMenu();
	}
}
