/*
 * Defines the base type for quest destroy entries and a factory that builds the concrete class for
 * a Quest_Destroy_Type. Every member here throws NotImplementedException, so a concrete class must
 * override DestroyType, Load, Save and Value before they are used. Callers Create an instance for
 * a type, then fill it with Load from an XQFileStream.
 */
using System;
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    public abstract class IQuestDestroy
    {
        public virtual Quest_Destroy_Type DestroyType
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
        static public IQuestDestroy Create(Quest_Destroy_Type type)
        {
            // Only the level, divorce and leave-dance-group types are mapped. Any other value,
            // including an undefined enum number, reaches the default branch and throws
            // ArgumentException naming the type.
            switch (type)
            {
                case Quest_Destroy_Type.Quest_Destroy_Level:
                    return new QuestDestroyLevel();
                case Quest_Destroy_Type.Quest_Destroy_Divorce:
                    return new QuestDestroyDivorce();
                case Quest_Destroy_Type.Quest_Destroy_LeaveDanceGroup:
                    return new QuestDestroyLeaveDanceGroup();
                default:
                    throw new ArgumentException("Invalid destroy type " + type.ToString());
            }
        }
    }
}
