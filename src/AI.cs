/*
 * Binds a Role to the NavMeshAgent on its model; InitRole must run before Agent or Role is read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
public class AI
{
    public Role Role;
    public NavMeshAgent Agent;
    public Role Target;
    public List<Vector3> Pos;
    public void InitRole(Role role)
    {
        Role = role;
        Agent = role.Model.GetComponent<NavMeshAgent>();
    }
    void Update()
    {
      
    }
}
