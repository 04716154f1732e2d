/*
 * Defines the abstract bases for quest conditions and completion requirements, plus factories that
 * map each type tag to its concrete class. The base members throw NotImplementedException, so a
 * concrete class must override every member it is used through. CQuestDocNew calls Create on each
 * tag read from a file and then Load on the result. Any tag without a case makes Create throw
 * ArgumentException, so a new type needs both a class and a case here before files using it load.
 */
using PrideLor.Client.Common;
using System;
using UnityEngine;
using PrideLor.Client.Data;

namespace PrideLor.Client.Data.Quest
{
	/// <summary>
	/// Value is typed as object, so each subclass chooses its own payload type.
	/// </summary>
	public abstract class IQuestCondition
	{
		/// <summary>
		/// Protected, so instances come only from subclasses, normally through Create.
		/// </summary>
		protected IQuestCondition() { }

        public virtual Quest_Condition_Type ConditionType
        {
            get
            {
                throw new NotImplementedException();
            }
        }
        /// <summary>
        /// Must read exactly the bytes Save writes. Entries follow one another without length
        /// prefixes, so any mismatch shifts every later read in the quest record.
        /// </summary>
        public virtual void Load(XQFileStream xFs)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes only the payload; CQuestDocNew writes the type tag just before calling this.
        /// </summary>
        public virtual void Save(XQFileStream xFs)
        {
            throw new NotImplementedException();
        }

        public virtual object Value
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Returns a new instance on every call, chosen by the tag alone; e.g. Quest_Condition_Sex
        /// yields a QuestConditionSex.
        /// </summary>
        public static IQuestCondition Create(Quest_Condition_Type type)
		{
			switch (type)
			{
				// 等级区间
				case Quest_Condition_Type.Quest_Condition_LevelMin:
					return new QuestConditionLevelMin();
	
				// 性别
				case Quest_Condition_Type.Quest_Condition_Sex:
					return new QuestConditionSex();
	
				// VIP等级大于等于
				case Quest_Condition_Type.Quest_Condition_VipLevel:
					return new QuestConditionVipLevel();
	
				// 星座
				case Quest_Condition_Type.Quest_Condition_XingZuo:
					return new QuestConditionXingZuo();
	
				// 是否有情侣
				case Quest_Condition_Type.Quest_Condition_HasLover:
					return new QuestConditionHasLover();
	
				// 是否结过婚
				case Quest_Condition_Type.Quest_Condition_HasMarried:
					return new QuestConditionHasMarried();
					
				// 爱意
				case Quest_Condition_Type.Quest_Condition_Intimacy:
					return new QuestConditionIntimacy();
	
				// 前置任务
				case Quest_Condition_Type.Quest_Condition_PreQuest:
					return new QuestConditionPreQuest();
					
					// 拥有物品
				case Quest_Condition_Type.Quest_Condition_ObtainItem:
					return new QuestConditionObtainItem();
					
					// 使用物品
				case Quest_Condition_Type.Quest_Condition_UseItem:
					return new QuestConditionUseItem();
				
				//是否拥有舞团	
				case Quest_Condition_Type.Quest_Condition_HasDanceGroup:
					return new QuestConditionHasDanceGroup();
				
				//拥有舞团的贡献
				case Quest_Condition_Type.Quest_Condition_DanceGroupContribution:
					return new QuestConditionDanceGroupContribution();
				
				//舞团等级
				case Quest_Condition_Type.Quest_Condition_DanceGroupLevel:
					return new QuestConditionDanceGroupLevel();
				
				//拥有物品
				case Quest_Condition_Type.Quest_Condition_Item:
					return new QuestConditionItem();
				
				//充值版本
                case Quest_Condition_Type.Quest_Condition_ChargeVersion:
                    return new QuestConditionChargeVersion();
			}
			// Reached for any value without a case, including numbers cast from a file that the
			// enum does not define.
			throw new System.ArgumentException("Invalid condition type " + type.ToString());
		}
	}

    /// <summary>
    /// Same Load/Save and Value contract as IQuestCondition. Child entries of item-based
    /// completions are also of this type, as CQuestDocNew.GetCompleteItems shows.
    /// </summary>
    public abstract class IQuestComplete
    {
        protected IQuestComplete() { }

