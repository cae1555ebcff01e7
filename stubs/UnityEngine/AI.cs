// Stand-in for the Unity engine's navigation (UnityEngine.AI): a NavMeshAgent holds what is set.
// There is no baked mesh: the agent stands on an open plane and its path runs straight from where it
// is to its destination; each frame the player loop moves the object along it at the agent's speed,
// up to the stopping distance, unless the agent is stopped or does not update the position.
namespace UnityEngine.AI
{
    public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        public bool autoRepath = true;
        public bool updatePosition = true;
        public bool updateRotation = true;
        public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;

        public bool isStopped { get; set; }
        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public NavMeshPath path { get; private set; } = new NavMeshPath();
        public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }

        public bool SetDestination(Vector3 target)
        {
            path = new NavMeshPath { corners = new[] { transform.position, target } };
            return true;
        }
        public void ResetPath() { path = new NavMeshPath(); }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; ResetPath(); return true; }

        internal void Step(float deltaTime)
        {
            if (isStopped || !updatePosition || path.corners.Length < 2) return;
            Vector3 target = path.corners[path.corners.Length - 1], to = target - transform.position;
            float move = Mathf.Min(speed * deltaTime, to.magnitude - stoppingDistance);
            if (move > 0f) transform.position += to.normalized * move;
            path.corners[0] = transform.position;
        }
    }
}
