/*
 * Runs the base tree, a stationary mover whose destruction ends a battle. Awake publishes the
 * instance through the static g_BaseTree and bLive. SetFloor places it, and LateUpdate only shakes
 * and moves it once a floor is set. When HP reaches zero, Die freezes play, cancels the venture
 * pack and queues timed crash effects, a sound, a fade-out and the Destroy coroutine. After five
 * seconds that coroutine reports a venture failure or an attack success and removes the object.
 */
using UnityEngine;
using System.Collections;

public class CBaseTree : IMover {

    static public GameObject g_BaseTree = null;

    public static bool bLive = false;

    protected override void Awake()
    {
		// The static fields let other code reach the live tree; Die turns bLive false again.
		bLive			= true;

		g_BaseTree = gameObject;

        base.Awake();

        m_type = OType.MoverType.HERO;
        // The starting HP becomes the maximum, so the tree begins at full health.
        m_MaxHP = m_HP;

        m_fX = 0.0f;
        m_fZ = myTransform.position.z;

        m_nLevel = 1;

    }

    public override void onAttack()
    {
        return;
    }

    protected override void Start()
    {
       // Writing to sharedMaterial recolours every renderer that shares this material, not only
       // this model.
       GameObject ModelObj = gameObject.GetComponentInChildren<MeshRenderer>().gameObject;
       ModelObj.renderer.sharedMaterial.color = DefaultMaterialColor;
    }

    void LateUpdate()
    {
        // Until SetFloor assigns a floor there is nothing to shake or move along.
        if (m_currentFloor == null)
            return;

        ProcessShake();
        if (ProcessMove())
        {
            
        }
    }

    protected override void Die()
    {
        // The IsDeath check makes the whole sequence run once, even if damage keeps arriving after
        // HP reaches zero.
        if ((m_HP <= 0.0f) && (!IsDeath()))
        {
            Debug.Log("BaseTree Destroy" + Time.time );
            SetAction(Action.ActionType.ACTION_DIE);
            UIMng.GetInstance().m_panelDisable.SetActive(true);

			bLive = false;
			
			// 베이스트리가 죽었다면 탐험팩을 취소시킨다
			VenturePack.GetInstance().CancelPack();
			
            ObjectMng.GetInstance().AllStop();

            SoundMng.GetInstance().SendMessage("StopMusic");
            // Crash effects at child anchors #sfx1 to #sfx8 are staggered from 0.1 s to 2.5 s,
            // alternating indices 80001 and 80002. The last two bursts reuse four anchors at once.
            Util.GetInstance().ShakePosition(SceneMng.m_ScrollCamera.gameObject, 0.0f, 0.03f, 4.0f);
            StartCoroutine(CreateCrash(0.1f, myTransform.FindChild("#sfx1").gameObject, 80001));
            StartCoroutine(CreateCrash(0.4f, myTransform.FindChild("#sfx2").gameObject, 80001));
			
            StartCoroutine(CreateCrash(0.5f, myTransform.FindChild("#sfx3").gameObject, 80002));
			
            StartCoroutine(CreateCrash(0.9f, myTransform.FindChild("#sfx4").gameObject, 80001));					
            StartCoroutine(CreateCrash(1.1f, myTransform.FindChild("#sfx5").gameObject, 80002));
			
            StartCoroutine(CreateCrash(1.2f, myTransform.FindChild("#sfx6").gameObject, 80001));
			
            StartCoroutine(CreateCrash(1.6f, myTransform.FindChild("#sfx7").gameObject, 80002));
			
            StartCoroutine(CreateCrash(2.0f, myTransform.FindChild("#sfx8").gameObject, 80001));
			
            StartCoroutine(CreateCrash(2.1f, myTransform.FindChild("#sfx1").gameObject, 80001));
            StartCoroutine(CreateCrash(2.1f, myTransform.FindChild("#sfx2").gameObject, 80002));
            StartCoroutine(CreateCrash(2.1f, myTransform.FindChild("#sfx3").gameObject, 80001));
            StartCoroutine(CreateCrash(2.1f, myTransform.FindChild("#sfx8").gameObject, 80002));
			
            StartCoroutine(CreateCrash(2.5f, myTransform.FindChild("#sfx1").gameObject, 80001));
            StartCoroutine(CreateCrash(2.5f, myTransform.FindChild("#sfx2").gameObject, 80002));
            StartCoroutine(CreateCrash(2.5f, myTransform.FindChild("#sfx3").gameObject, 80001));
            StartCoroutine(CreateCrash(2.5f, myTransform.FindChild("#sfx8").gameObject, 80002));

            StartCoroutine(Sound(2.0f));

            float DESTROY_DELAY = 1.0f;
            Color rColor = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
            // Fades to transparent white, starting after DESTROY_DELAY (1 s) and running 2 s, so
            // it ends at 3 s, before the 5 s removal.
            iTween.ColorTo(gameObject, iTween.Hash("color", rColor, "time", (DESTROY_DELAY * 2.0f), "delay", DESTROY_DELAY));

            StartCoroutine(Destroy(5.0f));
        }

    }

    IEnumerator Sound(float fShowTime)
    {
        yield return new WaitForSeconds(fShowTime);

        SoundMng.GetInstance().PlaySound("basetree_destroy");

    }

    IEnumerator CreateCrash(float fShowTime, GameObject obj, int nIndex)
    {
        yield return new WaitForSeconds(fShowTime);

        ObjectMng.GetInstance().CreateSfxRandomPos(nIndex, obj, false);
    }

    /// <summary>
    /// The endless-venture timer is stopped before the wait, so it stops at the moment of death
    /// rather than at removal.
    /// </summary>
    IEnumerator Destroy(float fShowTime)
    {
        // 무한 탐험 끝내기
        if( (GAMETYPE.GameType.VENTURE == GameMng.GAME_TYPE) && EndlessVenture.GetInstance().IsEndlessVenture() )
            EndlessVenture.GetInstance().SetStopTime();		
		
        yield return new WaitForSeconds(fShowTime);
			

        // In venture mode losing the tree is a failure, endless or quest; in any other mode its
        // destruction is shown as an attack success.
        if( GameMng.GAME_TYPE == GAMETYPE.GameType.VENTURE )
		{
			// 무한 탐험에서 베이스 파괴 ( 실패 )
			if( EndlessVenture.GetInstance().IsEndlessVenture() )
				EndlessVenture.GetInstance().VentureFail();
			else
	            VenturePack.GetInstance().ShowQuestFail();
		}
        else
            UIMng.GetInstance().ShowAttackResult_Success();
        // Released only after the result is requested, so m_panelDisable stays up for the whole
        // teardown.
        UIMng.GetInstance().m_panelDisable.SetActive(false);
        Object.Destroy(gameObject);
    }

    public override void SetFloor(Floor floor)
    {
        m_currentFloor = floor;

        Vector3 vFloorPos = m_currentFloor.GetPos();
        // Raises the tree by half its collider height so its base rests on the floor's y; z keeps
        // the value from Awake.
        float fMonsterHeight = 	boxCollider.bounds.size.y * 0.5f;
        float fFloorX = vFloorPos.x;
        float fPosY = vFloorPos.y + fMonsterHeight;
        myTransform.position = new Vector3( fFloorX, fPosY, m_fZ );
        m_fX = fFloorX;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (IsDeath() || !bLive)
            return;
    }
}
