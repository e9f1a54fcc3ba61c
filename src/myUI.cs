/*
 * Drives the in-game interface and its saved progression. Awake looks up scene objects by name,
 * hides the panels it will show later, and reads PlayerPrefs for the character index, gems and
 * high score, seeding the ad counters on first run. Game code then calls the public methods for
 * score, bonus, super score and the end menu. The end menu coroutine debits the ad counters and
 * rebuilds the notification list, whose buttons lead to goToMenu, getRewarded or watchAds. A gift
 * flows from getRewarded through two presses of buttonPackDiams into setDiamsText, which credits
 * and animates the gem count.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class myUI : MonoBehaviour {

	public Text txtScore;
	public Text txtInfo;
	/// <summary>
	/// Hidden in Awake; shown again at the end of a game when a character is selected.
	/// </summary>
	private GameObject gameObjectHighScoreInGame;
	private Image imgButtonPause;
	public Sprite sprPause;
	public Sprite sprPlay;
	/// <summary>
	/// Hash of "Display" used for the SetBool calls; the gift panel instead uses an integer
	/// parameter of the same name.
	/// </summary>
	private int idDisplay;
	public GameObject panelMenuSimple;
	public Text txtDiams;
	/// <summary>
	/// Remaining gift time from the previous getTimeForPresent call; an identical span makes that
	/// method return "update".
	/// </summary>
	private TimeSpan lastUpdateTime;
	/// <summary>
	/// When set, the score text becomes something like "7/15", which no longer parses as an integer
	/// in waitForDislayButtonRecommancer.
	/// </summary>
	private string strScoreSuffix = string.Empty;
	/// <summary>
	/// Read once in Awake; -1 selects the reduced end menu and suppresses the gem, gift and ads
	/// notifications.
	/// </summary>
	private int indicePersonnage;
	private GameObject panelAddBonus;
	private Image imgProgressBarBonus;
	public Sprite[] spriteIconBonus = new Sprite[3];
	public Image iconPower;
	public Text txtFinish;
	/// <summary>
	/// Whether the notification panel is currently open; flipped by buttonNotification and cleared
	/// when a rebuild finds nothing.
	/// </summary>
	private bool isNotificationDisplayed;
	/// <summary>
	/// Parent of the notification clones; every child except "Text No Notif" is destroyed on each
	/// rebuild.
	/// </summary>
	private Transform contain;
	private Animator animPanelLogo;
	private Animator animTexteLogo;
	private Animator animSuperScore;
	private Animator animPanelUp;
	/// <summary>
	/// Assigned in getRewarded, so buttonPackDiams only works after a gift panel has been created.
	/// </summary>
	private Animator animPanelNewPackDiams;
	public Animation animNotification;
	private Text txtTheScore;
	private Text txtSuperScore;
	private Text txtHighScore;
	private Text txtAddScore;
	private bool premierePageTutoBounce = true;

	// PREFAB
	public GameObject particuleBravo;
	public GameObject panelDiams;
	public GameObject panelNewPresent;
	public GameObject panelWaitForPresent;
	public GameObject panelWatchAds;
	public GameObject panelSimple;
	public GameObject panelAdsFail;
	public GameObject textNbNotif;
	public GameObject particleDiams;
	public GameObject panelGetPresent;

	void Awake () {
		// Hashed once so the animator calls below pass an int id instead of a string.
		idDisplay = Animator.StringToHash("Display");
		// GetInt returns 0 when the key is missing.
		indicePersonnage = PlayerPrefs.GetInt("indicePersonnage");
		// ANIMATOR
		animPanelLogo = GameObject.Find("Panel Logo").GetComponent<Animator>();
		// Each lookup happens before its deactivation, because GameObject.Find only returns active
		// objects; the references stay usable afterwards.
		animPanelLogo.gameObject.SetActive(false);
		animTexteLogo = GameObject.Find("Text Logo").GetComponent<Animator>();
		animTexteLogo.SetBool(idDisplay,false);
		animTexteLogo.gameObject.SetActive(false);
		animPanelUp = GameObject.Find("Panel Up").GetComponent<Animator>();
		animSuperScore = GameObject.Find("Panel Super Score").GetComponent<Animator>();


		panelMenuSimple.SetActive(false);
		contain = GameObject.Find("Panel Contain Notif").transform;
		contain.gameObject.SetActive(false);
		


		txtTheScore = GameObject.Find("Text The Score").GetComponent<Text>();
		txtSuperScore = GameObject.Find("Text Super Score").GetComponent<Text>();
		txtHighScore = GameObject.Find("Text Top Score").GetComponent<Text>();
		gameObjectHighScoreInGame 		= GameObject.Find("Panel High Score In Game");
		// The key is the saved name plus "HighScore", so name "p1" reads "p1HighScore"; a missing
		// key shows "Top : 0".
		gameObjectHighScoreInGame.transform.GetChild(0).GetComponent<Text>().text = "Top : " + PlayerPrefs.GetInt(PlayerPrefs.GetString("name") + "HighScore");
		gameObjectHighScoreInGame.SetActive(false);

		txtDiams.text = string.Empty + PlayerPrefs.GetInt("Diams");


		panelAddBonus = GameObject.Find("Panel Bonus");
		imgProgressBarBonus = GameObject.Find("Sliding Bonus").GetComponent<Image>();
		// Found and its child text cached before hiding, for the same Find reason as above.
		panelAddBonus.SetActive(false);
		txtAddScore = panelAddBonus.transform.GetChild(0).GetComponent<Text>();

		imgButtonPause = GameObject.Find("Button Pause").GetComponent<Image>();
		txtFinish.gameObject.SetActive(false);
		particuleBravo.SetActive(false);
		// Shows the raw brick score without the tutorial suffix until displayScore is called.
		updateTextScore();
		animSuperScore.SetBool(idDisplay,false);
		animSuperScore.gameObject.SetActive(false);


		Application.targetFrameRate = 60;

		// Affichage interface (image du perso)
		if(GameObject.Find("Link") != null){
			// The current character's icon comes from the Link component when that object exists
			// in the scene.
			GameObject.Find("Image Icon Current Character").GetComponent<Image>().sprite  = GameObject.Find("Link").GetComponent<Link>().spriteIconCharacter;
		}
		if(indicePersonnage == 8 || indicePersonnage == 12){
			GameObject.Find("Image Icon Current Character").GetComponent<RectTransform>().localScale = Vector3.one * 2f;
		}

		// Ads
		if(!PlayerPrefs.HasKey("NombrePartieFromLastAds")){
			// First-run ad thresholds: 10 games or 120 bricks; both are debited at each game end
			// and the ads notification appears once either drops below zero.
			PlayerPrefs.SetInt("NombrePartieFromLastAds",10);
		}
		if(!PlayerPrefs.HasKey("NombreBlocFromLastAds")){
			PlayerPrefs.SetInt("NombreBlocFromLastAds",120);
		}
		// Tutorial games 1 and 2 show their target after the score.
		if(PlayerPrefs.GetInt("tutoPartie") == 1){
			strScoreSuffix = "/15";
		}
		else if(PlayerPrefs.GetInt("tutoPartie") == 2){
			strScoreSuffix = "/30"; 
		}

		// Counts one game each time this interface awakes.
		PlayerPrefs.SetInt("NbPartie",PlayerPrefs.GetInt("NbPartie") + 1);
		// Before TutoCompris is set, the turn tutorial stays for 10 seconds; afterwards it
		// disappears after 1 second.
		if(PlayerPrefs.GetInt("TutoCompris") == 0){
			Destroy(GameObject.Find("Panel Tuto Turn"),10f); 
			Destroy(GameObject.Find("Text Dangerous Fly")); 
		}
		else{
			Destroy(GameObject.Find("Panel Tuto Turn"),1f); 
		}
		
 	}

	public void displayScore(int score){
		txtScore.text = string.Empty + score  + strScoreSuffix;
	}

	public void displayButtonRecommancer(){
		// The end menu appears 2.3 seconds after this call.
		StartCoroutine(waitForDislayButtonRecommancer(2.3f));
	}

	IEnumerator waitForDislayButtonRecommancer(float time){
		yield return new WaitForSeconds(time);
		panelMenuSimple.SetActive(true);
		int theScoreParse;
		// A plain score such as "25" subtracts 25 bricks and one game from the ad counters; a
		// suffixed tutorial score fails to parse and debits nothing.
		if(Int32.TryParse(txtScore.text,out theScoreParse )){
			PlayerPrefs.SetInt("NombreBlocFromLastAds",PlayerPrefs.GetInt("NombreBlocFromLastAds") - theScoreParse);
			PlayerPrefs.SetInt("NombrePartieFromLastAds",PlayerPrefs.GetInt("NombrePartieFromLastAds") - 1);
		}
		notification();
		// With no character selected, tutoPartie 3 keeps only child 1, any other value keeps only
		// child 0, and the kept child is moved up to y = 70.
		if(indicePersonnage == -1){
			if(PlayerPrefs.GetInt("tutoPartie") != 3){
				panelMenuSimple.transform.GetChild(1).gameObject.SetActive(false);
				panelMenuSimple.transform.GetChild(0).localPosition = new Vector3(0f,70f,0f);
			}
			else{
				panelMenuSimple.transform.GetChild(0).gameObject.SetActive(false);
				panelMenuSimple.transform.GetChild(1).localPosition = new Vector3(0f,70f,0f);
			}
		}
		else{
			gameObjectHighScoreInGame.SetActive(true);
			txtDiams.text = string.Empty + PlayerPrefs.GetInt("Diams");
		}
	}

	private void notification(){
		bool isDisplayNotifDiamsToCharacter = false;
		int nombreNotif = 0;
		contain.gameObject.SetActive(true);
		// Destroy is deferred to the end of the frame, so childCount and the indices stay stable
		// during this loop.
		for (int i = 0; i < contain.childCount; i++){
			if(contain.GetChild(i).name != "Text No Notif") { // On ne détruit pas le text No notif
				Destroy(contain.GetChild(i).gameObject);
			}
		}
		// Missing keys read as 0, so a fresh install moves from step 0 to step 1 here.
		if(PlayerPrefs.GetInt("PremierPas") <= 20 && PlayerPrefs.GetInt("Etape") == 0){
			PlayerPrefs.SetInt("Etape",1);
		}
		if(indicePersonnage >= 0 && PlayerPrefs.GetInt("Etape") > 1 ){
			// At 100 gems, unless no character is left to unlock, a button opens the menu asking
			// for a new character and the reminder counter restarts.
			if(PlayerPrefs.GetInt("Diams") >= 100){
				if(PlayerPrefs.GetInt("PlusDePersoADebloquer") != 1){
					GameObject clone = Instantiate(panelDiams,Vector3.zero,Quaternion.identity);
					clone.transform.SetParent(contain,false);
					Button btNextPerso = clone.GetComponent<Button>();
					btNextPerso.onClick.AddListener(()=>goToMenu(1));
					nombreNotif++;
					PlayerPrefs.SetInt("LastDisplayNotifDiamsToCharacter",0);
				}
			}
			else{
				// Below 100 gems the counter runs 0 to 12 and wraps, so the reminder shows on 2 of
				// every 13 rebuilds; with 70 gems it reads "30 gems to new character".
				if(PlayerPrefs.GetInt("LastDisplayNotifDiamsToCharacter") < 2 ){
					GameObject clone = Instantiate(panelSimple,Vector3.zero,Quaternion.identity);
					clone.transform.SetParent(contain,false);
					Text txtDiamsToNextCharacter = clone.transform.GetChild(0).GetComponent<Text>();
					txtDiamsToNextCharacter.text = (100-PlayerPrefs.GetInt("Diams")) + " gems to new character" ; 
					isDisplayNotifDiamsToCharacter = true;
					nombreNotif ++;
				}
				PlayerPrefs.SetInt("LastDisplayNotifDiamsToCharacter",PlayerPrefs.GetInt("LastDisplayNotifDiamsToCharacter") + 1);
				if(PlayerPrefs.GetInt("LastDisplayNotifDiamsToCharacter") > 12){
					PlayerPrefs.SetInt("LastDisplayNotifDiamsToCharacter",0);
				}
			}
		}
		if(indicePersonnage >= 0 && PlayerPrefs.GetInt("Etape") > 0){
			string timeString = getTimeForPresent();
			// Step 1 forces the first gift to be available at once.
			if(PlayerPrefs.GetInt("Etape") == 1){
				timeString = "ok";
			}
			// Of the strings getTimeForPresent returns, only "ok" starts with 'o'.
			if(timeString[0] == 'o'){
				GameObject clone = Instantiate(panelNewPresent,Vector3.zero,Quaternion.identity);
				clone.transform.SetParent(contain,false);
				Button btPresent = clone.GetComponent<Button>();
				btPresent.onClick.AddListener(()=>getRewarded(0));
				nombreNotif ++;
				PlayerPrefs.SetInt("LastDisplayNotifFreeGift",0);
			}
			else if(!isDisplayNotifDiamsToCharacter){
				if(PlayerPrefs.GetInt("LastDisplayNotifFreeGift") < 2 || PlayerPrefs.GetInt("Etape") < 4){
					GameObject clone = Instantiate(panelWaitForPresent,Vector3.zero,Quaternion.identity);
					clone.transform.SetParent(contain,false);
					Text txtTimeForPresent = clone.transform.Find("Text").GetComponent<Text>();
					txtTimeForPresent.text = "free gift in " + timeString  ; 
					nombreNotif ++;
				}
				PlayerPrefs.SetInt("LastDisplayNotifFreeGift",PlayerPrefs.GetInt("LastDisplayNotifFreeGift") + 1);
				if(PlayerPrefs.GetInt("LastDisplayNotifFreeGift") > 12){
					PlayerPrefs.SetInt("LastDisplayNotifFreeGift",0);
				}
			}
		}
		if(PlayerPrefs.GetInt("Etape") > 1){
			// From step 2, a selected character gets an ads button once either ad counter is
			// negative.
			if(PlayerPrefs.GetInt("NombrePartieFromLastAds") < 0 || PlayerPrefs.GetInt("NombreBlocFromLastAds") < 0){
				if(indicePersonnage >= 0){
					GameObject clone = Instantiate(panelWatchAds,Vector3.zero,Quaternion.identity);
					clone.transform.SetParent(contain,false);
					Button btWatchAds = clone.GetComponent<Button>();
					btWatchAds.onClick.AddListener(()=>watchAds());
					nombreNotif ++;
				}
			}
		}
		Debug.Log("Premeir pas : " + PlayerPrefs.GetInt("PremierPas") + "  Etape " + PlayerPrefs.GetInt("Etape"));
		GameObject.Find("Text Nombre Notif").GetComponent<Text>().text = string.Empty + nombreNotif;
		isNotificationDisplayed = true;
		// With nothing to show, the panel is closed and textNbNotif is shown instead.
		if(nombreNotif == 0){
			animNotification.Play("BlupYout");
			isNotificationDisplayed = false;
			textNbNotif.SetActive(true);
		}
		else{
			textNbNotif.SetActive(false);
		}
	}

	public void buttonNotification(){
		// Plays "BlupYout" to close an open panel or "BlupY" to open a closed one.
		if(isNotificationDisplayed){
			animNotification.Play("BlupYout");
		}
		else{
			animNotification.Play("BlupY");
		}
		isNotificationDisplayed = !isNotificationDisplayed;
	}

	private string getTimeForPresent(){ // -------------------------> GESTION DES CADEAUX
		// The first call stores the current time, so the first countdown starts now.
		if(!PlayerPrefs.HasKey("dateLastPresent")){
			PlayerPrefs.SetString("dateLastPresent", DateTime.Now.ToBinary().ToString());
		}
		Int64 lastBinaryDatePresent= Convert.ToInt64(PlayerPrefs.GetString("dateLastPresent"));
		DateTime now = DateTime.Now;
		// Gifts wait 6 hours by default, 3 minutes at step 2 and 6 minutes at step 3.
		TimeSpan timeBtwTwoDates = DateTime.FromBinary(lastBinaryDatePresent).AddHours(6).Subtract(now);
		if(PlayerPrefs.GetInt("Etape") == 2){
			timeBtwTwoDates = DateTime.FromBinary(lastBinaryDatePresent).AddMinutes(3).Subtract(now);
		}
		else if(PlayerPrefs.GetInt("Etape") == 3){
			timeBtwTwoDates = DateTime.FromBinary(lastBinaryDatePresent).AddMinutes(6).Subtract(now);
		}
		if(timeBtwTwoDates.CompareTo(TimeSpan.Zero) <= 0){
			timeBtwTwoDates = TimeSpan.Zero;
			return "ok";
		}
		// Only the largest nonzero unit is shown: 1 h 20 min gives "1h", 5 min 10 s gives "5 min".
		if(!timeBtwTwoDates.Equals(lastUpdateTime)){
			lastUpdateTime = timeBtwTwoDates;
			if(timeBtwTwoDates.Hours != 0){
				return string.Empty + timeBtwTwoDates.Hours + "h";
			}
			if(timeBtwTwoDates.Minutes != 0){
				return "" + timeBtwTwoDates.Minutes + " min";
			}
			return "" + timeBtwTwoDates.Seconds + " sec";
		}
		return "update";
	}

	public void getRewarded(int typeOfReward){
		// Only one gift panel may exist; if one is found it is removed with DestroyImmediate so
		// that the retry with type 1 finds none, and the failure goes to TheAnalytics.
		if(GameObject.Find("Panel Full New Pack Diams(Clone)") == null ){
			GameObject clone = Instantiate(panelGetPresent,Vector3.zero,Quaternion.identity);
			clone.transform.SetParent(GameObject.Find("Canvas").transform);
			clone.transform.SetAsLastSibling();
			animPanelNewPackDiams = clone.GetComponent<Animator>();
			Button btn = clone.transform.GetChild(1).GetChild(0).GetComponent<Button>();
			btn.onClick.AddListener(()=>buttonPackDiams());
	
			
			// Range excludes its upper bound, so this gives 20 or 30; steps 1 and 2 fix it at 30
			// and 40.
			int presentDiamsEarned = UnityEngine.Random.Range(2,4)*10;
			if(PlayerPrefs.GetInt("Etape") == 1){
				presentDiamsEarned = 30;
			}
			else if(PlayerPrefs.GetInt("Etape") == 2){
				presentDiamsEarned = 40;
			}
			// Saved so buttonPackDiams can credit the amount after the panel closes.
			PlayerPrefs.SetInt("PresentDiamsEarned",presentDiamsEarned);
			GameObject.Find("Text Nombre Diams Earned").GetComponent<Text>().text = string.Empty + presentDiamsEarned;
			animPanelNewPackDiams.SetInteger("Display",1);
			// Type 0 advances the step 1 to 2 to 3 to 4 and restarts the gift timer; type 1 resets
			// the ad counters to 80 bricks and 9 games.
			if(typeOfReward == 0){
				if(PlayerPrefs.GetInt("Etape") == 1){
					PlayerPrefs.SetInt("Etape",2);
				}
				else if(PlayerPrefs.GetInt("Etape") == 2){
					PlayerPrefs.SetInt("Etape",3);
				}
				else if(PlayerPrefs.GetInt("Etape") == 3){
					PlayerPrefs.SetInt("Etape",4);
				}
				PlayerPrefs.SetString("dateLastPresent", System.DateTime.Now.ToBinary().ToString());
			} 
			else if(typeOfReward == 1){

				PlayerPrefs.SetInt("NombreBlocFromLastAds",80);
				PlayerPrefs.SetInt("NombrePartieFromLastAds",9);
			}
			closeAdsFail();
		}
		else{ // ERROR 
			Debug.Log("Wesh alors , y'a un problem !");
			DestroyImmediate(GameObject.Find("Panel Full New Pack Diams(Clone)"));
			getRewarded(1);
			GameObject.Find("The Analytics").GetComponent<TheAnalytics>().fatalError("Failed pour l'advertising ! " + SystemInfo.deviceName);
		}
	}


	private IEnumerator setDiamsText(int diamsEarned){
		// The old balance is kept so the display counts up from it while the real balance is
		// credited at once.
		int nombreDiams = PlayerPrefs.GetInt("Diams");
		PlayerPrefs.SetInt("Diams",PlayerPrefs.GetInt("Diams") + diamsEarned);
		Transform particle = Instantiate(particleDiams, Camera.main.transform).transform;
		particle.localPosition = Vector3.zero;
		// Rebuilt right after crediting so the 100-gem check sees the new balance, and again once
		// the animation ends.
		notification();
		// One gem per 0.04 seconds, so 30 gems take about 1.2 seconds; the particle eases toward
		// (5, 10, 0) under the camera with factor i / diamsEarned.
		for (int i = 0; i < diamsEarned; i++){
			txtDiams.text = string.Empty + (nombreDiams + i).ToString();
			particle.localPosition = Vector3.Lerp ( particle.localPosition,new Vector3 (5f,10f,0f), (float)i / diamsEarned );
			yield return new WaitForSeconds(.04f);
		}
		txtDiams.text = string.Empty + (nombreDiams + diamsEarned).ToString();
		// The gem text grows from 1 to 1.9 over ten frames, shrinks from 2 to 1.1 over ten more,
		// then snaps back to 1.
		for (int i = 0; i < 10; i++){
			float size = 1f + i/10f;
			txtDiams.transform.localScale = new Vector2(size,size);
			yield return new WaitForEndOfFrame();
		}
		for (int i = 0; i < 10; i++){
			float size = 2f - i/10f;
			txtDiams.transform.localScale = new Vector2(size,size);
			yield return new WaitForEndOfFrame();
		}
		txtDiams.transform.localScale = new Vector2(1f,1f);
		notification();
		yield return null;
	}
	
	public void updateTextDiams(int nbDiams){
		txtDiams.text = string.Empty + nbDiams;
	}

	public void buttonPackDiams(){
		// The first press moves the panel from state 1 to 2 and relabels the button; the next
		// hides it and starts crediting the saved gems.
		if(animPanelNewPackDiams.GetInteger("Display") == 1){ 
			animPanelNewPackDiams.SetInteger("Display",2);
			GameObject.Find("Text Button Pack Diams").GetComponent<Text>().text = "OK";
		}
		else {
			animPanelNewPackDiams.SetInteger("Display",0);
			animPanelNewPackDiams.gameObject.SetActive(false);
			StartCoroutine(setDiamsText(PlayerPrefs.GetInt("PresentDiamsEarned")));
		}
	}

	// Advetising
	private void watchAds(){
		// Relies on the ads clone that notification created being present in the scene.
		GameObject.Find("Notification Watch Ads(Clone)").GetComponent<Advetising>().ShowAd(string.Empty);
	} 

	public void echecMassifAds(bool isSkipped){
		
		GameObject clone = Instantiate(panelSimple,Vector3.zero,Quaternion.identity);
		clone.transform.SetParent(GameObject.Find("Contains Panel Messages").transform,false);
		Text text = clone.transform.GetChild(0).GetComponent<Text>();
		// isSkipped selects the skipped text; otherwise the display failure text is shown.
		text.text = isSkipped ? "Ads has been skipped :/ " : "Error fatal : fail to display video" ;

	}

	// --------------------------------------------------------------------------------
	// MENU
	public void recommencer(){
		SceneManager.LoadScene("Game");
	}
	/// <summary>
	/// Shows the logo panel and text, then hides the panel after 1.5 seconds and loads the Game
	/// scene.
	/// </summary>
	IEnumerator waitRecommencer(){
		animTexteLogo.gameObject.SetActive(true);
		animPanelLogo.gameObject.SetActive(true);
		animPanelLogo.SetBool ( idDisplay, true);
		animTexteLogo.SetBool ( idDisplay, true);
		yield return new WaitForSeconds(1.5f);
		animPanelLogo.SetBool ( idDisplay, false);
		SceneManager.LoadScene("Game");
	}

	public void share(){
		 string text = PlayerPrefs.GetInt(PlayerPrefs.GetString("name") + "Score") + " sur Dangerous Bounce. Lourd !";
		 
		// Opens an sms URI whose body is the URL-escaped text.
		string msg = string.Format("sms:?body={0}", WWW.EscapeURL(text));
		Application.OpenURL(msg);
	}

	public void displaySuperScore(int score,bool isHighScore,bool isLittleHighScore){
		txtTheScore.text = string.Empty + score;
		particuleBravo.SetActive(true);
		gameObjectHighScoreInGame.transform.GetChild(0).GetComponent<Text>().text = "Top : " + PlayerPrefs.GetInt(PlayerPrefs.GetString("name") + "HighScore");
		// Only a real high score goes on to show the super score panel and hide Panel Up; the
		// other branches set their texts and return.
		if(isHighScore){
			txtSuperScore.text = ("High Score !");
			txtHighScore.text = string.Empty;
		}
		else if(isLittleHighScore){
			Debug.Log("Petit high score");
			txtSuperScore.text = ("Super Score !");
			txtHighScore.text = "Top : " + PlayerPrefs.GetInt(PlayerPrefs.GetString("name") + "HighScore");
			return;
		}
		else{
			txtSuperScore.text = ("Super Score !");
			txtHighScore.text = "Top : " + PlayerPrefs.GetInt(PlayerPrefs.GetString("name") + "HighScore");
			return;
		}
		animSuperScore.gameObject.SetActive(true);
		animSuperScore.SetBool(idDisplay,true);
		animPanelUp.SetBool(idDisplay,false);
	}

	public void changeButtonPause(int action){
		// Values other than 0 and 1 leave the sprite unchanged.
		switch (action){
			case 0 : 
				imgButtonPause.sprite = sprPause; // OnPause
				break;
			case 1:
				imgButtonPause.sprite = sprPlay; // Enter game
				break;
		}
	}

	public void changeShadow(){
		// Level 0 switches to 1 and any other level to 0; true also applies the expensive quality
		// changes.
		if (QualitySettings.GetQualityLevel() == 0){
			QualitySettings.SetQualityLevel(1, true);
		}
		else {
			QualitySettings.SetQualityLevel(0, true);
		}
	}

	public void goToMenu(int newPersonnage){
		PlayerPrefs.SetInt("wantANewPerso",newPersonnage);
		// With no character selected, the menu is asked for a new character when
		// indicePersonnageMax is 0; otherwise character 0 is saved as current.
		if(indicePersonnage == -1 && PlayerPrefs.GetInt("indicePersonnageMax") == 0){
			PlayerPrefs.SetInt("wantANewPerso",1);
		}
		else if(indicePersonnage == -1){
			PlayerPrefs.SetInt("indicePersonnage",0);
		}
		SceneManager.LoadScene("Menu");
	}

	public void setTextInformation(string text){
		GameObject.Find("Text Information").GetComponent<Text>().text = text;
	}

	public void updateTextScore(){
		txtScore.text = string.Empty + PlayerPhysics.scoreNbBrique;
	}

	public void buttonDisablePanelSuperScore(){
		animPanelUp.SetBool(idDisplay,true);
		particuleBravo.SetActive(false);
		Destroy(GameObject.Find("Panel Super Score"));
	}

	public void dispAdsFail(string message){
		// Only one error panel may exist, detected by its clone name.
		if(GameObject.Find("Panel Error Ads(Clone)") == null){
			GameObject clone = Instantiate(panelAdsFail,Vector3.zero,Quaternion.identity);
			clone.transform.SetParent(GameObject.Find("Canvas").transform);
			clone.transform.localScale = Vector3.one;
			RectTransform rectTransform = clone.GetComponent<RectTransform>();
			// Zero offsets stretch the panel over its Canvas parent, and SetAsLastSibling draws it
			// on top.
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.offsetMax = Vector2.zero;
			clone.transform.SetAsLastSibling();
			Text text = clone.transform.GetChild(0).GetChild(0).GetComponent<Text>();
			text.text = message;
			Button btn = clone.transform.GetChild(0).GetChild(1).GetComponent<Button>();
			btn.onClick.AddListener(()=>closeAdsFail());
		}
	}
	private void closeAdsFail(){
		Destroy(GameObject.Find("Panel Error Ads(Clone)"));
	}
	// BONUS
	public void addBonus(int typeBonus){ // ------------------------------> BONUS
		panelAddBonus.SetActive(true);
		// Types 1 to 4 use sprite index typeBonus - 1; any other value logs an error and leaves
		// the panel shown.
		switch (typeBonus){
			case 1:
				GameObject.Find("Icon Bonus").GetComponent<Image>().sprite = spriteIconBonus[typeBonus - 1];
				break;
			case 2:
				GameObject.Find("Icon Bonus").GetComponent<Image>().sprite = spriteIconBonus[typeBonus - 1];
				break;
			case 3:
				GameObject.Find("Icon Bonus").GetComponent<Image>().sprite = spriteIconBonus[typeBonus - 1];
				break;
			case 4:
				GameObject.Find("Icon Bonus").GetComponent<Image>().sprite = spriteIconBonus[typeBonus - 1];
				break;
			default :
				Debug.LogError("Bonus non trouvé");
				break;
		}
	}

	public void updateProgressBarBonus(float progress){
		// Image clamps fillAmount to the range 0 to 1.
		imgProgressBarBonus.fillAmount = progress;
	}

	public void closeAddBonus(){
		panelAddBonus.SetActive(false);
	}

	public void setSpriteIconPower(int currentBonus){
		// currentBonus is 1-based, like typeBonus in addBonus.
		iconPower.sprite = spriteIconBonus[currentBonus - 1];
	}

	/// <summary>
	/// Must be started with StartCoroutine; the text shows for 1.5 seconds, takes the score text
	/// for 1.5 more, then hides.
	/// </summary>
	public IEnumerator setFinish(){
		txtFinish.gameObject.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		txtFinish.text = txtScore.text;
		yield return new WaitForSeconds(1.5f);
		txtFinish.gameObject.SetActive(false);
	}
}
