/*
 * Keeps one persistent holder of the loading panel and no-internet screen; each open method shows
 * one and hides the other.
 */
using UnityEngine;

public class LoadingScript : MonoBehaviour {

	public static LoadingScript instance;
	public GameObject LoadingPanel , NoInternetScreen;

	void OnEnable(){
		if(instance == null){
			instance = this;
			DontDestroyOnLoad (this.gameObject);
		}else{
			Destroy (this.gameObject);
		}
	}

	public void OpenLoadingScreen(){

		LoadingPanel.SetActive(true);
		NoInternetScreen.SetActive(false);
	}


	public void OpenNoInternetScreen(){
		NoInternetScreen.SetActive (true);
		LoadingPanel.SetActive (false);
	}


}
