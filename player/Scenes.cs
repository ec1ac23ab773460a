// The start's scenes: the objects, components and inspector values of scene 0 (logos) and scene 1 (the game), as the game's scenes hold them.
using System;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Fields that the code only instantiates, beside those named …Prefab.
	/// </summary>
	static readonly string[] PrefabFields = new string[]
	{
		"floorBase", "floorGold", "floorMetal", "floorFood", "floorQuest", "floorSummon",
		"m_GearGuageSlider", "m_HeroSkillButton", "m_NumberHUD", "m_Chicken", "m_RevangeItem", "m_objBackScissor",
		"Item", "Reward", "m_HeroSlotBase", "m_MessageBoxNone", "ServerItem", "achieveItem", "m_EnchantCard",
		"m_HeroGraph", "HeroPrifab",
	};

	public static void Register(Settings settings)
	{
		EngineHost.PrefabFieldNames.Clear();
		EngineHost.PrefabFieldNames.AddRange(PrefabFields);
		EngineHost.RegisterScene(0, delegate() { BuildLogo(settings); });
		EngineHost.RegisterScene(1, delegate() { BuildGame(settings); });
	}

	static GameObject Make(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		foreach (Type type in components)
			go.AddComponent(type);
		return go;
	}

	/// <summary>
	/// Scene 0: the logos, the inactive Splash that Logo turns on, the string table and the sound manager.
	/// </summary>
	static void BuildLogo(Settings settings)
	{
		GameObject splash = Make("Splash", null, typeof(Splash));
		splash.SetActive(false);

		GameObject logoRoot = Make("LogoRoot", null, typeof(Logo));
		Make("Label", Make("GameObject", logoRoot), typeof(UILabel));
		Logo logo = logoRoot.GetComponent<Logo>();
		logo.m_FadeCurvePLogo = new AnimationCurve();
		logo.m_FadeCurve = new AnimationCurve();
		logo.m_FadeCurveWarning = new AnimationCurve();
		logo.m_TargetObj = splash;

		StringMng stringMng = Make("StringMng", null, typeof(StringMng)).GetComponent<StringMng>();
		stringMng.m_language = (StringMng.LANGUAGE)Enum.Parse(typeof(StringMng.LANGUAGE), settings.m_Language);
		Make("RootSoundMng", null, typeof(SoundMng));
	}

	/// <summary>
	/// Scene 1: GameRoot with the managers, tables and screens; the game, the drag stage and the game
	/// scripts stay inactive until the title closes.
	/// </summary>
	static void BuildGame(Settings settings)
	{
		GameObject root = Make("GameRoot", null);

		GameObject game = Make("Game", root);
		GameObject topGUI = Make("TopGUI", game);
		Make("NewImage", Make("StartButton", Make("PanelCollection", Make("GamePanel", topGUI))));
		Make("DeckPanel", topGUI);

		GameObject dragStage = Make("DragStage", root);
		GameObject viewCamera = Make("View Camera", dragStage, typeof(Camera), typeof(UIDraggableCamera));
		Make("CameraEffect", viewCamera, typeof(Camera));
		Make("CameraResource", viewCamera, typeof(Camera));
		GameObject floorGridObj = Make("FloorGrid", dragStage, typeof(UITable), typeof(FloorGrid));
		Make("Sprite-fGrid", floorGridObj, typeof(UISprite));
		Make("LEFT", floorGridObj);
		Make("RIGHT", floorGridObj);
		FloorGrid floorGrid = floorGridObj.GetComponent<FloorGrid>();
		floorGrid.draggableCamera = viewCamera.GetComponent<UIDraggableCamera>();
		floorGrid.floorBase = FloorPrefab("floorBase", Floor.FloorType.BASE);
		floorGrid.floorGold = FloorPrefab("floorGold", Floor.FloorType.GOLD);
		floorGrid.floorFood = FloorPrefab("floorFood", Floor.FloorType.FOOD);
		floorGrid.floorSummon = FloorPrefab("floorSummon", Floor.FloorType.GUARDIAN);

		GameObject gameScripts = Make("GameScripts", root);
		GameObject arrange = Make("ObjectArrangeControl", gameScripts, typeof(ObjectArrangeControl));
		Make("ButtonOK", arrange);
		Make("Background", Make("ButtonCancel", arrange), typeof(UISprite));
		Make("ButtonMove", arrange);
		Make("ButtonSave", arrange);
		Make("ButtonLevelUp", arrange);

		GameObject uiRoot2D = Make("UI Root (2D)", root);
		Make("CameraGUI", uiRoot2D, typeof(Camera));
		GameObject reStart = Make("ReStart", root, typeof(ReStart));
		reStart.SetActive(false);

		GameObject gameMngObj = Make("GameMng", root, typeof(GameMng), typeof(FramesPerSecond), typeof(OverLookMng));
		GameMng gameMng = gameMngObj.GetComponent<GameMng>();
		gameMng.m_Ver = "1.0.0";
		gameMng.m_ServerType = GameMng.ServerType.WELVEVIO_DEV;
		gameMng.TestFlag = GameMng.TEST.REAL;
		gameMng.m_floorGrid = floorGrid;
		Make("NewTutorialMng", root, typeof(NewTutorialMng));

		GameObject uiMngObj = Make("UIMng", root, typeof(UIMng));
		UIMng uiMng = uiMngObj.GetComponent<UIMng>();
		uiMng.m_Game = game;
		uiMng.m_floorGrid = floorGrid;
		gameMng.m_UIMng = uiMngObj;

		SceneMng sceneMng = Make("SceneMng", root, typeof(SceneMng), typeof(MainLabelMng)).GetComponent<SceneMng>();
		sceneMng.m_Game = game;
		sceneMng.m_DragStage = dragStage;
		sceneMng.m_GameScripts = gameScripts;
		sceneMng.m_GameMng = gameMngObj;
		sceneMng.m_UIRoot_2D = uiRoot2D;
		sceneMng.m_ReStart = reStart;
		sceneMng.m_TitlePrefab = EngineHost.MakePrefab("m_TitlePrefab", typeof(Title));
		sceneMng.m_IntroPrefab = EngineHost.MakePrefab("m_IntroPrefab", typeof(Intro));

		Type[] managers = new Type[]
		{
			typeof(TOOSocket), typeof(ConnectMng), typeof(CollectionMng), typeof(HeroMng), typeof(XmlLoader),
			typeof(ModelMng), typeof(MoverTable), typeof(SkillTable), typeof(ReferSkill), typeof(GearUpTable),
			typeof(GearCPUpTable), typeof(ShopTable), typeof(GiftTable), typeof(MaxDataTable), typeof(HeroBuyTable),
			typeof(ResourceUpTable), typeof(VentureLoader), typeof(VenturePack), typeof(MasteryMng),
			typeof(AchievementMng), typeof(ObjectMng), typeof(DropGoldMng), typeof(DamageNumberMng), typeof(Deck),
			typeof(FacebookMng), typeof(GameEvent), typeof(HeroRentMng), typeof(Restore), typeof(SocialMng),
			typeof(NotificationMng), typeof(WebViewWindow), typeof(MessageMng), typeof(CalenderMng),
			typeof(SystemOption), typeof(DeviceInfo), typeof(CustomURL),
		};
		foreach (Type type in managers)
			Make(type.Name, root, type);

		Instance("FloorMenu", root, typeof(FloorMenu));

		GameObject purchase = Make("Purchase", root, typeof(Purchase));
		Make("Google_Store", purchase, typeof(GoogleStore), typeof(GoogleIABEventListener)).SetActive(false);
		Make("WelvevioCallback", null, typeof(WelvevioCallback));
		Make("UI Root(Resource)", null);
		Make("TextFPS", null, typeof(UILabel));
	}

	/// <summary>
	/// A scene object that is an instance of a prefab: what the prefab holds comes as placeholders.
	/// </summary>
	static GameObject Instance(string name, GameObject parent, params Type[] components)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(EngineHost.MakePrefab(name, components));
		go.name = name;
		go.transform.parent = parent.transform;
		return go;
	}

	static GameObject FloorPrefab(string name, Floor.FloorType type)
	{
		GameObject prefab = EngineHost.MakePrefab(name, typeof(Floor), typeof(UIDragCamera), typeof(TweenScale));
		prefab.GetComponent<Floor>().m_FloorType = type;
		return prefab;
	}
}
