/*
 * PlayerActionController subclass that adds no members and inherits all of its behaviour.
 */
using UnityEngine;

public class RobotActionController : PlayerActionController
{
}
