/*
 * Fills the store's price labels. Four fixed prices are set once in Start. The ad-removal and two
 * unlimited-mode labels are recomputed every frame, showing ACTIVE when Constants reports the
 * purchase and a fixed euro price otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreVisual : MonoBehaviour {

	public Text lb_4;
	public Text lb_10;
	public Text lb_30;
	public Text lb_70;

	public Text lb_ads;
	public Text lb_un_practice;
	public Text lb_un_tournament;

	// Use this for initialization
	void Start () {
		setUpStaticPrices ();
	}

	void setUpStaticPrices(){

		string text = string.Empty;
		text = "BUY FOR € 0.99";
		lb_4.text = text;

		text = "BUY FOR € 1.99";
		lb_10.text = text;

		text = "BUY FOR € 4.99";
		lb_30.text = text;

		text = "BUY FOR € 9.99";
		lb_70.text = text;

	}

	// Update is called once per frame
	void Update () {

		string text = string.Empty;
		text = "BUY FOR € 2.99";
	
		if(Constants.hasProduct(Constants.PTID.PT_UNLIMITED_PRACTICE)){
			text = "ACTIVE";
		}
		lb_un_practice.text = text;

		// Tournament ownership uses its own Constants check rather than hasProduct with a product
		// id.
		text = "BUY FOR € 64.99";
		if(Constants.hasUnlimitedTournament()){
			text = "ACTIVE";
		}
		lb_un_tournament.text = text;

		text = "BUY FOR € 1.99";
		if(Constants.hasProduct(Constants.PTID.PT_NO_ADS)){
			text = "ACTIVE";
		}
		lb_ads.text = text;
	
	}
}
