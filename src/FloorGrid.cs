/*
 * Builds the stack of floor objects under an NGUI table. Start adds three base floors, one per
 * frame, then sets loading progress and asks the server for hero info. AddFloor and LoadGridItem
 * both add a prefab as a child, name it from the shared static counter nIndex, reposition the
 * table and hook up its drag camera. Reset rewinds that counter past the base floors.
 */
using UnityEngine;
using System.Collections;

public class FloorGrid : MonoBehaviour
{
	public GameObject floorBase;
	public GameObject floorGold;
	public GameObject floorMetal;
	public GameObject floorFood;
	public GameObject floorQuest;
	public GameObject floorSummon;
	public UIDraggableCamera draggableCamera;	

	public static GameObject g_FloorGrid;
	public static GameObject g_AllowLeft;
	public static GameObject g_AllowRight;

	static UITable m_uiTable = null;

	/// <summary>
	/// Counts down by one per added floor. The name is nIndex + 100 and the floor number is 100 -
	/// nIndex, so from 99 the first floor is named 199 as floor 1, and the next is named 198 as
	/// floor 2.
	/// </summary>
	static int nIndex = 99;

	public static void Reset()
	{		
		if( m_uiTable != null ) m_uiTable.Reposition();
		// After this, the next AddFloor gets floor number BASE_FLOOR_COUNT + 1, e.g. 3 gives
		// nIndex 96 and floor 4.
		nIndex = 99 - Floor.BASE_FLOOR_COUNT;
    }

	void Awake()                  
	{
        g_FloorGrid = transform.FindChild("Sprite-fGrid").gameObject;	
		g_AllowLeft = transform.FindChild("LEFT").gameObject;
		g_AllowRight = transform.FindChild("RIGHT").gameObject;
		m_uiTable = GetComponent<UITable>();
	}
	
	public void AddFloor_Packet( bool bUseCristal )
	{	
		// Asks for the floor numbered one past the current count of Floor instances.
		CS_MAKEFLOOR pk = new CS_MAKEFLOOR( Floor.instances.Count + 1, bUseCristal, string.Empty);                             
		ConnectMng.GetInstance().SendPacket( pk, new string[1]{"SC_MAKEDONEFLOOR"} );	
	}
	
	public void AddFloor_GUARDIAN()
    {
        GameObject go = AddFloor(floorSummon);
        go.GetComponent<Floor>().StartEffect();
   }

	IEnumerator Start()                  
	{
        nIndex = 99;

		GameObject[] item = new GameObject[3]{ floorFood, floorGold, floorBase };
        // Counted down in DoLoadingResourceFloor; the follow-up work runs only once it reaches
        // zero.
        nBaseFloor = item.Length;
        return DoLoadingResourceFloor(item);
	}
	
	int nBaseFloor = 0;
	
	IEnumerator DoLoadingResourceFloor( GameObject[] array)
	{
		for (int i = 0; i < array.Length; ++i)
		{
			AddFloor(array[i]);
			nBaseFloor--;
			// One floor per frame.
			yield return null;
		}
		
		if (nBaseFloor <= 0)
		{			
			SceneMng.m_nTotalLoading = 100;
			SceneMng.m_nCurrentLoading = 10;

			CollectionMng.GetInstance().AllProduceText();
			CollectionMng.GetInstance().SetProductButton();
			CS_ALL_HEROINFOS pk = new CS_ALL_HEROINFOS();
			ConnectMng.GetInstance().SendPacket(pk, new string[1]{ "SC_ALL_HEROINFOS" });
			Debug.Log("1. " + Time.time);
		}
	}
	
	GameObject AddFloor(GameObject itemPrefab)
	{
		GameObject go = NGUITools.AddChild(gameObject, itemPrefab);
		go.name = string.Format("{0:D3}", (nIndex + 100));
		m_uiTable.Reposition();

        go.GetComponent<UIDragCamera>().draggableCamera = draggableCamera;
        Floor floor = go.GetComponent<Floor>();
        floor.SetFloor(100 - nIndex);
        floor.SetBuildStart();
        nIndex--;

		return go;
	}

    public void LoadGridItem_GUARDIAN( int _floor, float _fWharfPos )
    {
        LoadGridItem( floorSummon, _floor, _fWharfPos );
    }

    GameObject LoadGridItem(GameObject itemPrefab, int _floor, float _fWharfPos)
    {
        GameObject go = NGUITools.AddChild(gameObject, itemPrefab);
        go.name = string.Format("{0:D3}", (nIndex + 100));
        m_uiTable.Reposition();

        go.GetComponent<UIDragCamera>().draggableCamera = draggableCamera;
        Floor floor = go.GetComponent<Floor>();
        // Unlike AddFloor, the floor number comes from the caller and SetBuildStart is not called.
        floor.SetFloor(_floor);
        floor.m_Wharf.GetComponent<Wharf>().SetPosition(_fWharfPos);

        nIndex--;

        return go;
    }

}
