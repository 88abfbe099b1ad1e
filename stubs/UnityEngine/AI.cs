// Stand-in for the Unity engine (UnityEngine.AI): NavMeshAgent, a component with only its enabled state. Not the real engine.
namespace UnityEngine.AI;

public class NavMeshAgent : Behaviour { }
