/*
 * Stores an editable list of Entity references on a GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class EntityGroup : MonoBehaviour
{
    public List<Entity> entities = new List<Entity>();
}
