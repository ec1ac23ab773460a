/*
 * Runs a pick-one-of-three bonus reward screen: three cards lie face down, the player taps one,
 * and the cards flip to show the rewards. Callers store the three rewards in the static MyItem and
 * MyItemCount arrays through SetRewardData. They call InitControl once to cache the UI children,
 * then SetData to build the reward cards. A tap in SELECT state fixes a reveal order with the
 * tapped card first, sends the reward request to the server and starts the first flip. Each later
 * SetCardChang call reveals one card and starts the next flip, while LateUpdate mirrors state
 * changes onto the hint label and the close collider.
 */
using UnityEngine;

public class AddReward : MonoBehaviour {

    /// <summary>
    /// These arrays are static, so every instance shares the reward data and it outlives each
    /// showing; SetData reads whatever was stored last.
    /// </summary>
    public static string[] MyItem = new string[SHOWCOUNT];
    public static int[] MyItemCount = new int[SHOWCOUNT];

    public static void SetRewardData(
        string item0, int count0,
        string item1, int count1,
        string item2, int count2
        )
    {
        // Argument pair i becomes slot i in SetData, and slot 0 is the reward that ends up under
        // the tapped card.
        MyItem[0] = item0;
        MyItem[1] = item1;
        MyItem[2] = item2;

        MyItemCount[0] = count0;
        MyItemCount[1] = count1;
        MyItemCount[2] = count2;
    }

    /// <summary>
    /// SELECT waits for a tap, SELECTED covers the flips in progress, and WAIT means all cards are
    /// shown and the background can close the screen.
    /// </summary>
    private enum REWARDSTATE
    {
        NONE = 0,
        SELECT,
        SELECTED,
        WAIT
    }

    private const int SHOWCOUNT = 3;

    private Transform m_RewardGold;
    private Transform m_RewardFood;
    private Transform m_RewardCP;
    private Transform m_RewardBP;
    private Transform m_RewardExp;
    private Transform m_RewardItem;

    private GameObject[] m_Empty = new GameObject[SHOWCOUNT];
    private Vector3[] m_Pos = new Vector3[SHOWCOUNT];
    private Transform[] m_Data = new Transform[SHOWCOUNT];
    private Transform[] m_Copy = new Transform[SHOWCOUNT];


    private UILabel m_LabelDirection;

    private BoxCollider m_CloseCollider;

    /// <summary>
    /// Starts out different from m_state, so the first LateUpdate applies the SELECT label and
    /// collider settings.
    /// </summary>
    private REWARDSTATE m_beforestate = REWARDSTATE.NONE;
    private REWARDSTATE m_state = REWARDSTATE.SELECT;

    private Vector3 InitRotate = new Vector3(0.0f, -180.0f);

    /// <summary>
    /// m_order[k] is the face-down slot where reward k is revealed.
    /// </summary>
    private int[] m_order = new int[SHOWCOUNT];
    private int m_curOrder = 0;

    private Vector3 SelectPos = new Vector3();

    private Transform m_SelctedSprite;

    public void InitControl()
    { 
        m_RewardGold = transform.FindChild("Reward_Gold");
        m_RewardFood = transform.FindChild("Reward_Food");
        m_RewardCP = transform.FindChild("Reward_CP");
        m_RewardBP = transform.FindChild("Reward_BP");
        m_RewardExp = transform.FindChild("Reward_Exp");
        m_RewardItem = transform.FindChild("Reward_Item");

        Transform ItemPanel = transform.FindChild("Panel_Item");
        string EmptyItemName = "ItemEmpty_";

        for (int i = 0; i < SHOWCOUNT; ++i)
        {
            m_Empty[i] = ItemPanel.FindChild(EmptyItemName + i).gameObject;
            m_Empty[i].GetComponent<UIButtonMessage>().target = gameObject;
            m_Pos[i] = m_Empty[i].transform.localPosition;
            // Rotate is relative, so this adds a half turn about y to whatever rotation the slot
            // already has.
            m_Empty[i].transform.Rotate(InitRotate);
        }

        m_LabelDirection = transform.FindChild("Label_Direction").GetComponent<UILabel>();

        transform.FindChild("BackGround").GetComponent<UIButtonMessage>().target = gameObject;
        m_CloseCollider = transform.FindChild("BackGround").GetComponent<BoxCollider>();

        m_SelctedSprite = transform.FindChild("Sprite_Selected");
    }

