// Stand-in for the UFPS asset, not the asset itself: the vp_* classes that this project's scripts
// call, written from those calls. Compiled into the game's assembly, as the asset is in Unity.
using System.Collections.Generic;
using UnityEngine;

// A state of the player that is on or off.
public class vp_Activity
{
    public bool Active;
}

public class vp_Value<V>
{
    public V Value;

    public vp_Value(V value) { Value = value; }

    public V Get() => Value;
}

// The text sent to the player's HUD; the console stands in for the screen.
public class vp_Message<V>
{
    public V LastSent;

    public void Send(V value)
    {
        LastSent = value;
        Debug.Log("HUD: " + value);
    }
}

public class vp_FPPlayerEventHandler : MonoBehaviour
{
    public vp_Activity Dead = new vp_Activity();
    public vp_Activity Zoom = new vp_Activity();
    public vp_Activity Crouch = new vp_Activity();
    public vp_Value<bool> IsFirstPerson = new vp_Value<bool>(true);
    public vp_Message<string> HUDText = new vp_Message<string>();
    private readonly List<object> registered = new List<object>();

    public void Register(object target) => registered.Add(target);

    public void Unregister(object target) => registered.Remove(target);
}

public class vp_FPCamera : MonoBehaviour
{
    public float ZoomOffset;
}

public class vp_DamageInfo
{
    public float Damage;

    public vp_DamageInfo(float damage)
    {
        Damage = damage;
    }
}

// Fires at its rate along its forward from its position plus the fire point fix; the collider it
// hits gets the Damage message.
public class vp_Shooter : MonoBehaviour
{
    public float ProjectileFiringRate = 0.3f;
    public float ProjectileDamage = 0.25f;
    public float ProjectileRange = 100;
    private Vector3 firePointFix;
    private float nextFireTime;

    public void setFirePointFix(Vector3 fix)
    {
        firePointFix = fix;
    }

    public bool TryFire()
    {
        if (Time.time < nextFireTime) return false;
        nextFireTime = Time.time + ProjectileFiringRate;
        RaycastHit hit;
        if (Physics.Raycast(new Ray(transform.position + firePointFix, transform.forward), out hit, ProjectileRange))
            hit.collider.SendMessage("Damage", new vp_DamageInfo(ProjectileDamage), SendMessageOptions.DontRequireReceiver);
        return true;
    }
}

// Takes damage off its health and at zero sends Die to its object, once.
public class vp_DamageHandler : MonoBehaviour
{
    public float MaxHealth = 1;
    public float CurrentHealth;

    void Awake()
    {
        CurrentHealth = MaxHealth;
    }

    public void Damage(vp_DamageInfo damageInfo)
    {
        if (CurrentHealth <= 0) return;
        CurrentHealth -= damageInfo.Damage;
        if (CurrentHealth <= 0) SendMessage("Die");
    }
}

public static class vp_TimeUtility
{
    // A pause stops game time.
    public static bool Paused
    {
        get => Time.timeScale == 0;
        set => Time.timeScale = value ? 0 : 1;
    }
}

public class vp_Respawner : MonoBehaviour
{
}
