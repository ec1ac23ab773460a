/*
 * Gold pickup that appears at a mover's position, waits to be clicked, then flies to the gold
 * label on the GUI and credits its amount when it arrives. Init must run after Awake, because it
 * reads the static boxCollider to keep the pickup inside the floor and to lift it by half its
 * height. OnClickItem moves the object from the scroll camera's view into the GUI camera's world
 * space and sets the target point. LateUpdate then chases that point with rising speed. A pickup
 * that is never clicked is destroyed ten seconds after Start.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class CGold : MonoBehaviour 
{
	protected Floor	    m_currentFloor = null;
	int 		        m_nGold = 0;
    int                 m_nID = 0;
	/// <summary>
	/// Static, so every CGold shares one reference, which each Awake overwrites; Init reads its
	/// bounds for clamping and height.
	/// </summary>
	public static BoxCollider	boxCollider;

	/// <summary>
	/// Stays zero until OnClickItem sets it; LateUpdate treats zero as not collected yet and does
	/// not move the pickup.
	/// </summary>
	Vector3			    m_vDestPos = Vector3.zero;
	float			    m_speed = 3.0f;
	float 			    m_Acc = 1.0f;

    int m_nMonsterLevel = 0;

	void Awake()
	{

        GameObject model = this.gameObject.GetComponentInChildren<MeshRenderer>().gameObject;

        model.renderer.sharedMaterial.color = IMover.DefaultMaterialColor;

		boxCollider = GetComponent<BoxCollider>();
	}
	
	void Start()
	{
		// Lifetime for a pickup nobody clicks; CancelInvoke in OnClickItem does not cancel this
		// timer.
		Destroy(gameObject, 10.0f);
	}

	void Update()
	{

	}

	public void OnClickItem()
	{
		SoundMng.GetInstance().PlaySound("gold_get");

		ObjectMng.GetInstance().CreateNumberHUD(transform.position, Color.yellow, m_nGold, "+{0}");
		
		CancelInvoke();
		
		m_vDestPos = CollectionMng.GetInstance().GetLabelGoldPos ();
		// The screen point under the scroll camera is reused as a point for the GUI camera, so the
		// coin stays at the same place on screen when it switches to the GUI layer.
		Vector3 vPos = SceneMng.m_ScrollCamera.WorldToScreenPoint (transform.position);

		Vector3 vDest = SceneMng.m_GUICamera.ScreenToWorldPoint (vPos);

		//재료를 UI Layer로 변경
		gameObject.layer = LayerMask.NameToLayer("GUI");
		vDest.z = m_vDestPos.z;
		transform.position = vDest;
	}

	void LateUpdate()
	{
		if(m_vDestPos != Vector3.zero)
		{
			// Speed grows by m_Acc every frame, and m_Acc grows slightly too; at dt 0.02 the first
			// frame gives m_Acc 1.0001 and speed 4.0001, so the flight speeds up by about one unit
			// per frame.
			m_Acc += 0.005f * Time.deltaTime;
			m_speed += m_Acc;
			transform.position = Vector3.MoveTowards(transform.position, m_vDestPos, m_speed * Time.deltaTime);
		}
		
		// MoveTowards lands exactly on the target, so this equality fires on the arrival frame; in
		// endless mode the amount is credited as resource, otherwise the mover ID and level are
		// reported.
		if(transform.position == m_vDestPos)
		{
			if(EndlessVenture.GetInstance().IsEndlessVenture())
				DropGoldMng.GetInstance().AddGetResource(true, m_nGold);
			else
				DropGoldMng.GetInstance().AddDropGold(m_nID, m_nMonsterLevel, 0);

			Destroy(gameObject);
		}
	}

	public int GetGold()
	{
		return m_nGold;
	}



	public void Init(GameObject masterObject)
	{
        m_nMonsterLevel = masterObject.GetComponent<IMover>().GetLevel(); 
        
        Vector3 vPos = masterObject.transform.position;
		vPos.z = -1f;

        m_currentFloor = masterObject.GetComponent<IMover>().GetFloor();
        // Keeps the pickup inside the floor: with floor centre 5, width 4 and a collider 0.4 wide,
        // an overflow on the right puts x at 5 + 2 - 0.2 = 6.8.
        if(m_currentFloor.GetComponent<Floor>().IsOverFloorRight(vPos.x, boxCollider.bounds.size.x))
        {
            float floorPosX = m_currentFloor.GetComponent<Floor>().GetFloorX();
            float floorWidth = m_currentFloor.GetComponent<Floor>().GetFloorWidth() * 0.5f;
            vPos.x = floorPosX + floorWidth - boxCollider.bounds.size.x * 0.5f;
        }
        else if(m_currentFloor.GetComponent<Floor>().IsOverFloorLeft(vPos.x, boxCollider.bounds.size.x))
        {
            float floorPosX = m_currentFloor.GetComponent<Floor>().GetFloorX();
            float floorWidth = m_currentFloor.GetComponent<Floor>().GetFloorWidth() * 0.5f;
            vPos.x = floorPosX - floorWidth + boxCollider.bounds.size.x * 0.5f;
        }
        
        // Lifts the pickup by half its height so it sits on the floor rather than sinking into it.
        vPos.y += boxCollider.bounds.size.y * 0.5f;
		this.transform.position = vPos;

        m_nID = masterObject.GetComponent<IMover>().GetMoverID();
        if(EndlessVenture.GetInstance().IsEndlessVenture())
            m_nGold = masterObject.GetComponent<IMover>().GetDropResource();
        else       
		    m_nGold = masterObject.GetComponent<IMover>().GetDropGold();

		// Mastery bonus as a fraction of the base amount; 100 gold with 0.25 becomes 100 + (int)25
		// = 125, and the fractional part is dropped.
		if(!MasteryMng.GetInstance().GetMasteryAblilty(true).u_DropGold.Equals(0f))
			m_nGold += (int)(m_nGold * MasteryMng.GetInstance().GetMasteryAblilty(true).u_DropGold);

	}
}
