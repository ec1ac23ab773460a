/*
 * Keeps track of placed gear objects by small integer handles. Each Info record pairs a gear
 * GameObject with its handle, an x position and a grade, and GearIDMng records which handles from
 * 0 to 29 are in use. Callers get a free handle from CreateHandle and then register it with Add,
 * which stores the record and marks the handle as used. CreateHandle alone reserves nothing, so
 * two calls with no Add between them return the same number. Removing a gear by object or by
 * handle frees its handle, and lookups return null or -1 when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GearInfo
{
    public class CGearInfo
    {
        public List<Info> gearList = new List<Info>();
        private GearIDMng m_GearHanelMng = new GearIDMng();


        public class Info
        {
            public GameObject m_Gear;

            float m_fPosX;
            int m_handle;
            int m_iGrade;

            public Info()
            {                
            }

            public void SetInfo(GameObject obj, int handle, float posX, int grade)
            {
                m_Gear = obj;
                m_handle = handle;
                m_fPosX = posX;
                m_iGrade = grade;
            }

            public int GetHandle()
            {
                return m_handle;
            }

            public void ChangePos(float xPos)
            {
                m_fPosX = xPos;
            }

            public GameObject GetGearObj()
            {
                return m_Gear;
            }

            /// <summary>
            /// Marks the gear completed when an IGear component is present; gears without one are
            /// left as they are.
            /// </summary>
            public void RestoreState()
            {
                if (m_Gear.GetComponent<IGear>())
                    m_Gear.GetComponent<IGear>().SetCompleted();                
            }

            public int GetGridCount()
            {
                return m_Gear.GetComponent<IGear>().GetGridWidth();
            }
        }


        /// <summary>
        /// Records the gear and marks its handle as used; if the handle is already taken, GearIDMng
        /// only logs it, while the list still gains the new record.
        /// </summary>
        public void Add(GameObject obj, int handle, float posX, int grade)
        {
            Info info = new Info();
            info.SetInfo(obj, handle, posX, grade);

            gearList.Add(info);
            m_GearHanelMng.AddHandle(handle);
        }


        /// <summary>
        /// 기어 삭제
        /// </summary>
        /// <param name="obj"> 삭제하고자 하는 기어</param>
        public void RemoveGear(GameObject obj)
        {
            // Only the first record holding this object is removed, and its handle is freed at the
            // same time.
            int index = -1;
            for (int i = 0; i < gearList.Count; i++)
            {
                if (gearList[i].GetGearObj() == obj)
                {
                    index = i;
                    m_GearHanelMng.RemoveHandle(gearList[i].GetHandle());
                    break;
                }
            }
            if (index != -1)
                gearList.RemoveAt(index);
            else
                Debug.Log("GearInfo.Remove :: 기어 id 오류");
        }


        /// <summary>
        /// 기어 삭제
        /// </summary>
        /// <param name="handle"> 삭제하고자 하는 기어의 핸들</param>
        public void RemoveGear(int handle)
        {
            for (int i = 0; i < gearList.Count; i++)
            {
                if (gearList[i].GetHandle() == handle)
                {
                    // The handle is freed even when the gear object has already been destroyed;
                    // only a live object is cleared.
                    m_GearHanelMng.RemoveHandle(gearList[i].GetHandle());
                    if(gearList[i].GetGearObj())
                    {
                        gearList[i].GetGearObj().transform.GetComponent<IGear>().SetClear();
                    }
                    gearList.Remove(gearList[i]);
                    break;
                }
            }
        }


        /// <summary>
        /// 기어 갯수
        /// </summary>
        public int GetCount()
        {
            return gearList.Count;
        }


        /// <summary>
        /// 핸들에 따른 기어 오브젝트 반환
        /// </summary>
        public GameObject GetGearObj(int handle)
        {
            // Returns the first gear with a matching handle, or null when none matches or the loop
            // throws.
            try
            {
                foreach (Info info in gearList)
                {
                    if (info.GetHandle() == handle)
                    {
                        return info.GetGearObj();
                    }
                }
                return null;
            }
            catch
            {
                Debug.Log("GearInfo.GetGearObj :: Error");
                return null;
            }
        }


        /// <summary>
        /// 기어 핸들 얻기
        /// </summary>
        public int GetGearHandle(GameObject obj)
        {
            foreach (Info info in gearList)
            {
                if (info.m_Gear == obj)
                {
                    return info.GetHandle();
                }
            }
            // -1 means the object is not registered.
            return -1;
        }


        public void RepositionGear(int handle, int xPos)
        {
            for (int i = 0; i < gearList.Count; i++)
            {
                if (gearList[i].GetHandle() == handle)
                {
                    // The int position is stored at a scale of one hundredth, so 250 becomes 2.5,
                    // and the gear is then marked completed again.
                    gearList[i].ChangePos(xPos * 0.01f);
                    gearList[i].RestoreState();
                    return;
                }
            }
        }

        public int CreateHandle()
        {
            return m_GearHanelMng.CreateHandle();
        }
    }


    public class GearIDMng
    {
        /// <summary>
        /// Handles are the integers 0 to 29, so at most 30 gears can hold a handle at once.
        /// </summary>
        private const int       MAX_HANDLE   = 30;
        private const int       INVALID_HANDLE = -1;
        /// <summary>
        /// Used as a set: a key marks a taken handle, and the value simply repeats it.
        /// </summary>
        private Dictionary<int, int> m_dicID = new Dictionary<int, int>();

        public GearIDMng()
        {

        }

        public int CreateHandle()
        {
            int resultID = INVALID_HANDLE;

            // Returns the lowest free handle; for example, with 0 and 1 taken and 2 free it
            // returns 2. With all 30 taken it returns INVALID_HANDLE.
            for (int i = 0; i < MAX_HANDLE; i++)
            {
                if (!m_dicID.ContainsKey(i))
                {
                    resultID = i;
                    break;
                }
            }
            return resultID;
        }

        public void AddHandle(int handle)
        {
            try
            {
                // Dictionary.Add throws on a duplicate key, so a handle registered twice is logged
                // and the existing entry is kept.
                m_dicID.Add(handle, handle);
            }
            catch
            {
                Debug.Log("GearIDMng.SetID() :: error Set ID");
            }
        }

        public void RemoveHandle(int handle)
        {
            // Removing a handle that is not present does nothing.
            m_dicID.Remove(handle);
        }
    }
}
