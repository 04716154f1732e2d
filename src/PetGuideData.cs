/*
 * Holds the pet guide's progress as one static step shared by all callers, with no instance state.
 * SerializePetGuideStep fills the step from the server's byte. SetToNextStep saves a finished step
 * to the server and moves the local step past it. CheckIsCurrentStepShow and CheckPetGuideFinish
 * read the step to decide which hints may show and whether the guide is over.
 */
using PrideLor.Client.Network;
using PrideLor.Client.Network.Pet;
using UnityEngine;

public class PetGuideData 
{
    /// <summary>
    /// The step the player is on now, that is, the next one still to finish.
    /// </summary>
    public static PetGuideStep m_curStep    = PetGuideStep.None;
    public enum PetGuideStep
    {
        None                = 0,    //引导还未开始
        WorldMap            = 1,    //返回上一层，点击世界地图图标
        PetRoomHelpOpen     = 2,    //出现宠物界面说明——入口
        PetRoomHelpWord     = 3,    //出现宠物界面说明——文字
        PetRoomHelpClose    = 4,    //出现宠物界面说明——出口
        GetEgg              = 5,    //点击取蛋
        ShowGetEggTipbox    = 6,    //TIPsbox说明孵化器以及蛋的获得方式
        GoIncubator1        = 7,    //以闪光提示玩家点击宠物房
        GoIncubator2        = 8,    //以闪光提示玩家点击孵化器
        ChooseEgg           = 9,    //以闪光提示玩家点击放入按钮
        BeginHatch          = 10,   //以闪光提示玩家点击孵化按钮

        SpeedUpWord         = 11,   //出现加速孵化箭头以及恐龙
        LevelUpWord         = 12,   //出现升级孵化箭头以及恐龙
        ClickSpeedUp        = 13,   //闪光提示点击孵化加速按钮

        EggShake            = 14,   //完成了孵化之前的时间，蛋开始晃动
        GetPet              = 15,   //孵化完成后出现恐龙箭头和恐龙
        OutIncubator        = 16,   //TIPSBOX出孵化器

        OpenMyPet           = 17,   //以闪光提示玩家打开我的宠物
        SelectPet           = 18,   //出现选宠物箭头以及恐龙
        SelectCarry         = 19,   //以闪光提示玩家选携带按钮

        CloseMyPet          = 20,   //以闪光提示玩家关闭我的宠物

        Other1              = 21,   //你还可以考虑XXX这里文字不触发
        Other2              = 22,   //你还可以考虑XXX教导玩家升级，刷资质    文字不触发

        MAX                 = 23,   //引导结束
    }


    /// <summary>
    /// Back to None, where only the WorldMap and pet-room help hints report true.
    /// </summary>
    public static void CleanPetGuideData()
    {
        m_curStep   = PetGuideStep.None;
    }

    /// <summary>
    /// A single byte read from the buffer, cast directly to a step.
    /// </summary>
    public static void SerializePetGuideStep(NetReadBuffer DataIn)
    {
        m_curStep   = (PetGuideStep)DataIn.GetByte();
    }

