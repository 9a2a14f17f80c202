/// <summary>
/// 武器类型，武器id = 类型*1000+等级
/// </summary>
public enum WeaponType
{
    None,
    MachineGun1 = 1,
    MachineGun2 = 2,
    LaserGun = 3,
    Missile = 4,
    Ordinary
}
