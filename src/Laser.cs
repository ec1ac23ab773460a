/*
 * Draws a two-point line from a source's shoot position to a target, and returns itself to the
 * object pool after the time given to SetObject, or sooner once the target is gone. Each
 * LateUpdate puts both ends at one depth, one unit in front of the target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Laser : MonoBehaviour
{
	GameObject m_srcGO;
	GameObject m_destGO;
	LineRenderer m_lineRenderer;

	public void SetObject(float fDeathTime, GameObject srcGO, GameObject destGO)
	{
		m_srcGO = srcGO;
		m_destGO = destGO;

		StartCoroutine(Death(fDeathTime));
	}
	
	protected IEnumerator Death(float fShowTime)
	{	
        yield return new WaitForSeconds(fShowTime);
        
		ObjectMng.PoolDespawn(this.transform);
	}
	
	void Awake()
	{
		m_lineRenderer = GetComponent<LineRenderer>();
	}
	
	void Start()
	{
	}
	
	void LateUpdate()
	{
		if (null == m_destGO)
		{
			ObjectMng.PoolDespawn(this.transform);
			return;
		}
		
		Vector3 vStartPoint = m_srcGO.GetComponent<IGear>().GetShootPos();
		Vector3 vDestPoint =  m_destGO.transform.position;
		
		// A zero shoot position leaves the line where it was.
		if(Vector3.zero != vStartPoint)
		{
			vDestPoint.z = vDestPoint.z - 1f;
			vStartPoint.z = vDestPoint.z;
			
			vDestPoint.y += m_destGO.GetComponent<IMover>().GetModelBoundY() * 0.25f;
			
			m_lineRenderer.SetPosition(0, vStartPoint);
			m_lineRenderer.SetPosition(1, vDestPoint);
		}
	}
}
