/*
 * Draws a radar chart of a gear's or a hero's stats as a closed polygon of line renderers,
 * optionally with a small quad at each corner. Each InitDataFor method first clears any earlier
 * drawing, builds current/maximum pairs from stat tables and hands them to InitData. InitData
 * creates one child object and line per stat. SetLinePosition then puts corner i at angle 90° +
 * i·360°/n, at a distance set by current/max, and joins each corner to the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GraphLineDraw : MonoBehaviour
{
	/// <summary>
	/// One chart axis: fMaxValue is the value that reaches the full radius, and fNowValue is the
	/// value plotted; their ratio sets the corner's distance from the centre.
	/// </summary>
	public 	struct Value
	{
		public float fMaxValue;
		public float fNowValue;
    };
	
	private	int		m_iInputSize;
	private float   m_fRotateAngle;
	private	float   m_fRadius;
	
	private	List<Value> m_NowMaxData;
	private	List<Vector3> m_PointPosition;
	private	List<LineRenderer> m_lRender;
	private List<GameObject> m_lGO;
	
	/// <summary>
	/// Plots five gear stats in this order: physical attack, hit, attack speed, critical and magic
	/// attack. Each uses the gear's base and per-level values at the given level, measured against
	/// the "GEAR" maximums.
	/// </summary>
	public	void InitDataForGear(float rad, int GearID, int level, float lineWidth, Color color, bool usePoint)
	{
		Clear();
		
		GearUpTable.LevelTable kLevelTable = GearUpTable.GetInstance().GetData(GearID);
		MaxDataTable.MaxData maxData = MaxDataTable.GetInstance().GetMaxData("GEAR");
		
		// Attack speed is plotted as the maximum minus the gear's interval, so a shorter interval
		// draws a longer spoke; for example, max 3 and interval 1 gives 2.
		float attackSpeed = maxData.AttackSpeed - kLevelTable.m_fInterval;
		float attackDam   = IMover.GetLevelData(level,kLevelTable.m_fDamage,    kLevelTable.m_fDamageUp,    0.0f, 0);
		float attackMagic = IMover.GetLevelData(level,kLevelTable.m_fSpellDamage,kLevelTable.m_fSpellDamageUp,0.0f, 0);
		float criticalRate= IMover.GetLevelData(level,kLevelTable.m_fCriticalrate,kLevelTable.m_fCriticalrateUp,0.0f, 0);
		float hitRate     = IMover.GetLevelData(level,kLevelTable.m_fHitRate,     kLevelTable.m_fHitRateUp,   0.0f, 0);
		
		List<Value> MaxData = new List<Value>();
		Value t = new Value();
		
		// A zero stat is replaced by 1% of its maximum so its corner doesn't collapse onto the
		// centre; for example, max 500 gives 5. Reusing t is fine because Value is a struct, so
		// Add stores a copy.
		t.fMaxValue = maxData.PhysicalA;            t.fNowValue = attackDam.Equals(0f)   ? t.fMaxValue * 0.01f : attackDam;   MaxData.Add( t );
		t.fMaxValue = maxData.Hit;                  t.fNowValue = hitRate.Equals(0f)     ? t.fMaxValue * 0.01f : hitRate;     MaxData.Add( t );
		t.fMaxValue = maxData.AttackSpeed;          t.fNowValue = attackSpeed.Equals(0f) ? t.fMaxValue * 0.01f : attackSpeed; MaxData.Add( t );
		t.fMaxValue = maxData.Critical;             t.fNowValue = criticalRate.Equals(0f)? t.fMaxValue * 0.01f : criticalRate;MaxData.Add( t );
		t.fMaxValue = maxData.MagicA;               t.fNowValue = attackMagic.Equals(0f) ? t.fMaxValue * 0.01f : attackMagic; MaxData.Add( t );
		
		InitData(rad, MaxData, lineWidth, color, usePoint);
	}
	
	/// <summary>
	/// Plots eleven hero stats against the "HERO" maximums, in this order: HP, HP recovery,
	/// critical, dodge, hit, move speed, attack speed, magic defense, magic attack, physical
	/// defense and physical attack.
	/// </summary>
	public	void InitDataForHero(float rad, HeroMng.HeroTable myData, float lineWidth, Color color, bool usePoint)
	{
		Clear();
		
		List<Value>	 MaxData = new List<Value>();
		MaxDataTable.MaxData maxData = MaxDataTable.GetInstance().GetMaxData("HERO");
		Value t = new Value();
		
		t.fMaxValue = maxData.HP;          t.fNowValue = myData.fMAXHP.Equals(0f)      ? t.fMaxValue * 0.01f : myData.fMAXHP;      MaxData.Add( t );
		t.fMaxValue = maxData.HpRecovery;  t.fNowValue = myData.fHpRecovery.Equals(0f) ? t.fMaxValue * 0.01f : myData.fHpRecovery; MaxData.Add( t );
		t.fMaxValue = maxData.Critical;    t.fNowValue = myData.fCriticalrating.Equals(0f) ? t.fMaxValue * 0.01f : myData.fCriticalrating;    MaxData.Add( t );	
		t.fMaxValue = maxData.Dodge;       t.fNowValue = myData.fDodgeRate.Equals(0f) ? t.fMaxValue * 0.01f : myData.fDodgeRate;       MaxData.Add( t );
		t.fMaxValue = maxData.Hit;         t.fNowValue = myData.fHitRate.Equals(0f)   ? t.fMaxValue * 0.01f : myData.fHitRate;         MaxData.Add( t );
		t.fMaxValue = maxData.MoveSpeed;   t.fNowValue = myData.fSpeed.Equals(0f)     ? t.fMaxValue * 0.01f : myData.fSpeed;           MaxData.Add( t );
		t.fMaxValue = maxData.AttackSpeed;

		// 스킬 사용 시 공격속도 up 된 게 영향 끼침
		if (myData.iMoverId == 60109 || myData.iMoverId == 60110 || myData.iMoverId == 60111 || myData.iMoverId == 60217 || myData.iMoverId == 60112 || myData.iMoverId == 60218)
		{
			// For the listed mover ids, a non-zero attack speed is multiplied by 0.476 before
			// plotting; for example, 2.0 is plotted as 0.952.
			t.fNowValue = myData.fAtSpeed.Equals(0f)      ? t.fMaxValue * 0.01f : (myData.fAtSpeed * 0.476f);             MaxData.Add( t );
		}
		else
		{
			t.fNowValue = myData.fAtSpeed.Equals(0f)      ? t.fMaxValue * 0.01f : myData.fAtSpeed;             MaxData.Add( t );
		}
		t.fMaxValue = maxData.MagicD;      t.fNowValue = myData.fSpellDefense.Equals(0f) ? t.fMaxValue * 0.01f : myData.fSpellDefense;    MaxData.Add( t );
		t.fMaxValue = maxData.MagicA;      t.fNowValue = myData.fSpellPower.Equals(0f)   ? t.fMaxValue * 0.01f : myData.fSpellPower;      MaxData.Add( t );
		t.fMaxValue = maxData.PhysicalD;   t.fNowValue = myData.fDF.Equals(0f)           ? t.fMaxValue * 0.01f : myData.fDF;              MaxData.Add( t );
		t.fMaxValue = maxData.PhysicalA;   t.fNowValue = myData.fAP.Equals(0f)           ? t.fMaxValue * 0.01f : myData.fAP;              MaxData.Add( t );
		
		InitData(rad, MaxData, lineWidth, color, usePoint);
	}
	
	/// <summary>
	/// Builds one child GameObject per value, each with a two-vertex LineRenderer sharing this
	/// object's layer, width and color. The vertex positions are filled in afterwards by
	/// SetLinePosition, and DrawPoint reads those positions, so the call order matters.
	/// </summary>
	private	void InitData(float rad, List<Value> valueData, float lineWidth, Color color, bool usePoint)
	{
		m_lRender			= new List<LineRenderer>();
		m_lGO				= new List<GameObject>();
		m_PointPosition		= new List<Vector3>();
		m_NowMaxData		= new List<Value>();
		
		m_fRadius			= rad;
		// m_NowMaxData holds a reference to the caller's list, not a copy, so a later Clear
		// empties that list.
		m_NowMaxData		= valueData;
		m_iInputSize		= m_NowMaxData.Count;
		
		for(int i = 0 ; i < m_iInputSize ; i++)
		{
			GameObject tempGO    = new GameObject("Line" + (i+1).ToString());
			Transform tempTrans  = tempGO.transform;
			
			tempTrans.parent   	    = transform;
			tempTrans.localPosition = Vector3.zero;
			tempTrans.localRotation = Quaternion.identity;
			tempTrans.localScale    = Vector3.one;
			
			tempGO.layer		     = gameObject.layer;
			
			m_lGO.Add(tempGO);
			
			LineRenderer lineRender  = new LineRenderer();
			lineRender				 = tempGO.AddComponent<LineRenderer>();
			
			// 상대좌표 설정
			lineRender.useWorldSpace = false;
			
			lineRender.material            = new Material(Shader.Find("Unlit/Masked Colored"));
			lineRender.material.mainTexture = Resources.Load("line") as Texture;

			// 해당텍스쳐의 색깔 처리
			lineRender.SetColors(color, color);
			
			// 선의 넓이 설정
			lineRender.SetWidth(lineWidth, lineWidth);
			
			lineRender.SetVertexCount(2);
			
			m_lRender.Add(lineRender);
		}
		
		SetLinePosition();
		
		if(usePoint)
		{
			DrawPoint(lineWidth, color);
		}
	}
	
	private	void SetLinePosition()
	{
		// Starts at π/2 so the first stat points straight up; each later stat is 2π/n further
		// counterclockwise. For example, n=5 gives corners at 90°, 162°, 234°, 306° and 18°.
		float angle = Mathf.PI / 2.0f;
		m_fRotateAngle  = (2.0f * Mathf.PI) / m_iInputSize;
	
		for(int i = 0 ; i < m_iInputSize ; i++) 
		{
			// The distance scales linearly with now/max; for example, now 50, max 200 and radius
			// 100 gives 25. A value above its maximum reaches past the radius.
			float  _rad = (m_NowMaxData[i].fNowValue / m_NowMaxData[i].fMaxValue) * m_fRadius;
			
			Vector3 v;
			v.x = Mathf.Cos(angle) * _rad; 
			v.y = Mathf.Sin(angle) * _rad ;
			v.z = -1.0f;
			
			m_PointPosition.Add(v);
			
			angle += m_fRotateAngle;
		}
		
		// Line k joins corner k to corner k+1; the last line, set below, closes the polygon back
		// to corner 0. With a single value, that line starts and ends at the same corner.
		for(int k = 0 ; k < m_iInputSize-1 ; k++)
		{
			m_lRender[k].SetPosition(0, m_PointPosition[k]);
			m_lRender[k].SetPosition(1, m_PointPosition[k+1]);
		}
		
		m_lRender[m_iInputSize-1].SetPosition(0, m_PointPosition[m_iInputSize-1]);
		m_lRender[m_iInputSize-1].SetPosition(1, m_PointPosition[0]);
	}
	
	
	/// <summary>
	/// Adds a square quad under each line object to mark its corner, reusing that line's material
	/// and tinting it with the given color.
	/// </summary>
	private	void DrawPoint(float lineWidth, Color color)
	{
		for(int i = 0 ; i < m_iInputSize ; i++)
		{
			GameObject tempGO    = new GameObject("Point" + (i+1).ToString());
			Transform tempTrans  = tempGO.transform;
			
			tempTrans.parent   			= m_lGO[i].transform;
			tempTrans.localPosition	= Vector3.zero;
			tempTrans.localRotation	= Quaternion.identity;
			tempTrans.localScale		= Vector3.one;

			tempGO.layer		    = gameObject.layer;
			
			MeshFilter   meshFilter = tempGO.AddComponent<MeshFilter>();
			MeshRenderer mr			= tempGO.AddComponent<MeshRenderer>();
			
			mr.material			     = m_lRender[i].material;
			mr.material.mainTexture  = m_lRender[i].material.mainTexture;
			mr.material.color		 = color;
			
			Mesh mesh			= new Mesh();
			// The quad's corners are the chart corner offset by ±lineWidth·1000 in x and y, plus
			// this object's world position, with z shifted by -50. For example, lineWidth 0.01
			// gives a 20-unit square.
			mesh.vertices	    = new Vector3[]{
				new Vector3(transform.position.x+m_PointPosition[i].x-lineWidth*1000.0f,
				            transform.position.y+m_PointPosition[i].y+lineWidth*1000.0f,
				            transform.position.z+m_PointPosition[i].z-50.0f),
				
				new Vector3(transform.position.x+m_PointPosition[i].x+lineWidth*1000.0f,
				            transform.position.y+m_PointPosition[i].y+lineWidth*1000.0f,
				            transform.position.z+m_PointPosition[i].z-50.0f),
				
				new Vector3(transform.position.x+m_PointPosition[i].x-lineWidth*1000.0f,
				            transform.position.y+m_PointPosition[i].y-lineWidth*1000.0f,
				            transform.position.z+m_PointPosition[i].z-50.0f),
				
				new Vector3(transform.position.x+m_PointPosition[i].x+lineWidth*1000.0f,
				            transform.position.y+m_PointPosition[i].y-lineWidth*1000.0f,
				            transform.position.z+m_PointPosition[i].z-50.0f)
				                    
			};
			
			mesh.uv					= new Vector2[]{
				new Vector2 (0,1),
				new Vector2 (1,1),
				new Vector2 (0,0),
				new Vector2 (1,0)
			};
			
			// Two triangles, 0-1-2 and 2-1-3, cover the square; the UVs above map the whole
			// texture onto it.
			mesh.triangles = new int[] { 
				0, 1,2,
				2,1,3
			};

			mesh.RecalculateNormals();
			meshFilter.sharedMesh		= mesh;
			
			mesh.RecalculateBounds();
		}
		
	}
	
	
	private	void Destroy()
	{
		Clear();
	}
	
	
	
	/// <summary>
	/// Releases what InitData built: it empties and nulls the data lists and destroys each line
	/// renderer and child object through NGUITools. The point quads go with their parent line
	/// objects. Each list is checked for null first, so calling this before any init, or twice,
	/// does nothing extra.
	/// </summary>
	private	void Clear()
	{
		if(m_PointPosition != null)
		{
			m_PointPosition.Clear();
			m_PointPosition = null;
		}
		
		if(m_NowMaxData != null)
		{
			m_NowMaxData.Clear();
			m_NowMaxData = null;
		}
		
		if(m_lRender != null)
		{
			foreach( LineRenderer lRender in m_lRender)
			{
				NGUITools.Destroy(lRender);
			}
			
			m_lRender.Clear();
			m_lRender = null;
		}
		
		if(m_lGO != null)
		{
			foreach ( GameObject go in m_lGO )
			{
				NGUITools.Destroy(go);
			}
				
			m_lGO.Clear();
			m_lGO = null;
		}
	}
}
