// Stand-in for Unity's NavMeshAgent and SceneManager. The agent walks in a straight line, on its
// own height, toward its destination at its speed unless stopped; there is no navigation mesh.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        [NonSerialized] Vector3 m_Destination;
        [NonSerialized] bool hasPath;
        public Vector3 velocity { get; private set; }
        public bool pathPending => false;
        public Vector3 destination { get => m_Destination; set { m_Destination = value; hasPath = true; } }
        public float remainingDistance
        {
            get
            {
                if (!hasPath) return 0;
                var d = m_Destination - transform.position;
                return new Vector3(d.x, 0, d.z).magnitude;
            }
        }
        internal override void EngineFrame(float dt)
        {
            velocity = Vector3.zero;
            if (!enabled || !hasPath || isStopped || dt <= 0) return;
            var from = transform.position;
            var to = new Vector3(m_Destination.x, from.y, m_Destination.z);
            transform.position = Vector3.MoveTowards(from, to, speed * dt);
            velocity = (transform.position - from) / dt;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame: what is not kept is destroyed, then the scene is built.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
    }
}
