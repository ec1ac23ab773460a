/*
 * Shows one summoned hero's card, name and skill in a detail panel. InitControl creates the card
 * from heroPrefab and must run before SetHeroInfo, which fills the panel from a hero handle.
 */
using UnityEngine;

public class HeroGachaInfo : MonoBehaviour {

	Transform m_Panel;
	Transform m_Hero;
	public GameObject heroPrefab; 

	public void InitControl()
	{
		this.transform.FindChild ("BackGround").GetComponent<UIButtonMessage> ().target = this.gameObject;

		m_Panel = this.transform.FindChild ("Panel");
		m_Hero = NGUITools.AddChild (this.gameObject, heroPrefab).transform;
		m_Hero.GetComponent<HeroCard> ().Init (CARD_TYPE.NORMAL);
		m_Hero.transform.localPosition = this.transform.FindChild ("Hero").localPosition;
	}

	public void SetHeroInfo(int handle)
	{
		HeroMng.HeroTable data = HeroMng.GetInstance ().GetHeroInfoHandle (handle);
		if (data == null) {
			// An unknown handle closes the panel instead of showing the previous hero's data.
			Debug.LogError("HeroGachaInfo.cs::SetHeroInfo handle Error!!");
			UIMng.GetInstance().HideHeroGachaInfo();
			return;
		}

		HeroMng.GetInstance ().SetHeroSlot (m_Hero, data);
		m_Panel.FindChild ("Label_SkillName").GetComponent<UILabel> ().text = SkillTable.GetInstance ().GetSkillName (data.iSkillID);
		m_Panel.FindChild ("Label_SkillDesc").GetComponent<UILabel> ().text = SkillTable.GetInstance ().GetSkillDesc (data.iSkillID);
		// The hero name is prefixed with its grade color tag.
		m_Panel.FindChild ("Label_Name").GetComponent<UILabel> ().text = StringMng.GetInstance ().SumString ( data.GetHeroGradeColorTag(), data.m_HeroXML.strHeroName);
	}

	public void OnClose()
	{
		UIMng.GetInstance ().HideHeroGachaInfo ();
	}
}
