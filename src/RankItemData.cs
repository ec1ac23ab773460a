/*
 * Fills one ranking row. Ranks 1 to 3 show a sprite chosen from UiString and other ranks show the
 * number as text. The row also shows point, level, name and grade, plus a match count and a
 * whole-number win percentage built through StringMng.
 */
using UnityEngine;

public class RankItemData : MonoBehaviour
{
    private UISprite Sprite_Winner;
    private UILabel Label_Ranking, Label_Point, Label_Level, Label_Name, Label_Grade, Label_Count, Label_Rate;

    private void Awake()
    {
        Sprite_Winner = transform.FindChild("Sprite_Winner").GetComponent<UISprite>();
        Label_Ranking = transform.FindChild("Label_Ranking").GetComponent<UILabel>();
        Label_Point = transform.FindChild("Label_Point").GetComponent<UILabel>();
        Label_Level = transform.FindChild("Label_Level").GetComponent<UILabel>();
        Label_Name = transform.FindChild("Label_Name").GetComponent<UILabel>();
        Label_Grade = transform.FindChild("Label_Grade").GetComponent<UILabel>();
        Label_Rate = transform.FindChild("Label_Rate").GetComponent<UILabel>();
        Label_Count = transform.FindChild("Label_Count").GetComponent<UILabel>();
    }

    public void SetPrefabData(string prefabName, int iRanking, string labelPoint, string labelLevel, string labelName, string labelGrade, int atSucc, int atCount)
    {
        name = prefabName;

        // Every rank below 4 takes the sprite path, including 0 and negative ranks. For those, the
        // sprite keeps whatever name it had before.
        if(iRanking < 4)
        {
            Sprite_Winner.gameObject.SetActive(true);
            Label_Ranking.gameObject.SetActive(false);

            if(iRanking == 1)
                Sprite_Winner.spriteName = UiString.Rank_1;
            if(iRanking == 2)
                Sprite_Winner.spriteName = UiString.Rank_2;
            if(iRanking == 3)
                Sprite_Winner.spriteName = UiString.Rank_3;
        }
        else
        {
            Sprite_Winner.gameObject.SetActive(false);
            Label_Ranking.gameObject.SetActive(true);
            Label_Ranking.text = iRanking.ToString();
        }

        // The ratio is truncated, not rounded: 7 wins of 9 gives 0.777 × 100 = 77.7, stored as 77.
        // A count of 0 leaves it at 0 instead of dividing by zero.
        int winRatio = 0;
        if(atCount != 0)
            winRatio = (int)((atSucc / (float)atCount) * 100);

        // Both labels are built by StringMng from a numeric id, with the value passed in as its
        // argument.
        Label_Count.text = StringMng.GetInstance().Get(1908, atCount.ToString());
        Label_Rate.text = StringMng.GetInstance().Get(1909, winRatio.ToString());

        Label_Point.text = labelPoint;
        Label_Level.text = labelLevel;
        Label_Name.text = labelName;
        Label_Grade.text = labelGrade;
    }
}
