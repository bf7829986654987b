/*
 * Sends a contact form to the server. SendClick plays a click and, when a connection is available,
 * starts a coroutine that serializes the two inputs to JSON through ConactUsVariable and posts it
 * to the contact endpoint, showing a toast once the request completes. The dialog helpers show or
 * hide a dialog and its overlay together.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LitJson;
using Completed;




public class ContactUs : MonoBehaviour
{
	public UIInput EmailInput;
	public UIInput MessageInput;
	public GameObject IapPurchasePopUp;

	public void exitdialog(GameObject Dialog, GameObject transImg)
	{
		SoundManager.instance.PlaySingle (SoundManager.instance.buttonClick);
		Dialog.SetActive (false);
		transImg.SetActive (false);

	}

	public void showdialog(GameObject Dialog, GameObject transImg)
	{
		Dialog.SetActive (true);
		transImg.SetActive (true);
	}

	public void SendClick()
	{
		SoundManager.instance.PlaySingle (SoundManager.instance.buttonClick);

		if (Constants.isInternetConnected ()) {
			StartCoroutine (SendMessage ());
		}
		else
		{
			ToastScript.showToast1("Network Connection Is Required");
		}
	}

	private IEnumerator SendMessage ()
	{
		// Supplying a byte body makes WWW send a POST, and the yield waits for it to finish before
		// the toast.
		WWW www = new WWW (Constants.hostName + "contact", System.Text.Encoding.UTF8.GetBytes (UserDetailToJson ()));
		yield return www;
		ToastScript.showToast1("Sucessfully Send.");
	}

	public string UserDetailToJson()
	{

		ConactUsVariable user = new ConactUsVariable();
		user.email = EmailInput.value;
		user.message = MessageInput.value;
		string player_json = JsonMapper.ToJson(user);
		Debug.Log (player_json);
		return player_json;

	}

}

public class ConactUsVariable {
	public string email;
	public string message;
}
