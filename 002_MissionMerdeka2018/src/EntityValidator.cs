/*
 * Decides whether an object counts as an allowed entity. It checks the object's layer against a
 * mask and its tag, or a disguise's fake tag, against a deny list. It can also raise a success or
 * failure UnityEvent for each check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EntityValidator : MonoBehaviour
{
    public UnityEvent onValidationSucceeded;
    public UnityEvent onValidationFailed;
    public List<EntityTag> invalidEntityTags;
    public bool ignoreDisguisedEntity;
    public bool invokeValidationEvents;
    /// <summary>
    /// -1 sets every bit, so by default every layer passes.
    /// </summary>
    public LayerMask validObjectsLayers = -1;

    /// <summary>
    /// Objects without an Entity component are rejected without raising either validation event.
    /// </summary>
    public bool IsValidEntity(GameObject target)
	{
		Entity entity = target.GetComponent<Entity>();
		if(entity==null)
			return false;

		return IsValidEntity(entity);
	}

	public bool IsValidEntity(Entity entity)
	{
		var result = Validate(entity);

		if(invokeValidationEvents)
			{
				if(result){
					if(onValidationSucceeded != null)
						onValidationSucceeded.Invoke();
				}else{
					if(onValidationFailed != null)
						onValidationFailed.Invoke();
				}
			}

		return result;
	}

	private bool Validate(Entity entity){
		if(!LayerHelper.ContainsLayer(validObjectsLayers, entity.gameObject.layer))
			return false;

		var entityTag = entity.entityTag;
        // Unless ignoreDisguisedEntity is set, a DisguiseIdentity replaces the real tag, so a
        // disguised entity passes or fails as the tag it pretends to have.
        if (!ignoreDisguisedEntity)
        {
            var disguiseIdentity = entity.GetComponent<DisguiseIdentity>();
            if (disguiseIdentity != null)
            {
                entityTag = disguiseIdentity.fakeEntityTag;
            }
        }

        if (invalidEntityTags != null && invalidEntityTags.Contains(entityTag))
            return false;

		return true;
	}
}
