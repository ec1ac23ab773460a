/*
 * Shows a start banner whose sprite and localized label depend on the game mode, and when it is
 * destroyed brings back the frequence and give-up buttons and starts a venture. SetType must run
 * before Start, which reads the mode only once; otherwise the venture look is used.
 */
using UnityEngine; 


public class GameStartMessage: MonoBehaviour { 

	public enum TYPE
	{
		VENTURE,
		ATTACK,
		REVENGE,
	}

	UILabel m_label;
	UISlicedSprite m_sprite;

	TYPE m_type = TYPE.VENTURE;


	// Use this for initialization
	void Awake() {
		m_label = transform.FindChild("Label").GetComponent<UILabel>();
		m_sprite = transform.FindChild("Sprite").GetComponent<UISlicedSprite>();
	}
	
	void OnDestroy()
	{
		// Whatever mode the banner showed, destroying it always starts a venture.
		FrequenceButton.GetInstance().gameObject.SetActive(true);
		FrequenceButton.GetInstance().StartVenture();
		SceneMng.GetInstance().m_GiveUpButton.gameObject.SetActive(true);
	}

	// Update is called once per frame
	void Update() {

	}

	public void SetType(TYPE type)
	{
		m_type = type;
	}

	void Start () {

		switch (m_type) {
		case TYPE.VENTURE:
			m_sprite.spriteName = "Venture_Start";
			m_label.text = StringMng.GetInstance().Get(1056);
			break;
		case TYPE.ATTACK:
			m_sprite.spriteName = "Attack_Start";
			m_label.text = StringMng.GetInstance().Get(1057);
			break;
		case TYPE.REVENGE:
			m_sprite.spriteName = "Revenge_Start";
			m_label.text = StringMng.GetInstance().Get(1058);
			break;
		}

		// Resizes the sprite to the pixel size of the image chosen above.
		m_sprite.MakePixelPerfect();
	}

}
