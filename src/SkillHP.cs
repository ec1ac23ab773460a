/*
 * Heals the host mover once for the skill value, halved in ATTACK mode (100 becomes 50), then
 * removes itself at once.
 */
using UnityEngine;

public class SkillHP : SkillBase 
{
    void OnDestroy()
	{
    }

    public override void Apply(float fRate, float fTime, ISkillButton skillbutton)
    {
        base.Apply(fRate, fTime, skillbutton);

		float fHPPoint	= 0f;
		if( GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK )
		{
			fHPPoint	= m_fValue * 0.5f;
		}
		else
		{
			fHPPoint	= m_fValue;
		}

        gameObject.GetComponent<IMover>().SkillAddSHP( (int)fHPPoint );

        // No duration is used; the component is destroyed right away.
        Destroy(this);
	}

    // Use this for initialization
    void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
}
