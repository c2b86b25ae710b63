/*
 * Model component that adds an anchor transform for grabbed objects.
 */
using UnityEngine;

public class PlayerModel : EntityModel
{
    public Transform grabbableObjectPlaceholder;
}
