/*
 * Plays an effect whose lifetime is the longest NcParticleSystem prefab lifetime among its
 * children. The effect is either parented to a target or placed just above it, and the object is
 * destroyed once that time passes.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public class CSfx_ : MonoBehaviour
{
    protected Vector3 m_vPos;
    protected Floor m_currentFloor;

    protected GameObject m_attachObject;
    private bool m_bAttach;

    private float m_fLifeTime;

    private int m_nModelIndex = -1;

    void OnDestroy()
    {
    }

    void Start()
    {
    }

    void Awake()
    {
        NcParticleSystem[] pss = this.GetComponentsInChildren<NcParticleSystem>();
        foreach (NcParticleSystem ps in pss)
        {
            if (m_fLifeTime < ps.m_fPrefabLifeTime)
                m_fLifeTime = ps.m_fPrefabLifeTime;
        }
    }

    void Update()
    {
    }

    void LateUpdate()
    {
    }

    public int GetModelIndex()
    {
        return m_nModelIndex;
    }

    public void InitPlay(GameObject attachObject, bool bAttach, int nModelIndex)
    {
        m_nModelIndex = nModelIndex;

        // With no target the lifetime timer never starts here.
        if (attachObject == null)
            return;

        m_attachObject = attachObject;
        m_vPos = m_attachObject.transform.position;

        m_bAttach = bAttach;

        if (m_bAttach)
        {
            this.transform.parent = m_attachObject.transform;
        }
        else
        {
            // Detached effects sit 0.04 units above the target's position and stay there.
            m_vPos.y += 0.04f;

            this.transform.position = m_vPos;
        }
        StartCoroutine(Death(m_fLifeTime));
    }

    protected IEnumerator Death(float fShowTime)
    {
        yield return new WaitForSeconds(fShowTime);

        // Destroys the object only while an ObjectMng instance exists.
        if (ObjectMng.GetInstance())
        {
            GameObject.Destroy(gameObject);
        }
    }
}
