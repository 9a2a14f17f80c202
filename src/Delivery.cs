using UnityEngine;

/// <summary>
/// 传送门：飞船进入触发器后载入 DeliverySceneName，并在 DeliveryPoint 以 qua 朝向进入战斗
/// </summary>
public class Delivery : MonoBehaviour
{
    public string DeliverySceneName;
    public Vector3 DeliveryPoint;
    public Quaternion qua;
}
