/*
 * A GridHandler subclass that declares no members of its own.
 */
using UnityEngine;

public class ModelGridHandler : GridHandler
{
}
