/*
 * Draws a hero's stats as one graph line under a name label, or compares two heroes with two
 * lines, all built from graphPrefab. InitControl caches the labels and sprites and fills the
 * eleven static captions; it must run before SetHero or SetHeroDouble. Graph objects are created
 * on first use and reused afterwards.
 */
using UnityEngine;

public class HeroGraph : MonoBehaviour {
	public GameObject graphPrefab; 

	GameObject m_Graph;
	GameObject m_GraphNext;

	GameObject m_LabelBefore;
	GameObject m_LabelAfter;
	GameObject m_SpriteBefore;
	GameObject m_SpriteAfter;
	GameObject m_HeroName;

	/// <summary>
	/// Local Y position shared by both graph objects.
	/// </summary>
	float m_fY = -41.79f;

	public void InitControl()
	{
		if (this.transform.FindChild ("Button_Close")) {
			this.transform.FindChild ("Button_Close").GetComponent<UIButtonMessage> ().target = this.gameObject;
		}
		m_HeroName = this.transform.FindChild ("Label_Name").gameObject;
		m_LabelBefore = this.transform.FindChild ("Label_Before").gameObject;
		m_LabelAfter = this.transform.FindChild ("Label_After").gameObject;
		m_SpriteBefore = this.transform.FindChild ("Sprite_Before").gameObject;
		m_SpriteAfter = this.transform.FindChild ("Sprite_After").gameObject;
		ShowExplain(false);

		string strLabel = "Label_";
		// Labels Label_1 to Label_11 take strings 1701 to 1711.
		for (int i = 1; i < 12; i++) {
			this.transform.FindChild(StringMng.GetInstance().SumString(strLabel, i)).GetComponent<UILabel>().text = StringMng.GetInstance().Get(1700+i);
		}
	}
	
	void SetHeroName(HeroMng.HeroTable hero)
	{
		m_HeroName.GetComponent<UILabel> ().text = StringMng.GetInstance ().SumString (hero.GetHeroGradeColorTag(), hero.m_HeroXML.strHeroName);
	}

	void ShowExplain(bool bShow)
	{
		m_LabelBefore.SetActive (bShow);
		m_LabelAfter .SetActive (bShow);
		m_SpriteBefore.SetActive (bShow);
		m_SpriteAfter .SetActive (bShow);
	}

	public void SetHero(HeroMng.HeroTable hero, float radius, float lineWidth, Color color)
	{
		SetHeroName (hero);

		// Created lazily at z = -1 and reused by later calls.
		if (m_Graph == null) {
			m_Graph = NGUITools.AddChild (this.gameObject, graphPrefab);
			Vector3 v = Vector3.zero;
			v.z = -1f;
			v.y = m_fY;
			m_Graph.transform.localPosition = v;
		}

		m_Graph.GetComponent<GraphLineDraw> ().InitDataForHero (radius, hero, lineWidth, color, true);
	}

	public void SetHeroDouble(HeroMng.HeroTable hero1, HeroMng.HeroTable hero2, float radius, float lineWidth, Color color1, Color color2)
	{
		SetHeroName (hero1);

		// When hero1 already has both maximum level and maximum limit, no after state is shown.
		bool bMaxLv = (hero1.IsMaxLevel() && hero1.IsLimitMax());

		if (m_Graph == null) {
			m_Graph = NGUITools.AddChild (this.gameObject, graphPrefab);
			Vector3 v = Vector3.zero;
			v.z = -1f;
			v.y = m_fY;
			m_Graph.transform.localPosition = v;
		}
		// The first line is drawn 0.001 thinner than lineWidth and with the last flag false,
		// unlike the single-hero graph.
		m_Graph.GetComponent<GraphLineDraw> ().InitDataForHero (radius, hero1,  lineWidth - 0.001f, color1, false);

		// The second graph sits at z = -2, apart from the first at z = -1.
		if (m_GraphNext == null) {
			m_GraphNext = NGUITools.AddChild (this.gameObject, graphPrefab);
			Vector3 v = Vector3.zero;
			v.z = -2f;
			v.y = m_fY;
			m_GraphNext.transform.localPosition = v;
		}


		ShowExplain (true);
		// The before label shows hero1's current level and limit.
		m_LabelBefore.GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (1751, hero1.iLV.ToString (), hero1.iLimit.ToString ());
		if (bMaxLv) {
			m_GraphNext.SetActive (false);
			m_LabelAfter.SetActive (false);
			m_SpriteAfter.SetActive (false);
		} else {
			m_GraphNext.SetActive (true);
			
			m_GraphNext.GetComponent<GraphLineDraw> ().InitDataForHero (radius, hero2, lineWidth, color2, true);
			// The after label shows the maximum level for hero2's grade, with a fixed limit of 5.
			m_LabelAfter.GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (1751, HeroMng.GetInstance ().GetHeroMaxLevel (hero2.m_HeroXML.Hero_Grade).ToString (), (5).ToString ());
		}
	}

	void HidePanel()
	{
		this.gameObject.SetActive (false);
	}
}