    public void SetData()
    {
        ReSetState();

        SetItem(MyItem[0], MyItemCount[0], 0);
        SetItem(MyItem[1], MyItemCount[1], 1);
        SetItem(MyItem[2], MyItemCount[2], 2);
        // Hides the six template cards. Copies made by GetSlot are created inactive, so every
        // reward stays hidden until SetCardChang shows it.
        HideAllItem();
    }

    private void HideAllItem()
    {
        m_RewardGold.gameObject.SetActive(false);
        m_RewardFood.gameObject.SetActive(false);
        m_RewardCP.gameObject.SetActive(false);
        m_RewardBP.gameObject.SetActive(false);
        m_RewardExp.gameObject.SetActive(false);
        m_RewardItem.gameObject.SetActive(false);
    }

    private void SetItem(string itemName, int count, int index)
    {
        if (itemName.CompareTo("GOLD") == 0)
        {
            m_Data[index] = GetSlot(m_RewardGold, index);
            m_Data[index].FindChild("Label_Count").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(count);
        }
        else if (itemName.CompareTo("FOOD") == 0)
        {
            m_Data[index] = GetSlot(m_RewardFood, index);
            m_Data[index].FindChild("Label_Count").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(count);
        }
        else if (itemName.CompareTo("BP") == 0)
        {
            m_Data[index] = GetSlot(m_RewardBP, index);
            m_Data[index].FindChild("Label_Count").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(count);
        }
        else if (itemName.CompareTo("CP") == 0)
        {
            m_Data[index] = GetSlot(m_RewardCP, index);
            m_Data[index].FindChild("Label_Count").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(count);
        }
        else if (itemName.CompareTo("EXP") == 0)
        {
            m_Data[index] = GetSlot(m_RewardExp, index);
            m_Data[index].FindChild("Label_Count").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(count);
        }
        else if (itemName.CompareTo("ITEM") == 0)
        {
            // For ITEM, count is a ShopTable id used for the sprite and the name; the other five
            // types show count as a formatted amount.
            m_Data[index] = GetSlot(m_RewardItem, index);
            m_Data[index].FindChild("ItemSprite").GetComponent<UISlicedSprite>().spriteName = ShopTable.GetInstance().GetSpriteName(count);
            m_Data[index].FindChild("Label_Name").GetComponent<UILabel>().text = ShopTable.GetInstance().GetItemName(count);
        }

        m_Data[index].transform.localScale = Vector3.one;
    }

    /// <summary>
    /// A slot whose type an earlier slot already uses gets its own copy of the reward card, made anew
    /// on each SetData.
    /// </summary>
    private Transform GetSlot(Transform reward, int index)
    {
        // Any copy left from the previous SetData is destroyed first, so a slot never holds more
        // than one copy.
        if (m_Copy[index] != null)
        {
            Destroy(m_Copy[index].gameObject);
            m_Copy[index] = null;
        }
        // For example, rewards GOLD, GOLD, FOOD give slot 0 the Reward_Gold template, slot 1 a new
        // copy of it under the same parent, and slot 2 the Reward_Food template. Only earlier
        // slots are checked, because SetItem fills slots 0, 1 and 2 in that order.
        for (int i = 0; i < index; ++i)
        {
            if (m_Data[i] == reward)
            {
                m_Copy[index] = (Transform)Instantiate(reward);
                m_Copy[index].parent = reward.parent;
                m_Copy[index].gameObject.SetActive(false);
                return m_Copy[index];
            }
        }
        return reward;
    }


    private void ReSetState()
    {
        m_beforestate = REWARDSTATE.NONE;
        m_state = REWARDSTATE.SELECT;

        for (int i = 0; i < SHOWCOUNT; ++i)
        {
            // Shows the three face-down slots again, since SetCardChang hid each slot it revealed.
            m_Empty[i].SetActive(true); 
            m_Empty[i].transform.Rotate(InitRotate);
        }

        m_SelctedSprite.gameObject.SetActive(false);
    }

