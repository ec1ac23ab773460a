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
		"m_HeroGraph", "HeroPrifab", "SearchItem", "RequestedItem", "FacebookItem",
	};

	/// <summary>
	/// The prefabs of the scene's spawn pool "Pool" (GameScripts/PoolManager), by the names ObjectMng spawns.
	/// </summary>
	static readonly string[] PoolPrefabs = new string[]
	{
		"HP", "LEVEL", "RepairButton", "EvolutionButton", "HeroSkillButton", "GearSkillButton", "Laser",
		"hero_plus_effectSR", "hero_plus_effectUR", "DamageNumber",
	};

	static Type[] PoolComponent(string name)
	{
		if (name == "HP")
			return new Type[]{ typeof(HPBar) };
		Type type = typeof(GameMng).Assembly.GetType(name);
		return type != null && typeof(Component).IsAssignableFrom(type) ? new Type[]{ type } : new Type[0];
	}

	public static void Register(Settings settings)
	{
		EngineHost.PrefabFieldNames.Clear();
		EngineHost.PrefabFieldNames.AddRange(PrefabFields);
		EngineHost.PrefabTags.Clear();
		EngineHost.PrefabTags["Gears/"] = "Gear";
		// a tower's side (its heroes, its base tree) is "Player", what attacks it "Enemy" (Deck tags an attacker's heroes so)
		EngineHost.PrefabTags["Movers/Hero/CHero"] = "Player";
		EngineHost.PrefabTags["Movers/Monster/CBaseTree"] = "Player";
		EngineHost.PrefabTags["Movers/Monster/CMonster"] = "Enemy";
		// the movers' models: clips of a second; an attack strikes half-way through (a hero's onANIAttack, a monster's onAttack)
		EngineHost.PrefabData.Clear();
		EngineHost.PrefabData["Movers/Hero/"] = delegate(GameObject prefab) { MoverClips(prefab, "onANIAttack"); };
		EngineHost.PrefabData["Movers/Monster/CMonster"] = delegate(GameObject prefab) { MoverClips(prefab, "onAttack"); };
		// a mover's and a gear's body stand on their floor's bottom line
		EngineHost.PrefabData["Movers/"] = delegate(GameObject prefab) { Body(prefab, 0.15f); };
		EngineHost.PrefabData["Gears/"] = delegate(GameObject prefab) { Body(prefab, 0.09f); };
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
		// Logo reads a curve's key count as its step's length: four keys give the first logo 3.2 s and the four-part
		// logo 4.8 s (the warning's curve is never read)
		logo.m_FadeCurvePLogo = Fade(3.2f);
		logo.m_FadeCurve = Fade(4.8f);
		logo.m_FadeCurveWarning = Fade(3.2f);
		logo.m_TargetObj = splash;

		StringMng stringMng = Make("StringMng", null, typeof(StringMng)).GetComponent<StringMng>();
		stringMng.m_language = (StringMng.LANGUAGE)Enum.Parse(typeof(StringMng.LANGUAGE), settings.m_Language);
		Make("RootSoundMng", null, typeof(SoundMng));
	}

	/// <summary>
	/// A logo's fade: in over a second, held, and out over the last second of length.
	/// </summary>
	static AnimationCurve Fade(float length)
	{
		return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f), new Keyframe(length - 1f, 1f), new Keyframe(length, 0f));
	}

	/// <summary>
	/// Scene 1: GameRoot with the managers, tables and screens; the game, the drag stage and the game
	/// scripts stay inactive until the title closes.
	/// </summary>
	static void BuildGame(Settings settings)
	{
		GameObject root = Make("GameRoot", null);

		// the game's UI sits two levels under GameRoot: SkillUseTutorial finds GameScripts from it that way
		GameObject game = Make("Game", Make("GameUI", root));
		GameObject topGUI = Make("TopGUI", game);
		Make("NewImage", Make("StartButton", Make("PanelCollection", Make("GamePanel", topGUI))));
		Make("DeckPanel", topGUI);

		GameObject dragStage = Make("DragStage", root);
		GameObject viewCamera = Make("View Camera", dragStage, typeof(Camera), typeof(UIDraggableCamera));
		Make("CameraEffect", viewCamera, typeof(Camera));
		Make("CameraResource", viewCamera, typeof(Camera));
		// the floors stand in one column centred on the view, sorted by name (the top floor first); the gear grid and the arrows
		// beside a floor stay hidden until a floor is arranged
		GameObject floorGridObj = Make("FloorGrid", dragStage, typeof(UITable), typeof(FloorGrid));
		floorGridObj.transform.localPosition = new Vector3(Floor.iGridX * -0.05f, 0f, 0f);
		UITable floorTable = floorGridObj.GetComponent<UITable>();
		floorTable.columns = 1;
		floorTable.sorted = true;
		Make("Sprite-fGrid", floorGridObj, typeof(UISprite)).SetActive(false);
		Make("LEFT", floorGridObj).SetActive(false);
		Make("RIGHT", floorGridObj).SetActive(false);
		FloorGrid floorGrid = floorGridObj.GetComponent<FloorGrid>();
		floorGrid.draggableCamera = viewCamera.GetComponent<UIDraggableCamera>();
		floorGrid.floorBase = FloorPrefab("floorBase", Floor.FloorType.BASE);
		floorGrid.floorGold = FloorPrefab("floorGold", Floor.FloorType.GOLD);
		floorGrid.floorFood = FloorPrefab("floorFood", Floor.FloorType.FOOD);
		floorGrid.floorSummon = FloorPrefab("floorSummon", Floor.FloorType.GUARDIAN);

		GameObject gameScripts = Make("GameScripts", root);
		GameObject arrange = Make("ObjectArrangeControl", gameScripts, typeof(ObjectArrangeControl));
		Make("Background", Make("ButtonOK", arrange, typeof(BoxCollider)), typeof(UISlicedSprite));
		Make("Background", Make("ButtonCancel", arrange), typeof(UISprite));
		Make("ButtonMove", arrange, typeof(BoxCollider), typeof(GearMoveControl));
		Make("ButtonSave", arrange);
		Make("Background", Make("ButtonLevelUp", arrange, typeof(BoxCollider)), typeof(UISprite));
		SpawnPool pool = Make("PoolManager", gameScripts, typeof(SpawnPool)).GetComponent<SpawnPool>();
		pool.poolName = "Pool";
		foreach (string name in PoolPrefabs)
		{
			PrefabPool prefabPool = new PrefabPool(EngineHost.MakePrefab(name, PoolComponent(name)).transform);
			// the skill tutorial looks through the ten skill buttons the pool holds
			if (name == "HeroSkillButton")
				prefabPool.preloadAmount = 10;
			pool.CreatePrefabPool(prefabPool);
		}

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
		TutorialPrefabs(Make("NewTutorialMng", root, typeof(NewTutorialMng)).GetComponent<NewTutorialMng>());

		GameObject uiMngObj = Make("UIMng", root, typeof(UIMng));
		UIMng uiMng = uiMngObj.GetComponent<UIMng>();
		uiMng.m_Game = game;
		uiMng.m_floorGrid = floorGrid;
		uiMng.m_VentureSelectPrefab = EngineHost.MakePrefab("m_VentureSelectPrefab", typeof(VentureSelect));
		uiMng.m_panelVenturePrefab = VenturePrefab();
		uiMng.m_AddRewardPrefab = AddRewardPrefab();
		uiMng.m_PanelLevelUpPrefab = EngineHost.MakePrefab("m_PanelLevelUpPrefab", typeof(PanelLevelUp));
		uiMng.m_PanelLevelUpPrefab.transform.Find("Scroll").gameObject.AddComponent(typeof(UIDraggablePanel));
		uiMng.m_PanelLevelUpPrefab.transform.Find("Scroll/Grid").gameObject.AddComponent(typeof(UIGrid));
		uiMng.m_AttackSupportPrefab = ListPrefab("m_AttackSupportPrefab", typeof(AttackSupportUI), "prefab");
		uiMng.m_AttackSelectPrefab = ListPrefab("m_AttackSelectPrefab", typeof(AttackSelectUI), "m_prefab");
		uiMng.m_RevangePrefab = ListPrefab("m_RevangePrefab", typeof(RevangeUI), "m_RevangeItem");
		gameMng.m_UIMng = uiMngObj;
		// the rankings show three rows, the hero list four columns of two cards, the skill upgrade four cards
		uiMng.m_RankPrefab = ListArea(EngineHost.MakePrefab("m_RankPrefab"), "PanelRankList/PanelItems", UIGrid.Arrangement.Vertical, 100f, 440f, 300f);
		uiMng.m_VentureRankPrefab = ListArea(EngineHost.MakePrefab("m_VentureRankPrefab"), "PanelRankList/PanelItems", UIGrid.Arrangement.Vertical, 100f, 440f, 300f);
		uiMng.m_HeroListPrefab = ListArea(EngineHost.MakePrefab("m_HeroListPrefab"), "PanelItems", UIGrid.Arrangement.Horizontal, 110f, 440f, 220f);
		uiMng.m_HeroSkillUpPrefab = ListArea(EngineHost.MakePrefab("m_HeroSkillUpPrefab"), "GridPanel/PanelItems", UIGrid.Arrangement.Horizontal, 110f, 440f, 110f);
		uiMng.m_panelStorePrefab = StorePrefab();
		uiMng.m_ResourceFillPrefab = EngineHost.MakePrefab("m_ResourceFillPrefab", typeof(ResourceFill));
		((UISlider)uiMng.m_ResourceFillPrefab.transform.Find("Slider").gameObject.AddComponent(typeof(UISlider))).eventReceiver = uiMng.m_ResourceFillPrefab;
		uiMng.m_FriendPrefab = FriendPrefab();
		uiMng.m_OptionPrefab = OptionPrefab();
		uiMng.m_GiftUIPrefab = EngineHost.MakePrefab("m_GiftUIPrefab", typeof(GiftUI));
		Rows(uiMng.m_GiftUIPrefab, "PanelCategory/PanelItems", "GiftItem", typeof(InventorySlotData));
		uiMng.m_PanelEventPrefab = EventPrefab();
		uiMng.m_HeroEnchantPrefab = EngineHost.MakePrefab("m_HeroEnchantPrefab", typeof(HeroEnchant));
		// the enchant card is a hero card: its button tells the card, which hands the card's item id to the screen
		uiMng.m_HeroEnchantPrefab.GetComponent<HeroEnchant>().m_EnchantCard = EngineHost.MakePrefab("m_EnchantCard", typeof(HeroCard));

		SceneMng sceneMng = Make("SceneMng", root, typeof(SceneMng), typeof(MainLabelMng)).GetComponent<SceneMng>();
		sceneMng.m_Game = game;
		sceneMng.m_DragStage = dragStage;
		sceneMng.m_GameScripts = gameScripts;
		sceneMng.m_GameMng = gameMngObj;
		sceneMng.m_UIRoot_2D = uiRoot2D;
		sceneMng.m_ReStart = reStart;
		sceneMng.m_TitlePrefab = EngineHost.MakePrefab("m_TitlePrefab", typeof(Title));
		sceneMng.m_IntroPrefab = IntroPrefab();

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
		// the gold and food counters at the top of the screen, where picked-up coins and food fly to
		CollectionMng collection = root.transform.Find("CollectionMng").GetComponent<CollectionMng>();
		collection.lableGold = Make("lableGold", collection.gameObject, typeof(UILabel));
		collection.lableGold.transform.localPosition = new Vector3(-0.3f, 0.9f, 0f);
		collection.lableFood = Make("lableFood", collection.gameObject, typeof(UILabel));
		collection.lableFood.transform.localPosition = new Vector3(0.1f, 0.9f, 0f);

		Instance("FloorMenu", root, typeof(FloorMenu));
		Instance("FrequenceButton", topGUI, typeof(FrequenceButton));
		Instance("PanelResult", topGUI, typeof(PanelResult));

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

	/// <summary>
	/// The gear shop: its list (ItemGrid) sits three levels under the panel that holds the shop's labels.
	/// </summary>
	static GameObject StorePrefab()
	{
		GameObject prefab = EngineHost.MakePrefab("m_panelStorePrefab", typeof(GearShopUI));
		prefab.transform.Find("Scroll").gameObject.AddComponent(typeof(UIDraggablePanel));
		GameObject grid = prefab.transform.Find("Scroll/Panel/Grid").gameObject;
		grid.AddComponent(typeof(UIGrid));
		grid.AddComponent(typeof(ItemGrid));
		return prefab;
	}

	/// <summary>
	/// A screen whose list rows carry CommonItem: their buttons call it by name, and it hands the row on to the screen.
	/// </summary>
	static GameObject ListPrefab(string name, Type screen, string rowField)
	{
		GameObject prefab = EngineHost.MakePrefab(name, screen);
		screen.GetField(rowField).SetValue(prefab.GetComponent(screen), EngineHost.MakePrefab(rowField, typeof(CommonItem)));
		return prefab;
	}

	/// <summary>
	/// The tutorial overlays whose number of touch steps (TT0…) is an inspector value without a default;
	/// the gold step's second touch is a dialogue box (Tutorial) whose button GetGoldTutorial takes over.
	/// </summary>
	static void TutorialPrefabs(NewTutorialMng mng)
	{
		mng.m_AddFloorPrefab = EngineHost.MakePrefab("m_AddFloorPrefab", typeof(AddFloorTutorial));
		mng.m_AddFloorPrefab.GetComponent<AddFloorTutorial>().ButtonStep = 2;
		mng.m_AddGearPrefab = EngineHost.MakePrefab("m_AddGearPrefab", typeof(AddGearTutorial));
		mng.m_AddGearPrefab.GetComponent<AddGearTutorial>().nButtonCount = 6;
		mng.m_GachaPrefab = EngineHost.MakePrefab("m_GachaPrefab", typeof(HeroGachaTutorial));
		mng.m_GachaPrefab.GetComponent<HeroGachaTutorial>().nButtonCount = 3;
		mng.m_HeroSummonPrefab = EngineHost.MakePrefab("m_HeroSummonPrefab", typeof(HeroSummonTutorial));
		mng.m_HeroSummonPrefab.GetComponent<HeroSummonTutorial>().ButtonStep = 4;
		mng.m_GoldPrefab = EngineHost.MakePrefab("m_GoldPrefab", typeof(GetGoldTutorial));
		mng.m_GoldPrefab.transform.Find("TT1").gameObject.AddComponent(typeof(Tutorial));
	}

	/// <summary>
	/// The intro: pages 2 and 3 start hidden; the background's fade reports its end to Intro.EndTween.
	/// </summary>
	static GameObject IntroPrefab()
	{
		GameObject prefab = EngineHost.MakePrefab("m_IntroPrefab", typeof(Intro));
		prefab.transform.Find("Text01").gameObject.SetActive(false);
		prefab.transform.Find("Text02").gameObject.SetActive(false);
		prefab.transform.Find("Background").GetComponent<TweenAlpha>().callWhenFinished = "EndTween";
		return prefab;
	}

	/// <summary>
	/// The scrolled list at path in a screen's prefab: square cells of cell laid out down (Vertical) or across, and the
	/// clip area its screen holds, width by height, spreading right and down from the first cell.
	/// </summary>
	static GameObject ListArea(GameObject prefab, string path, UIGrid.Arrangement arrangement, float cell, float width, float height)
	{
		Transform list = prefab.transform.Find(path);
		list.GetComponent<UIPanel>().clipRange = new Vector4(width * 0.5f, height * -0.5f, width, height);
		UIGrid grid = list.Find("Grid").GetComponent<UIGrid>();
		grid.arrangement = arrangement;
		grid.cellWidth = cell;
		grid.cellHeight = cell;
		return prefab;
	}

	/// <summary>
	/// The rows of the scrolled list at path in a screen's prefab: they carry CommonItem, whose handlers their buttons
	/// call; the list runs down, its clip area holding four rows of 100.
	/// </summary>
	static GameObject Rows(GameObject prefab, string path, string name, Type row)
	{
		GameObject template = EngineHost.MakePrefab(name, typeof(CommonItem), row);
		ListArea(prefab, path, UIGrid.Arrangement.Vertical, 100f, 440f, 400f);
		Transform list = prefab.transform.Find(path);
		UIDraggablePanel2 panel = list.GetComponent<UIDraggablePanel2>();
		panel.TemplatePrefab = template;
		panel.Grid = list.Find("Grid").GetComponent<UIGrid>();
		return template;
	}

	/// <summary>
	/// Friends: the friend list's and the received requests' rows; the search tab swaps its list between three kinds of row.
	/// </summary>
	static GameObject FriendPrefab()
	{
		GameObject prefab = EngineHost.MakePrefab("m_FriendPrefab", typeof(FriendRoot));
		Rows(prefab, "PanelFriend/PanelItems", "FriendItem", typeof(FriendItemData));
		Rows(prefab, "PanelRequest/PanelItems", "RequestItem", typeof(FriendRequestData));
		FriendSearch search = prefab.transform.Find("PanelSearch").GetComponent<FriendSearch>();
		search.SearchItem = Rows(prefab, "PanelSearch/PanelItems", "SearchItem", typeof(FriendSearchData));
		search.RequestedItem = EngineHost.MakePrefab("RequestedItem", typeof(CommonItem), typeof(FriendRequestedData));
		search.FacebookItem = EngineHost.MakePrefab("FacebookItem", typeof(CommonItem), typeof(FacebookData));
		return prefab;
	}

	/// <summary>
	/// The bonus cards: each card's flip waits to be played, then reports its end to AddReward.SetCardChang.
	/// </summary>
	static GameObject AddRewardPrefab()
	{
		GameObject prefab = EngineHost.MakePrefab("m_AddRewardPrefab", typeof(AddReward));
		for (int i = 0; i < 3; i++)
		{
			TweenRotation flip = prefab.transform.Find("Panel_Item/ItemEmpty_" + i).GetComponent<TweenRotation>();
			flip.eventReceiver = prefab;
			flip.callWhenFinished = "SetCardChang";
			flip.enabled = false;
		}
		return prefab;
	}

	/// <summary>
	/// The venture panel: its stage and mid-reward rows carry VentureItem, whose handlers their buttons call.
	/// </summary>
	static GameObject VenturePrefab()
	{
		GameObject prefab = EngineHost.MakePrefab("m_panelVenturePrefab", typeof(VentrueUI));
		VentureGrid grid = prefab.transform.Find("PanelCategory/PanelItems/Grid").GetComponent<VentureGrid>();
		grid.Item = EngineHost.MakePrefab("Item", typeof(VentureItem));
		grid.Reward = EngineHost.MakePrefab("Reward", typeof(VentureItem));
		return prefab;
	}

	/// <summary>
	/// The event popup: its "not today" box starts unticked and tells the popup when ticked.
	/// </summary>
	static GameObject EventPrefab()
	{
		GameObject prefab = EngineHost.MakePrefab("m_PanelEventPrefab", typeof(PanelEvent));
		UICheckbox once = prefab.transform.Find("Panel/CheckBox").GetComponent<UICheckbox>();
		once.isChecked = false;
		once.functionName = "OnOnce";
		once.eventReceiver = prefab;
		return prefab;
	}

	/// <summary>
	/// The options: the music and the effect slider tell the screen when they move.
	/// </summary>
	static GameObject OptionPrefab()
	{
		GameObject prefab = EngineHost.MakePrefab("m_OptionPrefab", typeof(OptionUI));
		foreach (string sound in new string[]{ "Music", "EffectMusic" })
		{
			UISlider slider = prefab.transform.Find("PanelSound/Panel_" + sound + "/Slider").GetComponent<UISlider>();
			slider.eventReceiver = prefab;
			slider.functionName = sound == "Music" ? "OnSliderChangeMusic" : "OnSliderChangeEffect";
		}
		return prefab;
	}

	static void MoverClips(GameObject prefab, string strike)
	{
		Animation animation = (Animation)prefab.AddComponent(typeof(Animation));
		foreach (string name in new string[]{ "Idle", "Move", "Attack", "Death" })
		{
			AnimationClip clip = new AnimationClip();
			clip.SetCurve("", typeof(Transform), "localPosition.z", AnimationCurve.Linear(0f, 0f, 1f, 0f));
			if (name == "Attack")
			{
				AnimationEvent hit = new AnimationEvent();
				hit.time = 0.5f;
				hit.functionName = strike;
				clip.AddEvent(hit);
			}
			animation.AddClip(clip, name);
		}
	}

	/// <summary>
	/// A body lower than a floor (0.3), its middle at height above the feet, so it touches only what is on its own
	/// floor: a mover's stays clear of the floor below, a gear's holds the point a touch on the gear lands on.
	/// </summary>
	static void Body(GameObject prefab, float height)
	{
		BoxCollider box = prefab.GetComponent<BoxCollider>();
		box.size = new Vector3(1f, 0.2f, 1f);
		box.center = new Vector3(0f, height, 0f);
	}

	static GameObject FloorPrefab(string name, Floor.FloorType type)
	{
		GameObject prefab = EngineHost.MakePrefab(name, typeof(Floor), typeof(UIDragCamera), typeof(TweenScale));
		prefab.GetComponent<Floor>().m_FloorType = type;
		// the floor's picture is as large as the floor, so the table stacks floors one floor-height apart
		GameObject picture = prefab.transform.Find("FloorSprite").gameObject;
		picture.AddComponent(typeof(UISprite));
		picture.transform.localScale = new Vector3(Floor.iGridX * 0.1f, 0.3f, 1f);
		// its role mark and labels are small beside it
		foreach (string child in new string[]{ "SpriteRole", "LabelInfo", "FloorName", "FloorTime" })
			prefab.transform.Find(child).localScale = new Vector3(0.05f, 0.05f, 1f);
		// the gear grid drawn over a floor: a sprite per cell, named row * 100 + column
		GameObject restrict = EngineHost.MakePrefab("RestrictPrefab");
		for (int row = 0; row < Floor.iGridY; row++)
		{
			for (int column = 0; column < Floor.iGridX; column++)
			{
				Transform cell = restrict.transform.Find((row * 100 + column).ToString());
				cell.gameObject.AddComponent(typeof(UISprite));
				cell.localPosition = new Vector3((column - (Floor.iGridX - 1) * 0.5f) * 0.1f, (row - (Floor.iGridY - 1) * 0.5f) * 0.05f, 0f);
				cell.localScale = new Vector3(0.1f, 0.05f, 1f);
			}
		}
		prefab.GetComponent<Floor>().RestrictPrefab = restrict;
		// a floor spans the grid's 12 cells of 0.1; its hero's hold point (Wharf) is a narrow marker on it
		((BoxCollider)prefab.AddComponent(typeof(BoxCollider))).size = new Vector3(Floor.iGridX * 0.1f, 0.3f, 1f);
		GameObject wharf = prefab.transform.Find("Wharf").gameObject;
		wharf.AddComponent(typeof(Wharf));
		((BoxCollider)wharf.AddComponent(typeof(BoxCollider))).size = new Vector3(0.1f, 0.1f, 1f);
		prefab.GetComponent<Floor>().m_Wharf = wharf;
		return prefab;
	}
}
