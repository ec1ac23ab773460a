/*
 * Lets a gear be dragged sideways. OnMove starts a drag, LateUpdate converts the mouse position
 * through the scroll camera and passes its x to the controlled IGear whenever the point changes,
 * and OnMoveRelease ends the drag. SetControlObject must come first to set the target and size the
 * collider.
 */
using UnityEngine;

public class GearMoveControl : MonoBehaviour {

	GameObject m_controlObject;
	private bool m_bMove;
	Vector3 startPos = Vector3.zero;
	Vector3 endPos = Vector3.zero;

	void Start () {
	}

	/// <summary>
	/// Sizes the box collider at 64 units per grid cell. For example, with iGridY 5 the height is
	/// 320 and the centre y is (5/2)*64 - 32 = 96, because the integer division drops the half row.
	/// </summary>
	public void SetControlObject( GameObject obj )
	{
		m_controlObject = obj;
		Vector3 pos = GetComponent<BoxCollider>().center;

		int gridSize = 64;
		int iGridY = Floor.iGridY;

		Vector3 size = GetComponent<BoxCollider>().size;
		size.x = m_controlObject.GetComponent<IGear>().GetGridWidth() * gridSize;
		size.y = iGridY * gridSize;

		pos.y = (iGridY/2) * gridSize - gridSize/2;
		GetComponent<BoxCollider>().center = pos;
		GetComponent<BoxCollider>().size = size;
	}

	void OnMove()
	{
		m_bMove = true;
		startPos = SceneMng.m_ScrollCamera.ScreenToWorldPoint( transform.position );
	}
	void OnMoveRelease()
	{
		m_bMove = false;
	}

	void LateUpdate()
	{
		if( true == m_bMove )
		{
			endPos = SceneMng.m_ScrollCamera.ScreenToWorldPoint( Input.mousePosition );

			// Only changed positions are forwarded, and a null target leaves the drag flag set.
			if( startPos != endPos )
			{
				startPos = endPos;

				if( m_controlObject == null )
				{
					return;
				}
				
				m_controlObject.GetComponentInChildren<IGear>().SetPosition(endPos.x);
			}
		}
	}
}
