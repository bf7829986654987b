/*
 * Shows two kinds of leaderboard downloaded from a server: timed tournament rankings (day, week,
 * month) with a countdown and a last-winner line, and practice rankings (local, nation, global,
 * all time). Start seeds an empty list for every ranking and launches a coroutine. The coroutine
 * downloads the highscores for the stored player id, turns the JSON into RankedUser lists,
 * countdowns and winner names, redraws both grids, and repeats every 60 seconds. Button handlers
 * change the selected ranking, which in turn updates the countdown text, the winner line, the
 * button tints and the grid rows. The rankings dictionary and the countdown and winner fields are
 * shared by the fetch path and the drawing path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using System;

public class TournamentScoreController : MonoBehaviour {

	/// <summary>
	/// Seconds subtracted from the server countdown in timeCalCulate before it is formatted.
	/// </summary>
	private float t;

	public Text txt_MenuTitle;
	public GameObject btnv_tournament, btnv_freeplay, bar_FreePlay, bar_Tournament;
	public Button btn_Day, btn_Week, btn_Month;
	public Button btn_Local, btn_Nation, btn_Global, btn_AllTime;

	public Text txt_TimeLeft, txt_LastWinner, txt_NoScores, txt_NoFreeScores;
	public GameObject pn_Grid, pn_GridFree, grid_item, grid_item_free;

	/// <summary>
	/// DAY, WEEK and MONTH are timed periods with a countdown. LOCAL, NATION, GLOBAL and ALLTIME
	/// are practice scopes with no countdown. UNDEFINED is never a key in rankings.
	/// </summary>
	private enum Ranking { DAY, WEEK, MONTH, LOCAL, NATION, GLOBAL, ALLTIME, UNDEFINED }

	private bool timedIsVisible = true;

	/// <summary>
	/// Tournament ranking shown at start; it drives the tournament grid, the countdown text and the
	/// day/week/month tint.
	/// </summary>
	private Ranking selectedRanking = Ranking.MONTH;

	/// <summary>
	/// Ranking whose rows fill the practice grid pn_GridFree, kept apart from selectedRanking.
	/// </summary>
	private Ranking selectedFreeRanking = Ranking.GLOBAL;

	/// <summary>
	/// Countdowns parsed from the server's timeLeft fields; the one matching a timed ranking is
	/// copied to currtimeShow when that ranking is selected.
	/// </summary>
	public TimeSpan todaytime, weektime, monthtime;
	private TimeSpan currtimeShow;

	private bool scoreIsUpdate;
	private int lastScore, lastRound;

	private bool ChecklastUpdate;

	private GameObject lastPopUp;
	private bool IsUpdateSuccessfully = false;
	
	// Use this for initialization
	void Start () {
		updateListsFromAPI ();
	}
	
	// Update is called once per frame
	void Update () {
		// Reapplied every frame so the day/week/month tint always matches selectedRanking.
		setSelectedButton (selectedRanking);
	}

	public void dailyClick(){
		// Each click handler returns early when its ranking is already selected, so clicking again
		// does not rebuild the grid or refresh the texts.
		if (selectedRanking == Ranking.DAY) {
			return;
		}else{
			setSelectedRanking(Ranking.DAY);
		}
	}

	public void weekClick(){
		if (selectedRanking == Ranking.WEEK) {
			return;
		}else{
			setSelectedRanking(Ranking.WEEK);
		}
	}

	public void monthClick(){
		if (selectedRanking == Ranking.MONTH) {
			return;
		}else{
			setSelectedRanking(Ranking.MONTH);
		}
	}

	public void dailyClickMenu(){
		if (selectedFreeRanking == Ranking.DAY) {
			return;
		}else{
			setSelectedRanking(Ranking.DAY);
		}
	}
	
	public void weekClickMenu(){
		if (selectedFreeRanking == Ranking.WEEK) {
			return;
		}else{
			setSelectedRanking(Ranking.WEEK);
		}
	}
	
	public void monthClicMenuk(){
		if (selectedFreeRanking == Ranking.MONTH) {
			return;
		}else{
			setSelectedRanking(Ranking.MONTH);
		}
	}
    
	public void localClick(){
		if (selectedRanking == Ranking.LOCAL) {
			return;
		}else{
			setSelectedRanking(Ranking.LOCAL);
		}
	}
	
	public void nationClick(){
		if (selectedRanking == Ranking.NATION) {
			return;
		}else{
			setSelectedRanking(Ranking.NATION);
		}
	}
	
	public void globalClick(){
		if (selectedRanking == Ranking.GLOBAL) {
			return;
		}else{
			setSelectedRanking(Ranking.GLOBAL);
		}
	}
	
	public void allTimeClick(){
		if (selectedRanking == Ranking.ALLTIME) {
			return;
		}else{
			setSelectedRanking(Ranking.ALLTIME);
		}
	}

	/// <summary>
	/// Switches the header and the visible bar to practice mode, then selects ALLTIME; if ALLTIME
	/// is already selected, nothing is reloaded.
	/// </summary>
	public void setToFreePlayMenu(){
		txt_MenuTitle.text = "PRACTICE";

		btnv_freeplay.SetActive (true);
		bar_FreePlay.SetActive (true);

		btnv_tournament.SetActive (false);
		bar_Tournament.SetActive (false);

		allTimeClick ();
	}
	
	public void setToTournamentMenu(){
		txt_MenuTitle.text = "TOURNAMENT";

		btnv_freeplay.SetActive (false);
		bar_FreePlay.SetActive (false);

		btnv_tournament.SetActive (true);
		bar_Tournament.SetActive (true);

		// Goes through monthClick, so the grid and texts are only refreshed when MONTH was not
		// already selected.
		monthClick ();
	}

	/// <summary>
	/// Changes the practice ranking and rebuilds pn_GridFree from the cached rankings.
	/// </summary>
	private void setSelectedFreeRanking(Ranking rank){
		selectedFreeRanking = rank;
		reloadFreeDataLocally ();
	}
		
	/// <summary>
	/// Stores the ranking, then picks a countdown for timed rankings or tints the practice buttons
	/// for the others. After that it redraws the tournament button tint, the grid, the time text
	/// and the winner line, in that order.
	/// </summary>
	private void setSelectedRanking(Ranking rank){
        this.selectedRanking = rank;

		// For practice rankings currtimeShow keeps its previous value; timeCalCulate ignores it
		// for them and returns a fixed heading.
		if (selectedRanking == Ranking.DAY)
			currtimeShow = todaytime;
		else if (selectedRanking == Ranking.WEEK)
			currtimeShow = weektime;
		else if (selectedRanking == Ranking.MONTH)
			currtimeShow = monthtime;
		else if (selectedRanking == Ranking.LOCAL || selectedRanking == Ranking.NATION || selectedRanking == Ranking.GLOBAL || selectedRanking == Ranking.ALLTIME)
			setSelectedFreeButton (selectedRanking);

		setSelectedButton (selectedRanking);
		reloadDataLocally ();
		txt_TimeLeft.text = timeCalCulate (currtimeShow);
		updateYesterWinner (selectedRanking);
	}

	/// <summary>
	/// Builds the winner line from names read in convertJSONtoListing. Before the first successful
	/// fetch those names are null, so the text ends right after the colon. Practice rankings show
	/// the four card-suit symbols instead.
	/// </summary>
	void updateYesterWinner(Ranking rank){
		string update = "best player of ";
		switch (rank) {
		case Ranking.DAY:
			update += "yesterday: "+ winner_yesterday;
			break;
		case Ranking.WEEK:
			update += "last week: "+ winner_yesterweek;
			break;
		case Ranking.MONTH:
			update += "last month: "+ winner_yestermonth;
			break;
		case Ranking.LOCAL:
		case Ranking.NATION:
		case Ranking.GLOBAL:
		case Ranking.ALLTIME:
			update = "♠   ♥   ♦   ♣";
			break;
		default:
			update = string.Empty;
			break;
		}
		txt_LastWinner.text = update;
	}

	/// <summary>
	/// Maps each ranking to its rows; a successful fetch replaces the whole dictionary rather than
	/// editing the lists.
	/// </summary>
	private Dictionary<Ranking, List<RankedUser>> rankings;
	private string winner_yesterday, winner_yesterweek, winner_yestermonth;

	/// <summary>
	/// Seeds every ranking with an empty list so that lookups by any ranking succeed before the
	/// first response arrives, then starts the polling loop.
	/// </summary>
	private void updateListsFromAPI(){
		rankings = new Dictionary<Ranking, List<RankedUser>>();
		rankings.Add(Ranking.DAY, 		new List<RankedUser>());
		rankings.Add(Ranking.WEEK, 		new List<RankedUser>());
		rankings.Add(Ranking.MONTH, 	new List<RankedUser>());
		rankings.Add(Ranking.LOCAL, 	new List<RankedUser>());
		rankings.Add(Ranking.NATION, 	new List<RankedUser>());
		rankings.Add(Ranking.GLOBAL, 	new List<RankedUser>());
		rankings.Add(Ranking.ALLTIME, 	new List<RankedUser>());
		StartCoroutine (fetchRankingsFromAPI ());
	}

	IEnumerator fetchRankingsFromAPI(){
		// The URL ends with the player registration id stored in PlayerPrefs; GetInt returns 0
		// when that key was never set.
		string highscore_url = Constants.hostName + "highscores/"+PlayerPrefs.GetInt(Constants.Player_reg_id);

		WWW www = new WWW(highscore_url);
		// Yielding the WWW pauses the coroutine until the download finishes or fails.
		yield return www;
		// On a network error the next poll is still scheduled 60 seconds on.
		if(www.error != null){
			Debug.Log("error: " + www.error);
			yield return new WaitForSeconds (60);
			StartCoroutine (fetchRankingsFromAPI ());
			yield break;
		}
		JsonData jsonResponse         = JsonMapper.ToObject(www.text);

		// The success flag is compared as a JSON string. If this cast or the parse above throws,
		// the exception leaves the coroutine, and no later poll is started.
		string isSuccessRes 			= (string)jsonResponse["success"];
		if(isSuccessRes == "true")
			{
			rankings = convertJSONtoListing(jsonResponse["data"]);
			// Reapplying both current selections redraws the grids, countdown and winner line with
			// the new data while keeping what the user picked.
			setSelectedRanking (selectedRanking);
			setSelectedFreeRanking(selectedFreeRanking);
			}
		// Each run schedules the next one by starting a new coroutine after 60 seconds, so only
		// one request is in flight at a time.
		yield return new WaitForSeconds (60);
		StartCoroutine (fetchRankingsFromAPI ());
	}

	private bool dictsEqual(Dictionary<Ranking, List<RankedUser>> dict1, Dictionary<Ranking, List<RankedUser>> dict2){
		if (dict1 == dict2) return true;
		if ((dict1 == null) || (dict2 == null)) return false;
		if (dict1.Count != dict2.Count) return false;
		
		foreach (var kvp in dict1) {
			List<RankedUser> value2;
			if (!dict2.TryGetValue(kvp.Key, out value2)) return false;
			if (kvp.Value.Count != value2.Count) return false;
		}
		return true;
	}

	/// <summary>
	/// Parses each section in its own try block, so a missing or malformed section leaves only that
	/// list empty, or that countdown unchanged, while the other sections still load. A failure
	/// partway through a scores array keeps the users already added before it.
	/// </summary>
	private Dictionary<Ranking, List<RankedUser>> convertJSONtoListing(JsonData data){
		Dictionary<Ranking, List<RankedUser>> dic = new Dictionary<Ranking, List<RankedUser>>();
		dic.Add(Ranking.DAY, 		new List<RankedUser>());
		dic.Add(Ranking.WEEK, 		new List<RankedUser>());
		dic.Add(Ranking.MONTH, 		new List<RankedUser>());
		dic.Add(Ranking.LOCAL, 		new List<RankedUser>());
		dic.Add(Ranking.NATION, 	new List<RankedUser>());
		dic.Add(Ranking.GLOBAL, 	new List<RankedUser>());
		dic.Add(Ranking.ALLTIME, 	new List<RankedUser>());

		try{
			// Timed sections also carry a timeLeft string in days:hours:minutes:seconds form.
			string time = (string)data["day"]["timeLeft"];
			todaytime = convertStringToTimeSpan(time);
			JsonData tmp = data["day"]["scores"];
			for(int i = 0; i < tmp.Count; i++){
				RankedUser user = convertJSONtoRankedUser(tmp[i]);
				dic[Ranking.DAY].Add(user);
			}
		}catch(Exception e){
			Debug.Log(e.ToString());
		}

		try{
			string time = (string)data["week"]["timeLeft"];
			weektime = convertStringToTimeSpan(time);
			JsonData tmp = data["week"]["scores"];
			for(int i = 0; i < tmp.Count; i++){
				RankedUser user = convertJSONtoRankedUser(tmp[i]);
				dic[Ranking.WEEK].Add(user);
			}
		}catch(Exception e){
			Debug.Log(e.ToString());
		}

		try{
			string time = (string)data["month"]["timeLeft"];
			monthtime = convertStringToTimeSpan(time);
			JsonData tmp = data["month"]["scores"];
			for(int i = 0; i < tmp.Count; i++){
				RankedUser user = convertJSONtoRankedUser(tmp[i]);
				dic[Ranking.MONTH].Add(user);
			}
		}catch(Exception e){
			Debug.Log(e.ToString());
		}

		try{
			JsonData tmp = data["local"]["scores"];
			for(int i = 0; i < tmp.Count; i++){
				RankedUser user = convertJSONtoRankedUser(tmp[i]);
				dic[Ranking.LOCAL].Add(user);
			}
		}catch(Exception e){
			Debug.Log(e.ToString());
		}
		
		try{
			JsonData tmp = data["nation"]["scores"];
			for(int i = 0; i < tmp.Count; i++){
				RankedUser user = convertJSONtoRankedUser(tmp[i]);
				dic[Ranking.NATION].Add(user);
			}
		}catch(Exception e){
			Debug.Log(e.ToString());
		}

		try{
			JsonData tmp = data["global"]["scores"];
			for(int i = 0; i < tmp.Count; i++){
				RankedUser user = convertJSONtoRankedUser(tmp[i]);
				dic[Ranking.GLOBAL].Add(user);
			}
		}catch(Exception e){
			Debug.Log(e.ToString());
		}

		try{
			JsonData tmp = data["allTime"]["scores"];
			for(int i = 0; i < tmp.Count; i++){
				RankedUser user = convertJSONtoRankedUser(tmp[i]);
				dic[Ranking.ALLTIME].Add(user);
			}
		}catch(Exception e){
			Debug.Log(e.ToString());
		}

		// All three winner names share one try block, so a failure on an earlier name skips the
		// later assignments, and those fields keep their old values.
		try{
			winner_yesterday = (string)data["winner_yesterday"]["user"]["name"];
			winner_yesterweek = (string)data["winner_yesterweek"]["user"]["name"];
			winner_yestermonth = (string)data["winner_yestermonth"]["user"]["name"];
		}catch(Exception e){
			Debug.Log(e.ToString());
		}
		return dic;
	}

	/// <summary>
	/// Splits on colons; for example "2:05:30:00" gives 2 days, 5 hours and 30 minutes. A part that
	/// is not an integer becomes 0. Fewer than four parts, or null input, throws, and the caller's
	/// try block catches it.
	/// </summary>
	private TimeSpan convertStringToTimeSpan(string data){
		string[] arr = data.Split (':');
		int days, hours, mins, secs;
		days 	= Int32.TryParse (arr[0], out days) ? Int32.Parse(arr[0]) : 0;
		hours 	= Int32.TryParse (arr[1], out hours) ? Int32.Parse(arr[1]) : 0;
		mins 	= Int32.TryParse (arr[2], out mins) ? Int32.Parse(arr[2]) : 0;
		secs 	= Int32.TryParse (arr[3], out secs) ? Int32.Parse(arr[3]) : 0;
		return new TimeSpan (days, hours, mins, secs);
	}

	/// <summary>
	/// Null input returns null. Each field cast throws if the key is missing or has another JSON
	/// type, so score must be a JSON int. DateTime.Parse reads the date with the current culture.
	/// </summary>
	private RankedUser convertJSONtoRankedUser(JsonData data){
		if (data == null) {
			return null;
		}
		string name 		= (string)data["name"];
		string country 		= (string)data["country"];
		string city 		= (string)data["city"];
		int score 			= (int)data["score"];
		DateTime date 		= DateTime.Parse((string)data["date"]);
		
		return new RankedUser (name, country, city, score, date);
	}

	/// <summary>
	/// Rebuilds the practice grid. It zeroes the height, destroys the old rows except the template
	/// and the empty-state label, clones one new row per user from grid_item_free, then sets the
	/// height from the row count.
	/// </summary>
	private void reloadFreeDataLocally(){
		Vector2 tmp = pn_GridFree.transform.GetComponent<RectTransform>().sizeDelta;
		// The height is zeroed before the null checks, so an early return still leaves the panel
		// collapsed.
		tmp.y = 0;
		pn_GridFree.transform.GetComponent<RectTransform>().sizeDelta = tmp;
		if (rankings == null) {
			return;
		}
		List<RankedUser> list = rankings [selectedFreeRanking];
		if (list == null) {
			return;
		}
		foreach (Transform child in pn_GridFree.GetComponent<UIGrid>().transform) {
			// Comparing instance ids keeps the row template and the no-scores label out of the
			// clear.
			if (child.GetInstanceID () != grid_item_free.transform.GetInstanceID () && child.GetInstanceID() != txt_NoFreeScores.transform.GetInstanceID()) {
				GameObject.DestroyObject(child.gameObject);
			}
		}
		pn_GridFree.GetComponent<UIGrid> ().repositionNow = true;
		// An empty list shows the no-scores label and returns with the height still 0.
		if (list.Count == 0) {
			txt_NoFreeScores.gameObject.SetActive(true);
			return;
		} else {
			txt_NoFreeScores.gameObject.SetActive(false);
		}
		
		for (int i = 0; i < list.Count; i++) {
			RankedUser user = list[i];
			string name = user.name;
			// Row numbers start at 1 and follow the order in which the server listed the users.
			string index = ((i + 1)).ToString ();
			string score = Constants.intToDot (user.score);
			string city = user.city;
			string country = user.country;
			DateTime date = user.date;
			GameObject row = getFreeRow (index, name, score, date, country, city);
			pn_GridFree.GetComponent<UIGrid> ().AddChild (row.transform);
		}

		// Resets every child of the grid to scale 1 after the new rows are parented.
		for (int i = 0; i < pn_GridFree.GetComponent<UIGrid>().GetChildList().Count; i++) {
			pn_GridFree.GetComponent<UIGrid>().GetChildList()[i].transform.localScale = new Vector3(1, 1, 1);
		}

		// Allows one extra cell beyond the rows, unlike the tournament grid; for example, 5 rows
		// with cellHeight 40 give 240.
		tmp.y = (list.Count + 1) * pn_GridFree.transform.GetComponent<UIGrid> ().cellHeight;
		pn_GridFree.transform.GetComponent<RectTransform>().sizeDelta = tmp;
		pn_GridFree.GetComponent<UIGrid> ().repositionNow = true;
	}

	/// <summary>
	/// Same rebuild as reloadFreeDataLocally, but for pn_Grid with grid_item as the template, and
	/// with the parent's UIAnchor turned off while the rows change.
	/// </summary>
	private void reloadDataLocally(){
		Vector2 tmp = pn_Grid.transform.GetComponent<RectTransform>().sizeDelta;
		tmp.y = 0;
		pn_Grid.transform.GetComponent<RectTransform>().sizeDelta = tmp;
		Console.WriteLine ("reloading local data");
		if (rankings == null) {
			return;
		}
		List<RankedUser> list = rankings [selectedRanking];
		if (list == null) {
			return;
		}

		// From here on, both ways out of the method turn the UIAnchor back on.
		pn_Grid.transform.parent.GetComponent<UIAnchor>().enabled = false;

		foreach (Transform child in pn_Grid.GetComponent<UIGrid>().transform) {
			if (child.GetInstanceID () != grid_item.transform.GetInstanceID () && child.GetInstanceID() != txt_NoScores.transform.GetInstanceID()) {
				GameObject.DestroyObject(child.gameObject);
			}
		}
		pn_Grid.GetComponent<UIGrid> ().repositionNow = true;
		if (list.Count == 0) {
			txt_NoScores.gameObject.SetActive(true);
			pn_Grid.transform.parent.GetComponent<UIAnchor>().enabled = true;
			return;
		} else {
			txt_NoScores.gameObject.SetActive(false);
		}
		
		for (int i = 0; i < list.Count; i++) {
			RankedUser user = list[i];
			string name = user.name;
			string index = ((i + 1)).ToString ();
			string score = Constants.intToDot (user.score);
			string city = user.city;
			string country = user.country;
			DateTime date = user.date;
			GameObject row = getRow (index, name, score, date, country, city);
			pn_Grid.GetComponent<UIGrid> ().AddChild (row.transform);
		}
		
		for (int i = 0; i < pn_Grid.GetComponent<UIGrid>().GetChildList().Count; i++) {
			pn_Grid.GetComponent<UIGrid>().GetChildList()[i].transform.localScale = new Vector3(1, 1, 1);
		}

		// Exactly rows × cellHeight; for example, 5 rows with cellHeight 40 give 200.
		tmp.y = (list.Count ) * pn_Grid.transform.GetComponent<UIGrid> ().cellHeight;
		pn_Grid.transform.GetComponent<RectTransform>().sizeDelta = tmp;

		pn_Grid.transform.parent.GetComponent<UIAnchor>().enabled = true;
		pn_Grid.GetComponent<UIGrid> ().repositionNow = true;
	}

	/// <summary>
	/// Clones the tournament row template and fills its child Text components. The template needs
	/// children named gi_index, gi_name, gi_date and gi_score; if one is missing, Find returns null
	/// and the next access throws.
	/// </summary>
	private GameObject getRow(string index, string name, string score, DateTime date, string country, string city){
		GameObject to_return = UnityEngine.Object.Instantiate (grid_item) as GameObject;
		
		// The date is written as day/month/year with a 24-hour time, then a space, then "city,
		// country" when both are non-empty, or whichever of the two is non-empty.
		string postfix = date.ToString ("dd'/'MM'/'yyyy HH:mm:ss") + " ";
		if (city != string.Empty && country != string.Empty) {
			postfix += city + ", " + country;
		} else {
			if(city != string.Empty){
				postfix += city;
			}
			if(country != string.Empty){
				postfix += country;
			}
		}
		
		to_return.transform.Find ("gi_index").transform.GetComponent<Text> ().text = index + ".";
		to_return.transform.Find ("gi_name").transform.GetComponent<Text> ().text = name;
		to_return.transform.Find ("gi_date").transform.GetComponent<Text> ().text = postfix;
		// The score gets two trailing spaces here, unlike the practice row.
		to_return.transform.Find ("gi_score").transform.GetComponent<Text> ().text = score + "  ";
        // The clone is activated explicitly, so an inactive template still yields a visible row.
        to_return.SetActive (true);
		return to_return;
	}

	/// <summary>
	/// Same as getRow, except it clones grid_item_free and adds no padding after the score.
	/// </summary>
	private GameObject getFreeRow(string index, string name, string score, DateTime date, string country, string city){
		GameObject to_return = UnityEngine.Object.Instantiate (grid_item_free) as GameObject;

		string postfix = date.ToString ("dd'/'MM'/'yyyy HH:mm:ss") + " ";
		if (city != string.Empty && country != string.Empty) {
			postfix += city + ", " + country;
		} else {
			if(city != string.Empty){
				postfix += city;
			}
			if(country != string.Empty){
				postfix += country;
			}
		}

		to_return.transform.Find ("gi_index").transform.GetComponent<Text> ().text = index + ".";
		to_return.transform.Find ("gi_name").transform.GetComponent<Text> ().text = name;
		to_return.transform.Find ("gi_date").transform.GetComponent<Text> ().text = postfix;
		to_return.transform.Find ("gi_score").transform.GetComponent<Text> ().text = score;
		to_return.SetActive (true);
		return to_return;
	}
	
	/// <summary>
	/// Returns a fixed heading for practice rankings. For timed rankings it formats the non-zero
	/// days, hours and minutes in singular or plural and drops the seconds. For example, 2 d 3 h 4
	/// m gives "2 days, 3 hours and 4 minutes left till new winner", and 1 d 0 h 5 m gives "1 day
	/// and 5 minutes left till new winner".
	/// </summary>
	private string timeCalCulate(TimeSpan ts) {

		if (selectedRanking == Ranking.LOCAL || selectedRanking == Ranking.NATION || selectedRanking == Ranking.GLOBAL || selectedRanking == Ranking.ALLTIME) {
			return "HIGHSCORE OVERVIEW";
		}

		string retval = string.Empty;

		// If more than the countdown is subtracted, the parts go negative, and each one then falls
		// through to empty text.
		ts = TimeSpan.FromSeconds (ts.TotalSeconds - t);

		int days 	= ts.Days;
		int hours 	= ts.Hours;
		int mins 	= ts.Minutes;

		string d = string.Empty, h = string.Empty, m = string.Empty;

		if (days > 1) {
			d = days + " days";
		} else if (days == 1) {
			d = days + " day";
		}

		if (hours > 1) {
			h = hours + " hours";
		} else if (hours == 1) {
			h = hours + " hour";
		}

		if (mins > 1) {
			m = mins + " minutes";
		}else if (mins == 1){
			m = mins + " minute";
		}

		if (d != string.Empty) {
			retval += d;
			if(h != string.Empty){
				retval += ", ";
			}
			if(h == string.Empty && m != string.Empty){
				retval += " and ";
			}
		}

		if (h != string.Empty) {
			retval += h;
			if(m != string.Empty){
				retval += " and ";
			}
		}

		if (m != string.Empty) {
			retval += m;
		}

		// Under one minute, zero or negative, no part is produced, and "loading..." is shown
		// instead.
		if (retval.Length > 0) {
			retval += " left till new winner";
		} else {
			retval = "loading...";
		}

		return retval.ToLower();
	}

	/// <summary>
	/// Marks the selected timed button by lowering only its green channel to 0.75 and setting the
	/// others back to 1. Red, blue and alpha keep the Image's current values. Practice rankings
	/// leave all three buttons at 1.
	/// </summary>
	private void setSelectedButton(Ranking ranking){
		Color d = btn_Day.GetComponent<Image> ().color;
		Color w = btn_Week.GetComponent<Image> ().color;
		Color m = btn_Month.GetComponent<Image> ().color;
		float notSelectedGreen = 1f;
		d.g = notSelectedGreen;
		w.g = notSelectedGreen;
		m.g = notSelectedGreen;
		float selectedGreen = (1f - .25f);
		switch(ranking){
		case Ranking.DAY:
			d.g = selectedGreen;
			break;
		case Ranking.WEEK:
			w.g = selectedGreen;
			break;
		case Ranking.MONTH:
			m.g = selectedGreen;
			break;
		default:
			break;
		}
		btn_Day.GetComponent<Image> ().color = d;
		btn_Week.GetComponent<Image> ().color = w;
		btn_Month.GetComponent<Image> ().color = m;
	}

	/// <summary>
	/// Applies the same green-channel tint to the four practice buttons; a timed ranking leaves all
	/// four at 1.
	/// </summary>
	private void setSelectedFreeButton(Ranking ranking){
		Debug.Log ("Setting Free Button To " + ranking);
		Color l = btn_Local.GetComponent<Image> ().color;
		Color n = btn_Nation.GetComponent<Image> ().color;
		Color g = btn_Global.GetComponent<Image> ().color;
		Color a = btn_AllTime.GetComponent<Image> ().color;
		float notSelectedGreen = 1f;
		l.g = notSelectedGreen;
		n.g = notSelectedGreen;
		g.g = notSelectedGreen;
		a.g = notSelectedGreen;
		float selectedGreen = (1f - .25f);
		switch(ranking){
		case Ranking.LOCAL:
			l.g = selectedGreen;
			break;
		case Ranking.NATION:
			n.g = selectedGreen;
			break;
		case Ranking.GLOBAL:
			g.g = selectedGreen;
			break;
		case Ranking.ALLTIME:
			a.g = selectedGreen;
			break;
		default:
			break;
		}
		btn_Local.GetComponent<Image> ().color = l;
		btn_Nation.GetComponent<Image> ().color = n;
		btn_Global.GetComponent<Image> ().color = g;
		btn_AllTime.GetComponent<Image> ().color = a;
	}
}
