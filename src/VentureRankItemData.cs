/*
 * Fills one venture ranking row with rank, points and name. Awake caches the labels and the winner
 * sprite by child path. SetPrefabData shows a rank sprite for the top three and the rank number as
 * text for the rest.
 */
using UnityEngine;

public class VentureRankItemData : MonoBehaviour
{
    private UILabel Label_Ranking, Label_Point, Label_Name;
    private UISprite Sprite_Winner;
    
    public VentureRankItemData()
    {}

    private void Awake()
    {
        Label_Ranking = transform.FindChild("Label_Ranking").GetComponent<UILabel>();
        Sprite_Winner = transform.FindChild("Sprite_Winner").GetComponent<UISprite>();
        
        Label_Point = transform.FindChild("Label_Point").GetComponent<UILabel>();
        Label_Name = transform.FindChild("Label_Name").GetComponent<UILabel>();
    }

    public void SetPrefabData(string prefabName, int iRanking, string labelPoint, string labelName)
    {
        name = prefabName;

        // Ranks under 4 hide the number label. Ranks of 0 or below also land here and keep the
        // sprite's previous name.
        if(iRanking < 4)
        {
            Label_Ranking.gameObject.SetActive(false);
            Sprite_Winner.gameObject.SetActive(true);

            if(iRanking == 1)
                Sprite_Winner.spriteName = UiString.Rank_1;
            if(iRanking == 2)
                Sprite_Winner.spriteName = UiString.Rank_2;
            if(iRanking == 3)
                Sprite_Winner.spriteName = UiString.Rank_3;
        }
        else
        {
            Label_Ranking.gameObject.SetActive(true);
            Sprite_Winner.gameObject.SetActive(false);
            Label_Ranking.text = iRanking.ToString();
        }
        
        // Point and name are shown exactly as passed.
        Label_Point.text = labelPoint;
        Label_Name.text = labelName;
    }
}
