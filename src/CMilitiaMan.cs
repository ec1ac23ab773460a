/*
 * Drives a unit that walks across floors against each floor's direction, moves from floor to
 * floor, and destroys itself when no floor remains. SetFloor places it and picks its heading, and
 * LateUpdate moves it each frame through ProcessMove. A trigger contact with an attackable
 * hero-type object damages both sides. Position is rebuilt every frame from m_fX, the current
 * floor's height and m_fZ, so those fields, not the transform, hold the true location.
 */
using System;
using UnityEngine;
using TooEncryption;


public class CMilitiaMan : IMover
{
    public CMilitiaMan()
    {
    }

    public void onANIAttack ()
    {
        base.onAttack();
    }

    protected override void Awake ()
    {
        base.Awake();

        m_type = OType.MoverType.MILITIAMAN;
        // Runs after base.Awake so the maximum records whatever HP base setup left in m_HP.
        m_MaxHP = m_HP;

        m_fX = 0;
        // The depth taken at spawn is kept for the unit's life, and ProcessMove writes it back
        // each frame.
        m_fZ = transform.position.z;

        m_nLevel = 1;
    }
    protected override void Start()
    {
        base.Start();
    }

    void LateUpdate()
    {
        if (m_currentFloor == null)
            return;

        // ProcessMove returns false only while dying, so a dying unit never changes floor or gets
        // destroyed here.
        if (ProcessMove() == true)
        {
            if (m_currentFloor.GetComponent<Floor>().IsInFloorMilitiaMan(transform.position.x, boxCollider.bounds.size.x) == false)
            {
                // Passing false selects the next floor for this unit type; when none exists the
                // unit has walked off the last floor and is removed.
                m_currentFloor = Floor.GetNextFloor(m_currentFloor, false);
                if (m_currentFloor == null)
                {
                    GameObject.Destroy(this.gameObject);
                    return;
                }
                SyncFloorDirection(m_currentFloor);
            }
        }
    }

    protected override void SyncFloorDirection(Floor floor)
    {
        if (IsDeath())
            return;

        // Heading is the reverse of the floor's direction: a left floor turns the unit right.
        if (floor.IsDirectionLeft() == true)
        {
            TurnRight();

            SetAction(Action.ActionType.ACTION_MOVE_RIGHT);
        }
        else
        {
            TurnLeft();

            SetAction(Action.ActionType.ACTION_MOVE_LEFT);
        }
    }

    public override bool ProcessMove()
    {
        bool bRet = true;

        switch (m_ActionType)
        {
            case Action.ActionType.ACTION_DIE:
                {
                    m_vDelta = Vector3.zero;
                    bRet = false;
                }
                break;
            case Action.ActionType.ACTION_MOVE_STOP:
            case Action.ActionType.ACTION_ATTACK:
                {
                    m_vDelta = Vector3.zero;
                }
                break;

            case Action.ActionType.ACTION_MOVE_RIGHT:
                {
                    // Step is speed times frame time, e.g. speed 2 at 0.02 s per frame moves 0.04
                    // units; action types not listed here keep the previous m_vDelta.
                    m_vDelta.x = CalcSpeed() * Time.deltaTime;
                }
                break;
            case Action.ActionType.ACTION_MOVE_LEFT:
                {
                    m_vDelta.x = -CalcSpeed() * Time.deltaTime;
                }
                break;
        }

        m_fX += m_vDelta.x;

        float fHeight = m_currentFloor.GetComponent<Floor>().GetFloorY();

        Vector3 vPos;

        vPos.x = m_fX;
        vPos.y = fHeight;
        vPos.z = m_fZ;

        // The shake offset goes only into the shown position, not into m_fX, so it never
        // accumulates.
        vPos.x += m_shakePos.x;
        vPos.y += m_shakePos.y;

        this.transform.position = vPos;

        return bRet;
    }

    public override void SetFloor(Floor floor)
    {
        base.SetFloor(floor);

        m_currentFloor = floor;

        Vector3 vPos = m_currentFloor.GetMilitiaManStartPos();

        float fChar = boxCollider.bounds.size.x * 0.5f;

        float new_x = vPos.x;
        float fY = vPos.y;

        // Shifts the start by half the collider width opposite the walking direction, e.g. start x
        // 10, width 2 on a left floor gives 9, so the body begins just behind the start point.
        if (m_currentFloor.IsDirectionLeft() == true)
            new_x -= fChar;
        else
            new_x += fChar;

        Vector3 vNewPosition;

        vNewPosition.x = new_x;
        vNewPosition.y = fY;
        vNewPosition.z = m_fZ;

        this.transform.position = vNewPosition;

        // Keeps m_fX in step with the transform, since ProcessMove moves from m_fX rather than
        // from the transform.
        m_fX = new_x;

        SyncFloorDirection(m_currentFloor);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (IsDeath() || CBaseTree.bLive == false)
            return;

        if (IMover.IsAttackType(collider.tag, OType.MoverType.HERO))
        {
            if (IMover.IsAttackable(collider.gameObject) == false)
                return;

            collider.gameObject.GetComponent<IMover>().AddDamage(GetAttackPower(), null, false, false, false);
            // After hitting, the unit takes a fixed 800 damage itself.
            AddDamage(800f, null, false, false, false);
        }
    }

}
