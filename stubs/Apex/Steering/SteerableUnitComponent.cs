// Replacement for the path-finding plug-in: moves a unit along its grid path, facing its way.
using Apex.PathFinding;
using Apex.WorldGeometry;
using UnityEngine;

namespace Apex.Steering
{
    /// <summary>
    /// Walks the unit along its waypoints at maxSpeed (world units a second), keeping its height.
    /// speed is the current speed: maxSpeed while it has waypoints and is enabled, else 0.
    /// </summary>
    public class SteerableUnitComponent : MonoBehaviour
    {
        public float maxSpeed = 3f;

        private readonly Path path = new Path();

        public float speed
        {
            get { return enabled && path.Count > 0 ? maxSpeed : 0f; }
        }

        /// <summary>
        /// Plans a path to the position on the registered grid; append adds it after the current path
        /// (planned from its end), otherwise it replaces it. Without a route the unit stays.
        /// </summary>
        public void MoveTo(Vector3 position, bool append)
        {
            Vector3 from = append && path.Count > 0 ? path[path.Count - 1] : transform.position;
            if (!append)
            {
                path.Clear();
            }
            GridComponent grid = GridManager.instance.grid;
            Path route = grid == null ? null : grid.FindPath(from, position);
            if (route != null)
            {
                path.AddRange(route);
            }
        }

        public void Stop()
        {
            path.Clear();
        }

        private void Update()
        {
            Vector3 pos = transform.position;
            float step = maxSpeed * Time.deltaTime;
            while (step > 0f && path.Count > 0)
            {
                Vector3 target = new Vector3(path[0].x, pos.y, path[0].z);
                float distance = Vector3.Distance(pos, target);
                if (distance > 0f)
                {
                    transform.rotation = Quaternion.LookRotation(target - pos);
                }
                pos = Vector3.MoveTowards(pos, target, step);
                step -= distance;
                if (step >= 0f)
                {
                    path.RemoveAt(0);
                }
            }
            transform.position = pos;
        }
    }
}
