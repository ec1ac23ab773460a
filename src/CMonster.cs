/*
 * Drives an enemy that walks along floors in each floor's own direction, attacks hero-type objects
 * it touches, and destroys itself when it leaves the last floor. SetFloor positions it, sets its
 * heading and attaches an HP bar, and LateUpdate applies shake and movement and handles floor
 * changes. Trigger callbacks start an attack only in ATTACK mode or while a pack runs.
 * IsAttackHoldCount caps how many attackers can engage one hero, registering this monster with the
 * hero as the check passes.
 */
using System;
using UnityEngine;
using TooEncryption;

public class CMonster : IMover
{
    public CMonster()
    {
    }

    public override bool IsHero()
    {
        return false;
    }

    protected override void Awake()
    {
        base.Awake();
        base.m_type = OType.MoverType.MONSTER;
        m_MaxHP = m_HP;
        m_fX = 0;
    }
    protected override void Start()
    {
        base.Start();

        // An empty m_strTextureEx keeps the model's existing texture; otherwise that name is
        // loaded from Movers/Texture under Resources.
        if (string.Compare(m_strTextureEx, string.Empty) != 0)
            model.renderer.material.mainTexture = Resources.Load("Movers/Texture/" + m_strTextureEx) as Texture;
    }

    void Update()
    {
    }

    void onAlertEnd()
    {
        float duration = 0.08f;
        // Fades back to the default colour over 0.16 s after a 0.08 s delay.
        iTween.ColorTo(gameObject, iTween.Hash("color", IMover.DefaultMaterialColor, "time", duration * 2f, "delay", duration));
    }

    void LateUpdate()
    {
        if (m_currentFloor == null)
            return;

        ProcessShake();

        if (ProcessMove() == true)
        {
            // Leaving the floor's bounds moves the monster to the next floor; with no next floor
            // it is destroyed.
            if (m_currentFloor.GetComponent<Floor>().IsInFloor(myTransform.position.x, boxCollider.bounds.size.x, true) == false)
            {
                m_currentFloor = Floor.GetNextFloor(m_currentFloor, true);
                if (m_currentFloor == null)
                {
                    GameObject.Destroy(this.gameObject);
                    return;
                }
                SyncFloorDirection(m_currentFloor);
            }
        }
    }

    void ProcessAttack()
    {
    }


    public override void SetFloor(Floor floor)
    {
        base.SetFloor(floor);

        m_currentFloor = floor;

        Vector3 vPos = m_currentFloor.GetStartPos();

        float fChar = boxCollider.bounds.size.x * 0.5f;

        float new_x = vPos.x;
        float fY = vPos.y;

        // Offsets half the collider width opposite the walking direction, e.g. start x 10, width 2
        // on a left floor gives 11, so the body begins just behind the start point.
        if (m_currentFloor.IsDirectionLeft() == true)
            new_x += fChar;
        else
            new_x -= fChar;

        Vector3 vNewPosition;

        vNewPosition.x = new_x;
        vNewPosition.y = fY;
        vNewPosition.z = this.m_fZ;

        myTransform.position = vNewPosition;
        m_fX = new_x;

        SyncFloorDirection(m_currentFloor);

        // A new HP bar is created on each SetFloor call and tied to this object.
        GameObject obj = ObjectMng.GetInstance().CreateHPbar(IMover.MonsterHPColor);
        m_HpBar = obj;
        m_HpBar.GetComponent<HPBar>().SetParentObject(gameObject);
    }


    public override void ContinueMove()
    {
        // Restores movement from the current floor's direction; a dead monster stays as it is
        // because SyncFloorDirection returns early.
        SyncFloorDirection(m_currentFloor);
    }


    protected override void SyncFloorDirection(Floor floor)
    {
        if (IsDeath())
            return;

        if (floor.IsDirectionLeft() == true)
        {
            TurnLeft();

            SetAction(Action.ActionType.ACTION_MOVE_LEFT);
        }
        else
        {
            TurnRight();

            SetAction(Action.ActionType.ACTION_MOVE_RIGHT);
        }
    }

    void OnTriggerStay(Collider collider)
    {
        // Outside ATTACK mode, contacts count only while a pack is running.
        if (GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK && !UIMng.RunningPack())
            return;

        if (collider.tag.CompareTo("Untagged") == 0)
            return;

        // A monster already attacking or holding a target ignores contacts that stay in range.
        if (IsDeath() == true || IsAttack() == true || m_TargetObj)
            return;

        if (IMover.IsAttackType(collider.tag, OType.MoverType.MONSTER))
        {
            if (IMover.IsAttackable(collider.gameObject) == false)
                return;

            // Checked last because a passing check registers this monster on the hero.
            if (IsAttackHoldCount(collider) == false)
                return;

            SetAction(Action.ActionType.ACTION_ATTACK);
            SetTargetObj(collider.gameObject);
            TargetDirection(collider.gameObject);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK && !UIMng.RunningPack())
            return;

        if (collider.tag.CompareTo("Untagged") == 0)
            return;

        if (IsAttack() == true || IsDeath() == true || CBaseTree.bLive == false)
            return;

        // The object already targeted is skipped here.
        if (IMover.IsAttackType(collider.tag, OType.MoverType.MONSTER) && m_TargetObj != collider.gameObject)
        {
            if (IMover.IsAttackable(collider.gameObject) == false)
                return;

            if (IsAttackHoldCount(collider) == false)
                return;

            SetAction(Action.ActionType.ACTION_ATTACK);
            SetTargetObj(collider.gameObject);
            TargetDirection(collider.gameObject);
        }
    }

    /// <summary>
    /// Returns true for any collider without CHero. For a hero the limit is its table's
    /// iTargetHoldCount in ATTACK mode and 1 otherwise. It refuses when the hero already has that
    /// many holders or already holds this monster, and on success adds this monster to the hero's
    /// holders, so a true result has a side effect.
    /// </summary>
    bool IsAttackHoldCount(Collider collider)
    {
        CHero hero = collider.gameObject.GetComponent<CHero>();
        if (hero != null)
        {
            int iHoldCnt = hero.GetHeroTable().iTargetHoldCount;

            if (GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK)
                iHoldCnt = 1;
            
            IMover mover = collider.gameObject.GetComponent<IMover>();
            if (mover.GetHoldCount() >= iHoldCnt)
                return false;
            if (mover.FindHoldTarget(this.gameObject))
                return false;

            mover.AddHoldTarget(this.gameObject);
        }
        return true;
    }
}
