/*
 * Plays a three-page intro in which each page is a background atlas with its own text labels,
 * faded in and out by alpha tweens. Start shows page 1 and fades it in. After a fade-in, EndTween
 * reveals the button. After a fade-out, it either moves to the next page (loading its atlas and
 * fading in again) or, once page SCENE_COUNT has faded out, destroys the intro and opens the next
 * event. m_SceneCount is the page number and is used as the key 1..3 into both dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;

public class Intro : MonoBehaviour
{
    const int SCENE_COUNT = 3;
    enum State
    {
        UP,
        DOWN,
    }

    GameObject m_BackGround;
    GameObject m_Touch;
    TweenAlpha m_TweenAlpha;
    int m_SceneCount;
    State m_State;
    /// <summary>
    /// Maps each page number to its text root.
    /// </summary>
    Dictionary<int, GameObject> m_TextList = new Dictionary<int, GameObject>();
    /// <summary>
    /// Maps each page number to its atlas resource name; filled in Start and cleared when the intro
    /// is destroyed.
    /// </summary>
    Dictionary<int, string> m_AtlasList = new Dictionary<int, string>();

    void Awake()
    {
        // Only page 1 is activated here; pages 2 and 3 are switched on by SceneChange.
        m_TextList.Add(1, transform.FindChild("Text00").gameObject);
        m_TextList.Add(2, transform.FindChild("Text01").gameObject);
        m_TextList.Add(3, transform.FindChild("Text02").gameObject);

        m_TextList[1].gameObject.SetActive(true);
        m_TextList[1].transform.FindChild("Label00").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1635);
        m_TextList[1].transform.FindChild("Label01").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1636);
        m_TextList[1].transform.FindChild("Label02").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1637);
        m_TextList[1].transform.FindChild("Label03").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1638);
        m_TextList[1].transform.FindChild("Label04").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1639);

        m_TextList[2].transform.FindChild("Label00").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1640);
        m_TextList[2].transform.FindChild("Label01").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1641);
        m_TextList[2].transform.FindChild("Label02").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1642);
        m_TextList[2].transform.FindChild("Label03").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1643);
        m_TextList[2].transform.FindChild("Label04").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1644);

        m_TextList[3].transform.FindChild("Label00").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1645);
        m_TextList[3].transform.FindChild("Label01").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1646);
        m_TextList[3].transform.FindChild("Label02").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1647);
        m_TextList[3].transform.FindChild("Label03").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1648);
        m_TextList[3].transform.FindChild("Label04").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1649);
        m_TextList[3].transform.FindChild("Label05").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1650);
    }

    void Start()
    {
        // z축으로 1000 멀어지게 조정한다 (가장 가까운 패널에 잡히기 때문)
        Vector3 pos = transform.localPosition;
        pos.z = -1000f;
        transform.localPosition = pos;

        m_BackGround = transform.FindChild("Background").gameObject;
        m_Touch = transform.FindChild("Button").gameObject;
        // The button and the background tween both send their events to this object, which is how
        // control comes back after each touch or fade.
        m_Touch.GetComponent<UIButtonMessage>().target = gameObject;
        m_Touch.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1303);
        m_Touch.SetActive(false);
        m_TweenAlpha = m_BackGround.GetComponent<TweenAlpha>();
        m_TweenAlpha.eventReceiver = gameObject;

        // Pages count from 1 to match the dictionary keys.
        m_SceneCount = 1;
        
        SetAtlasName();

        SetUpTween();
    }

    void SetAtlasName()
    {
        m_AtlasList.Add(1, "introA");
        m_AtlasList.Add(2, "introB");
        m_AtlasList.Add(3, "introC");
    }

    /// <summary>
    /// The background and every TweenAlpha under the current page's text get the same 0 to 1 range
    /// so they fade together.
    /// </summary>
    void SetUpTween()
    {        
        m_State = State.UP;
        m_TweenAlpha.from = 0f;
        m_TweenAlpha.to = 1f;
        foreach (TweenAlpha tweenAlpha in m_TextList[m_SceneCount].GetComponentsInChildren<TweenAlpha>())
        {
            tweenAlpha.from = m_TweenAlpha.from;
            tweenAlpha.to = m_TweenAlpha.to;
        }
        StartTween();
    }

    /// <summary>
    /// Same as SetUpTween with a 1 to 0 range, and the button is hidden while the page fades out.
    /// </summary>
    void SetDownTween()
    {
        m_State = State.DOWN;
        m_TweenAlpha.from = 1f;
        m_TweenAlpha.to = 0f;
        foreach (TweenAlpha tweenAlpha in m_TextList[m_SceneCount].GetComponentsInChildren<TweenAlpha>())
        {
            tweenAlpha.from = m_TweenAlpha.from;
            tweenAlpha.to = m_TweenAlpha.to;
        }
        StartTween();
        m_Touch.SetActive(false);
    }

    void StartTween()
    {
        // Reset rewinds each tween before it plays forward, so it reruns from its newly set from
        // value.
        m_TweenAlpha.Reset();
        m_TweenAlpha.Play(true);
        foreach (TweenAlpha tweenAlpha in m_TextList[m_SceneCount].GetComponentsInChildren<TweenAlpha>())
        {
            tweenAlpha.Reset();
            tweenAlpha.Play(true);
        }
    }

    void EndTween()
    {
        // Branches on the direction of the fade that just ran. Example: after page 2 fades out,
        // m_SceneCount is 2, not 3, so page 3 follows; after page 3 fades out, the intro ends.
        if (m_State == State.DOWN)
        {
            if (m_SceneCount == SCENE_COUNT)
            {
                DestoryScene();
            }
            else
            {
                SceneChange();
            }
        }
        else if (m_State == State.UP)
        {
            m_Touch.SetActive(true);
        }
    }

    void SceneChange()
    {
        m_TextList[m_SceneCount].gameObject.SetActive(false);
        m_SceneCount ++;
        // The old atlas is cleared before the atlas named for the new page number is loaded.
        m_BackGround.GetComponent<UISprite>().atlas = null;
        m_BackGround.GetComponent<UISprite>().atlas = Resources.Load(m_AtlasList[m_SceneCount], typeof(UIAtlas)) as UIAtlas;

        m_TextList[m_SceneCount].gameObject.SetActive(true);

        SetUpTween();
    }

    void DestoryScene()
    {
        // The atlas reference and names are released before the object is destroyed; music and the
        // next event are then started.
        m_BackGround.GetComponent<UISprite>().atlas = null;
        m_AtlasList.Clear();

        NGUITools.Destroy(this.gameObject);

        Util.GetInstance().Optimization();
        SoundMng.GetInstance().SendMessage("PlayMusic", "basic");

        SceneMng.OpenEvent();
    }


}
