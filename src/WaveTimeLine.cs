/*
 * Tracks the creeps of one subwave and slides a UI marker along a timeline to show their progress.
 * Creeps join through UpdateUnitList, and the first one added becomes CurrentCreep. OnClearUnit
 * removes creeps and hands CurrentCreep to the oldest remaining one. While a creep is current,
 * UpdatePos places the marker right of the milestone in proportion to path progress; otherwise
 * UpdatePosWait queues it left of the milestone. Init must run before either update, because it
 * caches the milestone and the timeline width.
 */
using TDTK;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WaveTimeLine
{
    public SubWave subWave;
    public UnitCreep CurrentCreep;
    public GameObject TimelineObject;
    public int UnitNumber;
    public bool DoneSpawned;
    public Transform TimeLine;
    public Transform milestone;
    float  lengthTimeline;
    float pathdistance;
    /// <summary>
    /// Kept in insertion order, so index 0 is always the next CurrentCreep.
    /// </summary>
    public List<UnitCreep> UnitList = new List<UnitCreep>();
    private float speed = 40;
    private float speedWait = 20;
    private float distanceXperObj = 50;
    
    public void Init(Transform _TimeLine,Transform _milestone)
    {
        this.TimeLine = _TimeLine;
        this.milestone = _milestone;
        // Half of this width is the full travel span used by UpdatePos.
        lengthTimeline = TimeLine.GetComponent<RectTransform>().rect.width;
    }

    public void UpdateUnitList(UnitCreep creep)
    {
        UnitList.Add(creep);
        if(CurrentCreep==null)
        {
            CurrentCreep = creep;
        }
    }

    public bool OnClearUnit(UnitCreep creep)
    {
        for (int i = 0; i < UnitList.Count; i++)
        {
            if (creep == UnitList[i])
            {
                UnitList.RemoveAt(i);
                if (UnitList.Count > 0)
                {
                    // The current creep is replaced only when it is the one removed.
                    if(CurrentCreep!=null&&creep.GetInstanceID()==CurrentCreep.GetInstanceID())
                    {
                        CurrentCreep = UnitList[0];
                    }
                }
                else
                {
                    Destroy();
                }
                return true;
            }
        }
        return false;
    }

    public void UpdatePos()
    {
        if(CurrentCreep==null)
        {
            return;
        }
        if(UnitList.Count==0)
        {
            return;
        }

        if (subWave == null)
            return;

        float distDmg = CurrentCreep.GetDistFromDestination();
        
        if (subWave == null)
            return;

        if (pathdistance!=subWave.path.GetPathDistance(1))
        {
            pathdistance = subWave.path.GetPathDistance(1);
        }

        // Fraction of the path covered; for example, a path of 100 with 25 left gives 0.75, which
        // is 150 units right of the milestone on a 400-wide timeline.
        float distRateDmg = (pathdistance - distDmg)/pathdistance;
        Vector3 pos = milestone.localPosition + new Vector3((lengthTimeline / 2) * distRateDmg, 0, 0);
        if(pos!=TimelineObject.transform.localPosition)
        {
            // MoveTowards caps each step at speed times deltaTime, so the marker glides instead of
            // jumping.
            TimelineObject.transform.localPosition = Vector3.MoveTowards(TimelineObject.transform.localPosition, pos, Time.deltaTime * speed);
        }
    }

    public void UpdatePosWait(int index, int currentID)
    {
        if(CurrentCreep!=null)
        {
            return;
        }
        Vector3 posCur = TimelineObject.transform.localPosition;

        // For example, index 3 with currentID 1 gives (3-1-1)*50 = 50 units left of the milestone,
        // while index currentID+1 sits exactly on it.
        Vector3 posTarget = milestone.localPosition - new Vector3((index - currentID-1) * distanceXperObj, 0, 0);
        
        if (posTarget != posCur)
        {
            TimelineObject.transform.localPosition = Vector3.MoveTowards(TimelineObject.transform.localPosition, posTarget, Time.deltaTime * speedWait);
        }
    }

    public void Destroy()
    {
        UnitList.Clear();
    }
}
