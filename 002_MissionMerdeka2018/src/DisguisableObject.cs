/*
 * Tags an object with a disguise id and an inspector-editable flag, true by default, that
 * IDisguisable readers check.
 */
using UnityEngine;

public class DisguisableObject : MonoBehaviour, IDisguisable {

	public DisguisableEntityId id;

    [SerializeField]
    private bool _isDisguisable = true;
    public bool isDisguisable {
        get {
            return this._isDisguisable;
        }
        set {
            this._isDisguisable = value;
        }
    }
}
