/*
 * Tracks the time left on rented heroes, keyed by handle. LateUpdate adds up wall-clock
 * milliseconds between frames and, once more than a second has built up, subtracts the whole
 * seconds from each hero. Expired heroes are removed through HeroMng.RemoveRentHero and dropped
 * from the list after the loop. A hero with a floor number pushes its remaining seconds to that
 * floor's time label.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroRentMng : MonoBehaviour
{
    class RentHero
    {
        int remainSec;
        int heroHandle;
        System.DateTime startTime;

        Floor floor;
        int floorNum = -1;


        public RentHero()
        {
        }

        public void SetRentHero(int _handle, int _remainSec, int _floorNum)
        {
            heroHandle = _handle;
            startTime = System.DateTime.Now;
            remainSec = _remainSec;
            floorNum = _floorNum;
        }

        /// <summary>
        /// Subtracts first, then decides. For example, remainSec 5 with sec 2 leaves 3, updates the
        /// label and returns false. A result of 0 or less returns true and skips the label.
        /// </summary>
        public bool IsExpiredHero(int sec)
        {
            remainSec -= sec;

            if (remainSec > 0)
            {
                if (floorNum != -1)
                {
                    // The floor is looked up lazily and cached. If the lookup finds nothing, it is
                    // retried on the next tick.
                    if (floor == null)
                    {
                        floor = Floor.GetFloorByStair(floorNum);
                    }

                    if (floor)
                    {
                        floor.GetComponent<Floor>().SetTimeLabel(remainSec);
                    }
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        public int GetHandle()
        {
            return heroHandle;
        }

        public int GetRemainSec()
        {
            return remainSec;
        }

        /// <summary>
        /// -1 detaches the hero from any floor. Any other value looks up that floor immediately.
        /// </summary>
        public void SetFloorNum(int _floorNum)
        {
            floorNum = _floorNum;


            if (floorNum == -1)
            {
                floor = null;
            }
            else
            {
                floor = Floor.GetFloorByStair(_floorNum);
            }
        }
    }

    static HeroRentMng instance;
    public static HeroRentMng GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(HeroRentMng)) as HeroRentMng;

            if (!instance)
                Debug.LogError("There needs to be one active HeroRentMng script on a GameObject in your scene.");
        }
        return instance;
    }

    double m_AccTime;
    System.DateTime m_pivotTime;
    System.DateTime m_now;

    Dictionary<int, RentHero> m_RentList = new Dictionary<int, RentHero>();

    public void AddRentHero(int handle, int remainSec, int floorNum)
    {

        // An existing handle has its timer restarted rather than a second entry added.
        if (m_RentList.ContainsKey(handle))
        {
            m_RentList[handle].SetRentHero(handle, remainSec, floorNum);
        }
        else
        {
            RentHero rt = new RentHero();

            rt.SetRentHero(handle, remainSec, floorNum);

            m_RentList.Add(handle, rt);

            // On the first entry, the pivot is reset so that the time spent while the list was
            // empty is not counted.
            if (m_RentList.Count == 1)
            {
                m_pivotTime = System.DateTime.Now;
            }
        }
    }

    public void SetFloorNum(int handle, int floorNum)
    {
        if (m_RentList.ContainsKey(handle))
        {
            m_RentList[handle].SetFloorNum(floorNum);
        }        
    }

    public void LateUpdate()
    {
        if (m_RentList.Count > 0)
        {
            m_now = System.DateTime.Now;

            System.TimeSpan ts = m_now - m_pivotTime;
            
            // Moving the pivot every frame means each frame adds only its own elapsed time.
            m_pivotTime = m_now;

            m_AccTime += ts.TotalMilliseconds;

            if (m_AccTime > 1000.0f)
            {
                // For example, 2350 ms gives sec = 2, and the remaining 350 ms is carried to later
                // frames.
                int sec = (int)(m_AccTime / 1000);

                m_AccTime -= sec * 1000;

                // Expired keys are collected and removed after the loop, because removing from a
                // Dictionary while enumerating it throws.
                List<int> expired = new List<int>();

                foreach (KeyValuePair<int, RentHero> pair in m_RentList)
                {
                    if (pair.Value.IsExpiredHero(sec))
                    {
                        HeroMng.GetInstance().RemoveRentHero(pair.Value.GetHandle());
                        
                        expired.Add(pair.Key);
                    }
                }

                foreach (int key in expired)
                {
                    m_RentList.Remove(key);
                }
            }
        }
    }

    public int GetRemainSec(int handle)
    {
        if (m_RentList.ContainsKey(handle))
        {
            return m_RentList[handle].GetRemainSec();
        }

        // -1 means the handle is unknown, which includes heroes already removed on expiry.
        return -1;
    }
}
