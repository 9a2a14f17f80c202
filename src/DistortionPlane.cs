/*
 * Gives DistortionLog one birth stage and one custom stage through FillData. The birth stage arms
 * the zhanji_FenTi_01 node once the camera is within 90 units. The custom stage fires at 70
 * percent health or below with the ZhangKai animation, re-points that node and adds two side guns.
 * Because the custom stage is health-triggered, CheckByBlood can run it while still in order 0.
 * That moves the plane to order 1 and, with only one custom stage, ends the sequence.
 */
using UnityEngine;

/// <summary>
/// 扭曲天线
/// </summary>
public class DistortionPlane : DistortionLog
{
    public string currentAnimationAction = "ZhangKai";

    public string currentAnimationSound = string.Empty;

    /// <summary>
    /// 诞生时触发模型
    /// </summary>
    private ModelData[] currentBirthModels = new ModelData[1]
    {
        new ModelData()
        {
            // Type 1 is a distance trigger, and triggerParam is the camera distance in units.
            triggerType = 1,
            triggerParam = 90,
            isDistortion = 0,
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
    private ModelData[] currentCustomModels = new ModelData[1]{
        new ModelData(){
            // Type 2 is a health trigger, here remaining health of 0.7 or less. isDistortion 1
            // delays the firing by 0.3 seconds for the animation.
            triggerType = 2,
            triggerParam = 0.7f,
            isDistortion = 1,
            fireData = new FireData[3]{
                new FireData(){
                    // This node already exists from the birth stage if that stage fired, so this
                    // entry only replaces its data.
                    parentNode = "zhanji_FenTi_01",
                    fireNode = "firePoint",
                    attackEffect = "FX_kaihuo",
                    bulletEffect = "FX_zidan_diji_01",
                    attackSound = string.Empty,
                    attackRate = 0.5f,
                    hurtRate = 0.3f,
                    hurt = 40
                },
                //---myself---
                new FireData(){
                    parentNode = "GameObject_L",
                    fireNode = "firePoint_L",
                    attackEffect = "FX_kaihuo",
                    bulletEffect = "FX_zidan_diji_02",
                    attackSound = string.Empty,
                    attackRate = 0.4f,
                    hurtRate = 0.3f,
                    hurt = 10
                },
                new FireData(){
                    parentNode = "GameObject_R",
                    fireNode = "firePoint_R",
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

	public override void FillData()
	{
        base.FillData();
        // OnEnable calls this before any stage check, so the base class always works on these
        // tables.
        this.birthModels = this.currentBirthModels;
        this.customModels = this.currentCustomModels;
        this.animationAction = this.currentAnimationAction;
        this.animationSound = this.currentAnimationSound;
	}
}
