/*
 * Switches and loads the player's weapons from the weapon table: GetWeapon keeps one cached
 * instance per type in static fields, and ChangeaWeapon unloads the current gun, picks the next
 * table row for the chosen type and pushes it to the player controller and UI. Missiles are loaded
 * into a separate player slot without touching the current gun. Table ids are the weapon type's
 * numeric value times 1000 plus the level. CleraWeapon drops the cache, so the next GetWeapon
 * builds fresh instances with no weapon item.
 */
using UnityEngine;

public class WeaponController
{
    public static BasicsWeapon MachineGun1 = null;
    public static BasicsWeapon MachineGun2;
    public static RedLaserWeapon LaserGun;
    public static MissileWeapon missile;
    public static WeaponType previousType;
    /// <summary>
    /// 获取不同的武器
    /// </summary>
    /// <param name="type">武器类型</param>
    /// <returns></returns>
    public static BaseWeapon GetWeapon(WeaponType type)
    {
        switch (type)
        {
            case WeaponType.MachineGun1:
                if (MachineGun1 == null)
                {
                   
                    MachineGun1 = new BasicsWeapon(new BaseWeapon());
                }
                return MachineGun1;
            case WeaponType.MachineGun2:
                if (MachineGun2 == null)
                {
                    MachineGun2 = new BasicsWeapon(new BaseWeapon());
                }
                return MachineGun2;
            case WeaponType.LaserGun:
                if (LaserGun == null)
                {
                    LaserGun = new RedLaserWeapon(new BaseWeapon());
                }
                return LaserGun;
            case WeaponType.Missile:
                if (missile == null)
                {
                    missile = new MissileWeapon(new BaseWeapon());
                }
                return missile;
            // Types without a cached slot get a new, uncached machine-gun style weapon on each
            // call.
            default:
                return new BasicsWeapon(new BaseWeapon());
        }
    }
    /// <summary>
    /// 清理所有的武器
    /// </summary>
    public static void CleraWeapon()
    {
        MachineGun1 = null;
        MachineGun2 = null;
        LaserGun = null;
        missile = null;
    }

    public static BaseWeapon InitData(WeaponType type)
    {
        // First-level row; for example, a type whose enum value is 2 maps to id 2001.
        int id = (int)type * 1000 + 1;
        WeaponItem item = GlobalConfig._WeaponData.GetItemByID(id);
        if (item == null)
        {
            Debug.LogError("weapon id:" + id + " is null");
        }
        BaseWeapon weapon = GetWeapon(item.type);
        weapon.weaponItem = item;
        return weapon;
    }
    /// <summary>
    /// 武器更换
    /// </summary>
    /// <param name="type"></param>
    public static void ChangeaWeapon(WeaponType type,bool isRest=false)
    {
        if (type == WeaponType.None)
        {
            type = WeaponType.MachineGun1;
        }
        // Missiles go into their own slot and return early, leaving the current gun, its sound and
        // its UI as they are.
        if (type == WeaponType.Missile)
        {
            LoadedMissile(WeaponType.Missile);
            return;
        }
      
        UnLoadCurrentWeapon();        
        AudioManager.Instance.ClearFireClip();
        BaseWeapon weapon = GetWeapon(type);
        // With isRest set, the cached weapon keeps its current row, and only the grade sound, the
        // player and the UI are refreshed.
        if (!isRest)
        {
            int id = 0;
            if (weapon.weaponItem == null)
            {
                weapon = InitData(type);
            }
            else
            {
                int level = 1;
                // A nonzero nextLevel means one more level exists: a level 2 weapon with nextLevel
                // set loads id type*1000+3, while at the top level the same row is reloaded.
                if (weapon.weaponItem.nextLevel != 0)
                {
                    level = weapon.weaponItem.level + 1;
                }
                else
                {
                    level = weapon.weaponItem.level;
                }
                if (weapon.weaponItem.type != WeaponType.LaserGun)
                {

                    id = (int)type * 1000 + level;
                }
                else
                {
                    // The laser always uses this fixed row, whatever its level.
                    id = 3001;
                }
                WeaponItem item = GlobalConfig._WeaponData.GetItemByID(id);
                if (item == null)
                {
                    Debug.Log("WeaponItem:" + id + " is null");
                }
                weapon.weaponItem = item;
            }
        }

        AudioManager.Instance.PlayAudio("Sounds/" + weapon.weaponItem.gradeSound);
        DemoPlayerController.instance.weapon = weapon;
        DemoPlayerController.instance.ShowWeaponLevel(weapon.weaponItem.level);
        DemoPlayerController.instance.ShowWeaponCrossHair(weapon.weaponItem.crossHair);
    
        if (type == WeaponType.LaserGun)
        {
            DemoPlayerController.instance.StopShakeGun();
            DemoPlayerController.instance.Countdown();
        }
        else
        {
            // Laser switches leave previousType unchanged, so it keeps the last non-laser type
            // chosen here.
            previousType=type;
            DemoPlayerController.instance.StartShakeGun();
        }
        DemoPlayerController.instance.selfUI.PlayWeaponEffect(type);
    }
    /// <summary>
    /// 导弹武器 特殊处理
    /// </summary>
    /// <param name="type"></param>
    static void LoadedMissile(WeaponType type=WeaponType. Missile)
    {
        // A first pickup creates the missile weapon at level 1; later pickups move up a level
        // while a next level exists, and each pickup replaces the weapon item with the row for
        // that level.
        int level = 1;
        if (DemoPlayerController.instance.missile != null)
        {
            if (DemoPlayerController.instance.missile.weaponItem.nextLevel != 0)
            {
                level = DemoPlayerController.instance.missile.weaponItem.level + 1;
            }
            else
            {
                level = DemoPlayerController.instance.missile.weaponItem.level;
            }
        }
        else
        {
            DemoPlayerController.instance.missile = WeaponController.GetWeapon(type);
        }
        int id = (int)type * 1000 + level;
        WeaponItem item = GlobalConfig.Clone<WeaponItem>(GlobalConfig._WeaponData.GetItemByID(id));
        if (item == null)
        {
            Debug.Log("WeaponItem: 4001 is null");
        }
        DemoPlayerController.instance.missile.weaponItem = item;
        ((MissileWeapon)DemoPlayerController.instance.missile).isHaveMissle = true;
        DemoPlayerController.instance.ShowMissileNum(DemoPlayerController.instance.missile.weaponItem.missileCount);
    }
    /// <summary>
    /// 卸载当前武器相关的东西
    /// </summary>
    public static void UnLoadCurrentWeapon()
    {
        if (DemoPlayerController.instance.weapon != null)
        {
            // Any type other than the two machine guns is handled as the laser: its beams are
            // returned to the pool and the countdown UI is hidden.
            if (DemoPlayerController.instance.weapon.weaponItem.type == WeaponType.MachineGun1 || DemoPlayerController.instance.weapon.weaponItem.type == WeaponType.MachineGun2)
            {
                ((BasicsWeapon)DemoPlayerController.instance.weapon).UnLoadEffectAndSound();
            }
            else
            {
                LaserGun.ActivatedState(false);
                DemoPlayerController.instance.CountdownUIState(false);
            }
        }
    }
}