    void LateUpdate()
    {
        if (m_beforestate != m_state)
        {
            m_beforestate = m_state;
            // This runs once per change, so the label and collider are set only on the first
            // LateUpdate after m_state moves.
            if (m_beforestate == REWARDSTATE.SELECT)
            {
                m_LabelDirection.text = StringMng.GetInstance().Get(1302);
                m_CloseCollider.enabled = false;
            }
            else if(m_beforestate == REWARDSTATE.SELECTED)
            {
                m_LabelDirection.text = string.Empty;
                m_CloseCollider.enabled = false;
            }
            else if(m_beforestate == REWARDSTATE.WAIT)
            {
                m_LabelDirection.text = StringMng.GetInstance().Get(1303);
                // The close collider is on only in WAIT, so the background cannot close the screen
                // before all three cards are out.
                m_CloseCollider.enabled = true;
            }
        }
    }

    void OnClose()
    {
        UIMng.GetInstance().HideAddReward();
    }

    void OnSelect0()
    {
        // Taps are ignored outside SELECT, so once a card is chosen, more taps do nothing until
        // ReSetState.
        if (m_state == REWARDSTATE.SELECT)
        {
            SetOrder(0);
        }
    }

    void OnSelect1()
    {
        if (m_state == REWARDSTATE.SELECT)
        {
            SetOrder(1);
        }
    }

    void OnSelect2()
    {
        if (m_state == REWARDSTATE.SELECT)
        {
            SetOrder(2);
        }
    }

    void SetOrder(int index)
    {
        m_state = REWARDSTATE.SELECTED;
        
        // The tapped slot comes first and the other two follow in ascending order; for example,
        // tapping slot 2 gives the order 2, 0, 1.
        if (index == 0)
        {
            m_order[0] = 0;
            m_order[1] = 1;
            m_order[2] = 2;
        }
        else if (index == 1)
        {
            m_order[0] = 1;
            m_order[1] = 0;
            m_order[2] = 2;
        }
        else if (index == 2)
        {
            m_order[0] = 2;
            m_order[1] = 0;
            m_order[2] = 1;
        }

        m_curOrder = 0;

        SetCardTween();
        // The request goes out as soon as the first flip starts, without waiting for any reveal.
        SendReward();
    }

    private void SendReward()
    {
        // Sends slot 0, the reward that SetCardChang places under the tapped card.
        string item = MyItem[0];
        int count = MyItemCount[0];
        CS_BONUSREWARD cs = new CS_BONUSREWARD(item, count);
        SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, cs._ht);
    }

    public void SetCardChang()
    {
        // Only the first reveal, at the tapped slot, gets the selection highlight and the scale
        // tween.
        if (m_curOrder == 0)
        {
            m_SelctedSprite.gameObject.SetActive(true);

            SelectPos = m_Pos[m_order[m_curOrder]];
            SelectPos.z = -20.0f;

            m_SelctedSprite.localPosition = SelectPos;
            m_SelctedSprite.GetComponent<TweenScale>().Reset();
            m_SelctedSprite.GetComponent<TweenScale>().Play(true);
        }

        m_Empty[m_order[m_curOrder]].SetActive(false);
        m_Data[m_curOrder].gameObject.SetActive(true);

        // Reward k moves onto slot m_order[k]; for example, with order 1, 0, 2 the second call
        // places reward 1 at slot 0.
        m_Data[m_curOrder].localPosition = m_Pos[m_order[m_curOrder]];

        if (m_curOrder == 0)
        {
            m_Data[m_curOrder].GetComponent<TweenScale>().Reset();
            m_Data[m_curOrder].GetComponent<TweenScale>().Play(true);
        }

        // Advancing and then calling SetCardTween flips the next card, or switches to WAIT after
        // the third reveal.
        ++m_curOrder;
        SetCardTween();
    }

    private void SetCardTween()
    {
        // With m_curOrder at 3, all cards are shown, and returning here keeps m_order from being
        // read past its end.
        if (m_curOrder >= SHOWCOUNT)
        {
            m_state = AddReward.REWARDSTATE.WAIT;
            return;
        }
        SoundMng.GetInstance().PlaySound("purchase");
        m_Empty[m_order[m_curOrder]].GetComponent<TweenRotation>().Reset();
        m_Empty[m_order[m_curOrder]].GetComponent<TweenRotation>().Play(true);
    }
}
