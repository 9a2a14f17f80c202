/*
 * Shared base for enemy planes, holding their config row and owning ExplosionPoint. On death
 * JudgeDrop picks a reward by weight from the drop table, and InstanceDrop places a pooled or new
 * reward object at a random point in front of the camera.
 */
using UnityEngine;
using System.Collections;

public class EnemyPlane : BeAttackedGameObject
{
    public MonsterItem item;

    public ExplosionPoint parentPoint;

    /// <summary>
    /// 判断掉落
    /// </summary>
    public void JudgeDrop()
    {
        if(item == null)
        {
            return;
        }
        // A drop id of 0 means this enemy has no drop table to roll.
        if(item.drop == 0)
        {
            return;
        }
        //读取掉落表
        DropItem dropItem = GlobalConfig._DropData.GetItemByID(item.drop);
        if(dropItem == null)
        {
            return;
        }
        // Weighted pick: with totalChange 100 and weights 50, 30, 20, a roll of 65 passes 50 then
        // stops at 80, choosing index 1; if the roll exceeds the weight sum, the last entry is
        // kept.
        int random = Random.Range(0, dropItem.totalChange);
        int totalWeight = 0;
        int index = 0;
        for(int i = 0; i < dropItem.chanceList.Count; i ++)
        {
            index = i;
            totalWeight += dropItem.chanceList[i].weight;
            if(random < totalWeight)
            {
                //随机中了
                break;
            }
        }
        //根据去掉表获取到掉落奖励的id
        if(dropItem.chanceList[index].id == 0)
        {
            return;
        }
        DropRewardItem rewardItem = GlobalConfig._DropRewardData.GetItemByID(dropItem.chanceList[index].id);
        if(rewardItem == null)
        {
            Debug.Log("掉落物品：" + dropItem.chanceList[index].id + " is null");
            return;
        }
        //随机中了之后就会执行这个里面，需要实例化奖励
        InstanceDrop(rewardItem._id);
    }

    //抛出补给品
    public void InstanceDrop(int id)
    {

        DropRewardItem rewardItem = GlobalConfig._DropRewardData.GetItemByID(id);

        // A pooled reward whose name matches the model is reused; new ones are named after the
        // model so later lookups find them.
        DropGood good = DemoCachePool.instance.GetCacheObjByType<DropGood>(item => item.name == rewardItem.modelName);
        if(good == null)
        {
            GameObject go = Object.Instantiate(ResourcesFactory.Instance.Get3DFx(rewardItem.modelName));
            good =  go.AddComponent<DropGood>();
            good.name = rewardItem.modelName;
        }
		good.weaponType = rewardItem.weaponType;
        good.transform.position = GetRandomPoint(rewardItem.floatingDis);
        good.soundName = rewardItem.attackSound;
        good.gameObject.SetActive(true);
    }

    /// <summary>
    /// Waits time seconds inside a coroutine, then runs call if one was given.
    /// </summary>
    public IEnumerator CallDelay(float time, System.Action call)
    {
        yield return new WaitForSeconds(time);
        if(call != null)
        {
            call();
        }
    }

    /// <summary>
    /// 以相机为中心点，求得一个在自己面前的随机点
    /// </summary>
    private Vector3 GetRandomPoint(float floatingDis)
    {
        // Distance is between half and all of floatingDis, and the yaw offset is an integer from
        // -50 to 49 degrees: floatingDis 4 gives a point 2 to 4 units out, turned up to about 50
        // degrees either side of the camera's view.
        float randomDis = Random.Range(floatingDis / 2f, floatingDis);
        float randomAngle = Random.Range(-50, 50);
        Quaternion quat = Quaternion.Euler(Camera.main.transform.rotation.eulerAngles.x, Camera.main.transform.rotation.eulerAngles.y + randomAngle, Camera.main.transform.rotation.eulerAngles.z);
        return Camera.main.transform.position + quat * Vector3.forward * randomDis;
    }
}