    /// <summary>
    /// True only for exactly MAX (23).
    /// </summary>
    public static bool CheckPetGuideFinish()
    {
        if (m_curStep == PetGuideStep.MAX)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Sends the step as one byte and leaves the local step alone; SetToNextStep is the call that
    /// also moves it.
    /// </summary>
    public static void SendSavePetGuideStep(PetGuideStep eStep)
    {
        GameMsg_C2S_PetGuideRequest msg = new GameMsg_C2S_PetGuideRequest();
        msg.m_nGuideStep = (byte)eStep;
        MainLogic.SendMsg(msg);
    }



    /// <summary>
    /// Always sends guideStep to the server, but only ever moves the local step forward: with the
    /// step at 3, SetToNextStep(PetRoomHelpWord = 3) makes it 4, while with the step at 10 the same
    /// call leaves it at 10.
    /// </summary>
    public static void SetToNextStep(PetGuideStep guideStep)
    {
        SendSavePetGuideStep(guideStep);
        if (m_curStep <= guideStep)
        {
            m_curStep   = guideStep + 1;
        }
    }

    /// <summary>
    /// Maps a hint to the range of current steps in which it may show. Hints in a group share one
    /// range, and ranges overlap: at step 12 both the GoIncubator1/2 range (7 to 16) and the
    /// SpeedUpWord range (11 to 13) hold. None, MAX and any step not listed give false.
    /// </summary>
    public static bool CheckIsCurrentStepShow(PetGuideStep guideStep)
    {
        bool isShowHint = false;
        switch(guideStep)
        {
            // Shown at any step before MAX.
            case PetGuideStep.WorldMap:
            if(m_curStep < PetGuideStep.MAX)
            {
                isShowHint  = true;
            }
            else
            {
                isShowHint  = false;
            }
            break;

            case PetGuideStep.PetRoomHelpOpen:
            case PetGuideStep.PetRoomHelpWord:
            case PetGuideStep.PetRoomHelpClose:
            // The lower test holds for every step read from a byte, so this range is steps 0 to 4.
            if(m_curStep >= PetGuideStep.None && m_curStep < PetGuideStep.GetEgg)
            {
                isShowHint  = true;
            }
            else
            {
                isShowHint  = false;
            }
            break;

            case PetGuideStep.GetEgg:
            case PetGuideStep.ShowGetEggTipbox:
            if(m_curStep >= PetGuideStep.GetEgg && m_curStep < PetGuideStep.GoIncubator1)
            {
                isShowHint  = true;
            }
            else
            {
                isShowHint  = false;
            }
            break;

            case PetGuideStep.GoIncubator1:
            case PetGuideStep.GoIncubator2:
            if(m_curStep >= PetGuideStep.GoIncubator1 && m_curStep < PetGuideStep.OpenMyPet)
            {
                isShowHint  = true;
            }
            else
            {
                isShowHint  = false;
            }
            break;

            case PetGuideStep.ChooseEgg:
            case PetGuideStep.BeginHatch:
            if(m_curStep >= PetGuideStep.ChooseEgg && m_curStep < PetGuideStep.SpeedUpWord)
            {
                isShowHint  = true;
            }
            else
            {
                isShowHint  = false;
            }
            break;

            case PetGuideStep.SpeedUpWord:
            case PetGuideStep.LevelUpWord:
            case PetGuideStep.ClickSpeedUp:
            if(m_curStep >= PetGuideStep.SpeedUpWord && m_curStep < PetGuideStep.EggShake)
            {
                isShowHint  = true;
            }
            else
            {
                isShowHint  = false;
            }
            break;

            case PetGuideStep.EggShake:
            case PetGuideStep.GetPet:
            if(m_curStep >= PetGuideStep.EggShake && m_curStep < PetGuideStep.OutIncubator)
            {
                isShowHint  = true;
            }
            else
            {
                isShowHint  = false;
            }
            break;

            case PetGuideStep.OutIncubator:
            // The upper bound is inclusive here: steps 16 and 17.
            if (m_curStep >= PetGuideStep.OutIncubator && m_curStep <= PetGuideStep.OpenMyPet)
            {
                isShowHint  = true;
            }
            else
            {
                isShowHint  = false;
            }
            break;

            case PetGuideStep.OpenMyPet:
            case PetGuideStep.SelectPet:
            case PetGuideStep.SelectCarry:
            if (m_curStep >= PetGuideStep.OpenMyPet && m_curStep < PetGuideStep.CloseMyPet)
            {
                isShowHint  = true;
            }
            else
            {
                isShowHint  = false;
            }
            break;

            case PetGuideStep.CloseMyPet:
            // Inclusive, 20 to 22, so it overlaps the Other1/Other2 range of 21 and 22.
            if(m_curStep >= PetGuideStep.CloseMyPet && m_curStep <= PetGuideStep.Other2)
            {
                isShowHint  = true;
            }
            else
            {
                isShowHint  = false;
            }
            break;

            case PetGuideStep.Other1:
            case PetGuideStep.Other2:
            if(m_curStep >= PetGuideStep.Other1 && m_curStep < PetGuideStep.MAX)
            {
                isShowHint  = true;
            }
            else
            {
                isShowHint  = false;
            }
            break;



            default:
            isShowHint  = false;
            break;
        }

        return isShowHint;
    }
}
