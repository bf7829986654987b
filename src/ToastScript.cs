using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ToastScript : MonoBehaviour {
	public Text txt_toast;

	private static ToastScript instance;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Shows the message on the menu's toast text and hides it 2 seconds later; a newer toast
	/// restarts the 2 seconds.
	/// </summary>
	public static void showToast1(string message){
		Debug.Log ("Toast: " + message);
		instance.StopAllCoroutines ();
		instance.txt_toast.text = message;
		instance.txt_toast.gameObject.SetActive (true);
		instance.StartCoroutine (instance.hideToast ());
	}

	IEnumerator hideToast(){
		yield return new WaitForSeconds (2);
		txt_toast.gameObject.SetActive (false);
	}
}
