// Stand-in for the TDTK tower-defence toolkit's SubWave, PathTD and UnitCreep (the toolkit can't be had here): a wave's path of waypoints and creeps that measure what is left of it; nothing moves by itself.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TDTK
{
    [Serializable]
    public class SubWave
    {
        public PathTD path;
    }

    public class PathTD : MonoBehaviour
    {
        public List<Transform> waypoints = new List<Transform>();

        /// <summary>
        /// Length of the path from the leg that ends at waypoint startWaypoint to the end; creeps spawn at waypoint 0,
        /// so GetPathDistance(1) is the whole path.
        /// </summary>
        public float GetPathDistance(int startWaypoint)
        {
            float dist = 0;
            for (int i = startWaypoint; i < waypoints.Count; i++)
                dist += Vector3.Distance(waypoints[i - 1].position, waypoints[i].position);
            return dist;
        }
    }

    public class UnitCreep : MonoBehaviour
    {
        public PathTD path;
        /// <summary>The waypoint the creep heads for; 1 at the spawn.</summary>
        public int waypointID = 1;

        public float GetDistFromDestination()
        {
            return Vector3.Distance(transform.position, path.waypoints[waypointID].position) + path.GetPathDistance(waypointID + 1);
        }
    }
}
