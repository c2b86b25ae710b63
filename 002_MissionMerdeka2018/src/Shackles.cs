using UnityEngine;

/// <summary>
/// The shackle thrown in pairs by Inu's ShacklesGadget; it flies and hits as a plain projectile.
/// </summary>
public class Shackles : Projectile
{
}
