/*
 * Runs one match between the player's selected summoner on the left and an opponent on the right.
 * It shows names and trophies, waits two seconds after the intro, builds both summoner objects and
 * their floating health bars, then drives the phases. Phase changes go through next, which waits
 * for pending specials, checks both armies and advances faseCorrente; avviaFase then either syncs
 * the phase with the opponent over Photon or, offline, runs ExecuteFase at once. A one-second
 * repeating countdown ends turns on timeout, specials from pieces, magic cards and summoners are
 * serialised through a shared queue and flags, and finePartita closes the match only once.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;
using SmartLocalization;
using TMPro;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	public GameObject leftSummonerGUI, rightSummonerGUI;
	public Transform        summRightPos, summLeftPos;
	public SummonerFollower summonerHealtBar;

	public TextMeshProUGUI summonerLeftName, summonerLeftCoppe, summonerLeftLevel;
	public TextMeshProUGUI summonerRightName, summonerRightCoppe, summonerRightLevel;

	public Button        summonerSpecialButton;
	public Transform     dragging;
	public GameObject    AIIndicatorInGame;
	public GameObject    fontanella;

	/// <summary>
	/// Singleton reference set in Awake and cleared in OnDestroy; other code reaches the match
	/// state through it.
	/// </summary>
	public static GameManager Instance = null;
	public static readonly int cardsNumber = 6;

	public Vector3 cardScale;
	public int     startMana;
	/// <summary>
	/// Turn counter, reset to 0 in Init and raised only by nextTurno; on turn 0 ExecuteFase skips
	/// the left placement start when the player opens the match.
	/// </summary>
	public int turnoCorrente;
	/// <summary>
	/// Seconds already counted in the current phase; CountdownTurno compares it with timeoutTurno,
	/// and avviaFase resets it to 0.
	/// </summary>
	public int currentTimeTurno;
	public int timeoutTurno = 30;

	public Fase faseCorrente;
	/// <summary>
	/// Both default to empty lambdas so endTimeout() and endTurn() can be invoked without a null
	/// check; assigning null to either would make those calls throw.
	/// </summary>
	public Action endTimeout = () => { };
	public Action endTurn    = () => { };
	internal SummonerScript leftSS;
	internal SummonerScript rightSS;
	public float bigSpacing   = 9.0f;
	public float smallSpacing = 9.35f;

	/// <summary>
	/// Decides which side's action phase closes a turn in next_CR and which placement follows the
	/// prematch phase.
	/// </summary>
	internal bool sxFirst = false;
	public PedinaGui    infoCanvasPrefab;
	public GameObject   grabberPrefab, draggerPrefab, staffPrefab;
	public MatchDeckManager leftDeck, rightDeck;

	public bool onlineMode           = false;
	public bool waitIfTimeIsOut      = false;
	public bool enemyDisconnected    = false;
	public bool currentPlayerFirstPlay = false;

	public Image leftSummonerAvatar;
	public Image rightSummonerAvatar;

	// stringhe vuote perchè da problemi in SmartLocalization (multithread e coroutine)
	private string leftN  = string.Empty;
	private string rightN = string.Empty;
	private string fakeSummonerName;

	/// <summary>
	/// Example: with startMana 3 this gives 7, the number of turns before mana reaches 10.
	/// </summary>
	internal int manaIncrementTurns;
	/// <summary>
	/// Set by finePartita so that any later call to it returns at once.
	/// </summary>
	internal bool gameEnded;

	/// <summary>
	/// Pre-increments the shared counter, so the first ID handed out is 1 and IDs never repeat
	/// within one manager.
	/// </summary>
	virtual public int GetNewID () {
		pedinaId++;
		return pedinaId;
	}
	internal int pedinaId = 0;

	private FMOD.Studio.EventInstance timerIsEndingSound;
	private bool timerIsEndingStarted = false;

	/// <summary>
	/// Keeps a single manager: a second copy destroys its own GameObject and leaves the existing
	/// Instance in place.
	/// </summary>
	void Awake () {
		if (Instance != null) {
			Destroy (gameObject);
			return;
		} else {
			Instance = this;
		}
	}

	/// <summary>
	/// Clears Instance only when the destroyed object is the registered one, so destroying a
	/// rejected duplicate leaves the live singleton reachable.
	/// </summary>
	void OnDestroy () {
		if (Instance == this) {
			Instance = null;
		}
	}

	void Start () {
		// Created once here and then started or stopped by CountdownTurno, next and finePartita,
		// so the countdown depends on Start having run.
		timerIsEndingSound = FMODUnity.RuntimeManager.CreateInstance ("event:/GUI/timer_end_tick");
	}


	public void StartDebugMatch () {
		StartCoroutine (startGameWithIntro_CR ());
	}

	public void SetOnlineMode() {
		onlineMode = true;
	}

	public int GetLODIndex() {
		return QualityManager.Instance.LOD;
	}

	//--------------------------------------------------
	// Chiamato dal comando di avvio partita nell'introManager
	public void StartGameWithIntro (bool startFirstSx = false) {
		// Stored before the coroutine starts because next_CR reads it to choose the placement
		// after prematch and the phase that closes a turn.
		sxFirst = startFirstSx;
		StartCoroutine (startGameWithIntro_CR ());
	}

	//--------------------------------------------------
	// COROUTINE: Attende
	private IEnumerator startGameWithIntro_CR () {
		//NOMI DEI SUMMONER
		if (onlineMode) {
			// Online, the opponent's name comes from the first other Photon player and is
			// upper-cased; trophies still come from the match info.
			string enemyName = PhotonNetwork.otherPlayers [0].name.ToUpper ();
			summonerRightName.text               = enemyName;
			// rightN and leftN keep the names so GUISetup can write them again onto the labels
			// after setup.
			rightN                               = enemyName;
			if(summonerRightCoppe != null)
				summonerRightCoppe.text          = MatchManager.Instance.GetMatchInfo().enemyTrophy.ToString();
		} else if(MatchManager.Instance.GetMatchInfo().training)  {
			string enemyName = "TRAINING";
			summonerRightName.text               = enemyName;
			rightN                               = enemyName;
			if(summonerRightCoppe != null)
				summonerRightCoppe.text          = "-";
		} else {
			string enemyName = MatchManager.Instance.GetMatchInfo().enemyUsername;
			summonerRightName.text               = enemyName;
			rightN                               = enemyName;
			if(summonerRightCoppe != null)
				summonerRightCoppe.text          = MatchManager.Instance.GetMatchInfo().enemyTrophy.ToString();
		}

		string playerName = DeckManager.Instance.GetSelectedSummoner().nomePlayer;
		summonerLeftName.text                    = playerName;
		leftN                                    = playerName;
		if(summonerLeftCoppe != null)
			summonerLeftCoppe.text               = MatchManager.Instance.GetMatchInfo().userTrophy.ToString();

		// The intro UI gets both large avatars and names; the two-second wait that follows lets it
		// play before Init builds the board.
		ManagerUI.Instance.startGame(DeckManager.Instance.GetSelectedSummoner().avatarBig, DeckManager.Instance.GetSummonerInfoById(MatchManager.Instance.GetMatchInfo().enemySummonerID).avatarBig, rightN, leftN);
		yield return new WaitForSeconds(2f);
		Init();

	}

	//-------------------------------------------------_
	// Inizializza i valori del Gioco
	private void Init () {
		// The first phase depends on the mode. Online, the master client places first and the
		// other client starts on the right placement with its phase button inactive. In training
		// with cm 3 or 4 the enemy starts. In all other cases the player starts.
		turnoCorrente = 0;
		if (onlineMode) {
			if (PhotonNetwork.isMasterClient) {
				faseCorrente               = Fase.posizionamentoSx;
				currentPlayerFirstPlay     = true;
			} else {
				faseCorrente               = Fase.posizionamentoDx; //auandi dx first!
				FaseButton.Instance.makeInactive ();
			}
		} else {
			if (MatchManager.Instance.GetMatchInfo().training && (MatchManager.Instance.trainingInfo.cm == 3 || MatchManager.Instance.trainingInfo.cm == 4)) {
				//CASO IN CUI IL NEMICO E' IL PRIMO A GIOCARE!
				faseCorrente               = Fase.posizionamentoDx; //auandi dx first!
				currentPlayerFirstPlay     = false;
				FaseButton.Instance.makeInactive ();
			}
			else {
				faseCorrente               = Fase.posizionamentoSx;
				currentPlayerFirstPlay     = true;
			}
		}

		// Example: startMana 4 gives 6, meaning mana reaches 10 after six more turns.
		manaIncrementTurns            = 10 - startMana; //il mana del summoner sarà passato al turno 10

		//-------- LEFT SUMMONER
		//posizionata al centro del campo di gioco

		Transform leftSummonerFormationPoint        = new GameObject ("_LEFT SUMMONER").transform;

		// The prefab is picked by the current quality LOD index, and SummonerScript is added at
		// runtime, so the prefab itself does not need to carry it.
		GameObject leftSummoner                     = Instantiate (DeckManager.Instance.GetSelectedSummoner().prefab [GetLODIndex()]);
		leftSummoner.AddComponent<SummonerScript>   ();
		leftSummoner.GetComponent<SummonerScript>   ().maxHp                  = DeckManager.Instance.summonerHealt;
		leftSummoner.GetComponent<SummonerScript>   ().maxSpecialPoints       = 0;
		leftSummoner.GetComponent<SummonerScript>   ().chargesForSpecial      = DeckManager.Instance.GetSelectedSummoner().chargesForSpecial;
		leftSummoner.transform.SetParent            (leftSummonerFormationPoint);

		var leftController = "Summoner/" + DeckManager.Instance.GetSelectedSummoner().nomeSummoner + "_OverrideController";

		// The animator controller is loaded by summoner name from Resources; if no asset matches
		// that path, the cast yields null and the summoner has no controller.
		leftSummoner.GetComponent<Animator>().runtimeAnimatorController = (AnimatorOverrideController)Resources.Load(leftController, typeof(AnimatorOverrideController));
		leftSummoner.transform.localEulerAngles     = new Vector3 (0f, 90f, 0f);

		//IMPOSTO IL LIVELLO DEL SUMMONER
		if (summonerLeftLevel != null)
			summonerLeftLevel.text = LanguageManager.Instance.GetTextValue("MATCHLOG_SUMMONER_LEVEL") + " <size=120%><color=yellow>" + DeckManager.Instance.GetSummunerLevelByExp(DeckManager.Instance.GetSelectedSummoner().summonerXp) + "</color></size>";

		//-------- RIGHT SUMMONER
		//posizionata al centro del campo di gioco
		Transform rightSummonerFormationPoint       = new GameObject ("_RIGHT SUMMONER").transform;

		SummonerElement rightSummonerElement        = DeckManager.Instance.GetSummonerInfoById(MatchManager.Instance.GetMatchInfo().enemySummonerID);
		GameObject rightSummoner                    = Instantiate (rightSummonerElement.prefab [GetLODIndex()]);
		rightSummoner.AddComponent<SummonerScript>  ();
		if(onlineMode) {
			// Online, the enemy's max HP comes from the opponent's Photon custom properties;
			// offline it is derived from the level of the enemy's dropped deck.
			rightSummoner.GetComponent<SummonerScript>  ().maxHp                = (int)PhotonNetwork.otherPlayers [0].customProperties ["summonerHp"];
		}
		else {
			rightSummoner.GetComponent<SummonerScript>  ().maxHp                = DeckManager.Instance.GetSummoneHealtForLevel(MatchManager.Instance.GetMatchInfo().droppedEnemyDeck.summonerLevel);
		}

		rightSummoner.GetComponent<SummonerScript>  ().maxSpecialPoints     = 0;
		rightSummoner.GetComponent<SummonerScript>  ().chargesForSpecial      = rightSummonerElement.chargesForSpecial;
		rightSummoner.transform.SetParent            (rightSummonerFormationPoint);

		var rightController = "Summoner/" + rightSummonerElement.nomeSummoner + "_OverrideController";

		rightSummoner.GetComponent<Animator>().runtimeAnimatorController = (AnimatorOverrideController)Resources.Load(rightController, typeof(AnimatorOverrideController));
		rightSummoner.transform.localEulerAngles    = new Vector3 (0f, 90f, 0f);
		// A negative Z scale mirrors the right summoner so it faces the left one; GUISetup sets
		// the same rotation and scale again.
		rightSummoner.transform.localScale          = new Vector3 (1f, 1f, -1f);

		// Both references must be set before GUISetup, which links each summoner to its enemy and
		// indicators through these fields.
		leftSS              = leftSummoner.GetComponent<SummonerScript> ();
		rightSS             = rightSummoner.GetComponent<SummonerScript> ();

		//Setta gender nel caso di Mirai/Jin
		if (rightSummonerElement.nomeSummoner == "Mirai")
			rightSS.gender = 1;
		// Gender is set to 1 only when the summoner name is exactly "Mirai", on either side.
		if (DeckManager.Instance.GetSelectedSummoner().nomeSummoner == "Mirai")
			leftSS.gender = 1;

		//IMPOSTO IL LIVELLO DEL SUMMONER
		if (summonerRightLevel != null)
			summonerRightLevel.text = LanguageManager.Instance.GetTextValue("MATCHLOG_SUMMONER_LEVEL") + " <size=120%><color=yellow>" + (MatchManager.Instance.GetMatchInfo().droppedEnemyDeck.summonerLevel) + "</color></size>";

		leftSS.summonerName = DeckManager.Instance.GetSelectedSummoner().nomeSummoner;
		rightSS.summonerName = rightSummonerElement.nomeSummoner;
		// GUISetup runs before the AI and board OnStart calls and before the summoners' own
		// OnStart, so indicators, decks and enemy links already exist when those start.
		GUISetup            (leftSummoner, rightSummoner);
		AiManager.Instance.OnStart ();
		BoardManager.Instance.OnStart ();

		// The left special is instantiated here, while the right one is created inside GUISetup;
		// both are parented under their summoner.
		leftSS.summonerSpecial = Instantiate (DeckManager.Instance.GetSelectedSummoner().special);
		leftSS.summonerSpecial.transform.SetParent(leftSS.transform);

		leftSS.specialButton = summonerSpecialButton;
		leftSS.info        = DeckManager.Instance.GetSelectedSummoner();
		rightSS.info       = rightSummonerElement;

		// OnStart runs after info and specialButton are assigned, so each summoner starts with its
		// data in place.
		rightSS.OnStart ();
		leftSS.OnStart ();

		//INDICATORE AI - SOLO NEL CASO DI PARTITA OFFLINE
		if (AIIndicatorInGame != null) {
			if (!onlineMode)
				AIIndicatorInGame.SetActive (true);
			else
				AIIndicatorInGame.SetActive (false);
		}
		// The initial draw happens before the first phase starts; avviaFase then either waits for
		// the online sync or runs the phase directly.
		ManagerFasePosizionamento.Instance.PescataIniziale ();
		StartCoroutine (avviaFase ());
	}

	//--------------------------------------------------
	//INIZZIALIZZA L'INTERFACCIA GRAFICA
	virtual public void GUISetup(GameObject left, GameObject right) {

		//Attivo tutto
		leftSummonerGUI.transform.parent.gameObject.SetActive (true);

		// Each side's IndicatorsManager is found under its GUI root and paired with its summoner
		// both ways just below.
		var lIndicator = leftSummonerGUI.GetComponentInChildren<IndicatorsManager>();
		lIndicator.SetCharges ();
		var rIndicator = rightSummonerGUI.GetComponentInChildren<IndicatorsManager>();
		rIndicator.SetCharges ();

		//POSIZIONO I PREFAB NEI POSIZIONAMENTI
		left.transform.position = summLeftPos.position;
		left.tag                = "leftSummoner";
		left.GetComponent<SummonerScript>()   .side = Side.LEFT;

		right.transform.position = summRightPos.position;
		right.tag                = "rightSummoner";
		right.GetComponent<SummonerScript>()  .side = Side.RIGHT;

		right.transform.localEulerAngles = new Vector3 (0f, 90f, 0f);
		right.transform.localScale       = new Vector3 (1f, 1f, -1f);

		// Cross-links the two summoners so each can reach its opponent.
		leftSS.enemySummoner = rightSS;
		rightSS.enemySummoner = leftSS;

		leftSS.indicatorsManager                 = lIndicator;
		lIndicator.summoner = left.GetComponent<SummonerScript> ();
		leftSS.deck = leftDeck;

		rightSS.indicatorsManager                = rIndicator;
		rIndicator.summoner = right.GetComponent<SummonerScript> ();
		rightSS.deck = rightDeck;

		//instanzio HP e Power bar flottanti
		SummonerFollower leftSummonerFollower = Instantiate (summonerHealtBar);
		leftSummonerFollower.name = "Left Summoner Healt Bar";
		leftSummonerFollower.target = leftSS.transform;
		leftSummonerFollower.SetSummoner (DeckManager.Instance.GetSelectedSummoner (), Side.LEFT);

		SummonerFollower rightSummonerFollower = Instantiate (summonerHealtBar);
		rightSummonerFollower.name = "Right Summoner Healt Bar";
		rightSummonerFollower.target = rightSS.transform;

		// The floating follower's bars, text, popup and icon are handed to the indicators manager,
		// so HP updates go to the bar that follows the summoner in the scene.
		rightSS.indicatorsManager.hpBar = rightSummonerFollower.healtBar;
		rightSS.indicatorsManager.damageBar = rightSummonerFollower.damageBar;
		rightSS.indicatorsManager.hpText = rightSummonerFollower.hpText;
		rightSS.indicatorsManager.popup = rightSummonerFollower.popUp;
		rightSS.indicatorsManager.filterIcon = rightSummonerFollower.icon;
		rightSS.indicatorsManager.summonerFollower = rightSummonerFollower;

		leftSS.indicatorsManager.hpBar = leftSummonerFollower.healtBar;
		leftSS.indicatorsManager.damageBar = leftSummonerFollower.damageBar;
		leftSS.indicatorsManager.hpText = leftSummonerFollower.hpText;
		leftSS.indicatorsManager.popup = leftSummonerFollower.popUp;
		leftSS.indicatorsManager.filterIcon = leftSummonerFollower.icon;
		leftSS.indicatorsManager.summonerFollower = leftSummonerFollower;

		//PONGO GLI INDICATORI INTERNI ALLA SCENA
		leftSummonerFollower.transform.SetParent (leftSS.transform.parent); 
		rightSummonerFollower.transform.SetParent (rightSS.transform.parent); 

		//SET OFFLINE OPPONENT
		SummonerElement rightSummonerElement = DeckManager.Instance.GetSummonerInfoById(MatchManager.Instance.GetMatchInfo().enemySummonerID);

		if(onlineMode) {
			// Online, XP and hand size come from the opponent's Photon properties, and the (int)
			// casts need those entries to hold boxed ints. Offline, XP is approximated from the
			// dropped deck's level plus 1, and level is then recomputed from it.
			rightSummonerElement.summonerXp = (int)PhotonNetwork.otherPlayers [0].customProperties["summonerXp"];
			rightSS.onlineCardCount = (int)PhotonNetwork.otherPlayers [0].customProperties["cardCount"];
		}
		else {
			rightSummonerElement.summonerXp = DeckManager.Instance.GetSummonerXPApproximationBasedOnLevel( MatchManager.Instance.GetMatchInfo().droppedEnemyDeck.summonerLevel ) + 1;
		}
		rightSS.level = DeckManager.Instance.GetSummunerLevelByExp(rightSummonerElement.summonerXp);

		rightSS.summonerSpecial = Instantiate (rightSummonerElement.special);
		rightSS.summonerSpecial.transform.SetParent(rightSS.transform);

		rightSummonerFollower.SetSummoner (rightSummonerElement, Side.RIGHT);

		leftSummonerAvatar.sprite = DeckManager.Instance.GetSelectedSummoner().avatarSmall;
		rightSummonerAvatar.sprite = rightSummonerElement.avatarSmall;

		// The left level comes from DeckManager.summonerLevel, while the right level is computed
		// from XP above.
		leftSS.level = DeckManager.Instance.summonerLevel;

		//Setto per finire i nomi;
		if(summonerLeftName != null)
			summonerLeftName.text    = leftN;
		if (summonerRightName != null)
			summonerRightName.text   = rightN;
	}

	//--------------------------------------------------
	virtual public void next () {
		// Stops every timer tied to the current phase before moving on: the repeating countdown,
		// the timeout coroutine, the disconnection check and the ending tick. StopCoroutine by
		// name works because CountdownEnd is started by name.
		FaseButton.Instance.makeInactive ();
		CancelInvoke ("CountdownTurno");
		StopCoroutine ("CountdownEnd");
		CancelInvoke ("CheckPlayerDisconnectionTimeout");
		timerIsEndingSound.stop (FMOD.Studio.STOP_MODE.IMMEDIATE);

		StartCoroutine (next_CR ());
	}

	//--------------------------------------------------
	//Metodo che passa da un fase all'altra
	virtual public IEnumerator next_CR () {

		// Phases never change while a special is pending; this polls every 0.1 seconds until the
		// queue is empty and no summoner special is waiting.
		while(IsThereASuperMossaInAction ()) {
			yield return new WaitForSeconds (0.1f);
		}

		//controllo che i summoner siano ancora vivi prima di passare alla prossima fase!
		if (faseCorrente != Fase.prematch)
		{
			// Outside prematch, a side with no army ends the match before the phase advances: -1
			// when the left side has none, 1 for the right side. Online, the right side uses the
			// network card count check.
			if (leftSS.noArmy ()) {
				SummonerHasNoCards (-1);
				yield break;
			}
			if ((onlineMode && rightSS.noArmyOnline ()) || !onlineMode && rightSS.noArmy ()) {
				SummonerHasNoCards (1);
				yield break;
			}
		}

		if (faseCorrente == Fase.prematch) {
			if (!onlineMode) {
				ManagerFasePosizionamento.Instance.End ();
				Destroy (GameObject.Find ("FirstToPlay"));
			} else {
				// Online, the prematch phase ends by sending the local board and waiting until the
				// opponent's board arrives or the opponent disconnects, then copying that board
				// onto the right summoner.
				SendUpdatePedineInCampoToOpponent (true);
				while (Network_MatchMaking.Instance.right.CheckWaitForOpponent () && !enemyDisconnected)
					yield return new WaitForSeconds (0.1f);
				
				rightSS.UpdatePedineInCampo (Network_MatchMaking.Instance.right.pedineInCampo, false);
			}
			if (sxFirst) {
				faseCorrente = Fase.posizionamentoSx;
			} else {
				faseCorrente = Fase.posizionamentoDx;
			}
		}
		else if (faseCorrente == Fase.posizionamentoSx) {//Posizionamento Sx -> Azione Sx
			if (onlineMode) {
				SendUpdatePedineInCampoToOpponent (true);
			}
			faseCorrente = Fase.azioneSx;
		}
		else if (faseCorrente == Fase.azioneSx) {// Azione Sx -> Posizionamento Dx
			// A turn ends after the second side's action phase. When the right side moved first,
			// the turn counter rises here; when the left side moved first, it rises after the
			// right action phase instead.
			if (!sxFirst)
				nextTurno ();
			
			faseCorrente = Fase.posizionamentoDx;
		}
		else if (faseCorrente == Fase.posizionamentoDx) {// Posizionamento Dx -> Azione Dx
			
			faseCorrente = Fase.azioneDx;
		}
		else if (faseCorrente == Fase.azioneDx) {// Azione Dx -> Posizionamento Sx
			if (sxFirst)
				nextTurno ();
			faseCorrente = Fase.posizionamentoSx;
		}
		// Board colours are reset, the next phase is started, and only then are endTurn listeners
		// told.
		BoardManager.Instance.resetColors ();
		StartCoroutine (avviaFase ());

		endTurn ();
	}

	//--------------------------------------------------
	//Metodo che avvia la fase
	virtual public IEnumerator avviaFase () {

		//imposto contatore
		currentTimeTurno = 0;
		CancelInvoke ("CountdownTurno");

		// The timer label shows the waiting text in white at size 30 until CountdownTurno writes
		// the first seconds value.
		GameObject.Find ("TimerTurn").GetComponent<TextMeshProUGUI>().text = LanguageManager.Instance.GetTextValue("MATCH_FASE_WAIT");
		GameObject.Find ("TimerTurn").GetComponent<TextMeshProUGUI>().color = Color.white;
		GameObject.Find ("TimerTurn").GetComponent<TextMeshProUGUI>().fontSize = 30;
		//**************************************************************
		//************************ ONLINE MODE *************************
		//**************************************************************
		if (onlineMode) {
			// If the opponent has already been flagged as disconnected, the right summoner is
			// killed instead of starting the phase.
			if (enemyDisconnected) {
				KillEnemy ();
				yield break;
			}

			// The callback is registered before the phase is announced, so the sync confirmation
			// can start ExecuteFase.
			Network_MatchMaking.Instance.ActionSyncFaseOk = StartExecuteFase;
			Network_MatchMaking.Instance.left.avviaFase (faseCorrente);
			Network_MatchMaking.Instance.StartCheckFase ();
		}
		//**************************************************************
		//************************ OFFLINE MODE ************************
		//**************************************************************
		else {
			
			StartExecuteFase();
		}
	}

	//--------------------------------------------------
	private void StartExecuteFase() {
		StartCoroutine( ExecuteFase() );
	}

	//--------------------------------------------------
	private bool IsThereASuperMossaInAction() {
		// Reports a pending special when the piece queue has items or a summoner special is
		// waiting. It does not read usingSpecials, so a summoner special running alone counts as
		// idle.
		if (specialQueue == null || specialQueue.Count == 0) {
			if (!summonerSpecialInQueue)
				return false;
		}
		return true;
	}

	//--------------------------------------------------
	virtual public IEnumerator ExecuteFase() {

		//--------------------------------------------------
		//CONFERMA LO STATO DEI SUMMONER DOPO L'AVVIO DELLA FASE
		if (onlineMode) {
			// Online, the armies are checked again after the sync, because the opponent's board
			// may have changed during the wait.
			if (leftSS.noArmy ()) {
				SummonerHasNoCards (-1);
				yield break;
			}
			if ((onlineMode && rightSS.noArmyOnline ()) || !onlineMode && rightSS.noArmy ()) {
				SummonerHasNoCards (1);
				yield break;
			}
		}

		//--------------------------------------------------
		switch (faseCorrente) {
		//--------------------------------------------------
		case Fase.posizionamentoSx:

			//Scurisce le carte in mano
			leftSS.deck.slotManager.ColoraCarte();

			// Re-arms the last-five-seconds tick for this placement phase.
			timerIsEndingStarted = false;
			//Aggiungo mana quando si apre la mia fase
			leftSS.SetMana (startMana);
		
			// startMana is one shared counter raised only here. Example: starting at 3, the left
			// side gets 3, the counter becomes 4, and the offline right side then gets 4 in its
			// placement.
			startMana++;

			//blocco temporaneo tocco sinistro
			ManagerUI.Instance.DontTouchForTime (1.5f);
			ManagerUI.Instance.ShowYourTurn (true);

			// On turn 0, BeginSx runs only when the player is not the first to play; on later
			// turns it always runs.
			if (turnoCorrente == 0) {
				//nel caso in cui il giocatore corrente NON sia il primo
				if(!currentPlayerFirstPlay) {
					ManagerFasePosizionamento.Instance.BeginSx ();
				}
			} else {
				ManagerFasePosizionamento.Instance.BeginSx ();
			}
			// The countdown starts after one second and ticks every second. Offline, it runs only
			// in this left placement phase.
			InvokeRepeating ("CountdownTurno", 1, 1);
			break;

			//--------------------------------------------------
		case Fase.azioneSx:

			SelectionManager.Instance.unselect ();
			ManagerFasePosizionamento.Instance.End ();

			//Oscuro carte in mano + logica
			leftSS.deck.slotManager.OscuraCarte ();

			ManagerFaseAzione.Instance.BeginSx ();
			break;
			//--------------------------------------------------
		case Fase.posizionamentoDx:
			//Scurisce le carte in mano
			leftSS.deck.slotManager.OscuraCarte ();

			ManagerUI.Instance.ShowEnemyTurn ();

			// Online, the right placement also gets the countdown. This client waits until the
			// opponent's placement arrives or the opponent disconnects, then advances by itself.
			// Offline, the AI sets its mana and drives the phase.
			if (onlineMode) {
				//*****************************************************
				InvokeRepeating ("CountdownTurno", 1, 1);

				//PRIMA DIRIGO I MOSTRI E POI SETTO LA FASE
				ManagerFasePosizionamento.Instance.BeginDx ();

				while (Network_MatchMaking.Instance.right.CheckWaitForOpponent () && !enemyDisconnected) {
					yield return new WaitForSeconds (0.1f);
				}
				next ();
			} else {
				//PRIMA DIRIGO I MOSTRI E POI SETTO LA FASE
				ManagerFasePosizionamento.Instance.BeginDx ();
	
				//Aggiungo mana quando si apre la mia fase
				rightSS.SetMana (startMana);
	
				AISummoner.Instance.nextFase ();
			}

			break;
			//--------------------------------------------------
		case Fase.azioneDx:

			ManagerFasePosizionamento.Instance.End ();

			ManagerFaseAzione.Instance.BeginDx ();
			break;
			//--------------------------------------------------
		default: break;
		}
	}

	//--------------------------------------------------
	public void StopCountdown() {
		paused = true;
	}
	public void ResumeCountdown() {
		paused = false;
	}

	private bool paused = false;
	/// <summary>
	/// Called every second by InvokeRepeating. It shows the remaining seconds, then increments.
	/// Example with timeoutTurno 30: the first tick shows 30, at 25 the tick sound starts in the
	/// left placement, from 27 the text turns red at size 40 and shows 03, and the tick at 30
	/// cancels the countdown and starts CountdownEnd.
	/// </summary>
	private void CountdownTurno() {
		// While paused, ticks still arrive but leave currentTimeTurno unchanged, so the countdown
		// resumes from the same second.
		if (paused) {
			return;
		}
	
		if (currentTimeTurno >= timeoutTurno) {
			CancelInvoke ("CountdownTurno");
			currentTimeTurno = 0;
			GameObject.Find ("TimerTurn").GetComponent<TextMeshProUGUI>().text = LanguageManager.Instance.GetTextValue("MATCH_TIME_OUT");
			GameObject.Find ("TimerTurn").GetComponent<TextMeshProUGUI>().fontSize = 30;

			StartCoroutine ("CountdownEnd");
			return;
		}


		if (!timerIsEndingStarted && currentTimeTurno >= (timeoutTurno - 5) && faseCorrente == Fase.posizionamentoSx) {
			timerIsEndingStarted = true;
			timerIsEndingSound.start ();
		}

		if (currentTimeTurno >= (timeoutTurno - 3)) {
			GameObject.Find ("TimerTurn").GetComponent<TextMeshProUGUI>().color = Color.red;
			GameObject.Find ("TimerTurn").GetComponent<TextMeshProUGUI>().fontSize = 40;

			if (faseCorrente == Fase.posizionamentoSx) {
				//Attuale Fase Posizionamento: Tempo sta per scadere!
				GameObject.Find ("Countdownflash").GetComponent<Image> ().DOColor (new Color (1f, 0f, 0f, 0.2823529f), 0.5f);
				GameObject.Find ("Countdownflash").GetComponent<Image> ().DOColor (new Color (1f, 0f, 0f, 0f), 0.5f).SetDelay (0.5f);
			}
		} else {
			GameObject.Find ("TimerTurn").GetComponent<TextMeshProUGUI>().color = Color.white;
			GameObject.Find ("TimerTurn").GetComponent<TextMeshProUGUI>().fontSize = 30;
		}

		// The D2 format pads to two digits, so 5 remaining seconds shows as "05".
		GameObject.Find ("TimerTurn").GetComponent<TextMeshProUGUI>().text = (timeoutTurno - currentTimeTurno).ToString ("D2") + "<size=-10>s</size>";
		currentTimeTurno++;
	}

	//-------------------------------------------------------------------------------------
	private IEnumerator CountdownEnd() {
		//devo prelevare le mosse correnti e portarle a termine perchè non svansicano a fine tempo 
		if (faseCorrente == Fase.prematch || faseCorrente == Fase.posizionamentoSx) {

			// In prematch or the left placement, listeners get endTimeout first. The code then
			// waits for pending specials and advances only if the phase button is still
			// interactable.
			endTimeout ();
			yield return new WaitForSeconds (0.1f);

			while ( IsThereASuperMossaInAction() ) {
				Debug.Log ("WAIT IF TIME IS OUT in CountdownEnd");
				yield return new WaitForSeconds (0.1f);
			}

			if( FaseButton.Instance.button.interactable) //NON ė MAI INTERABILE MENTRE SONO NEL COUNTDOWN COUNTDOWN eeceto nella prematch
				next ();
		}
		else {
			//STO ASPETTANDO CHE L'AVVERSARIO INTERROMPA LA CONNESSIONE E QUINDI USCIRE
			//CANCELLO ANCHE IL COUNTDOWN PRECEDENTE E PARTO CON QUESTO
			Invoke("CheckPlayerDisconnectionTimeout", 30);
		}
	}

	private void CheckPlayerDisconnectionTimeout() {
		// The flag is set before next, so the following avviaFase sees it and kills the enemy.
		EnemyPlayerDisconnected ();
		next ();
	}

	//--------------------------------------------------
	public void SendUpdatePedineInCampoToOpponent(bool changeFase = false) {
		// Offline there is no opponent to update. In prematch, the board is sent only on a phase
		// change, which is what gives the opponent the fly-in.
		if (!onlineMode)
			return; 

		//nel caso in cui la fase sia ancora prematch setto a TRUE per fargli ricevere il fly-in
		if(faseCorrente == Fase.prematch && !changeFase)
			return;

		// The hand size is sent with the pieces; on the other side it is stored as
		// onlineCardCount.
		int cardCount = leftSS.deck.countCarte; //utilizzato per mostrare il numero di carte all'avversario
		Network_MatchMaking.Instance.left.SendPosizionamentoToOpponent (leftSS.GetPedineInCampo(),cardCount, changeFase, false); //e solo se la fase prematch
	}

	/// <summary>
	/// Same rules as SendUpdatePedineInCampoToOpponent; only the last argument passed to the
	/// network sender is true instead of false.
	/// </summary>
	public void SendUpdatePedineInCampoToOpponentViaServer(bool changeFase = false) {
		if (!onlineMode)
			return; 

		//nel caso in cui la fase sia ancora prematch setto a TRUE per fargli ricevere il fly-in
		if(faseCorrente == Fase.prematch && !changeFase)
			return;

		int cardCount = leftSS.deck.countCarte; //utilizzato per mostrare il numero di carte all'avversario
		Network_MatchMaking.Instance.left.SendPosizionamentoToOpponent (leftSS.GetPedineInCampo(),cardCount, changeFase, true); //e solo se la fase prematch
	}

	public void UpdatePedineInCampoToLocalOpponent(List<PedinaNetwork> pedineInCampo, int countCarte) {
		// The card count is stored in every phase, while the board itself is copied only after
		// prematch.
		rightSS.onlineCardCount = countCarte;

		//018 - Fix UnityProfiler: NON FACCIO RIDATARE I DATI SE SIAMO IN PREMATCH
		if (faseCorrente != Fase.prematch)
			rightSS.UpdatePedineInCampo (pedineInCampo, false);
	}

	public void UpdatePedineInCampoToLocalPlayer(List<PedinaNetwork> pedineInCampo) {

		//018 - Fix UnityProfiler: NON FACCIO RIDATARE I DATI SE SIAMO IN PREMATCH
		if (faseCorrente != Fase.prematch)
			leftSS.FindAndExecuteSpecialAction ();
	}

	public void SendSummonerSpecialViaServer() {
		Network_MatchMaking.Instance.left.SendSummonerSpecialViaServer();
	}

	public void SendMagicSpecialViaServer(MagicCard card) {
		Network_MatchMaking.Instance.left.SendMagicSpecialViaServer(card);
	}

	//--------------------------------------------------
	public void nextTurno() {
		// Only the counter moves here; mana is given per side in ExecuteFase.
		turnoCorrente++;

		//Mana per ogni turno chiamato per il Player ed Enemy separatamente
	}

	//--------------------------------------------------
	virtual public void finePartita (int winner) {
		// The gameEnded guard makes this run once even if both sides or several paths report the
		// end.
		if (gameEnded)
			return;
		
		leftSS.deck.slotManager.HideCards ();

		AudioManager.Instance.EndMatch (winner);

		gameEnded = true;
		// Time scale is restored to 1 before the end window opens.
		Time.timeScale = 1f;

		// Stops this manager's coroutines and countdown, the AI, both phase managers and every
		// piece on both boards, so no turn logic runs after the match ends.
		CancelInvoke ("CountdownTurno");
		StopAllCoroutines ();
		timerIsEndingSound.stop (FMOD.Studio.STOP_MODE.IMMEDIATE);
		if (AISummoner.Instance != null) {
			AISummoner.Instance.StopAllCoroutines ();
			AISummoner.Instance.enabled          = false;
			AISummoner.Instance.activeAndEnable  = false;
		}
		ManagerFaseAzione.Instance.StopAllCoroutines ();
		ManagerFasePosizionamento.Instance.StopAllCoroutines ();

		foreach (PedinaCommon pedina in leftSS.GetPedineInCampo ()) {
			pedina.StopAllCoroutines ();
		}

		foreach (PedinaCommon pedina in rightSS.GetPedineInCampo ()) {
			pedina.StopAllCoroutines ();
		}
		Network_MatchMaking.Instance.EndMatch();

		// Only -1 and 1 open the end window; any other value still stops the match but shows
		// nothing.
		if (winner == -1) { 	//fina partita con vittoria del -1 player 
			EndGameWindow(winner);
		}
		if (winner == 1) {		//fina partita con vittoria del 1 player 
			//bot vince - PlayerLosed
			EndGameWindow(winner);
		}

	}

	public void EnemyPlayerDisconnected() {
		Debug.Log ("Enemy player disconnected!");
		enemyDisconnected = true;
	}

	public void KillEnemy() {
		// int.MaxValue is used as damage far beyond any HP; every right-side piece then gets
		// PreDeath, and a notification says the player left.
		rightSS.BeAttacked(int.MaxValue);
		foreach (PedinaCommon pedina in rightSS.GetPedineInCampo ()) {
			pedina.PreDeath ();
		}
		NotificationManager.Instance.ShowNotificationMessage(LanguageManager.Instance.GetTextValue("NOTIFICATION_PLAYER_LEFT_ROOM"), 3f);
	}

	public void SummonerHasNoCards(int winner) {

		// A value of 1 damages the right summoner and any other value damages the left one, each
		// with its own notification.
		if (winner == 1) {
			Debug.Log ("Non ho carte :(");
			NotificationManager.Instance.ShowMessageWithAnimation(LanguageManager.Instance.GetTextValue("NOTIFICATION_MATCH_NO_ENEMY_MORE_CARD"));
			rightSS.BeAttacked (int.MaxValue);
		} else {
			Debug.Log ("Non ho carte :(");
			NotificationManager.Instance.ShowMessageWithAnimation(LanguageManager.Instance.GetTextValue("NOTIFICATION_MATCH_NO_MORE_CARD"));
			leftSS.BeAttacked (int.MaxValue);
		}


	}
	public void LeaveGame() {
		// Before Init has created the summoners there is nothing to end, so the call returns.
		if( leftSS == null) return;

		// The left summoner takes int.MaxValue damage, then finePartita(-1) ends the match.
		leftSS.BeAttacked (int.MaxValue);
		finePartita (-1);
	}

	//--------------------------------------------------
	private void EndGameWindow(int winner) {

		ManagerUI.Instance.HideGUI ();
		ManagerUI.Instance.HideLeaveGameWindow();

		EndGameManger.Instance.EndGame (winner);
	}
	public void LeaveGameWindow () {
		ManagerUI.Instance.ShowLeaveGameWindow ();
	}

	/// <summary>
	/// Tears down the network match, then picks the scene. A finished training goes to Home_Scene
	/// when notifyTrainingEnd is set, otherwise to Deck_Scene; every other match goes to
	/// Home_Scene.
	/// </summary>
	public void ExitGame () {

		Network_MatchMaking.Instance.EndMatch();
		if (MatchManager.Instance.GetMatchInfo().training && MatchManager.Instance.trainingInfo.end) {
			//Hack se vinco il turorial si ritorna alla home e si notifica!
			if (MatchManager.Instance.notifyTrainingEnd) {
				ScenesManager.Instance.LoadlLevelWithAnimation ("Home_Scene");
			} else {
				ScenesManager.Instance.LoadlLevelWithAnimation ("Deck_Scene");
			}
		} else {
			ScenesManager.Instance.LoadlLevelWithAnimation ("Home_Scene");
		}
	}

	/// <summary>
	/// Same scene choice as ExitGame, but without ending the network match first.
	/// </summary>
	public void BackToMap () {
		if (MatchManager.Instance.GetMatchInfo().training && MatchManager.Instance.trainingInfo.end) {
			//Hack se vinco il turorial si ritorna alla home e si notifica!
			if (MatchManager.Instance.notifyTrainingEnd) {
				ScenesManager.Instance.LoadlLevelWithAnimation ("Home_Scene");
			} else {
				ScenesManager.Instance.LoadlLevelWithAnimation ("Deck_Scene");
			}
		}
		else {
			ScenesManager.Instance.LoadlLevelWithAnimation("Home_Scene");
		}
	}

	/// <summary>
	/// Any side other than LEFT maps to the right summoner; GetEnemySummoner below returns the
	/// opposite one.
	/// </summary>
	public SummonerScript GetSummoner(Side side) {
		if (side == Side.LEFT) 
			return leftSS;
		else 
			return rightSS;
	}

	public SummonerScript GetEnemySummoner(Side side) {
		if (side == Side.LEFT) 
			return rightSS;
		else 
			return leftSS;
	}

	/// <summary>
	/// A summoner special runs at once if no special is in progress. Otherwise it is parked in one
	/// slot, so a later summoner special replaces an earlier one that is still waiting.
	/// </summary>
	public void PutInQueue(SummonerScript ss) {
		if (!usingSpecials) {
			usingSpecials = true;
			ss.ExecuteSpecialAction ();
		} else {
			summonerSpecialInQueue = true;
			currentSummonerUsingSpecial = ss;
		}
	}

	/// <summary>
	/// The head of this list is the special currently executing. It is created on first use, so it
	/// can be null until a piece or card is queued.
	/// </summary>
	List<GameObject> specialQueue;
	SummonerScript currentSummonerUsingSpecial = null;
	public bool usingSpecials = false;
	public bool summonerSpecialInQueue = false;

	//-------------------

	public void PutInQueue(GameObject obj) {
		
		// usingSpecials is set even when the object is a duplicate, so PutInQueue(SummonerScript)
		// will queue rather than run.
		usingSpecials = true;
		if (specialQueue == null) {
			specialQueue = new List<GameObject> ();
		}
		if (specialQueue.Contains (obj))
			return;
		specialQueue.Add (obj);
		//se la fila contiene solo l'elemento corrente avvia lo sblocco delle azioni
		if (specialQueue.Count == 1) {
			MakeExecute (specialQueue [0]);
		}
	}

	virtual public void MakeExecute(GameObject obj) {
		// A piece is tried before a magic card. Objects with neither component stay at the head of
		// the queue without running.
		if (obj.GetComponent<PedinaCommon> ()) {
			obj.GetComponent<PedinaCommon> ().ExecuteSpecialAction ();
		}
		else if (obj.GetComponent<MagicCard> ()) {
			obj.GetComponent<MagicCard> ().ExecuteSpecialAction ();
		}
	}
	/// <summary>
	/// Called when a special finishes: it removes that object, then runs a waiting summoner special
	/// first, else the next queued object, and clears usingSpecials only when nothing is left.
	/// </summary>
	public void ExecuteNewInQueue(GameObject obj) {
		specialQueue.Remove (obj);
		if (summonerSpecialInQueue) {
			currentSummonerUsingSpecial.ExecuteSpecialAction ();
			summonerSpecialInQueue = false;
		} else if (specialQueue.Count > 0) {
			MakeExecute (specialQueue [0]);
		} else {
			usingSpecials = false;
		}
	}

	//Chiamato quando la pedina non ė riuscita ad eseguire non solo un'azione speciale ma un normale posizionmento, aizr e dif
	//tipo dopo un summoner  movimento la mia pedina ė ancora in azione di spostamento e non riesce ad agire e quindi azione non viene chiamata
	public void ExecuteNewInQueue() {
		//controllo che le mie carte siano ancora droppabli altrimenti le considero draggabili!
		leftSS.deck.slotManager.DroppableCardsCheck ();

		if (specialQueue != null && specialQueue.Count > 0) {
			MakeExecute (specialQueue [0]);
		} else {
			usingSpecials = false;
		}
	}

}
