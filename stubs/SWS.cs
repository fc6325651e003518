// Stand-in for SWS (Simple Waypoint System): PathManager holds a path's waypoints and splineMove
// moves its object along them at its speed, looping, from waypoint startPoint.
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;
    }

    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public int startPoint;
        /// <summary>Walk to the start waypoint first; otherwise StartMove places the object on it.</summary>
        public bool moveToPath;
        public float speed = 4f;

        bool moving;
        int next;
        float pausedUntil;

        public void StartMove()
        {
            next = startPoint;
            if (!moveToPath)
                transform.position = pathContainer.waypoints[next].position;
            moving = true;
        }

        /// <summary>Holds the object for that many seconds of game time.</summary>
        public void Pause(float seconds) => pausedUntil = Time.time + seconds;
        public void Resume() => pausedUntil = 0;
        public void ChangeSpeed(float value) => speed = value;

        void Update()
        {
            if (!moving || Time.time < pausedUntil)
                return;
            var target = pathContainer.waypoints[next].position;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            if (Vector3.Distance(transform.position, target) == 0)
                next = (next + 1) % pathContainer.waypoints.Length;
        }
    }
}
