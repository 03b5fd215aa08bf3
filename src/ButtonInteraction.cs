/*
 * Passes a sign button press to the parent's store menu and switches the sign animator to its
 * disabled state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonInteraction : MonoBehaviour {
	

	Animator anim;
	

	void Start () {
	
		anim = GetComponent<Animator>();
		
	}
	
	
	public void ActivateButton(){
		
		Debug.Log("START!");
		
		anim.transform.parent.GetComponent<StoreMenuFunction>().OpenTheStore();
		
		
	}
	
	public void DisableSign()
	{
		anim.SetBool("isDisabled", true);
	}

}
