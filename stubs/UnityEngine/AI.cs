// Stand-in for the Unity engine (UnityEngine.AI): NavMeshAgent, a component that only carries its enabled
// state. Not the real engine.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
    }
}
