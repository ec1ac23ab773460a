// Stand-in for FXMaker's NcParticleSystem: an effect component that carries the lifetime of its prefab.
using UnityEngine;

public class NcParticleSystem : MonoBehaviour
{
	public float m_fPrefabLifeTime = 0f;
}
