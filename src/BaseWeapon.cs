/*
 * Base weapon holding a WeaponItem config; Attack does nothing by default.
 */
using UnityEngine;

public class BaseWeapon{
	public WeaponItem weaponItem;
	public BaseWeapon(){}
	
	public virtual void Attack(){		
	}
}
