/*
 * Fills eleven captions and draws one hero's stat graph in a child object that is created on first
 * use and reused afterwards.
 */
using UnityEngine;

public class FriendHeroGraph : MonoBehaviour {

	public GameObject graphPrefab;

	private GameObject m_Graph;

	public void InitControl()
	{
		string labelName = "Label_";
		// Sets Label_1 through Label_11 to strings 1701 through 1711.
		for(int i=1;i<12;++i)
		{
			transform.FindChild(StringMng.GetInstance().SumString(labelName,i)).GetComponent<UILabel>().text = StringMng.GetInstance().Get(1700+i);
		}
	}
	
	public void SetHero(HeroMng.HeroTable hero, float radius, float lineWidth, Color color)
	{
		if(m_Graph == null)
		{
			// Created only once; later calls redraw into the same graph.
			m_Graph = NGUITools.AddChild(gameObject, graphPrefab);
			
			Vector3 pos = Vector3.zero;
			pos.z = -1;
			pos.y = 0;
			m_Graph.transform.localPosition = pos;

			// Uses the parent's layer so the graph renders with the rest of the panel.
			m_Graph.layer = transform.parent.gameObject.layer;
		}

		m_Graph.GetComponent<GraphLineDraw>().InitDataForHero(radius, hero, lineWidth, color, true);
	}

	void HidePanel()
	{
		gameObject.SetActive(false);
	}
}
