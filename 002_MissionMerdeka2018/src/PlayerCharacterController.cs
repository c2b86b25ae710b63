/*
 * Player character controller that adds nothing to EntityCharacterController.
 */
using UnityEngine;


public class PlayerCharacterController : EntityCharacterController 
{
}
