/*
 * SikePlaneLog subclass whose FillData installs fixed stage tables. One birth stage fires within
 * 90 units of the camera. Custom stages then fire within 40 units (pausing the camera path), at
 * 60% blood left with clip 1, and at 30% left with clip 2. With blood 1000, those health stages
 * fire once total damage reaches 400 and 700. Every stage attacks from the same child with the
 * same FireData values.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class SikePlane_Minjie : SikePlaneLog
{

    /// <summary>
    /// Indexed by isDistortion - 1: 1 plays R_move, 2 plays L_move, and the third slot is empty.
    /// </summary>
    public new string[] currentAnimationAction = new string[3] { "R_move", "L_move", string.Empty }; 
    /// <summary>
    /// FillData copies these into animationSound.
    /// </summary>
    public new  string[] currentAnimationSound = new string[3] { string.Empty, string.Empty, string.Empty };
  

    /// <summary>
    /// Birth stage: a distance trigger at 90 units, with no idle loop and no clip, so it attacks as
    /// soon as it fires.
    /// </summary>
    private ModelData[] currentBirthModels = new ModelData[] { new ModelData()
                                                            {
                                                                triggerType = 1 ,  triggerParam = 90 ,idel= 0,isDistortion = 0,
                                                                fireData = new FireData[]
                                                                {
                                                                      new FireData()
                                                                      {
                                                                          // Every stage fires from this same child, so
                                                                          // DeformationAttack reuses a single AttackNode for
                                                                          // all of them.
                                                                          parentNode ="ZhanJi_MinJie_02",fireNode = "firePoint", attackEffect="FX_kaihuo",
                                                                          bulletEffect ="FX_zidan_diji_01", attackSound  =  String.Empty, attackRate = 0.5f,
                                                                          hurtRate = 0.3f,  hurt = 50
                                                                      },
                                                                }}
                                                            };

    private ModelData[] currentCustomModels = new ModelData[] {
                                                                new ModelData()
                                                            {
                                                                // Distance trigger at 40 units. As the first custom
                                                                // stage it pauses the camera path, and idel 1 starts
                                                                // the idle loop with its attack.
                                                                triggerType = 1 ,  triggerParam = 40 ,idel= 1,isDistortion = 0,
                                                                fireData = new FireData[]
                                                                {
                                                                      new FireData()
                                                                      {
                                                                          parentNode ="ZhanJi_MinJie_02",fireNode = "firePoint", attackEffect="FX_kaihuo",
                                                                          bulletEffect ="FX_zidan_diji_01", attackSound  =  String.Empty, attackRate = 0.5f,
                                                                          hurtRate = 0.3f,  hurt = 50
                                                                      },
                                                                }},
            new ModelData()
                                                            {
                                                                triggerType = 2 ,  triggerParam = 0.6f ,idel= 1,isDistortion = 1,
                                                                fireData = new FireData[]
                                                                {
                                                                      new FireData()
                                                                      {
                                                                          // This FireData belongs to the 60%-blood stage,
                                                                          // which plays animationAction[0] (R_move) first and
                                                                          // so attacks after that clip's length.
                                                                          parentNode ="ZhanJi_MinJie_02",fireNode = "firePoint", attackEffect="FX_kaihuo",
                                                                          bulletEffect ="FX_zidan_diji_01", attackSound  =  String.Empty, attackRate = 0.5f,
                                                                          hurtRate = 0.3f,  hurt = 50
                                                                      },
                                                                }},
            new ModelData()
                                                            {
                                                                triggerType = 2 ,  triggerParam = 0.3f ,idel= 1,isDistortion = 2,
                                                                fireData = new FireData[]
                                                                {
                                                                      new FireData()
                                                                      {
                                                                          // This FireData belongs to the 30%-blood stage,
                                                                          // which plays animationAction[1] (L_move) first;
                                                                          // after it fires, order becomes 2 and no stage
                                                                          // remains.
                                                                          parentNode ="ZhanJi_MinJie_02",fireNode = "firePoint", attackEffect="FX_kaihuo",
                                                                          bulletEffect ="FX_zidan_diji_01", attackSound  =  String.Empty, attackRate = 0.5f,
                                                                          hurtRate = 0.3f,  hurt = 50
                                                                      },
                                                                }},
    };

    /// <summary>
    /// Assigns this instance's arrays by reference, so every enable reuses the same ModelData
    /// objects.
    /// </summary>
    public override void FillData()
    {
        base.FillData();
        birthModels = currentBirthModels;
        customModels = currentCustomModels;
        animationAction = currentAnimationAction;
        animationSound = currentAnimationSound;
    }
}