        /// <summary>
        /// Overrides report their own tag; CQuestDocNew's lookup helpers put it in error logs when
        /// an entry under a tag has an unexpected class.
        /// </summary>
        public virtual Quest_Complete_Type CompleteType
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
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Quest-level and music-level tags share one enum. Most Music_Complete_* tags map to
        /// Music-prefixed classes, but Quest_Complete_UseMusic maps to QuestCompleteMusic.
        /// </summary>
        public static IQuestComplete Create(Quest_Complete_Type type)
        {
            switch (type)
            {
				// 完成人物等级
                case Quest_Complete_Type.Quest_Complete_Level:
                    return new QuestCompleteLevel();
	
				// 拥有好友数量
                case Quest_Complete_Type.Quest_Complete_FriendCount:
                    return new QuestCompleteFriendCount();
	
				// VIP等级
                case Quest_Complete_Type.Quest_Complete_VipLevel:
                    return new QuestCompleteVipLevel();
	
				// 是否拥有情侣
                case Quest_Complete_Type.Quest_Complete_HasLover:
                    return new QuestCompleteHasLover();
	
				// 是否结过婚
                case Quest_Complete_Type.Quest_Complete_HasMarried:
                    return new QuestCompleteHasMarried();

                case Quest_Complete_Type.Quest_Complete_Intimacy:
                    return new QuestCompleteIntimacy();

                case Quest_Complete_Type.Quest_Complete_HasDanceGroup:
                    return new QuestCompleteHasDanceGroup();

                case Quest_Complete_Type.Quest_Complete_DanceGroupContribution:
                    return new QuestCompleteDanceGroupContribution();

                case Quest_Complete_Type.Quest_Complete_DanceGroupTotalContribution:
                    return new QuestCompleteDanceGroupTotalContribution();

                case Quest_Complete_Type.Quest_Complete_DanceGroupTotalHonor:
                    return new QuestCompleteDanceGroupTotalHonor();
				
				// 身上某件衣物
                case Quest_Complete_Type.Quest_Complete_UseCloth:
                    return new QuestCompleteUseCloth();
					
					// 使用物品（小黄伞和提示卡）
                case Quest_Complete_Type.Quest_Complete_UseItem:
                    return new QuestCompleteUseItem();
					
					// 获得物品
                case Quest_Complete_Type.Quest_Complete_ObtainItem:
                    return new QuestCompleteObtainItem();
					
					// 打开网页
                case Quest_Complete_Type.Quest_Complete_OpenWeb:
                    return new QuestCompleteOpenWeb();
					
					// 使用功能
                case Quest_Complete_Type.Quest_Complete_UseFunction:
                    return new QuestCompleteUseFunction();
					
					// 使用舞曲
                case Quest_Complete_Type.Quest_Complete_UseMusic:
                    return new QuestCompleteMusic();
					
					// 跳转到指定功能地点
                case Quest_Complete_Type.Quest_Complete_OpenComponent:
                    return new QuestCompleteOpenComponent();

                // 和场景内NPC对话
                case Quest_Complete_Type.Music_Complete_Scene:
                    return new MusicCompleteScene();

                // 玩家进入场景
                case Quest_Complete_Type.Music_Complete_SceneHuman:
                    return new MusicCompleteSceneHuman();

                // 邀请好友进入场景
                case Quest_Complete_Type.Music_Complete_SceneFriend:
                    return new MusicCompleteSceneFriend();

                // 情侣进入场景
                case Quest_Complete_Type.Music_Complete_HasLover:
                    return new MusicCompleteHasLover();

                // 舞团进入场景
                case Quest_Complete_Type.Music_Complete_DanceGroup:
                    return new MusicCompleteDanceGroup();

                // 完成排位赛指定评级
                case Quest_Complete_Type.Music_Complete_Rank:
                    return new MusicCompleteRank();

                // 完成舞曲达到指定评级
                case Quest_Complete_Type.Music_Complete_EvalLevel:
                    return new MusicCompleteEvalLevel();

                // 完成自由模式
                case Quest_Complete_Type.Music_Complete_Free:
                    return new MusicCompleteFree();
					
				// 完成组队模式
                case Quest_Complete_Type.Music_Complete_Team:
                    return new MusicCompleteTeam();

                // 完成舞曲达到指定分数
                case Quest_Complete_Type.Music_Complete_Score:
                    return new MusicCompleteScore();

                // 完成舞曲达到指定连准数
                case Quest_Complete_Type.Music_Complete_Perfect:
                    return new MusicCompletePerfect();

                // 完成舞曲达到指定连续COOL数
                case Quest_Complete_Type.Music_Complete_ConPerfect:
                    return new MusicCompleteConPerfect();

                // 完成舞曲连击数
                case Quest_Complete_Type.Music_Complete_Combo:
                    return new MusicCompleteCombo();

                // 完成舞曲Miss数
                case Quest_Complete_Type.Music_Complete_MissMax:
                    return new MusicCompleteMissMax();

                // 完成舞曲难度
                case Quest_Complete_Type.Music_Complete_Diff:
                    return new MusicCompleteDiff();

                // 获得物品
                case Quest_Complete_Type.Quest_Complete_Item:
                    return new QuestCompleteItem();

                // 完成舞曲玩家造型
                case Quest_Complete_Type.Music_Complete_Model:
                    return new MusicCompleteModel();

                // 完成对战舞曲
                case Quest_Complete_Type.Quest_Complete_MatchMusicEnd:
                    return new QuestCompleteMatchMusicEnd();
            }
            // Any unlisted tag ends here, so files or editors using a new completion type fail
            // until a case is added.
            throw new System.ArgumentException("Invalid complete type " + type.ToString());
        }
    }
}
