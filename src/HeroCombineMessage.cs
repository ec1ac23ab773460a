/*
 * Shows the outcome of a level, enchant or skill combine. InitControl looks up the hero by handle,
 * writes the result, before and after labels from StringMng or SkillTable according to the type,
 * and spawns a matching effect while remembering the effect object and its id. OnDestroyMessage
 * then removes that effect and asks UIMng to hide the message, so InitControl must have run first.
 */
using UnityEngine;

public class HeroCombineMessage : MonoBehaviour {
	
	public enum COMBINE_TYPE
	{
		LEVEL,ENCHANT,SKILL
	}
	COMBINE_TYPE m_Type;
	
	GameObject	m_Sfx;
	
	Vector3	LevelEffectPos;
	Vector3	EnchantEffectPos;
	Vector3	SkillEffectPos;
	
	int	m_iSfxIndex;
	
	HeroMng.HeroTable m_HeroTable;
	
	public void		InitControl(int handle, COMBINE_TYPE type, bool succ, string strBefore, string strAfter)
	{
		m_Type = type;
		m_HeroTable = HeroMng.GetInstance().GetHeroInfoHandle(handle);
		
		LevelEffectPos = transform.FindChild("LvEffectPos").position;
		// Enchant and skill effects reuse the level effect position.
		EnchantEffectPos = LevelEffectPos;
		
		switch(m_Type)
		{
		case COMBINE_TYPE.LEVEL:
			transform.FindChild("Label_Result").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1137);
			transform.FindChild("Label_Before").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("Hero Lv. ", strBefore);
			transform.FindChild("Label_After").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("Hero Lv. ", strAfter);
			ShowLevelUpSfx();

			break;
		case COMBINE_TYPE.ENCHANT:
			if(succ)
			{
				transform.FindChild("Label_Result").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1695);
			}
			else
			{
				transform.FindChild("Label_Result").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1696);
			}
			// The before and after enchant values are formatted into string 1697.
			transform.FindChild("Label_Before").GetComponent<UILabel>().text =  StringMng.GetInstance().Get(1697, strBefore);
			transform.FindChild("Label_After").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1697, strAfter);
			
			// 인첸 이펙트
			ShowEnchantSfx(succ);
			break;
		case COMBINE_TYPE.SKILL:
			// On success the before label shows the previous skill from GetBeforeSkillID and the
			// after label the current iSkillID; on failure both labels show iSkillID.
			if(succ)
			{
				transform.FindChild("Label_Result").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1695);
				transform.FindChild("Label_Before").GetComponent<UILabel>().text = SkillTable.GetInstance().GetSkillName(m_HeroTable.GetBeforeSkillID());
			}
			else
			{
				transform.FindChild("Label_Result").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1696);
				transform.FindChild("Label_Before").GetComponent<UILabel>().text = SkillTable.GetInstance().GetSkillName(m_HeroTable.iSkillID);
			}
			
			transform.FindChild("Label_After").GetComponent<UILabel>().text = SkillTable.GetInstance().GetSkillName(m_HeroTable.iSkillID);
			
			// 스킬 이펙트
			ShowSkillSfx(succ);
			break;
		}
	}
	
	void ShowLevelUpSfx()
	{
		SoundMng.GetInstance().PlaySound( "sys_message" );
		// The effect object and its id are kept so OnDestroyMessage can decide whether to remove
		// it.
		m_Sfx = ObjectMng.GetInstance().CreateSfx(80018, LevelEffectPos);
		m_iSfxIndex = 80018;
	}
	
	void ShowEnchantSfx(bool succ)
	{
		if(succ)
		{
			SoundMng.GetInstance().PlaySound( "sys_message" );
			m_Sfx = ObjectMng.GetInstance().CreateSfx(80036, EnchantEffectPos);
			m_iSfxIndex = 80036;
		}
		else
		{
			m_Sfx = ObjectMng.GetInstance().CreateSfx(80033, EnchantEffectPos);
			m_iSfxIndex = 80033;
		}
	}
	
	void ShowSkillSfx(bool succ)
	{
		if(succ)
		{
			SoundMng.GetInstance().PlaySound( "sys_message" );
			m_Sfx = ObjectMng.GetInstance().CreateSfx(80020, EnchantEffectPos);
			m_iSfxIndex = 80020;
		}
		else
		{
			m_Sfx = ObjectMng.GetInstance().CreateSfx(80033, EnchantEffectPos);
			m_iSfxIndex = 80033;
		}
	}
	
	/// <summary>
	/// Force-destroys the spawned effect unless its id is 80018, which this method leaves in place;
	/// m_Sfx must already be set by InitControl.
	/// </summary>
	public void OnDestroyMessage()
	{
		if( m_Sfx.GetComponent<CSfx>() != null )
		{
			if( m_iSfxIndex != 80018 )
			{
				m_Sfx.GetComponent<CSfx>().ForceDestroy();
			}
		}

		UIMng.GetInstance().HideHeroCombineMessage();
	}
}
