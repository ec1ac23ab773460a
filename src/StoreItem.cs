/*
 * Click handler on one gear cell: OnSelectItem routes by call type and passes the cell's name as
 * the gear index.
 */
using UnityEngine;

public class StoreItem : MonoBehaviour
{
    /// <summary>
    /// Stays GEARSHOP, the zero value, until SetType is called.
    /// </summary>
    private CALLTYPE m_callType;
    public GameObject m_Label_Enchant;

    public enum CALLTYPE
    {
        GEARSHOP = 0,
        EVOLUTION,
        NONE_CLICK,
        LEVEL_UP,
    }

    public void SetType(CALLTYPE type)
    {
        m_callType = type;
    }

    // 장비창에서 장비를 고른경우 아래 로직을 탐.
    private void OnSelectItem()
    {
        // The gear shop parses the name as int; evolution and level-up parse it as long and expect
        // their UI three levels up; NONE_CLICK ignores the click.
        if (m_callType == CALLTYPE.GEARSHOP)
        {
            ItemGrid.GetInstance().OnSelectItem(transform.name, false);
        }
        else if (m_callType == CALLTYPE.EVOLUTION)
        {
            transform.parent.parent.parent.GetComponent<GearEvoutionUI>().OnSelectSlot(long.Parse(transform.name));
        }
        else if (m_callType == CALLTYPE.LEVEL_UP)
        {
            transform.parent.parent.parent.GetComponent<GearLevelUpUI>().OnSelectSlot(long.Parse(transform.name));
        }
        else if (m_callType == CALLTYPE.NONE_CLICK)
            return;
    }
}
