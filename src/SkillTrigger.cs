/*
 * A UnitTrigger subclass that declares no members of its own.
 */
using UnityEngine;

public class SkillTrigger : UnitTrigger
{
}
