/*
 * Defines the base type for quest reward entries and a factory that maps each Quest_Reward_Type to
 * its concrete reward class. RewardType, Load, Save, Value and GetRewardString all throw
 * NotImplementedException here, so a concrete class must override each one callers rely on. The
 * factory returns a fresh instance with no data. Its contents come afterwards, either from Load on
 * an XQFileStream or through the Value setter.
 */
using System;
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    public abstract class IQuestReward
    {
        public virtual Quest_Reward_Type RewardType
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public virtual void Load(XQFileStream xFs)
        {
            throw new NotImplementedException();
        }

        public virtual void Save(XQFileStream xFs)
        {
            throw new NotImplementedException();
        }

        public virtual object Value
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// class factory
        /// </summary>
        static public IQuestReward Create(Quest_Reward_Type type)
        {
            // Sixteen types are mapped. The eight kinds Exp through BindMCoin each appear once
            // with the Quest_Reward_ prefix and once with the Quest_VipReward_ prefix, each going
            // to its own class. Any other value throws ArgumentException, and the message carries
            // the type's ToString, which for an undefined enum number is just the number.
            switch (type)
            {
                case Quest_Reward_Type.Quest_Reward_Exp:
                    return new QuestRewardExp();
                case Quest_Reward_Type.Quest_Reward_Money:
                    return new QuestRewardMoney();
                case Quest_Reward_Type.Quest_Reward_Honor:
                    return new QuestRewardHonor();
                case Quest_Reward_Type.Quest_Reward_Contribution:
                    return new QuestRewardContribution();
                case Quest_Reward_Type.Quest_Reward_VipValue:
                    return new QuestRewardVipValue();
                case Quest_Reward_Type.Quest_Reward_Intimacy:
                    return new QuestRewardIntimacy();
                case Quest_Reward_Type.Quest_Reward_Item:
                    return new QuestRewardItem();
                case Quest_Reward_Type.Quest_Reward_BindMCoin:
                    return new QuestRewardBindMCoin();
                case Quest_Reward_Type.Quest_VipReward_Exp:
                    return new QuestVipRewardExp();
                case Quest_Reward_Type.Quest_VipReward_Money:
                    return new QuestVipRewardMoney();
                case Quest_Reward_Type.Quest_VipReward_Honor:
                    return new QuestVipRewardHonor();
                case Quest_Reward_Type.Quest_VipReward_Contribution:
                    return new QuestVipRewardContribution();
                case Quest_Reward_Type.Quest_VipReward_VipValue:
                    return new QuestVipRewardVipValue();
                case Quest_Reward_Type.Quest_VipReward_Intimacy:
                    return new QuestVipRewardIntimacy();
                case Quest_Reward_Type.Quest_VipReward_Item:
                    return new QuestVipRewardItem();
                case Quest_Reward_Type.Quest_VipReward_BindMCoin:
                    return new QuestVipRewardBindMCoin();
                default:
                    throw new ArgumentException("Invalid reward type " + type.ToString());
            }
        }

        /// <summary>
        /// Gives the display text of a reward. Like the other base members it throws here, so it is
        /// only usable on a subclass that overrides it.
        /// </summary>
        public virtual string GetRewardString()
        {
            throw new NotImplementedException();
        }
    }
}
