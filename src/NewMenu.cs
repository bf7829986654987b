/*
 * Runs the main menu as a state machine. Each MenuState value picks a target position for every
 * panel: the centre menu, store, highscore list, tournament panel and background. Update then
 * eases each panel a fixed share of the remaining distance toward its target every frame. Buttons,
 * the A/D keys and horizontal touch swipes all change state through setMenuState, which can refuse
 * and show a pop-up instead. One shared pop-up is reused for every question, and ppState tells
 * dismissPopUp what each of its two buttons means. The free-play unlock and free-credit countdowns
 * run as self-restarting coroutines with their state in PlayerPrefs. The game scene is preloaded
 * in Start and activated only when a round begins.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using AssemblyCSharp;

using Facebook.Unity;


/// <summary>
/// Public fields are serialized and must be wired in the scene. A missing reference throws a
/// NullReferenceException the first time Start or Update touches it.
/// </summary>
public class NewMenu : MonoBehaviour{
    enum SwipeDirection{
        Up,
        Down,
        Right,
        Left
    }
    event Action<SwipeDirection> Swipe;

    enum TransactionType{
        FREE_CREDIT_BONUS,
        NEW_TOURNAMENT,
        PURCHASE,
        DEVICE_BONUS
    }

    /// <summary>
    /// Each value is one layout of the panels. The STORE_ values are the store panel slid in over
    /// the idle menu, the tournament view or the free-play view, so the store button toggles each
    /// plain state with its STORE_ partner.
    /// </summary>
    enum MenuState{
        IDLE_MENU,
        HIGHSCORE,
        STORE_MENU,
        TOURNAMENT,
        STORE_TOURNAMENT,
        FREE_PLAY,
        STORE_FREE_PLAY
    }
    /// <summary>
    /// Records which question the shared pop-up is asking; dismissPopUp switches on it to decide
    /// what button 0 and button 1 do. Only showPopUp writes it, so after a pop-up closes it still
    /// holds that pop-up's value.
    /// </summary>
    enum PPState{
        DEFAULT,
        START_TOURNAMENT,
        NOT_ENOUGH_CREDITS,

        WELCOME_DEVICE_BONUS,

        BONUS_GAME_UNAVAILABLE,

        USER_UNAUTHORIZED,

        VIDEO_AD,
        VIDEO_RETURN,

        REVIEW,
        LOG_OUT,

        NO_MORE_ADS
    }

    /// <summary>
    /// The panels here move through world position. MN_StoreContent and MN_HighscoreContent move
    /// through localPosition, so their targets are offsets inside their parent panel.
    /// </summary>
    public Transform MN_CentreMenu;
    public Transform MN_Store;
    public Transform MN_StoreContent;
    public Transform MN_Highscore;
    public Transform MN_HighscoreContent;

    public Transform MN_Background;

    public Transform MN_Tournament;
    public Transform MN_Tournament_BTN;

    /// <summary>
    /// The image on this background is dimmed and made to block clicks by updatePopUp, according to
    /// pop_up_showing and profile_showing.
    /// </summary>
    public Transform MN_PopUp_Background;
    public Transform MN_PopUp;
    public Transform MN_EditProfile;

    public Transform MN_Tutorial;

    /// <summary>
    /// pp_btn_0 and pp_btn_1 are the button labels; their parent objects are the buttons
    /// themselves, which is why showPopUp shows or hides the parent.
    /// </summary>
    public Text pp_title;
    public Text pp_body;

    public Text pp_btn_0;
    public Text pp_btn_1;

    /// <summary>
    /// btn_showProfile fills these from Constants, and btn_closeProfile reads the name, country and
    /// city back to send to the server; the email field is only displayed.
    /// </summary>
    public InputField pp_ep_email;
    public InputField pp_ep_username;
    public InputField pp_ep_country;
    public InputField pp_ep_city;

    //Free game bar
    public Transform pb_FreeModeBar;
    /// <summary>
    /// Both free-play labels get the same string from getFMBString. The pb_FreeModeBar x scale is
    /// the remaining wait divided by BONUS_TIME_DEFAULT_VALUE.
    /// </summary>
    public Text pb_FreeModeText;
    public Text pb_FreeModePlayText;


    public Text tx_Username;
    /// <summary>
    /// The fill amount is 1 minus the remaining share of the free-credit countdown, so the bar
    /// grows as the next credit nears.
    /// </summary>
    public Image im_CreditsBar;
    public Text txt_CreditsBonusText;
    public Text txt_Credits;

    /// <summary>
    /// These store titles are moved through localPosition by updateMenuRight, toward targets from
    /// getPos_StoreTextGCTitle and getPos_StoreTextTitle.
    /// </summary>
    public Text txt_StoreTitle_GC;
    public Text txt_StoreTitle;

    public Text txt_tournament_message;
    public Text txt_tournament_subtitle;

    public Text txt_Highscore;




    /// <summary>
    /// Vector3.up serves as the "not yet computed" marker. Each getPos_ helper replaces it with a
    /// value built from Screen.width and Screen.height on first use and caches it. Cached positions
    /// therefore reflect the screen size at the first state change and are not recomputed later.
    /// </summary>
    Vector3 pos_tournament_0 = Vector3.up;
    Vector3 pos_tournament_1 = Vector3.up;
    Vector3 pos_tournament_2 = Vector3.up;
    Vector3 tournament_play_0 = Vector3.up;
    Vector3 tournament_play_1 = Vector3.up;
    Vector3 tournament_play_2 = Vector3.up;
    Vector3 tournament_play_3 = Vector3.up;

    Vector3 background_pos_0 = Vector3.up;
    Vector3 background_pos_1 = Vector3.up;
    Vector3 background_pos_2 = Vector3.up;
    Vector3 background_pos_3 = Vector3.up;
    Vector3 background_pos_4 = Vector3.up;




    /// <summary>
    /// The target_ fields are written only by setMenuState (target_pop_up and target_profile by
    /// updatePopUp). The per-frame update methods keep moving the transforms toward them.
    /// </summary>
    Vector3 target_menu_centre;
    Vector3 menu_centre_pos_0 = Vector3.up;
    Vector3 menu_centre_pos_1 = Vector3.up;
    Vector3 menu_centre_pos_2 = Vector3.up;
    Vector3 menu_centre_pos_3 = Vector3.up;

    Vector3 target_menu_right;
    Vector3 menu_right_pos_0 = Vector3.up;
    Vector3 menu_right_pos_1 = Vector3.up;
    Vector3 menu_right_pos_2 = Vector3.up;

    Vector3 target_menu_title;
    Vector3 target_menu_title_cg;
    Vector3 target_menu_right_content;
    Vector3 target_menu_right_txt_bonus;

    Vector3 store_content_pos_0 = Vector3.up;
    Vector3 store_content_pos_1 = Vector3.up;
    Vector3 store_content_pos_2 = Vector3.up;

    Vector3 highscore_menu_pos_0 = Vector3.up;
    Vector3 highscore_menu_pos_1 = Vector3.up;
    Vector3 highscore_menu_pos_2 = Vector3.up;
    Vector3 highscore_content_0 = Vector3.up;
    Vector3 highscore_content_1 = Vector3.up;

    Vector3 highscore_title_pos_0 = Vector3.up;
    Vector3 highscore_title_pos_1 = Vector3.up;

    Vector3 store_text_pos_0 = Vector3.up;
    Vector3 store_text_pos_1 = Vector3.up;
    Vector3 store_text_pos_2 = Vector3.up;

    Vector3 store_title_text_pos_0 = Vector3.up;
    Vector3 store_title_text_pos_1 = Vector3.up;
    Vector3 store_title_text_pos_2 = Vector3.up;

    Vector3 store_sub_title_pos_0 = Vector3.up;
    Vector3 store_sub_title_pos_1 = Vector3.up;
    Vector3 store_sub_title_pos_2 = Vector3.up;

    Vector3 target_menu_left;
    Vector3 target_menu_left_content;
    Vector3 target_menu_left_title;

    Vector3 target_tournament;
    Vector3 target_tournament_play;

    /// <summary>
    /// While true, updatePopUp eases MN_PopUp to the on-screen point and lets the dim background
    /// catch clicks. The dismiss branches set it false to slide the pop-up back above the screen.
    /// </summary>
    bool pop_up_showing;
    Vector3 target_pop_up;

    Vector3 target_profile;

    float target_background_alpha;

    /// <summary>
    /// Slides the edit-profile panel in and dims the background, but unlike the pop-up it does not
    /// make the background block clicks.
    /// </summary>
    bool profile_showing;

    Vector3 target_background;
    /// <summary>
    /// Holds the game scene load started in Start with activation held back; goToGame releases it.
    /// </summary>
    AsyncOperation game_scene;



    /// <summary>
    /// swiping marks that the first touch has started moving, and eventSent allows one swipe
    /// decision per movement. lastPosition is where that movement began. touch_event counts swipes
    /// acted on while any finger is down and is reset only once no touch remains.
    /// </summary>
    bool swiping = false;
    bool eventSent = false;
    Vector2 lastPosition = new Vector2();
    int touch_event = 0;

    /// <summary>
    /// storeToOpen remembers which store layout to open when button 0 of a NOT_ENOUGH_CREDITS
    /// pop-up is pressed, whether it was a credit shortage or a "still loading" retry.
    /// </summary>
    MenuState menuState;
    MenuState storeToOpen;

    PPState ppState;

    /// <summary>
    /// The order matters. setMenuState must run before the first Update so every panel has a
    /// target, and the game scene load starts here so it can finish in the background before
    /// goToGame releases it.
    /// </summary>
    void Start () {
        // Cleared each time the menu loads.
        Constants.scoreRegistered = false;
        
        try
        {
            // Initialization errors are caught and only logged, so the menu still opens when ads
            // cannot start.
            if (!Advertisement.isInitialized)
            {
                Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
            }
        }
        catch(Exception ec)
        {
            Debug.Log("Failed to load advertisement");
        }
        
        // Only starts a credits fetch into PlayerPrefs; txt_Credits is refreshed from PlayerPrefs
        // by the updateFreeCreditBonus loop.
        updateCreditsUI ();
        menuState = MenuState.IDLE_MENU;
        pop_up_showing = false;
        profile_showing = false;
        setUpUsername ();
        setMenuState (MenuState.IDLE_MENU);

        // May unlock the free game before the first free-play timer tick reads it.
        deviceBonus ();
        StartCoroutine (updateFreeGameBonus ());
        StartCoroutine (updateFreeCreditBonus ());

        // LoadSceneMode.Single with allowSceneActivation false lets the load run but stops it
        // short of activating. Setting the flag in goToGame then replaces this scene with the
        // game.
        game_scene = SceneManager.LoadSceneAsync(Constants.SCENE_GAME, LoadSceneMode.Single);
        game_scene.allowSceneActivation = false;

        StartCoroutine( Constants.UpdateCurrentProducts() );
        // checkInternet, updateCheckAd and updateReviewCheck can each show a pop-up. Because there
        // is a single pop-up, a later call in this same frame overwrites the text and ppState of
        // an earlier one.
        checkInternet();
        updateCheckAd();

        updateReviewCheck();

        // The tutorial overlay shows only while the stored tutorial index is 0.
        updateTutorial();
    }
    void Awake() {
    }
    // Update is called once per frame
    void Update () {
        // Runs every frame so each panel keeps closing in on the target set by the last
        // setMenuState.
        updateMenuPositions ();


        //Menu testing
        if(Input.GetKeyDown(KeyCode.A)){
            swipeLeft();
        }
        if(Input.GetKeyDown(KeyCode.D)){
            swipeRight();
        }

        updateSwipes();
    }

    void updateTutorial(){
        int index = Constants.getTutorialIndex();
        MN_Tutorial.gameObject.SetActive(index == 0);
        
    }
    /// <summary>
    /// A swipe is read from the first touch only. The first frame it moves records lastPosition,
    /// and the next moving frame compares against it; only a mostly horizontal change of more than
    /// 5 pixels counts. Example: start (100,200), next (130,210) gives (30,10); |30| &gt; |10| and
    /// 30 &gt; 5, so swipeRight runs.
    /// </summary>
    void updateSwipes () {
        if ( Input.touchCount > 0) {
            // A frame in which the finger does not move, even while it is still down, clears
            // swiping and eventSent so the next movement is judged afresh.
            if (Input.GetTouch(0).deltaPosition.sqrMagnitude != 0) {
                if (!swiping) {
                    swiping = true;
                    lastPosition = Input.GetTouch (0).position;
                } else {
                    if (!eventSent) {
                        Vector2 direction = Input.GetTouch (0).position - lastPosition;
                        if(Mathf.Abs(direction.x) > Mathf.Abs(direction.y)){
                            if (direction.x > 5) {
                                swipeRight ();
                            } else if (direction.x < -5) {
                                swipeLeft ();
                            }
                        }
                        // Set even when the change was too small or mostly vertical, so that
                        // movement produces no swipe until the finger pauses for a frame.
                        eventSent = true;
                    }
                }
            } else {
                swiping = false;
                eventSent = false;
            }
        } else {
            // Reset only with no finger on screen, so swipeLeft and swipeRight act at most once
            // per touch even across several pauses.
            touch_event = 0;
        }
    }

    public void ShareButton() {
        ShareOnFacebook();
    }

    /// <summary>
    /// Shares a link through the Facebook SDK. shareResult handles the outcome and may grant a
    /// one-time reward.
    /// </summary>
    private void ShareOnFacebook() {


        // If the SDK is not initialized yet, Init is called with this same method as its callback,
        // so the share runs once initialization completes.
        if (!FB.IsInitialized)
        {
            FB.Init(ShareOnFacebook);
            return;
        }
        FB.ShareLink(new Uri(Constants.FB_SHARE_URL), Constants.FB_SHARE_TITLE, Constants.FB_SHARE_DESC, null, shareResult);
    }


    /// <summary>
    /// Returns early for a cancelled share, an error, or a result that carries a post id. Only the
    /// remaining results reach the share counter stored in PlayerPrefs.
    /// </summary>
    private void shareResult(IShareResult result)
    {
        if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
        {

            return;
        }
        if (!String.IsNullOrEmpty(result.PostId))
        {

            return;
        }
        if (!PlayerPrefs.HasKey(Constants.FB_SHARE_COUNT_KEY))
        {
            PlayerPrefs.SetInt(Constants.FB_SHARE_COUNT_KEY, 0);
        }

        int count = PlayerPrefs.GetInt(Constants.FB_SHARE_COUNT_KEY);

        // Only the first counted share (count 0) shows the thank-you pop-up and requests the share
        // transaction. Every later one only raises the counter: 0 becomes 1, then 1 becomes 2,
        // with no further reward.
        if(count == 0){
            showPopUp(PPState.DEFAULT, "Thank you for sharing!", "Please enjoy 2 free credits.","","OK",getPos_PopUpDefault(false),getPos_PopUpDefault(true));
            StartCoroutine(Constants.MakeTransactionFromAPI(Constants.PTID.PT_USER_SHARED_FACEBOOK ));
        }

        PlayerPrefs.SetInt(Constants.FB_SHARE_COUNT_KEY, count + 1);

    }

    //Devices
    void deviceBonus(){
        // When the stored first-time flag equals Constants.True, the free game is unlocked at
        // once, without waiting for the timer.
        string firstTimeRes = PlayerPrefs.GetString(Constants.FirstTime);
        if(firstTimeRes == Constants.True){
            Debug.Log("First Time is True");
            enableFreeGame();
        }

        if(Application.platform == RuntimePlatform.Android){
            string firstTimeLogIn = PlayerPrefs.GetString(Constants.FirstTimeLogIn);
            if(firstTimeLogIn == Constants.True){
            }
        }
    }

    /// <summary>
    /// Posts the given device token with the session token in the Authorization header. A token in
    /// the response header replaces the stored one before the error check, and the success field
    /// only decides what is logged.
    /// </summary>
    IEnumerator checkDeviceBonusAPI(string token){
        WWWForm form = new WWWForm();
        form.AddField ("token", token);

        byte[] data = form.data;
        Dictionary<string,string> headers = form.headers;
        // Overrides the content type that WWWForm put in the headers, so the body is sent as
        // URL-encoded fields.
        headers["content-type"] = "application/x-www-form-urlencoded";
        headers["Authorization"] = Constants.getToken();


        WWW www = new WWW(Constants.hostName + "devices/addDevice", data,headers);
        yield return www;
        if(www.responseHeaders != null && www.responseHeaders.Count > 0 && www.responseHeaders.ContainsKey(Constants.TOKEN_KEY)){
            string new_token = www.responseHeaders[Constants.TOKEN_KEY];
            Constants.setNewToken(new_token);
        }

        if (www.error != null) {
            Debug.Log("error: " + www.error);
            yield return false;
        }

        JsonData jsonResponse = JsonMapper.ToObject(www.text);
        string isSuccessRes = (string)jsonResponse["success"];

        if (isSuccessRes == "true") {
        } else {
                Debug.Log ("Device already registered: " + token);
        }
    }

    //TOURNAMENT

    public void btn_TournamentGame(){
        // From the store view this opens the store-over-tournament layout; from any other state it
        // opens the plain tournament view.
        Completed.SoundManager.instance.PlaySingle(Completed.SoundManager.instance.buttonClick);
        if(menuState == MenuState.STORE_MENU){
            setMenuState(MenuState.STORE_TOURNAMENT);
        } else {
            setMenuState(MenuState.TOURNAMENT);
        }
    }

    /// <summary>
    /// Always ends in IDLE_MENU. From a store-over state it first passes through STORE_MENU, which
    /// runs that state's checks (offline pop-up, authorization request) before IDLE_MENU replaces
    /// the targets.
    /// </summary>
    public void btn_TourBackToMenu(){
        Completed.SoundManager.instance.PlaySingle(Completed.SoundManager.instance.buttonClick);
        if(menuState == MenuState.STORE_TOURNAMENT || menuState == MenuState.STORE_FREE_PLAY){
            setMenuState(MenuState.STORE_MENU);
        }
        setMenuState(MenuState.IDLE_MENU);
    }

    public void btn_PlayTournament(){
        Completed.SoundManager.instance.PlaySingle(Completed.SoundManager.instance.buttonClick);

        // A round of 0 or more means a paid tournament is under way, because startTournament
        // writes -1 once one is over. Play then continues without asking, and only a round below 0
        // without unlimited access asks to pay.
        if(menuState == MenuState.TOURNAMENT)
        {
            if(getCurrentRoundTournament() >= 0 || Constants.hasUnlimitedTournament()){
                startTournament();
            } else {
                showPopUp(PPState.START_TOURNAMENT,"NEW TOURNAMENT", "Start new tournement for 2 credits?","YES, PLAY","BACK",getPos_PopUpDefault(false),getPos_PopUpDefault(true));
            }
        }

        // In the free-play view the same play button starts the bonus game instead.
        if(menuState == MenuState.FREE_PLAY){
            bonusGamePressed();
        }
    }


    /// <summary>
    /// Fills the fields from the values stored in Constants; setting profile_showing lets
    /// updatePopUp slide the panel in and dim the background.
    /// </summary>
    public void btn_showProfile(){
        pp_ep_email.text = Constants.getUserEmailID();
        pp_ep_username.text = Constants.getUserName();
        pp_ep_country.text = Constants.getUserCountry();
        pp_ep_city.text = Constants.getUserCity();

        Debug.Log("User data: ");
        Debug.Log("\t > country: " + Constants.getUserCountry() );
        profile_showing = true;
    }

    /// <summary>
    /// The fields are read before anything else. When offline the typed changes are dropped, and a
    /// pop-up says nothing was saved.
    /// </summary>
    public void btn_closeProfile(){
        string username = pp_ep_username.text;
        string country = pp_ep_country.text;
        string city = pp_ep_city.text;
        profile_showing = false;

        if(Constants.isInternetConnected()){
            StartCoroutine(updateProfile(username, country, city));
        } else {
            showPopUp(PPState.DEFAULT,"NO CONNECTION", "Could not save changes to profile.\n\nPlease try again later",string.Empty,"OK");
        }
    }

    /// <summary>
    /// The profile is sent with the session token. The token in the response header, if any,
    /// replaces the stored one. Local values change only when the server confirms success, and then
    /// use the server's values; a failed request says in a pop-up that nothing was saved.
    /// </summary>
    IEnumerator updateProfile(string username, string country, string city){
        WWWForm form = new WWWForm();
        form.AddField ("name", username);
        form.AddField ("country", country);
        form.AddField ("city", city);

        byte[] data = form.data;
        Dictionary<string,string> headers = form.headers;
        headers["content-type"] = "application/x-www-form-urlencoded";
        headers["Authorization"] = Constants.getToken();
        // The URL carries the registered player id from PlayerPrefs; GetInt gives 0 when that key
        // is missing.
        string credits_url = Constants.hostName + string.Format("users/{0}/update",PlayerPrefs.GetInt(Constants.Player_reg_id));

        WWW www = new WWW(credits_url, data, headers);

        yield return www;

        Debug.Log ("WWW " + www.text);

        // The token is replaced before the error check, so a response that fails can still refresh
        // the stored token.
        if(www.responseHeaders != null && www.responseHeaders.Count > 0 && www.responseHeaders.ContainsKey(Constants.TOKEN_KEY)){
            string new_token = www.responseHeaders[Constants.TOKEN_KEY];
            Debug.Log("Setting token");
            Constants.setNewToken(new_token);
        }

        if(www.error != null){
            showPopUp(PPState.DEFAULT,"NO CONNECTION", "Could not save changes to profile.\n\nPlease try again later",string.Empty,"OK");
            yield break;
        }
        JsonData jsonResponse = JsonMapper.ToObject(www.text);
        string isSuccessRes = (string)jsonResponse["success"];
        bool success = isSuccessRes == "true";

        if(success){
            // The stored values come from the server's answer, not from what was typed, and
            // setUpUsername then shows the new name.
            string new_username = (string)jsonResponse["data"]["user"]["name"];
            string new_country = (string)jsonResponse["data"]["user"]["country"];
            string new_city = (string)jsonResponse["data"]["user"]["city"];

            Debug.Log(string.Format("Updating user values: {0} - {1} - {2}",new_username, new_country,new_city));
            Constants.setUserName(new_username);
            Constants.setCountry(new_country);
            Constants.setCity(new_city);
            setUpUsername();
        }

    }

    //Bonus Game
    public void btn_BonusGame(){
        // Switches to the free-play view and, if the bonus game is still locked, offers the
        // rewarded-ad pop-up at once.
        Completed.SoundManager.instance.PlaySingle(Completed.SoundManager.instance.buttonClick);

        setMenuState(MenuState.FREE_PLAY);
        showPracticeDeal();
    }

    /// <summary>
    /// Offers the ad only while the bonus game is locked; button 0 of the VIDEO_AD pop-up plays the
    /// rewarded video.
    /// </summary>
    private void showPracticeDeal(){
        if(!bonusGameIsAvailable()){
            showPopUp(PPState.VIDEO_AD, "TIRED OF WAITING?","Watch an ad to take ten minutes off of the waiting time!", "watch ad", "not now");
        }
    }

    //Store Button
    public void btn_TriggerStore(){
        // Three if-pairs each toggle one plain state with its STORE_ partner. The pairs use
        // different states, so at most one changes menuState per press. From HIGHSCORE nothing
        // happens, and when setMenuState refuses (offline or still loading), menuState stays as it
        // was.
        Completed.SoundManager.instance.PlaySingle(Completed.SoundManager.instance.buttonClick);
        if(menuState == MenuState.IDLE_MENU){
            setMenuState(MenuState.STORE_MENU);
        } else if(menuState == MenuState.STORE_MENU){
            setMenuState(MenuState.IDLE_MENU);
        }

        if(menuState == MenuState.TOURNAMENT){
            setMenuState(MenuState.STORE_TOURNAMENT);
        } else if(menuState == MenuState.STORE_TOURNAMENT){
            setMenuState(MenuState.TOURNAMENT);
        }

        if(menuState == MenuState.FREE_PLAY){
            setMenuState(MenuState.STORE_FREE_PLAY);
        } else if(menuState == MenuState.STORE_FREE_PLAY){
            setMenuState(MenuState.FREE_PLAY);
        }
    }

    /// <summary>
    /// From the idle menu this opens the highscore view; from any other state, including the store
    /// views, it returns to the idle menu.
    /// </summary>
    public void btn_TriggerHighscore(){
        Completed.SoundManager.instance.PlaySingle(Completed.SoundManager.instance.buttonClick);

        if(menuState == MenuState.IDLE_MENU){
            setMenuState(MenuState.HIGHSCORE);
        } else {
            setMenuState(MenuState.IDLE_MENU);
        }
    }

    /// <summary>
    /// Only asks; the LOG_OUT branch of dismissPopUp runs LogOut when button 0 is chosen.
    /// </summary>
    public void btn_LogOut(){
        Completed.SoundManager.instance.PlaySingle(Completed.SoundManager.instance.buttonClick);

        showPopUp(PPState.LOG_OUT, "LOG OUT", "Are you sure you want to log out?", "YES","CANCEL");
    }



    /// <summary>
    /// bonusGameIsAvailable already resets a stored round above 10 back to 0 before the round is
    /// read here. Rounds 0 to 10 then start the game in free-play mode; for example, round 10 still
    /// plays.
    /// </summary>
    private void bonusGamePressed(){
        Debug.Log("bonus game pressed");
        if (bonusGameIsAvailable ()) {
            Debug.Log("bonus game is available");
            int currentRound = getCurrentRoundFreePlay ();
            if (currentRound <= 10) {
                Debug.Log("current round below 10, equals " + currentRound);
                // The game mode is saved to PlayerPrefs before the scene switch, so the game scene
                // can read which mode to run.
                PlayerPrefs.SetString (Constants.PL_Key_CurrentGameMode, Constants.CGM_FREE_PLAY);
                goToGame ();
            } else {
                Debug.Log("current round not below 10, equals" + currentRound);
                resetBonusGame();
            }
        } else {
            showPracticeDeal();
        }
    }
    //PP Events
    public void btn_DismissPopUp_0(){
        Completed.SoundManager.instance.PlaySingle(Completed.SoundManager.instance.buttonClick);

        dismissPopUp(getPos_PopUpDefault(false),0);
    }



    public void btn_DismissPopUp_1(){
        Completed.SoundManager.instance.PlaySingle(Completed.SoundManager.instance.buttonClick);

        dismissPopUp(getPos_PopUpDefault(false),1);
    }


    /// <summary>
    /// Steps one layout to the left: the idle menu goes to the store, while tournament, free play
    /// and highscore go back to idle. The store states stay put. touch_event is raised even when
    /// nothing changed, so the rest of the touch cannot swipe again.
    /// </summary>
    void swipeLeft(){


        if(touch_event > 0){
            return ;
        }
        switch (menuState) {
        case MenuState.IDLE_MENU:
            setMenuState (MenuState.STORE_MENU);
            break;
        case MenuState.STORE_MENU:
            break;

        case MenuState.TOURNAMENT:
            setMenuState (MenuState.IDLE_MENU);
            break;
        case MenuState.STORE_TOURNAMENT:
            break;

        case MenuState.FREE_PLAY:
            setMenuState (MenuState.IDLE_MENU);
            break;
        case MenuState.STORE_FREE_PLAY:
            break;

        case MenuState.HIGHSCORE:
            setMenuState (MenuState.IDLE_MENU);
            break;

        }
        touch_event ++;
    }

    /// <summary>
    /// Steps one layout to the right: the idle menu goes to the tournament, and the store goes back
    /// to idle. Tournament and free play each toggle with their store-over state. HIGHSCORE has no
    /// case and stays put.
    /// </summary>
    void swipeRight(){

        if(touch_event > 0){
            return ;
        }
        switch (menuState) {
        case MenuState.IDLE_MENU:
            setMenuState (MenuState.TOURNAMENT);
            break;
        case MenuState.STORE_MENU:
            setMenuState (MenuState.IDLE_MENU);
            break;

        case MenuState.TOURNAMENT:
            setMenuState (MenuState.STORE_TOURNAMENT);
            break;
        case MenuState.STORE_TOURNAMENT:
            setMenuState (MenuState.TOURNAMENT);
            break;

        case MenuState.FREE_PLAY:
            setMenuState (MenuState.STORE_FREE_PLAY);
            break;
        case MenuState.STORE_FREE_PLAY:
            setMenuState (MenuState.FREE_PLAY);
            break;
        }
        touch_event ++;
    }

    //Set UP
    void setUpUsername(){
        // Without a stored name the label keeps whatever text the scene gave it.
        if (PlayerPrefs.HasKey (Constants.Player_name)) {
            tx_Username.text = PlayerPrefs.GetString (Constants.Player_name);
        }

    }

    /// <summary>
    /// Releases the preloaded scene when there is one; otherwise the game scene is loaded
    /// synchronously.
    /// </summary>
    void goToGame(){
        if(game_scene != null){
            game_scene.allowSceneActivation = true;
        } else {
            SceneManager.LoadScene(Constants.SCENE_GAME);
        }
    }

    /// <summary>
    /// Clears the stored login, identity and credit keys and marks the player as logged out before
    /// loading the splash scene, which replaces this menu.
    /// </summary>
    void LogOut(){
        Constants.LogOutReset();
        Constants.CurrentProducts = null;
        PlayerPrefs.SetString(Constants.PlayerLogin,Constants.False);
        PlayerPrefs.DeleteKey(Constants.Player_reg_id);
        PlayerPrefs.DeleteKey (Constants.Player_name);
        PlayerPrefs.DeleteKey(Constants.Player_credits);
        PlayerPrefs.DeleteKey (Constants.Player_email);
        PlayerPrefs.DeleteKey (Constants.Player_City);
        PlayerPrefs.DeleteKey (Constants.Player_Country);
        SceneManager.LoadScene(Constants.SCENE_SPLASH);
    }


    /// <summary>
    /// Dismissing this pop-up logs out whichever button is pressed, because the USER_UNAUTHORIZED
    /// branch ignores the index.
    /// </summary>
    void showUnauthorizedPopUp(){
        GA.trackEvent(GA.unauthorized_pop_up, GA.action_showed, GA.current_screen,1);
        showPopUp(PPState.USER_UNAUTHORIZED,"NOT AUTHORIZED","You were logged out on this device. This occurs when logging in on another device or when an app update requires it.\n\nReauthorize by logging in",string.Empty,"OK",getPos_PopUpDefault(false),getPos_PopUpDefault(true));
    }

    /// <summary>
    /// Every offline start sets the flag to Constants.True, so the warning shows only on an offline
    /// start while the flag still holds Constants.False.
    /// </summary>
    void checkInternet(){
        if(!Constants.isInternetConnected()){
            if(PlayerPrefs.GetString(Constants.HAS_SEEN_INTERNET_POP_UP_KEY).Equals(Constants.False)){
                showPopUp(PPState.DEFAULT,"NO CONNECTION","Warning: you do not seem to be connected to the internet. You will not be able to register your score when you are offline.",string.Empty,"OK",getPos_PopUpDefault(false),getPos_PopUpDefault(true));
            }
            PlayerPrefs.SetString(Constants.HAS_SEEN_INTERNET_POP_UP_KEY, Constants.True);
        }
    }

    /// <summary>
    /// An answer without an error and without "success", or an error containing 401, shows the
    /// logged-out pop-up once; any other error, such as a timeout or an error page, shows nothing.
    /// </summary>
    IEnumerator checkIfUserAuthorized(){
        Debug.Log("checking authorization");

        if(Constants.isInternetConnected()){
            Debug.Log("internet connected -User Authorization Check");
            WWWForm form = new WWWForm ();
            form.AddField ("Authorization", Constants.getToken ());

            byte[] data = form.data;
            Dictionary<string, string> headers = form.headers;
            headers ["content-type"] = "application/x-www-form-urlencoded";
            headers ["Authorization"] = Constants.getToken ();
            string credits_url = Constants.hostName + "/token/valid";

            WWW www = new WWW (credits_url, data, headers);
            Debug.Log("Checking token");
            yield return www;
        
            if(www.error == null && !www.text.Contains("success")){
                showUnauthorizedPopUp();
                yield break;
            }
            if (www.error != null) {
                Debug.Log("error: " + www.error);
                if (www.error.Contains("401")) {
                    showUnauthorizedPopUp();
                    yield break;
                }
                yield return true;
            }
        }
        yield return false;
    }
    //Credit UI
    void updateCreditsUI(){
        // Started as a coroutine so the request does not block the frame.
        StartCoroutine(updateCreditsFromAPI() );
    }

    /// <summary>
    /// Requests the credit balance for the stored player id. The body must parse as a plain
    /// integer; an error or a parse failure leaves the stored credits unchanged. The next tick of
    /// updateFreeCreditBonus copies the value into txt_Credits.
    /// </summary>
    IEnumerator updateCreditsFromAPI(){
        string credits_url = Constants.hostName + "credit/" + PlayerPrefs.GetInt(Constants.Player_reg_id) + "/get/";

        WWW www = new WWW (credits_url);

        yield return www;

        if (www.error != null) {
            Debug.Log("error: " + www.error);
            yield break;
        }

        try {
            int creditVal = int.Parse (www.text);
            Debug.Log("updated credit value from API: " + creditVal);
            PlayerPrefs.SetInt(Constants.Player_credits, creditVal);
        } catch (Exception e) {

        }
    }

    //TOURNAMENT
    public void TournamentTransactionSuccesfull(){
        // Setting the round to 0 makes startTournament see an active tournament and load the game
        // right away.
        Debug.Log("TournamentTransactionSuccesfull");
        PlayerPrefs.SetInt(Constants.PL_Key_CurrentRound_Tournament, 0);
        startTournament();
    }

    public void TournamentTransactionFailed(){
        
        Debug.Log("TournamentTransactionFailed");
        // Offline gets a connection pop-up. Any failure while online is shown as a lack of
        // credits, and STORE_TOURNAMENT is remembered so button 0 opens that store layout.
        if(!Constants.isInternetConnected()){

            Debug.Log("\t> No internet connection");
            showPopUp(PPState.DEFAULT, "NO CONNECTION", "Unable to establish a connection, please check your internet and try again later.",string.Empty,"OK");
        } else {
            Debug.Log("\t> Not enough credits");
            storeToOpen = MenuState.STORE_TOURNAMENT;
            showPopUp(PPState.NOT_ENOUGH_CREDITS,"NO CREDITS","You need 2 credits\nto play in the Tournament.","go to store","cancel",getPos_PopUpDefault(false),getPos_PopUpDefault(true));
        }
    }

    //
    public void showAwardVideoForPractice () {
        // Shows the rewarded video only if the placement is ready. When it is not ready nothing
        // happens, and the pop-up that offered it has already been told to close.
        try{
            if (Advertisement.IsReady ("rewardedVideo")) {
                GA.trackEvent("Advertisement", "Presented","Rewarded Video",1);
                var options = new ShowOptions {resultCallback = HandleShowResult};
                Advertisement.Show ("rewardedVideo", options);
            }
        }
        catch(Exception ec)
        {
            Debug.Log("Failed to load advertisement");
        }


    }
    /// <summary>
    /// Only a finished video takes ten minutes off the wait. If more than ten seconds still remain,
    /// the VIDEO_RETURN pop-up offers another video; skipped and failed results are only tracked.
    /// </summary>
    void HandleShowResult (ShowResult result)
    {
        switch (result) {
        case ShowResult.Finished:
            Constants.subtractMinutesFromWaitTime(10);
            GA.trackEvent("Rewarded Video Time Reduction Pop Up", "Advertisement Finished","Success",0);

            if(Constants.getBonusGameTimeLeft() > 10f){
                showPopUp(PPState.VIDEO_RETURN,"WAIT TIME REDUCED",getVideoReturnBody(),"WATCH AD","I WILL WAIT");
            }
            break;

        case ShowResult.Skipped:
            GA.trackEvent("Rewarded Video Time Reduction Pop Up", "Advertisement Finished","Skipped",0);
            break;

        case ShowResult.Failed:
            GA.trackEvent("Rewarded Video Time Reduction Pop Up", "Advertisement Finished","Failed",0);
            break;
        }

    }

    /// <summary>
    /// updateFreeGameBonusUI rebuilds this text on every tick while ppState is VIDEO_RETURN, so the
    /// remaining time in the open pop-up keeps counting down. Example: 1500 s left gives "25:00".
    /// </summary>
    string getVideoReturnBody(){
        return "Ten minutes were subtracted!\n" + "There is still " + getStringFromTime(getFGTimeLeft()) + " minutes left\n\nDo you want to watch another ad?";
    }

    void updateCheckAd(){
        // The counter goes up on every menu load. An ad shows when ads are enabled, the counter is
        // a multiple of ad_interval_menu and it is above ad_onhold_menu. Example with an interval
        // of 3 and a hold of 3: load 3 is skipped because it is not above 3, and loads 6 and 9
        // show an ad.
        Constants.incrementMenuCounter();
        int counter = Constants.getMenuCounter();
        bool showAd = Constants.hasAds() && counter % Constants.ad_interval_menu == 0 && counter > Constants.ad_onhold_menu;
        if (showAd)
        {
            ShowAd();
        }
        


    }

    /// <summary>
    /// Uses the default placement; if it is not ready, nothing is shown and no follow-up pop-up
    /// appears.
    /// </summary>
    public void ShowAd()
    {
        try{
            if (Advertisement.IsReady ()) {
                GA.trackEvent("Advertisement", "Presented","Menu",1);
                Advertisement.Show(new ShowOptions{resultCallback = HandleShowResultAds});
            }
        }
        catch(Exception ec)
        {
            Debug.Log("Failed to load advertisement");
        }
    }

    void HandleShowResultAds (ShowResult result)
    {
        // A finished or skipped ad leads to the remove-ads offer; only a failed one does not.
        // Button 0 of that pop-up opens the store view.
        if (result != ShowResult.Failed) {
            String remAdsStr = "Remove ALL advertisement \nfor only € 2.29!";

            remAdsStr = "Remove ALL advertisement\nfor only € 1.99!";
            GA.trackEvent("Remove Ads Pop Up", "Shown",string.Empty,0);
            showPopUp(PPState.NO_MORE_ADS, "   ♠   ♥   REMOVE ADS?  ♦   ♣   ", remAdsStr, "OPEN THE SPACE TOWERS STORE", "no thank you");
        }
    }

    //REVIEW
    


    void updateReviewCheck(){
        // The counter rises even after a review, but once hasReviewed is true nothing more is
        // shown. Start calls updateCheckAd first, so the menu counter read below already includes
        // this load.
        Constants.incrementReviewCounter();
        if(Constants.hasReviewed()){
            return;
        }
        int counter = Constants.getReviewCounter();
        Debug.Log("Review counter: " + counter + " interval: " + Constants.review_interval);
        // Shows on every review_interval-th menu load, except while the menu counter is still 1
        // (the first counted load).
        if(counter % Constants.review_interval == 0 && Constants.getMenuCounter() > 1){

            showReviewPopUp();
        }
    }

    void showReviewPopUp(){
        Debug.Log("Will show review pop-up");
        showPopUp(PPState.REVIEW, "   ♠   ♥   REVIEW US  ♦   ♣   ", "Leave us a review \nand receive two free credits!\n\nWe appreciate and consider all feedback.", "Review now", "Maybe later");
    }

    void openStoreReview(){
        // Runs when the player picks "Review now" and asks the server for the review reward. The
        // store page itself is opened by the public ReviewReturn.
        StartCoroutine(Constants.MakeTransactionFromAPI(Constants.PTID.PT_USER_LEFT_REVIEW ));
    }

    public void ReviewReturn(){
        // Marks the review as left, so updateReviewCheck stops offering it. The store page opened
        // depends on the platform; the Windows editor opens the Android one, and any other
        // platform opens nothing.
        Constants.leaveReview();
        if(Application.platform == RuntimePlatform.Android){
            Application.OpenURL("market://details?id=com.weldezo.SpaceTowers");
        } else if(Application.platform == RuntimePlatform.IPhonePlayer){
            Application.OpenURL("itms-apps://itunes.apple.com/app/id1199514768");
        } else if(Application.platform == RuntimePlatform.WindowsEditor){
            Application.OpenURL("market://details?id=com.weldezo.SpaceTowers");
        }
    }

    //BONUS GAME
    IEnumerator updateFreeGameBonus(){
        // Each pass resets a bonus game that has reached round 10, refreshes the bar and labels,
        // waits FG_IntervalTime, then starts a fresh copy of itself. One loop therefore runs for
        // as long as this object lives.
        if(getCurrentRoundFreePlay() == 10){
            resetBonusGame();
        }
        updateFreeGameBonusUI();
        yield return new WaitForSeconds (Constants.FG_IntervalTime);
        StartCoroutine (updateFreeGameBonus ());
    }

    /// <summary>
    /// Scale is the remaining wait over BONUS_TIME_DEFAULT_VALUE. Example: 900 of 3600 s left gives
    /// 0.25. An unlocked game gives 0 because getFGTimeLeft returns 0 when the game is available.
    /// </summary>
    void updateFreeGameBonusUI(){
        float bonusGameTimeLeft = getFGTimeLeft ();
        float percentage = (bonusGameTimeLeft) / Constants.BONUS_TIME_DEFAULT_VALUE;
        Vector3 new_bar_scale = pb_FreeModeBar.localScale;

        // Online but with products not yet loaded, the bar is emptied and getFMBString shows
        // "Loading..." instead of a time.
        if(Constants.isInternetConnected() && !Constants.productsLoaded() ){
            percentage = 0f;
        }
        new_bar_scale.x =  percentage ;
        pb_FreeModeBar.localScale = new_bar_scale;
        pb_FreeModeText.text = getFMBString(bonusGameTimeLeft);
        pb_FreeModePlayText.text = getFMBString(bonusGameTimeLeft);

        // Keeps the remaining time in an open VIDEO_RETURN pop-up current. ppState is not cleared
        // on dismiss, so this also rewrites pp_body after that pop-up has closed.
        if(ppState == PPState.VIDEO_RETURN){
            pp_body.text = getVideoReturnBody();
        }

    }

    /// <summary>
    /// Restarts the wait, sets the round back to 0, locks the game, and zeroes the ten free-play
    /// round scores for rounds 1 to 10 through getKeyRoundScore(false, i).
    /// </summary>
    void resetBonusGame(){
        Constants.resetBonsTimeLeft();
        PlayerPrefs.SetInt(Constants.PL_Key_CurrentRound_FreePlay, 0);
        Debug.Log("Setting bonus game available to false from menu");
        PlayerPrefs.SetString(Constants.FG_BonusGameAvailable_Key, Constants.False);
        for(int i= 1; i <= 10 ; i ++){
            PlayerPrefs.SetInt(Constants.getKeyRoundScore(false,i),0);
        }
    }

    /// <summary>
    /// An unlocked game with a stored round of 3 shows "PLAY ROUND 4", and round 0 shows
    /// "AVAILABLE". A locked game shows the remaining time, such as "UNLOCKS IN 12:34".
    /// </summary>
    string getFMBString(float time_left){
        

        if(bonusGameIsAvailable ()){
            int roundNum = getCurrentRoundFreePlay();
            if(roundNum > 0){
                return ("play round " + (roundNum+1)).ToUpper();
            }
            return "available".ToUpper();
        } else { 

            if(Constants.isInternetConnected() && !Constants.productsLoaded() ){
                return "Loading...";
            }

            return ("unlocks in " + getStringFromTime(time_left)).ToUpper();

        }
    }

    /// <summary>
    /// For whole seconds under a day, TimeSpan prints hh:mm:ss, and Substring(3) drops the hours
    /// field. Example: 754 s gives "00:12:34", shown as "12:34". Hours are lost too: 3700 s gives
    /// "01:01:40", shown as "01:40".
    /// </summary>
    string getStringFromTime(float time_left){
        TimeSpan t = TimeSpan.FromSeconds (time_left);
        return t.ToString ().Substring (3);
    }


    /// <summary>
    /// Reading availability has side effects. A missing flag is created as False, and a round above
    /// 10 resets the whole bonus game. Unlimited practice counts as available whatever the flag
    /// says.
    /// </summary>
    bool bonusGameIsAvailable(){
        if (!PlayerPrefs.HasKey (Constants.FG_BonusGameAvailable_Key)) {
            PlayerPrefs.SetString (Constants.FG_BonusGameAvailable_Key, Constants.False);
        }

        int roundNum = getCurrentRoundFreePlay();
        if(roundNum > 10){
            resetBonusGame();
        }


        return PlayerPrefs.GetString (Constants.FG_BonusGameAvailable_Key) == Constants.True || Constants.hasUnlimitedPractice();
    }

    /**
    SOME BONUS GAME STUFF  
    */
    float getFGTimeLeft(){
        // This is also where the lock ends: once the stored remaining time reaches 0 or below, the
        // game is unlocked. The UI loop polls this method, so the unlock happens on the next tick.
        if (bonusGameIsAvailable ()) {
            return 0f;
        }

        float time_left = Constants.getBonusGameTimeLeft();
        if (time_left <= 0) {
            Debug.Log("Enabling bonus game, time less than zero");
            enableFreeGame();
            time_left = 0;
        }
        return time_left;
    }

    /// <summary>
    /// Only sets the flag; the round number and round scores are left as they are.
    /// </summary>
    void enableFreeGame(){
        Debug.Log("Enabling bonus game");
        PlayerPrefs.SetString (Constants.FG_BonusGameAvailable_Key, Constants.True);
    }


    //
    IEnumerator updateFreeCreditBonus(){
        // Each pass takes one interval off the stored countdown and fills the bar with 1 minus the
        // remaining share. Example: a total of 600, an interval of 1 and a stored 450 give 449 and
        // a fill of about 0.25. The countdown lives in PlayerPrefs, so it resumes where it stopped
        // on the next menu visit.
        float bonusGameTimeLeft = getFCTimeLeft ();
        float percentage = (bonusGameTimeLeft) / Constants.FC_BonusTime;

        im_CreditsBar.fillAmount = 1f - percentage;
        txt_Credits.text = string.Format("{0}",PlayerPrefs.GetInt(Constants.Player_credits));
        txt_CreditsBonusText.text = getFCBString(bonusGameTimeLeft);
        yield return new WaitForSeconds (Constants.FC_IntervalTime);
        StartCoroutine (updateFreeCreditBonus ());
    }
    /// <summary>
    /// Same hour-dropping format as getStringFromTime: 95 s gives "FREE CREDIT IN 01:35".
    /// </summary>
    string getFCBString(float time_left){
        TimeSpan t = TimeSpan.FromSeconds (time_left);
        string txt = t.ToString ().Substring (3);

        return ("Free credit in " + txt ).ToUpper();
            
    }

    /// <summary>
    /// Each call takes one FC_IntervalTime off the stored value, so it must be called exactly once
    /// per tick to keep time. A missing key starts at FC_BonusTime, and a result at or below 0
    /// wraps back to the full FC_BonusTime.
    /// </summary>
    float getFCTimeLeft(){
        

        if(!PlayerPrefs.HasKey(Constants.FC_CurrentBonusTime_Key)){
            PlayerPrefs.SetFloat (Constants.FC_CurrentBonusTime_Key, Constants.FC_BonusTime);
        }
        float time = PlayerPrefs.GetFloat (Constants.FC_CurrentBonusTime_Key);

        time -= Constants.FC_IntervalTime;
        if (time <= 0) {
            time = Constants.FC_BonusTime;
        }
        PlayerPrefs.SetFloat (Constants.FC_CurrentBonusTime_Key,time);
        return time;
    }

    void giveFreeCredit(){
        if(Constants.isInternetConnected ()){
        }
    }
    //pp
    void showPopUp(PPState state, string title, string body, string button_0, string button_1){
        // Starts the pop-up off-screen above and lets updatePopUp bring it down to the shown
        // position.
        showPopUp(state, title,body, button_0, button_1, getPos_PopUpDefault(false), getPos_PopUpDefault(true) );
    }

    /// <summary>
    /// Replaces any pop-up already showing and sets ppState for dismissPopUp. It snaps the panel to
    /// start, and updatePopUp then eases it toward the shown point while pop_up_showing stays true.
    /// </summary>
    void showPopUp(PPState state, string title, string body, string button_0, string button_1, Vector3 start, Vector3 end){
        Debug.Log("show pop up with title: " + title);
        ppState = state;
        pop_up_showing = true;
        pp_title.text = title;
        pp_body.text = body;
        pp_btn_0.text = button_0.ToUpper();
        pp_btn_1.text = button_1.ToUpper();
        pp_btn_0.transform.parent.gameObject.SetActive(true);
        // An empty first label hides button 0, which leaves a single-button pop-up; the button is
        // re-enabled above on every call, so a previous hide never carries over.
        if(button_0 == string.Empty){
            pp_btn_0.transform.parent.gameObject.SetActive(false);
        }
        MN_PopUp.position = start;
    }

    /// <summary>
    /// Routes the pressed index by ppState. Most branches clear pop_up_showing so updatePopUp
    /// slides the pop-up away. A branch that shows another pop-up or leaves the scene skips that.
    /// </summary>
    void dismissPopUp(Vector3 end, int index){
        switch (ppState) {
            case PPState.DEFAULT:
                pop_up_showing = false;
	            break;
            
            case PPState.START_TOURNAMENT:
                Debug.Log("Pop up dismissed for Start Tournament: index: " + index );

                switch(index){
                    case 0:
                        Debug.Log("index = 0");
                        // Offline, the question is replaced by a connection pop-up; the return
                        // keeps that new pop-up on screen.
                        if(!Constants.isInternetConnected()){
                            showPopUp(PPState.DEFAULT,"NO CONNECTION","Unable to establish a connection, please check your internet and try again later.",string.Empty,"OK");
                            return;
                        }
                        // The payment request runs as a coroutine, and the pop-up closes without
                        // waiting for its result.
                        StartCoroutine(Constants.MakeTransactionFromAPI(Constants.PTID.PT_TOURNAMENT));
                        break;
                    case 1:
                        Debug.Log("index = 1");
                        break;

                }
                pop_up_showing = false;
                break;
            
            case PPState.NOT_ENOUGH_CREDITS:
                Debug.Log( PPState.NOT_ENOUGH_CREDITS + " - " + index);
                switch(index){
                    case 0:
                        pop_up_showing = false;
                        // Opens the store layout remembered in storeToOpen. If setMenuState
                        // refuses again, offline or still loading, its new pop-up sets
                        // pop_up_showing back to true after the clear above.
                        setMenuState(storeToOpen);
                        break;
                    case 1:
                        pop_up_showing = false;
                        break;
                }
                break;

            case PPState.WELCOME_DEVICE_BONUS:
                pop_up_showing = false;
                break;

            case PPState.BONUS_GAME_UNAVAILABLE:
                switch(index){
                    case 0:
                        pop_up_showing = false;
                        setMenuState(MenuState.IDLE_MENU);
                        break;
                    case 1:
                        pop_up_showing = false;
                        break;
                }
                break;

            case PPState.VIDEO_AD:
            case PPState.VIDEO_RETURN:
                switch(index){
                    case 0:
                        // The video is requested first and the pop-up closes either way;
                        // HandleShowResult may open a VIDEO_RETURN pop-up when the video finishes.
                        showAwardVideoForPractice();
                        pop_up_showing = false;
                        break;
                    case 1:
                        pop_up_showing = false;
                        break;
                }
                break;

            case PPState.USER_UNAUTHORIZED:
                // Any button logs out, and LogOut loads the splash scene.
                LogOut();
                GA.trackEvent(GA.unauthorized_pop_up,GA.user_chose_OK,GA.current_screen,1);
                break;

            case PPState.REVIEW:
                Debug.Log("dismissed review: " + index);
                switch(index){
                    case 0:
                        openStoreReview();
                        GA.trackEvent("Review Pop Up","User Pressed","Leave Review",0);
                        pop_up_showing = false;

                        break;
                    case 1:
                        GA.trackEvent("Review Pop Up","User Pressed","Not Now",0);
                        pop_up_showing = false;
                        break;
                }
                break;
            case PPState.NO_MORE_ADS:
                switch(index){
                    case 0:
                        GA.trackEvent("Remove Ads Pop Up","User Pressed","Open Store",0);
                        setMenuState(MenuState.STORE_MENU);
                        pop_up_showing = false;
                        break;
                    case 1:
                        GA.trackEvent("Remove Ads Pop Up","User Pressed","Close Pop Up",0);
                        pop_up_showing = false;
                        break;
                }
                break;

            case PPState.LOG_OUT:
                switch(index){
                    case 0:
                        LogOut();
                        GA.trackEvent("Log Out Pop Up","User Pressed","Log Out",0);
                        pop_up_showing = false;
                        break;
                    case 1:
                        GA.trackEvent("Log Out Pop Up","User Pressed","Cancel",0);
                        pop_up_showing = false;
                        break;

                }
                break;
        }


    }

    /// <summary>
    /// Returns 0 when the key is missing. A stored -1 means no tournament is under way:
    /// startTournament writes it when a finished tournament is not restarted.
    /// </summary>
    int getCurrentRoundTournament(){
        int round = 0;
        if( PlayerPrefs.HasKey(Constants.PL_Key_CurrentRound_Tournament) ){
            round = PlayerPrefs.GetInt(Constants.PL_Key_CurrentRound_Tournament);
        }
        return round;
    }
    int getCurrentRoundFreePlay(){
        int round = 0;
        if( PlayerPrefs.HasKey(Constants.PL_Key_CurrentRound_FreePlay) ){
            round = PlayerPrefs.GetInt(Constants.PL_Key_CurrentRound_FreePlay);
        }
        return round;
    }

    /// <summary>
    /// Unlimited access turns a -1 into 0 first. Rounds 0 to 10 set tournament mode and load the
    /// game. Above 10, unlimited access restarts at 0 and plays; otherwise -1 is stored and no game
    /// starts. Example: round 11 without unlimited access stores -1, and the label changes to "2
    /// CREDITS".
    /// </summary>
    void startTournament(){
        int roundNum = getCurrentRoundTournament();

        if(Constants.hasUnlimitedTournament() && roundNum == -1){
            PlayerPrefs.SetInt(Constants.PL_Key_CurrentRound_Tournament,0);
        }

        roundNum = getCurrentRoundTournament();

        if(roundNum >= 0){

            if(roundNum <= 10){
                PlayerPrefs.SetString(Constants.PL_Key_CurrentGameMode, Constants.CGM_Tournament);
                goToGame();
            } else {
                if(Constants.hasUnlimitedTournament()){
                    PlayerPrefs.SetInt(Constants.PL_Key_CurrentRound_Tournament, 0);
                    PlayerPrefs.SetString(Constants.PL_Key_CurrentGameMode, Constants.CGM_Tournament);
                    goToGame();
                } else {
                    PlayerPrefs.SetInt(Constants.PL_Key_CurrentRound_Tournament, -1);
                }
            }
        } else {
            if(Constants.hasUnlimitedTournament()){
                PlayerPrefs.SetInt(Constants.PL_Key_CurrentRound_Tournament, 0);
            }
        }
    }

    void startFreePlay(){


        if(bonusGameIsAvailable()){

        }
    }

    string getTournamentMessage(int round){
        // Called every frame from updateTournament. Round 0 gives "PLAY ROUND 1"; -1 gives
        // "UNLIMITED", or "2 CREDITS" without unlimited access.
        if(round >= 0){
            return ("play round " + (round+1)).ToUpper();
        } else {
            return Constants.hasUnlimitedTournament() ? "UNLIMITED" : "2 credits".ToUpper();
        }
    }
    string getTournamentSubtitle(int round){
        string txt = string.Empty;

         // Matches getTournamentMessage for active rounds, but with no active round it shows "PLAY
         // NOW" instead of the price.
         if(round >= 0){
            txt = ("play round " + (round+1)).ToUpper();
        } else {
            txt = Constants.hasUnlimitedTournament() ? "UNLIMITED" : ("PLAY NOW".ToUpper());
        }
        return txt;
    }
    //set
    void setMenuState(MenuState state){
        // Store states are refused when offline, leaving the state unchanged. When products are
        // not loaded yet, the state is kept in storeToOpen and a loading pop-up appears whose
        // button 0 retries it. The authorization check starts before the product check, so it runs
        // even when the store does not open.
        if(state == MenuState.STORE_MENU || state == MenuState.STORE_TOURNAMENT || state == MenuState.STORE_FREE_PLAY){
            if(!Constants.isInternetConnected()){
                showPopUp(PPState.DEFAULT,"YOU ARE OFFLINE","please restore your internet connection to open the store",string.Empty,"OK",getPos_PopUpDefault(false),getPos_PopUpDefault(true));
                return;
            }
            StartCoroutine( checkIfUserAuthorized() );
            if(!Constants.productsLoaded()){
                storeToOpen = state;
                showPopUp(PPState.NOT_ENOUGH_CREDITS,"LOADING...", "The store content was not yet fully loaded.","Try again","cancel");
                return;
            }
        } else if(state == MenuState.TOURNAMENT){
            // Entering the tournament view also checks the session token in the background; a
            // rejected token brings up the logged-out pop-up.
            StartCoroutine( checkIfUserAuthorized() );
        }

        // Leaving the idle menu hides the tutorial for good; returning to idle does not show it
        // again, only updateTutorial in Start does.
        if(state != MenuState.IDLE_MENU){
            MN_Tutorial.gameObject.SetActive(false);
        }


        // Every target is recomputed from the new state; the panels then travel there over the
        // following frames.
        menuState = state;
        target_menu_right = getPos_MenuRight(menuState);
        target_menu_centre = getPos_MenuCentre(menuState);

        target_menu_title = getPos_StoreTextTitle(menuState); 
        target_menu_title_cg = getPos_StoreTextGCTitle(menuState);
        target_menu_right_content = getPos_StoreContent(menuState);
        target_menu_right_txt_bonus = getPos_StoreTextBonus(menuState);


        target_menu_left = getPos_HighscoreMenu(menuState);
        target_menu_left_title = getPos_HighscoreTitle(menuState);
        target_menu_left_content = getPos_HighscoreContent(menuState);



        target_tournament = getPos_Tournament(menuState);
        target_tournament_play = getPos_TournamentPlayBTN(menuState);

        target_background = getPos_Background(menuState);


        // Reports the newly entered screen to analytics; HIGHSCORE is reported under the
        // menu_default_contact screen.
        switch(menuState){
            case MenuState.IDLE_MENU:
                GA.trackScreen(GA.menu_default);
                break;
            case MenuState.HIGHSCORE:
                GA.trackScreen(GA.menu_default_contact);
                break;
            case MenuState.STORE_MENU:
                GA.trackScreen(GA.menu_default_store);
                break;
            case MenuState.TOURNAMENT:
                GA.trackScreen(GA.menu_tournament);
                break;
            case MenuState.STORE_TOURNAMENT:
                GA.trackScreen(GA.menu_tournament_store);
                break;
            case MenuState.FREE_PLAY:
                GA.trackScreen(GA.menu_freeplay);
                break;
            case MenuState.STORE_FREE_PLAY:
                GA.trackScreen(GA.menu_freeplay_store);
                break;
        }
    }

    //UPDATE
    void updateMenuPositions(){
        // Each update moves its transforms a fraction of the remaining gap, so panels slow down as
        // they arrive rather than moving at a constant speed.
        updateMenuCentre ();
        updateMenuRight ();
        updateMenuRightContent ();
        updateMenuLeft ();
        updateBackground ();
        updateTournament ();
        updatePopUp ();
    }


    void updateMenuCentre(){
        Vector3 current_pos = MN_CentreMenu.position;
        Vector3 target_position = target_menu_centre;
        // Each frame covers 0.7/AnimationSpeed of the remaining gap. Example with AnimationSpeed 7
        // and a 100 px gap: 10 px, then 9, then 8.1, so the panel closes in without exactly
        // reaching the target. No deltaTime is used, so the speed follows the frame rate.
        Vector3 move_vector = (current_pos-target_position) / Constants.AnimationSpeed * 0.7f;
        current_pos -= move_vector;
        MN_CentreMenu.position = current_pos;
    }
    void updateMenuRight(){
        Vector3 current_pos = MN_Store.position;
        Vector3 target_position = target_menu_right;
        // The store panel and its three texts move 1/AnimationSpeed of their gap per frame; the
        // texts move in local space inside the panel.
        Vector3 move_vector = (current_pos-target_position) / Constants.AnimationSpeed;
        current_pos -= move_vector;
        MN_Store.position = current_pos;

        current_pos = txt_StoreTitle_GC.transform.localPosition;
        target_position = target_menu_title_cg;
        move_vector = (current_pos-target_position) / Constants.AnimationSpeed;
        current_pos -= move_vector;
        txt_StoreTitle_GC.transform.localPosition = current_pos;

        current_pos = txt_StoreTitle.transform.localPosition;
        target_position = target_menu_title;
        move_vector = (current_pos-target_position) / Constants.AnimationSpeed;
        current_pos -= move_vector;
        txt_StoreTitle.transform.localPosition = current_pos;

        current_pos = txt_CreditsBonusText.transform.localPosition;
        target_position = target_menu_right_txt_bonus;
        move_vector = (current_pos-target_position) / Constants.AnimationSpeed;
        current_pos -= move_vector;
        txt_CreditsBonusText.transform.localPosition = current_pos;

    }

    void updateMenuRightContent(){
        Vector3 current_pos = MN_StoreContent.localPosition;
        Vector3 target_position = target_menu_right_content;
        // Store content uses the same 1/AnimationSpeed share but in local space, so it slides
        // inside the store panel while the panel itself moves.
        Vector3 move_vector = (current_pos-target_position) / Constants.AnimationSpeed * 1f;
        current_pos -= move_vector;
        MN_StoreContent.localPosition = current_pos;
    }

    void updateBackground(){
        Vector3 current_pos = MN_Background.position;
        Vector3 target_position = target_background;
        // The background moves at 0.8/AnimationSpeed, slower than the store panel and faster than
        // the centre menu, which gives the layers different speeds.
        Vector3 move_vector = (current_pos-target_position) / Constants.AnimationSpeed * 0.8f;
        current_pos -= move_vector;
        MN_Background.position = current_pos;
    }

    void updateMenuLeft(){
        Vector3 current_pos = MN_Highscore.position;
        Vector3 target_position = target_menu_left;
        // The highscore panel moves in world space, while its content and title move in local
        // space, all at 1/AnimationSpeed of the gap.
        Vector3 move_vector = (current_pos-target_position) / Constants.AnimationSpeed;
        current_pos -= move_vector;
        MN_Highscore.position = current_pos;

        current_pos = MN_HighscoreContent.localPosition;
        target_position = target_menu_left_content;
        move_vector = (current_pos-target_position) / Constants.AnimationSpeed;
        current_pos -= move_vector;
        MN_HighscoreContent.localPosition = current_pos;

        current_pos = txt_Highscore.transform.localPosition;
        target_position = target_menu_left_title;
        move_vector = (current_pos-target_position) / Constants.AnimationSpeed;
        current_pos -= move_vector;
        txt_Highscore.transform.localPosition = current_pos;


    }

    void updatePopUp(){

        // The pop-up and profile targets are recomputed each frame from their flags, so setting
        // either flag is enough to show or hide its panel.
        target_pop_up = getPos_PopUpDefault( pop_up_showing );
        Vector3 current_pos = MN_PopUp.position;
        Vector3 target_position = target_pop_up;
        Vector3 move_vector = (current_pos-target_position) / Constants.AnimationSpeed * 1.3f;
        current_pos -= move_vector;
        MN_PopUp.position = current_pos;

        target_profile = getPos_PopUpDefault( profile_showing );
        current_pos = MN_EditProfile.position;
        target_position = target_profile;
        move_vector = (current_pos-target_position) / Constants.AnimationSpeed * 1.3f;
        current_pos -= move_vector;
        MN_EditProfile.position = current_pos;



        // Only the pop-up makes the dim background catch clicks; the profile panel dims the screen
        // but leaves the menu behind it clickable.
        MN_PopUp_Background.GetComponent<Image>().raycastTarget =  pop_up_showing;
        target_background_alpha = getAlpha_PopUpShowing(pop_up_showing || profile_showing);
        float Alpha = MN_PopUp_Background.GetComponent<Image>().color.a;
        float target_alpha = target_background_alpha;
        // The alpha eases toward 0.75 while either panel is showing and toward 0 otherwise. Steps
        // below 0.001 are dropped, so with AnimationSpeed 10 the fade stops once it is within
        // about 0.01 of its target.
        float Diff = (Alpha - target_alpha)/Constants.AnimationSpeed;

        if(Math.Abs(Diff) < 0.001){
            Diff = 0f;
        }

        Color new_color = MN_PopUp_Background.GetComponent<Image>().color;
        new_color.a -= Diff;
        MN_PopUp_Background.GetComponent<Image>().color = new_color;
    }

    /// <summary>
    /// Besides moving both tournament transforms, this refreshes the two tournament labels every
    /// frame from the stored round.
    /// </summary>
    void updateTournament(){
        Vector3 current_pos = MN_Tournament.position;
        Vector3 target_position = target_tournament;
        Vector3 move_vector = (current_pos-target_position) / Constants.AnimationSpeed;
        current_pos -= move_vector;
        MN_Tournament.position = current_pos;

        current_pos = MN_Tournament_BTN.position;
        target_position = target_tournament_play;
        move_vector = (current_pos-target_position) / Constants.AnimationSpeed;
        current_pos -= move_vector;
        MN_Tournament_BTN.position = current_pos;


        txt_tournament_message.text = getTournamentMessage( getCurrentRoundTournament()  );
        txt_tournament_subtitle.text = getTournamentSubtitle( getCurrentRoundTournament() );
    }

    /******
    HELPER FUNCTIONS
     ******/

    float getUIHeight(){
        // Half the screen height, used as the vertical centre line for the full-height panels.
        return Screen.height * 0.5f;
    }

    /// <summary>
    /// The shown position is centred at 60% of the screen height; the hidden one is at 150%, above
    /// the top edge.
    /// </summary>
    Vector3 getPos_PopUpDefault(bool show){
        return show ? new Vector3(Screen.width * 0.5f, Screen.height* 0.6f , 0) : new Vector3(Screen.width * 0.5f, Screen.height * 1.5f, 0);
    }

    float getAlpha_PopUpShowing(bool showing){
        return showing ? 0.75f : 0f;
    }

    /// <summary>
    /// Example for a 1080 px wide screen: the idle, store and highscore layouts put the panel at
    /// -270, the store-over states at 243 and the open tournament or free-play view at 324.
    /// </summary>
    Vector3 getPos_Tournament(MenuState state){

        if(pos_tournament_0 == Vector3.up){
            pos_tournament_0 = new Vector3(Screen.width* -0.25f,getUIHeight(),0f);
        }
        if(pos_tournament_1 == Vector3.up){
            pos_tournament_1 = new Vector3(Screen.width* 0.225f,getUIHeight(),0f);
        }
        if(pos_tournament_2 == Vector3.up){
            pos_tournament_2 = new Vector3(Screen.width* 0.3f,getUIHeight(),0f);
        }

        switch(state){
            case MenuState.IDLE_MENU:
                return pos_tournament_0;
            case MenuState.STORE_TOURNAMENT:
            case MenuState.STORE_FREE_PLAY:
                return pos_tournament_1;
            case MenuState.TOURNAMENT:
            case MenuState.FREE_PLAY:
                return pos_tournament_2;
            case MenuState.HIGHSCORE:
            case MenuState.STORE_MENU:
            default:
                return pos_tournament_0;
           
                
        }
    }
    /// <summary>
    /// Unlike the other helpers, these positions are rebuilt on every call. The idle and highscore
    /// layouts and the store menu give the same x of -0.25 of the width.
    /// </summary>
    Vector3 getPos_TournamentPlayBTN(MenuState state){

        Vector3 tournament_play_0 = new Vector3(-1 *Screen.width* 0.25f,getUIHeight() *1f,0f);
        Vector3 tournament_play_1 = new Vector3(-1 *Screen.width* 0.25f,getUIHeight(),0f);
        Vector3 tournament_play_2 = new Vector3(Screen.width* 0.25f,getUIHeight()* 1f,0f);
        Vector3 tournament_play_3 = new Vector3(Screen.width* 0.75f,getUIHeight(),0f);

        switch(state){
            case MenuState.IDLE_MENU:
            case MenuState.HIGHSCORE:
                return tournament_play_1;
            case MenuState.STORE_TOURNAMENT:
            case MenuState.STORE_FREE_PLAY:
                return tournament_play_2;
            case MenuState.TOURNAMENT:
            case MenuState.FREE_PLAY:
                return tournament_play_3;
            case MenuState.STORE_MENU:
            default:
                return tournament_play_0;
        }
    }

    /// <summary>
    /// The two store-over and open tournament targets are the same point at 0.95 of the width; the
    /// store shifts the background to 0.25 and highscore to 0.55.
    /// </summary>
    Vector3 getPos_Background(MenuState state){
        

        if(background_pos_0 == Vector3.up){
            background_pos_0 = new Vector3(Screen.width* 0.5f,getUIHeight(),0f);
        }
        if(background_pos_1 == Vector3.up){
            background_pos_1 = new Vector3(Screen.width* 0.25f,getUIHeight(),0f);
        }
        if(background_pos_2 == Vector3.up){
            background_pos_2 = new Vector3(Screen.width* 0.95f,getUIHeight()* 1f,0f);
        }
        if(background_pos_3 == Vector3.up){
            background_pos_3 = new Vector3(Screen.width* 0.95f,getUIHeight()* 1f,0f);
        }
        if( background_pos_4 == Vector3.up){
            background_pos_4 = new Vector3(Screen.width * 0.55f,getUIHeight(),0f);
        }
        switch(state){
            case MenuState.IDLE_MENU:
                return background_pos_0;
            case MenuState.STORE_MENU:
                return background_pos_1;
            case MenuState.STORE_TOURNAMENT:
            case MenuState.STORE_FREE_PLAY:
                return background_pos_2;
            case MenuState.TOURNAMENT:
            case MenuState.FREE_PLAY:
                return background_pos_3;
            case MenuState.HIGHSCORE:
                return background_pos_4;
        }
        return background_pos_0;
    }

    /// <summary>
    /// Example for a 1080 px wide screen: idle 540, store 270, highscore 810, and the tournament
    /// and free-play states 1350, just off the right edge.
    /// </summary>
    Vector3 getPos_MenuCentre(MenuState state){

        if(menu_centre_pos_0 == Vector3.up){
            menu_centre_pos_0 = new Vector3(Screen.width * 0.5f,getUIHeight(),0f);
        }
        if(menu_centre_pos_1 == Vector3.up){
            menu_centre_pos_1 = new Vector3(Screen.width * 0.25f,getUIHeight(),0f);
        }
        if(menu_centre_pos_2 == Vector3.up){
            menu_centre_pos_2 = new Vector3(Screen.width * 1.25f,getUIHeight(),0f);
        }
        if(menu_centre_pos_3 == Vector3.up){
            menu_centre_pos_3 = new Vector3(Screen.width * 0.75f,getUIHeight(),0f);
        }

        switch(state){
            case MenuState.IDLE_MENU:
                return menu_centre_pos_0;
            case MenuState.STORE_MENU:
                return menu_centre_pos_1;
            case MenuState.TOURNAMENT:
            case MenuState.STORE_TOURNAMENT:
            case MenuState.FREE_PLAY:
            case MenuState.STORE_FREE_PLAY:
                return menu_centre_pos_2;
            case MenuState.HIGHSCORE:
                return menu_centre_pos_3;
        }
        return menu_centre_pos_0;
    }

    /// <summary>
    /// Idle parks the store at the right edge, the store states pull it to 0.75 of the width, and
    /// highscore pushes it further out to 1.4.
    /// </summary>
    Vector3 getPos_MenuRight(MenuState state){

        if(menu_right_pos_0 == Vector3.up){
            menu_right_pos_0 = new Vector3(Screen.width,getUIHeight(),0f);
        }
        if(menu_right_pos_1 == Vector3.up){
            menu_right_pos_1 = new Vector3( Screen.width * 0.75f ,getUIHeight(),0f);
        }
        if(menu_right_pos_2 == Vector3.up){
            menu_right_pos_2 = new Vector3( Screen.width * 1.4f,getUIHeight(),0f);
        }
        switch(state){
            case MenuState.IDLE_MENU:
                return menu_right_pos_0;
            case MenuState.STORE_MENU:
            case MenuState.STORE_TOURNAMENT:
            case MenuState.STORE_FREE_PLAY:
                return menu_right_pos_1;
            case MenuState.HIGHSCORE:
                return menu_right_pos_2;
        }
        return menu_right_pos_0;
    }



    /// <summary>
    /// Half the store panel's RectTransform width, read on first use, moves the content to the
    /// panel's right in idle and highscore; the store states bring it to 0 in local space.
    /// </summary>
    Vector3 getPos_StoreContent(MenuState state){

        if(store_content_pos_0 == Vector3.up){
            store_content_pos_0 = new Vector3(MN_Store.GetComponent<RectTransform>().sizeDelta.x/2f, 0,0f);
        }
        if(store_content_pos_1 == Vector3.up){
            store_content_pos_1 = new Vector3(0, 0 ,0f);
        }
        if(store_content_pos_2 == Vector3.up){
            store_content_pos_2 = new Vector3(MN_Store.GetComponent<RectTransform>().sizeDelta.x/2f, 0,0f);
        }
        switch(state){
            case MenuState.IDLE_MENU:
                return store_content_pos_0;
            case MenuState.STORE_MENU:
            case MenuState.STORE_TOURNAMENT:
            case MenuState.STORE_FREE_PLAY:
                return store_content_pos_1;
            case MenuState.HIGHSCORE:
                return store_content_pos_2;
        }
        return store_content_pos_0;
    }

    /// <summary>
    /// Idle keeps the highscore panel at the left edge, other views move it further left to -0.4 of
    /// the width, and the highscore view brings it in to 0.25.
    /// </summary>
    Vector3 getPos_HighscoreMenu(MenuState state){

        if(highscore_menu_pos_0 == Vector3.up){
            highscore_menu_pos_0 = new Vector3(0,getUIHeight(),0f);
        }
        if(highscore_menu_pos_1 == Vector3.up){
            highscore_menu_pos_1 = new Vector3(Screen.width* -0.4f,getUIHeight(),0f);
        }
        if( highscore_menu_pos_2 == Vector3.up){
            highscore_menu_pos_2 = new Vector3(Screen.width* 0.25f,getUIHeight(),0f);
        }
        switch(state){
            case MenuState.IDLE_MENU:
                return highscore_menu_pos_0;
            case MenuState.STORE_MENU:
            case MenuState.TOURNAMENT:
            case MenuState.STORE_TOURNAMENT:
            case MenuState.FREE_PLAY:
            case MenuState.STORE_FREE_PLAY:
                return highscore_menu_pos_1;
            case MenuState.HIGHSCORE:
                return highscore_menu_pos_2;
        }
        return highscore_menu_pos_0;
    }

     /// <summary>
     /// The content sits at a fixed local offset of -600 in every state except HIGHSCORE, where it
     /// returns to 0.
     /// </summary>
     Vector3 getPos_HighscoreContent(MenuState state){

        if(highscore_content_0 == Vector3.up){
            highscore_content_0 = new Vector3(-600f,0,0f);
        }
        if(highscore_content_1 == Vector3.up){
            highscore_content_1 = new Vector3(0, 0 ,0f);
        }
        switch(state){
            case MenuState.IDLE_MENU:
            case MenuState.STORE_MENU:
            case MenuState.TOURNAMENT:
            case MenuState.STORE_TOURNAMENT:
            case MenuState.FREE_PLAY:
            case MenuState.STORE_FREE_PLAY:
                return highscore_content_0;
            case MenuState.HIGHSCORE:
                return highscore_content_1;
        }
        return highscore_content_0;
    }
    /// <summary>
    /// The title rests 245 local units to the right until the highscore view centres it.
    /// </summary>
    Vector3 getPos_HighscoreTitle(MenuState state){

        if(highscore_title_pos_0 == Vector3.up){
            highscore_title_pos_0 = new Vector3(245,0,0f);
        }
        if(highscore_title_pos_1 == Vector3.up){
            highscore_title_pos_1 = new Vector3(0f,0,0f);
        }
        switch(state){
            case MenuState.IDLE_MENU:
            case MenuState.STORE_MENU:
            case MenuState.TOURNAMENT:
            case MenuState.STORE_TOURNAMENT:
            case MenuState.FREE_PLAY:
            case MenuState.STORE_FREE_PLAY:
                return highscore_title_pos_0;
            case MenuState.HIGHSCORE:
                return highscore_title_pos_1;
        }
        return highscore_title_pos_0;
    }

    /// <summary>
    /// The bonus line keeps its height of -30 and only shifts from x -190 in idle to 0 in the other
    /// states.
    /// </summary>
    Vector3 getPos_StoreTextBonus(MenuState state){

        if(store_text_pos_0 == Vector3.up){
            store_text_pos_0 = new Vector3(-190,-30,0f);
        }
        if(store_text_pos_1 == Vector3.up){
            store_text_pos_1 = new Vector3(0,-30,0f);
        }
        if(store_text_pos_2 == Vector3.up){
            store_text_pos_2 = new Vector3(0,-30,0f);
        }
        switch(state){
            case MenuState.IDLE_MENU:
                return store_text_pos_0;
            case MenuState.STORE_MENU:
            case MenuState.STORE_TOURNAMENT:
            case MenuState.STORE_FREE_PLAY:
                return store_text_pos_1;
            case MenuState.HIGHSCORE:
                return store_text_pos_2;
        }
        return store_text_pos_0;
    }

    /// <summary>
    /// The title keeps x -190 and only its height changes: 5 in idle, 120 in the store states, 60
    /// in highscore.
    /// </summary>
    Vector3 getPos_StoreTextGCTitle(MenuState state){

        if(store_title_text_pos_0 == Vector3.up){
            store_title_text_pos_0 = new Vector3(-190,5,0f);
        }
        if(store_title_text_pos_1 == Vector3.up){
            store_title_text_pos_1 = new Vector3(-190,120,0f);
        }
        if(store_title_text_pos_2 == Vector3.up){
            store_title_text_pos_2 = new Vector3(-190,60,0f);
        }
        switch(state){
            case MenuState.IDLE_MENU:
                return store_title_text_pos_0;
            case MenuState.STORE_MENU:
            case MenuState.STORE_TOURNAMENT:
            case MenuState.STORE_FREE_PLAY:
                return store_title_text_pos_1;
            case MenuState.HIGHSCORE:
                return store_title_text_pos_2;
        }
        return store_title_text_pos_0;
    }

    /// <summary>
    /// The subtitle starts 400 local units to the right in idle and moves to (0, 5) when the store
    /// or highscore view opens.
    /// </summary>
    Vector3 getPos_StoreTextTitle(MenuState state){

        if(store_sub_title_pos_0 == Vector3.up){
            store_sub_title_pos_0 = new Vector3(400,0,0f);
        }
        if(store_sub_title_pos_1 == Vector3.up){
            store_sub_title_pos_1 = new Vector3(0,5,0f);
        }
        if(store_sub_title_pos_2 == Vector3.up){
            store_sub_title_pos_2 = new Vector3(0,5,0f);
        }
        switch(state){
            case MenuState.IDLE_MENU:
                return store_sub_title_pos_0;
            case MenuState.STORE_MENU:
            case MenuState.STORE_TOURNAMENT:
            case MenuState.STORE_FREE_PLAY:
                return store_sub_title_pos_1;
            case MenuState.HIGHSCORE:
                return store_sub_title_pos_2;
        }
        return store_sub_title_pos_0;
    }
}
