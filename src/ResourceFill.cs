/*
 * Popup that turns crystals, counted by CollectionMng.GetCP, into gold or food at FILLVALUE
 * resource per crystal. InitControl caches the child objects and must run first. SetType then
 * clears the state, sets the icon and title for the chosen resource and computes the crystal cap.
 * The slider picks a share of that cap, OnGetRes asks for confirmation, and SendResBuy sends the
 * matching packet and closes the popup through OnHide.
 */
using UnityEngine;

public class ResourceFill : MonoBehaviour 
{
    /// <summary>
    /// One crystal buys 10000 units; packets carry the resource amount, not the crystal count.
    /// </summary>
    const int FILLVALUE = 10000;

    public enum FILL_TYPE
    { 
        NONE,
        GOLD,
        FOOD,
    };
    
    FILL_TYPE m_type;
    GameObject m_ResImage;
    GameObject m_ResImageCur;
    GameObject m_InputLable;
    GameObject m_ResLable;
    GameObject m_ResLableCur;
    GameObject m_TitleLable;
    GameObject m_Slider;

    int m_input;
    int m_maxCristal;
    int m_curRes;
    int m_maxRes;

    public ResourceFill()
    {
    }

    void Awake()
    {
        // Attaches a 0.2 s scale tween, which SetType restarts each time a type is set.
        UIMng.AddTweenScale(gameObject, 0.2f);
    }

    public void InitControl()
    {
        transform.FindChild("Button_Max").GetComponent<UIButtonMessage>().target = this.gameObject;
        transform.FindChild("Button_GetRes").GetComponent<UIButtonMessage>().target = this.gameObject;
        transform.FindChild("Button_Cancel").GetComponent<UIButtonMessage>().target = this.gameObject;

        m_ResImage = transform.FindChild("ImageResource").gameObject;
        m_ResImageCur = transform.FindChild("ImageResourceCur").gameObject;
        m_InputLable = transform.FindChild("Label_Input").gameObject;
        m_ResLableCur = transform.FindChild("Label_InputCur").gameObject;
        m_ResLable = transform.FindChild("Label_Res").gameObject;
        m_TitleLable = transform.FindChild("Label_Title").gameObject;
        m_Slider = transform.FindChild("Slider").gameObject;

        SetStaticLabel();
    }

    void SetStaticLabel()
    {
        transform.FindChild("Button_GetRes").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1121 );
        // This label is set to "0" only here; Clear does not reset it.
        m_ResLableCur.GetComponent<UILabel>().text = "0";
    }
    
    void Clear()
    {
        m_input = 0;
        m_maxCristal = 0;
        m_curRes = 0;
        m_maxRes = 0;
        m_type = FILL_TYPE.NONE;
        m_Slider.GetComponentInChildren<UISlider>().sliderValue = 0;
    }
    
    public void SetType(FILL_TYPE type)
    {
        // Clear sets the type to NONE, so it must come before the new type is assigned and read by
        // the two calls below.
        Clear();
        m_type = type;
        SetLableImage();
        SetMaxCristal();

        UIMng.TweenScaleReset(gameObject);
    }
    
    public void SetMaxCristal()
    {
        // Any type other than FOOD, including NONE, uses gold.
        if( m_type == FILL_TYPE.FOOD)
        {
            m_curRes = CollectionMng.GetInstance().GetFood();   
            m_maxRes = CollectionMng.GetInstance().GetMaxFood();
        } else
        {
            m_curRes = CollectionMng.GetInstance().GetGold();
            m_maxRes = CollectionMng.GetInstance().GetMaxGold();
        }
        
        // Integer division gives the whole crystals that fit in the free space: with max 50000 and
        // current 12000, the result is 3.
        m_maxCristal = (m_maxRes - m_curRes) / FILLVALUE;

        // The cap is lowered to what the player holds; if GetCP returns 2, the cap becomes 2.
        if (CollectionMng.GetInstance().GetCP() < m_maxCristal)
            m_maxCristal = CollectionMng.GetInstance().GetCP();

        // 보유 크리스탈이 없을 경우 메시지   
        if (m_maxCristal <= 0)
        {
            // This also triggers when storage is within FILLVALUE of full, since the cap is then
            // 0; OnHide is given as the callback name on this object.
            SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1193), this.gameObject, "OnHide");
        }

        m_ResLable.GetComponent<UILabel>().text = StringMng.GetInstance().SumString(new object[] { Util.GetInstance().GetNumberFormat(m_curRes), " / ", Util.GetInstance().GetNumberFormat(m_maxRes) });
    }
    
    void SetLableImage()
    {
        if (m_type == FILL_TYPE.FOOD) 
        {
            m_ResImage.GetComponent<UISlicedSprite>().spriteName = UiString.Food;
            m_ResImageCur.GetComponent<UISlicedSprite>().spriteName = UiString.Food;
            m_TitleLable.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1194);
        } else 
        {
            m_ResImage.GetComponent<UISlicedSprite>().spriteName = UiString.Gold;
            m_ResImageCur.GetComponent<UISlicedSprite>().spriteName = UiString.Gold;
            m_TitleLable.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1195);
        }
    }
    
    public void OnSliderChange()
    {
        // The slider fraction becomes a whole percent through the int cast below, e.g. 0.557
        // becomes 55.
        float sliderValue = m_Slider.GetComponentInChildren<UISlider>().sliderValue * 100.0f;

        // Multiplication runs before division: a cap of 3 at 50% gives 150 / 100 = 1 crystal,
        // shown as 10000 resource.
        m_input = m_maxCristal * (int)sliderValue / 100;
        m_InputLable.GetComponentInChildren<UILabel>().text = Util.GetInstance().GetNumberFormat( m_input );
        m_ResLableCur.GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat( m_input * FILLVALUE );
    }
        
    public void SetMax()
    {
        // Recomputes the cap from the current resource and crystal values before moving the slider
        // to its end.
        SetMaxCristal();
        m_Slider.GetComponentInChildren<UISlider>().sliderValue = 1;
    }

    public void OnGetRes()
    {
        // With zero crystals chosen, no dialog is shown.
        if (m_input == 0)
        {
            return;
        }

        string text = StringMng.GetInstance().Get(1192, new string[] { m_input.ToString() });
        // SendResBuy is passed as the method name to call back on this object.
        SceneMng.GetInstance().ShowMessageBoxYesNo(this.gameObject, "SendResBuy", string.Empty, text);
    }

    void SendResBuy()
    {
        if (m_type == FILL_TYPE.FOOD)
        {
            // The amount is in resource units; the array names the expected reply packet.
            CS_FOOD_CR packet = new CS_FOOD_CR(m_input * FILLVALUE);
            ConnectMng.GetInstance().SendPacket(packet,
                new string[] { "SC_FOOD_CR" });
        }
        else
        {
            CS_GOLD_CR packet = new CS_GOLD_CR(m_input * FILLVALUE);
            ConnectMng.GetInstance().SendPacket(packet,
                new string[] { "SC_GOLD_CR" });
        }

        // Closes the popup right after sending, without waiting for the reply.
        OnHide();
    }

    public void OnHide()
    {
        UIMng.GetInstance().ShowResourceUp(ResourceUp.CallType.FILL);
        UIMng.GetInstance().HideResourceFill();
    }
}
