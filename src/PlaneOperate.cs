/*
 * Attaches an enemy AI component to a spawned object by type name and returns it as an EnemyPlane.
 * SikePlane is one such AI. It derives from SikePlaneLog, and in FillData it hands its own
 * animation names, sounds and stage tables to the base fields: one birth stage and three custom
 * stages that differ in trigger type, threshold and isDistortion.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
//扩展敌机类型
public class PlaneOperate
{
    static Dictionary<string, Type> types = new Dictionary<string, Type>();
	




    public static EnemyPlane  AddPlaneAI(GameObject go, string operate) {
        Component ai = null;
        EnemyPlane child = null;
        Type operateType = null;
        // The types dictionary is checked first. Otherwise Type.GetType resolves the name, and a
        // name without an assembly qualifier is found only in the calling assembly or mscorlib.
        if (types.ContainsKey(operate))
        {
            operateType = types[operate];
        }
        else
        {
            operateType = Type.GetType(operate);
        }
        // Any name that contains SikePlane, longer names included, puts the component on the first
        // child, so go must then have at least one child.
        if (operate.Contains("SikePlane")) {
            ai = go.transform.GetChild(0).gameObject.AddComponent(operateType);
        } else {
            ai = go.AddComponent(operateType);
        }
        if (ai != null)
        {
            // The as cast gives null when the added component is not an EnemyPlane, so callers can
            // receive null.
            child = ai as EnemyPlane;
        }
        return child;
    }
}

public class SikePlane : SikePlaneLog
{
    /// <summary>
    /// 动作 0 陆地 1 空中 2 出发
    /// </summary>
    public string[] currentAnimationAction = new string[3]{ "R_move","L_move","body_move"};

    /// <summary>
    /// Three empty sound entries, one for each action name above.
    /// </summary>
    public string[] currentAnimationSound = new string[3]{ string.Empty, string.Empty, string.Empty };

    /// <summary>
    /// 诞生时触发模型
    /// </summary>
    private ModelData[] currentBirthModels = new ModelData[1]
    {
        new ModelData()
        {
            triggerType = 1,
            triggerParam = 90,
            isDistortion = 0,
            idel = 0,
            fireData = new FireData[1]{
                new FireData(){
                    parentNode = "zhanji_FenTi_01",
                    fireNode = "firePoint",
                    attackEffect = "FX_kaihuo",
                    bulletEffect = "FX_zidan_diji_01",
                    attackSound = string.Empty,
                    attackRate = 0.5f,
                    hurtRate = 0.3f,
                    hurt = 40
                }
            }
        }
    };

    /// <summary>
    /// 自定义模型
    /// </summary>
    private ModelData[] currentCustomModels = new ModelData[3]{
        new ModelData(){
            // The custom stages are distance 40 with isDistortion 0, then health 0.6 with
            // isDistortion 1, then health 0.3 with isDistortion 2. All three use the same node and
            // bullet.
            triggerType = 1,
            triggerParam = 40f,
            isDistortion = 0,
            idel = 1,
            fireData = new FireData[1]{
                new FireData(){
                    parentNode = "zhanji_FenTi_01",
                    fireNode = "firePoint",
                    attackEffect = "FX_kaihuo",
                    bulletEffect = "FX_zidan_diji_01",
                    attackSound = string.Empty,
                    attackRate = 0.5f,
                    hurtRate = 0.3f,
                    hurt = 40
                }
            }
        },
        new ModelData(){
            triggerType = 2,
            triggerParam = 0.6f,
            isDistortion = 1,
            idel = 1,
            fireData = new FireData[1]{
                new FireData(){
                    parentNode = "zhanji_FenTi_01",
                    fireNode = "firePoint",
                    attackEffect = "FX_kaihuo",
                    bulletEffect = "FX_zidan_diji_01",
                    attackSound = string.Empty,
                    attackRate = 0.5f,
                    hurtRate = 0.3f,
                    hurt = 40
                }
            }
        },
        new ModelData(){
            triggerType = 2,
            triggerParam = 0.3f,
            isDistortion = 2,
            idel = 1,
            fireData = new FireData[1]{
                new FireData(){
                    parentNode = "zhanji_FenTi_01",
                    fireNode = "firePoint",
                    attackEffect = "FX_kaihuo",
                    bulletEffect = "FX_zidan_diji_01",
                    attackSound = string.Empty,
                    attackRate = 0.5f,
                    hurtRate = 0.3f,
                    hurt = 40
                }
            }
        }
    };

	public override void FillData()
	{
        // The base FillData runs first, then this class's tables replace whatever it assigned.
        base.FillData();
        this.birthModels = this.currentBirthModels;
        this.customModels = this.currentCustomModels;
        this.animationAction = this.currentAnimationAction;
        this.animationSound = this.currentAnimationSound;
	}

}
