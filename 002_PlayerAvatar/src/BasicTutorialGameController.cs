/*
 * Scene controller for the basic tutorial. Awake spawns the local player on the left and the AI
 * player on the right, and Start launches the first tutorial step, GroundHitTutorial. Tutorial
 * steps reach the scene through public fields such as references and scoreBoard, through Court and
 * BallsManager, and through coroutines started on this object. OnGameEnd idles both players, fades
 * the UI, awards money and XP unless the tutorial was replayed from options, marks the basic
 * tutorial as shown and opens the win screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CustomAnalytics;
using PlayerAvatar;
using UnityEngine.SceneManagement;

public class BasicTutorialGameController : IGameController
{
	[SerializeField] private GameRoomPrefabsManager prefabsManager;

	#region Properties
	private BallsManager ballsManager;
	/// <summary>
	/// The spawn order in Awake makes index 0 the local player and index 1 the AI player, which
	/// GetLocalPlayer and GetAIPlayer rely on.
	/// </summary>
	private readonly List<Player> players = new List<Player>(2);

	public override BallsManager BallsManager
	{
		get { return  ballsManager; }
		set	{ ballsManager = value; }
	}

	public ScreenInputManager screenInput;
	public PlayersFactory playersFactory;	

	public CourtZonesController court;
	public override ICourt Court
	{
		get { return court; }
		// Because of the as cast, a court that is not a CourtZonesController sets court to null.
		set {court = value as CourtZonesController;}
	}

	public ScoreBoard scoreBoard;
	public TutorialReferences references;
	public BallOutOfScreenIndicator ballsIndicators;
	public GameUserInterface gameInterface;
	private WinLoseController winLoseController;
	#endregion

	#region MonoBehaviour

	void Awake()
	{
		if(Singleton<Globals>.instance.tutorialFromOptionsButton)
		{
			// The pause button is shown only when the tutorial was opened from the options button.
			TransformDeepChildExtension.FindDeepChild(gameInterface.transform, "PauseButton").gameObject.SetActive(true);

		}
		// The players must exist before RegisterListeners runs and before
		// ballsIndicators.Initialize receives this controller.
		winLoseController = Instantiate(prefabsManager.WinLoseControllerPrefab, transform);
		BallsManager = new BallsManager ();
		SpawnLocalPlayer ();
		SpawnAIPlayer ();
		RegisterListeners ();
		ballsIndicators.Initialize (this);
    
		Singleton<AudioController>.instance.SetBackgroundVolume (0.5f, 0.3f);
		Singleton<AudioController>.instance.SetBackgroundLowPassFilter (347f);
	}

	// Use this for initialization
	void Start () 
	{
		// This is the first step of the chain; later steps hand over by creating the next one, as
		// AirAttackTutorial does with ServeTutorial.
		new GroundHitTutorial(this);
		GameFlowObservers.OnRoundStarted.Rise();
		Singleton<AudioController>.instance.PlayBackgroundsMusicsInLoop();
	}

	#region Listeners

	void RegisterListeners()
	{
		GameFlowObservers.OnBallHitFloor.Register(OnBallHitFloor);
	}

	void OnDestroy()
	{
		GameFlowObservers.OnBallHitFloor.Unregister(OnBallHitFloor);
	}

	void OnBallHitFloor(Ball ball, Floor floor, Vector3 position)
	{
		// The court side is reversed, so a ball landing on the right side gives a point to the
		// left player and plays the player-point sound.
		CourtSide courtSide = Court.GetCourtSide(position).Reverse();		
		if (courtSide == CourtSide.Left)
		{
            Singleton<AudioController>.instance.Play("snd_point_for_player");
        }
		else if (courtSide == CourtSide.Right)
		{
			Singleton<AudioController>.instance.Play("snd_point_for_opponent");
		}
	}

	#endregion
	#endregion

	#region Create Players
	void SpawnLocalPlayer()
	{
		Player player = playersFactory.SpawnLocalPlayer (CourtSide.Left);
		// The ids are 1 and 2, which GetOpponent uses to tell the players apart.
		player.Initialize (1, this);
		player.EnableStaminaPenalty (false);
		playersFactory.AddScreenInput (player, screenInput.MovementArrows, screenInput.ActionButtons);
		PlayerObservers.OnPlayerInitialized.Rise (player);
		players.Add (player);
	}

	void SpawnAIPlayer()
	{
		// id 999 is used only for the AI statistics; the AI player itself is initialized with id
		// 2.
		int id = 999;
		var parameters = references.tutorialBotParameters;
		PlayerSkills skills = new PlayerSkills();
		var superPowerList = new List<PlayerSuperPower>();
		superPowerList.Add(new PlayerSuperPower(SuperPowers.SuperPower.FireBall, 0));
		AIStatistics aiStatistics = new AIStatistics (id, parameters, skills, superPowerList);

		Player player = playersFactory.SpawnAIPlayer (CourtSide.Right , aiStatistics, 10);
		player.Initialize (2, this);
		player.EnableStaminaPenalty (false);
		PlayerObservers.OnPlayerInitialized.Rise (player);
		players.Add (player);
	}
	#endregion


	public override Player GetOpponent (int id)
	{
		 // Returns the first player whose id differs from the given one, or null if there is none.
		 return players.Find (x => x.Id != id);
	}

	public Player GetLocalPlayer()
	{
		return players [0];
	}

	public Player GetAIPlayer()
	{
		return players [1];
	}

	public void OnGameEnd()
	{
		StartCoroutine (OnGameEndCoroutine(1f));
	}

	protected virtual int GetWonMoney()
	{
		return 500;
	}

	protected virtual int GetWonExp()
	{
		int exp = 0;
		// XP is granted only at level 1, using the exp value stored for level 2; at any other
		// level it is 0.
		if (Singleton<UserPreferences>.instance.playerData.xp.GetCurrentLevel() == 1)
		{
			exp = Singleton<PlayerXpManager>.instance.GetPlayerXpData(2).exp;
		}

		return exp;
	}

    IEnumerator OnGameEndCoroutine(float delay)
    {
        // Both players are put into idle before the UI fades so no action continues during the end
        // screen.
        GetLocalPlayer().SetState(new IdleState(GetLocalPlayer()));
        GetAIPlayer().SetState(new IdleState(GetAIPlayer()));
        HideAllUI();
		yield return new WaitForSeconds(delay);

		var wonMoney = 0;
		var wonExp = 0;
		// On a replay from options, the money and XP stay 0, so CreatePrizeDTO returns no items
		// and nothing is awarded.
		if (!Singleton<Globals>.instance.tutorialFromOptionsButton)
		{
			wonMoney = GetWonMoney();
			wonExp = GetWonExp();
			Singleton<UserPreferences>.instance.playerData.showSuperPowerTutorial = true;
			AnalyticsController.OnStartTutorial(TutorialType.TutorialEnableSuperPower);
		}
		PrizeDataDTO prizeDataDTO = CreatePrizeDTO(wonMoney, wonExp);
		AwardPrizes(prizeDataDTO);
		// The basic tutorial is marked as shown and saved in both cases.
		Singleton<UserPreferences>.instance.playerData.showBasicTutorial = false;
		Singleton<UserPreferences>.instance.Save();

	    winLoseController.ForceDisableShowAdButton();
        winLoseController.PlayerWon(GetLocalPlayer(),prizeDataDTO);
        // The score shown is fixed at 2:0.
        winLoseController.SetScore(2, 0);
		if(Singleton<Globals>.instance.tutorialFromOptionsButton)
		{
			winLoseController.SetContinueSceneName("TutorialSuperpowerUsage");
		}
	}

    void HideAllUI()
    {
		// Fades from 1 to 0 over 0.5 s after a 1 s delay. iTween calls UICanvasGroupUpdate by
		// name, so renaming that method breaks the fade.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "delay", 1f, "onupdate","UICanvasGroupUpdate", "time", .5f, "easetype", iTween.EaseType.linear));
    }

	void UICanvasGroupUpdate(float value)
	{
		gameInterface.SetAlpha(value);
		screenInput.SetAlpha(value);
	}

    protected PrizeDataDTO CreatePrizeDTO(int money, int exp)
    {
        List<PrizeTypeItem> prizeItemsDTO = new List<PrizeTypeItem>();
        List<PrizeTypeLootBox> prizeLootBoxesDTO = new List<PrizeTypeLootBox>();
        PrizeDataDTO prizeDataDTO = new PrizeDataDTO(prizeItemsDTO, prizeLootBoxesDTO);
        // Zero amounts add no item.
        if (money > 0)
        {
            prizeItemsDTO.Add(new PrizeTypeItem(ItemType.MONEY, money, true, 0));
        }

        if (exp > 0)
        {
            prizeItemsDTO.Add(new PrizeTypeItem(ItemType.XP, exp, true, 0));
        }

        return prizeDataDTO;
    }

    protected void AwardPrizes(PrizeDataDTO prizeDataDTO)
    {
        // Only MONEY and XP items are handed out; any other type is skipped. The save at the end
        // runs even when the list is empty.
        for (int i = 0; i < prizeDataDTO.prizesItems.Count; i++)
        {
            ItemType type = prizeDataDTO.prizesItems[i].itemType;
            switch (type)
            {
                case ItemType.MONEY:
                case ItemType.XP:
                    int? skinId = null;
                    ItemInfo itemInfo = new ItemInfo(prizeDataDTO.prizesItems[i].itemType, 0, prizeDataDTO.prizesItems[i].value, 0);
                    Singleton<LootBoxesManager>.instance.AddPrizeToPlayer(itemInfo, ref skinId);
                    break;
            }
        }
        Singleton<UserPreferences>.instance.Save();
    }

    // Update is called once per frame
    void Update () 
    {
        // The M key reloads the tutorial scene.
        if (Input.GetKeyDown(KeyCode.M))
        {
            SceneManager.LoadScene("TutorialBasics");
        }
    }
}
