/*
 * A UnitTrigger that also carries a reference to its Role.
 */
using UnityEngine;

public class RoleTrigger : UnitTrigger
{
    public Role Role;

}
