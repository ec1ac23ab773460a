/*
 * Fills one gift-box inventory slot. Awake caches the name, icon, selection marker, title,
 * description, count and time widgets and rescales the title and description labels. One of two
 * SetPrefabData overloads then writes the slot. Both overloads point the slot's button at the
 * OnReciveGiftBox message and clear the selection marker; they differ only in whether the time
 * label is shown.
 */
using UnityEngine;

public class InventorySlotData : MonoBehaviour
{
    private UILabel Label_Name;
    private UISprite Sprite_Item;
    private GameObject Sprite_Selected;
    private UILabel Label_Title;
    private UILabel Label_Desc;
    private UILabel Label_Count;
    private UILabel Label_Time;
    private UIButtonMessage BtnFunc;
    private void Awake()
    {
        this.Label_Name = this.transform.FindChild("Label_Name").GetComponent<UILabel>();
        this.Sprite_Item = this.transform.FindChild("Sprite_Item").GetComponent<UISprite>();
        this.Sprite_Selected = this.transform.FindChild("Sprite_Selected").gameObject;
        this.Label_Title = this.transform.FindChild("Label_Title").GetComponent<UILabel>();
        this.Label_Desc = this.transform.FindChild("Label_Desc").GetComponent<UILabel>();
        this.Label_Count = this.transform.FindChild("Button").FindChild("Label_Count").GetComponent<UILabel>();
        // The child named Button holds both the count label and the UIButtonMessage whose function
        // name is set per slot.
        this.BtnFunc = this.transform.FindChild("Button").GetComponent<UIButtonMessage>();
        this.Label_Time = this.transform.FindChild("Label_Time").GetComponent<UILabel>();
        // Sets the title label's local scale to 24 by 24 and the description label's to 22 by 22,
        // with z at 1, replacing the prefab's values.
        Vector3 vector = Vector3.zero;
        vector.x = vector.y = 0x18;
        vector.z = 1;
        this.Label_Title.transform.localScale = vector;
        vector.x = vector.y = 0x16;
        vector.z = 1;
        this.Label_Desc.transform.localScale = vector;
    }

    // 이름 이미지 제목 내용 갯수
    public void SetPrefabData(string _name, string labelName, string spriteName, string labelTitle, string labelDesc, string labelCount)
    {
        this.name = _name;
        BtnFunc.functionName = "OnReciveGiftBox";
        this.Label_Name.text = labelName;
        this.Sprite_Item.spriteName = spriteName;
        // MakePixelPerfect resizes the icon to the new sprite's own size, so icons of different
        // sizes are not stretched.
        this.Sprite_Item.MakePixelPerfect();
        this.Sprite_Selected.SetActive(false);
        this.Label_Title.text = labelTitle;
        this.Label_Desc.text = labelDesc;
        this.Label_Count.text = labelCount;
        this.Label_Time.gameObject.SetActive(false);
    }

    // 이름 이미지 제목 내용 갯수 시간
    public void SetPrefabData(string _name, string labelName, string spriteName, string labelTitle, string labelDesc, string labelCount, string labelTime)
    {
        this.name = _name;
        BtnFunc.functionName = "OnReciveGiftBox";
        this.Label_Name.text = labelName;
        this.Sprite_Item.spriteName = spriteName;
        this.Sprite_Item.MakePixelPerfect();
        this.Sprite_Selected.SetActive(false);
        this.Label_Title.text = labelTitle;
        this.Label_Desc.text = labelDesc;
        this.Label_Count.text = labelCount;
        // Only this overload turns the time label on; the six-argument overload turns it off. A
        // slot filled first with a time and later without one therefore loses the old time.
        this.Label_Time.gameObject.SetActive(true);
        this.Label_Time.text = labelTime;
    }
}
