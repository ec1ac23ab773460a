/*
 * Singleton helper that tears game state down. TutoDone drops one hero and resets the floor,
 * object and hero managers. GameRestore returns to the menu and resets the deck, scene, game,
 * floor, object, hero and damage-number managers, then refreshes the product buttons and moves the
 * camera to the top floor.
 */
using UnityEngine;

public class Restore : MonoBehaviour
{
	private static Restore instance;
	
	public static Restore GetInstance()
	{
		if (!instance)
		{
			instance = FindObjectOfType(typeof(Restore)) as Restore;
			if (!instance)
				Debug.LogError("There needs to be one active Restore script on a GameObject in your scene.");
		}
		
		return instance;
	}

	public void TutoDone()
	{
		HeroMng.GetInstance().RemoveHero(17179999);

		XmlLoader.GetInstance().SortGear();
		FloorMenu.GetInstance().Reset();
		Floor.Reset();
		FloorGrid.Reset();
		ObjectMng.GetInstance().Reset();
		HeroMng.GetInstance().Reset();

		Util.GetInstance().Optimization();
	}

	public void GameRestore()
	{
		SceneMng.GetInstance().ShowMenu();
		SkillBase.m_nSkillHandle = 0;
		
		// Returns every spawned object in the "Pool" pool before the managers are reset.
		PoolManager.Pools["Pool"].DespawnAll();
		
		Deck.GetInstance().Reset();
		FloorMenu.GetInstance().Reset();

		SceneMng.Reset();
		GameMng.Reset();
		Floor.Reset();
		FloorGrid.Reset();
		ObjectMng.GetInstance().Reset();
		Util.GetInstance().Optimization();
		
		HeroMng.GetInstance().Reset();
		DamageNumberMng.GetInstance().Reset();

		CollectionMng.GetInstance().SetProductButton();
		Util.TopFloorCamMove();
	}

	void Awake()
	{}

	void Start()
	{}

	void Update()
	{}	
}
