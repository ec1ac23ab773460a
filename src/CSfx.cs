/*
 * Plays a pooled particle effect at a point or following an object, then returns it to the pool
 * after its lifetime and can send a message to a callback object. Awake caches components and
 * totals the lifetime. Each InitPlay overload sets position and attachment and calls Play, which
 * restarts the particles and starts the Death timer. LateUpdate keeps an attached effect on its
 * target, raised by half the target's box collider height when centring is on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using UnityEngine;

using PathologicalGames;

public class CSfx : MonoBehaviour
{
    protected Vector3 m_vPos;
    protected Floor m_currentFloor;

    protected GameObject m_attachObject;
    private bool m_bAttach;

    private float m_fLifeTime;
    /// <summary>
    /// When non-zero, replaces the computed lifetime at Play time; only the attach overload that
    /// takes a time sets it.
    /// </summary>
    private float m_fAutoDestroy;

    private bool m_bCenter;

    private GameObject m_CallBackObj;
    private string m_CallBakFunc;

    protected Transform myTransform;
    protected ParticleSystem myParticleSystem;
    protected BoxCollider myAttackBoxCollider;

    /// <summary>
    /// Stays -1 until an InitPlay call assigns an index.
    /// </summary>
    private int m_nModelIndex = -1;

    public float GetLifeTime()
    {
        return m_fLifeTime;
    }


    void OnDestroy()
    {
    }

    void Start()
    {
        // Halves legacy emitter particle sizes and the local scale of every transform in the
        // hierarchy, including this one, once per instance.
        ParticleEmitter[] particleEmitterArr = this.GetComponentsInChildren<ParticleEmitter>();

        foreach (ParticleEmitter pe in particleEmitterArr)
        {
            pe.minSize *= 0.5f;
            pe.maxSize *= 0.5f;
        }
        Transform[] transforms = GetComponentsInChildren<Transform>();
        foreach (Transform t in transforms)
        {
            t.localScale *= 0.5f;
        }
    }

    void Awake()
    {
        myTransform = this.transform;
        myParticleSystem = myTransform.GetComponent<ParticleSystem>();

        m_fLifeTime = 0;
        if (myParticleSystem)
        {
            myParticleSystem.playOnAwake = false;
            myParticleSystem.Stop();
        }

        // GetComponentsInChildren includes this object's own system, so lifetimes are summed
        // across all of them; e.g. 1.0 s and 0.5 s give 1.5 s.
        ParticleSystem[] pss = this.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in pss)
        {
            m_fLifeTime += ps.startLifetime;
        }
    }

    void Play()
    {
        // Without a ParticleSystem on this object nothing plays and no Death timer starts, so no
        // timer despawns the effect.
        if (myParticleSystem)
        {
            myParticleSystem.Stop();       // restart from the beginning
            myParticleSystem.Play();

            if (m_fAutoDestroy != 0)
            {
                // Overwrites the stored lifetime, so later Play calls on this instance use the new
                // value too.
                m_fLifeTime = m_fAutoDestroy;
            }
            StartCoroutine(Death(m_fLifeTime));
        }
    }

    void Update()
    {
    }

    void LateUpdate()
    {
        if (m_attachObject && m_bAttach)
        {
            m_vPos = m_attachObject.transform.position;
            if (m_bCenter)
            {
                // Recomputed each frame so the effect stays centred if the target's collider
                // changes size.
                float fAttackBoxHeight = 0f;

                if (myAttackBoxCollider)
                    fAttackBoxHeight = myAttackBoxCollider.bounds.size.y * 0.5f;

                m_vPos.y += fAttackBoxHeight;
            }

            myTransform.position = m_vPos;
        }
    }

    public int GetModelIndex()
    {
        return m_nModelIndex;
    }


    /// <summary>
    /// Attaches, centres on the target's box collider and uses fTime as the lifetime when non-zero.
    /// </summary>
    public void InitPlay(GameObject attachObject, int nModelIndex, float fTime)
    {
        m_bAttach = true;
        m_bCenter = true;
        m_nModelIndex = nModelIndex;

        m_attachObject = attachObject;
        m_vPos = m_attachObject.transform.position;

        float fAttackBoxHeight = 0f;

        myAttackBoxCollider = m_attachObject.GetComponent<BoxCollider>();
        if (myAttackBoxCollider)
            fAttackBoxHeight = myAttackBoxCollider.bounds.size.y * 0.5f;

        m_vPos.y += fAttackBoxHeight;
        m_fAutoDestroy = fTime;

        myTransform.position = m_vPos;

        Play();
    }

    public void InitPlay(Vector3 vPos, int nModelIndex)
    {
        m_bAttach = false;
        m_attachObject = null;
        m_bCenter = false;
        m_nModelIndex = nModelIndex;
        m_vPos = vPos;
        myTransform.position = m_vPos;
        Play();
    }

    /// <summary>
    /// Stores the callback before delegating, since Play inside starts the timer that later sends
    /// Func to CallObj.
    /// </summary>
    public void InitPlay(Vector3 vPos, int nModelIndex, GameObject CallObj, string Func)
    {
        m_CallBackObj = CallObj;
        m_CallBakFunc = Func;

        InitPlay(vPos, nModelIndex);
    }

    public void InitPlay(GameObject attachObject, bool bAttach, int nModelIndex, bool bCenter)
    {
        m_bCenter = bCenter;
        m_nModelIndex = nModelIndex;

        // Play runs before the target is applied, so with a null target the effect still plays at
        // its current position.
        Play();

        if (attachObject == null)
            return;

        m_attachObject = attachObject;
        m_vPos = m_attachObject.transform.position;

        m_bAttach = bAttach;

        myAttackBoxCollider = m_attachObject.GetComponent<BoxCollider>();

        if (m_bAttach)
        {
            if (m_bCenter)
            {
                float fAttackBoxHeight = 0f;

                if (myAttackBoxCollider)
                    fAttackBoxHeight = myAttackBoxCollider.bounds.size.y * 0.5f;

                m_vPos.y += fAttackBoxHeight;
            }

            myTransform.position = m_vPos;
        }
        else
        {
            if (m_bCenter)
            {
                float fAttackBoxHeight = 0f;

                if (myAttackBoxCollider)
                    fAttackBoxHeight = myAttackBoxCollider.bounds.size.y * 0.5f;

                m_vPos.y += fAttackBoxHeight;
            }

            myTransform.position = m_vPos;
        }
    }

    protected IEnumerator Death(float fShowTime)
    {
        yield return new WaitForSeconds(fShowTime);

        // Despawn happens before the callback, so the receiver sees the effect already back in the
        // pool.
        ObjectMng.PoolDespawn(myTransform);

        if (m_CallBackObj)
            m_CallBackObj.SendMessage(m_CallBakFunc); 
        m_CallBackObj = null;
    }

    public void ForceDestroy()
    {
        ObjectMng.PoolDespawn(myTransform);
        m_CallBackObj = null;
    }


}
