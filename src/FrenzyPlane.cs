/*
 * Gives DistortionLog two birth stages and no custom stages. The first arms the right and left
 * guns within 90 units of the camera. The second, a health stage at 70 percent, re-points those
 * two guns and adds four more. CheckByBlood only tests the current birth stage, so the health
 * stage cannot fire until the distance stage has moved currentTrigger to 1. After it fires,
 * CheckEnd finds no custom stages and sets currentTrigger to -1.
 */
using UnityEngine;
/// <summary>
/// 狂热
/// </summary>
public class FrenzyPlane : DistortionLog
{
    /// <summary>
    /// 攻击飞机
    /// </summary>
    private ModelData[] currentCustomModels;

    /// <summary>
    /// 触发动作
    /// </summary>
    public string currentAnimationAction = "ZhangKai";

    public string currentAnimationSound = string.Empty;

    /// <summary>
    /// 诞生时触发模型
    /// </summary>
    private ModelData[] currentBirthModels = new ModelData[2]
    {
        new ModelData()
        {
            // Check calls CheckByDistance only while the current stage is type 1, so the health
            // stage at index 1 is never tested by distance.
            triggerType = 1,
            triggerParam = 90,
            isDistortion = 0,
            fireData = new FireData[2]{
                new FireData(){
                    // parentNode and fireNode share a name, so each AttackNode sits on its own
                    // muzzle, and AttackNode finds that same transform by searching the plane's
                    // children.
                    parentNode = "firePoint_R",
                    fireNode = "firePoint_R",
                    attackEffect = "FX_kaihuo",
                    bulletEffect = "FX_zidan_diji_01",
                    attackSound = string.Empty,
                    attackRate = 0.5f,
                    hurtRate = 0.3f,
                    hurt = 40
                },
                new FireData(){
                    parentNode = "firePoint_L",
                    fireNode = "firePoint_L",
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
            triggerParam = 0.7f,
            isDistortion = 0,
            fireData = new FireData[6]{
                new FireData(){
                    // firePoint_R and firePoint_L already carry nodes from the first stage, so
                    // these two entries only replace their data; the other four add new
                    // AttackNodes.
                    parentNode = "firePoint_R",
                    fireNode = "firePoint_R",
                    attackEffect = "FX_kaihuo",
                    bulletEffect = "FX_zidan_diji_01",
                    attackSound = string.Empty,
                    attackRate = 0.5f,
                    hurtRate = 0.3f,
                    hurt = 40
                },
                new FireData(){
                    parentNode = "firePoint_L",
                    fireNode = "firePoint_L",
                    attackEffect = "FX_kaihuo",
                    bulletEffect = "FX_zidan_diji_01",
                    attackSound = string.Empty,
                    attackRate = 0.5f,
                    hurtRate = 0.3f,
                    hurt = 40
                },
                //---myself---
                new FireData(){
                    parentNode = "firePoint_RR",
                    fireNode = "firePoint_RR",
                    attackEffect = "FX_kaihuo",
                    bulletEffect = "FX_zidan_diji_02",
                    attackSound = string.Empty,
                    attackRate = 0.4f,
                    hurtRate = 0.3f,
                    hurt = 10
                },
                new FireData(){
                    parentNode = "firePoint_RRR",
                    fireNode = "firePoint_RRR",
                    attackEffect = "FX_kaihuo",
                    bulletEffect = "FX_zidan_diji_02",
                    attackSound = string.Empty,
                    attackRate = 0.4f,
                    hurtRate = 0.3f,
                    hurt = 10
                 },
                new FireData(){
                    parentNode = "firePoint_LL",
                    fireNode = "firePoint_LL",
                    attackEffect = "FX_kaihuo",
                    bulletEffect = "FX_zidan_diji_02",
                    attackSound = string.Empty,
                    attackRate = 0.4f,
                    hurtRate = 0.3f,
                    hurt = 10
                },
                new FireData(){
                    parentNode = "firePoint_LLL",
                    fireNode = "firePoint_LLL",
                    attackEffect = "FX_kaihuo",
                    bulletEffect = "FX_zidan_diji_02",
                    attackSound = string.Empty,
                    attackRate = 0.4f,
                    hurtRate = 0.3f,
                    hurt = 10
                }
            }
        }
    };

    public override void FillData(){
        base.FillData();
        this.birthModels = this.currentBirthModels;
        this.customModels = this.currentCustomModels;
        this.animationAction = this.currentAnimationAction;
        this.animationSound = this.currentAnimationSound;
	}

}
