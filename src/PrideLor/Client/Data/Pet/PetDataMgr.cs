/*
 * Holds the pet configuration tables read from two binary config streams and answers lookups on
 * them by id. LoadPetEggConfig fills the incubator level and egg tables. LoadPetConfig fills the
 * image, attribute, quality, upgrade, animation, body part, potential and icon tables, in that
 * fixed order, each section starting with a ushort record count. While loading, it also records
 * the highest quality, upgrade and potential ids seen. Both loads close the stream they are given.
 * Most getters log a miss and return null or an empty string for an unknown key, so callers must
 * check the result.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Pet
{
    /// <summary>
    /// pet data mgr, read from file, every place can get config data
    /// </summary>
    public class PetDataMgr {
        #region attribute
        /// <summary>
        /// Incubator level records keyed by their level number, filled only by ParsePetEggConfig,
        /// where a repeated level makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<ushort, PetIncubatorLevelInfo> m_DicIncubatorLevel2Info = new Dictionary<ushort, PetIncubatorLevelInfo>();
        /// <summary>
        /// Exposed through IncubatorMaxLevel and stays 0 until the egg config has been parsed.
        /// </summary>
        private int m_nIncubatorMaxLevel = 0;

        /// <summary>
        /// Egg records keyed by m_nEggId, the key that GetEggInfo looks up.
        /// </summary>
        private Dictionary<uint, PetEggBaseInfo> m_DicID2TypeInfo = new Dictionary<uint, PetEggBaseInfo>();

        /// <summary>
        /// Image records keyed by pet type id; when a type id repeats in the file, the first record
        /// is kept.
        /// </summary>
        private Dictionary<ushort, PetImageInfo> m_DicPetImageInfo = new Dictionary<ushort, PetImageInfo>();
        /// <summary>
        /// Highest quality id seen in the quality section, raised even by a record that was dropped
        /// as a duplicate.
        /// </summary>
        private byte m_nTopQuality = 0;

        private Dictionary<ushort, PetAnimationInfo> m_DicPetAnimationInfo = new Dictionary<ushort, PetAnimationInfo>();
        /// <summary>
        /// Icons grouped first by pet type id and then by quality, so one type can hold one icon
        /// per quality.
        /// </summary>
        private Dictionary<ushort, Dictionary<byte, PetIcon>> m_DicPetIcons = new Dictionary<ushort, Dictionary<byte, PetIcon>>();
        /// <summary>
        /// Body part records grouped by pet type id and then by stone quality 1 to 4; one record
        /// can sit in several quality lists.
        /// </summary>
        private Dictionary<ushort, Dictionary<byte, List<PetBodyPart>>> m_DicPetBodyPart = new Dictionary<ushort, Dictionary<byte, List<PetBodyPart>>>();

        private Dictionary<byte, PetAttributeInfo> m_DicPetAttributeInfo = new Dictionary<byte, PetAttributeInfo>();
        /// <summary>
        /// Quality records keyed by quality id; GetMaxQualityCount reports its Count, not
        /// PetTopQuality.
        /// </summary>
        private Dictionary<byte, PetQualityInfo> m_DicPetQualityInfo = new Dictionary<byte, PetQualityInfo>();
        /// <summary>
        /// Upgrade records keyed by upgrade progress id, read by both the upgrade name getter and
        /// the upgrade effect name getter.
        /// </summary>
        private Dictionary<byte, PetUpgradeInfo> m_DicPetUpgradeInfo = new Dictionary<byte, PetUpgradeInfo>();

        private Dictionary<byte, PetPotentialInfo> m_DicPetPotentialInfo = new Dictionary<byte, PetPotentialInfo>();
        /// <summary>
        /// Highest potential id seen, tracked the same way as m_nTopQuality.
        /// </summary>
        private byte m_nTopPotential = 0;

        /// <summary>
        /// Highest upgrade progress id seen in the upgrade section.
        /// </summary>
        private byte m_nTopUpgrade = 0;

        #endregion

        #region get method
        public int IncubatorMaxLevel
        {
            get { return m_nIncubatorMaxLevel; }
        }

        public byte PetTopQuality
        {
            get { return m_nTopQuality; }
        }

        public byte PetTopUpgrade
        {
            get { return m_nTopUpgrade; }
        }

        public byte PetTopPotential
        {
            get { return m_nTopPotential; }
        }

        /// <summary>
        /// Get specific incubator level info
        /// </summary>
        public PetIncubatorLevelInfo GetPetIncubatorLevelInfoByLevel(ushort nLevel)
        {
            // Unlike the other getters, a missing level returns null without logging anything.
            if (!m_DicIncubatorLevel2Info.ContainsKey(nLevel))
            {
                return null;
            }

            return m_DicIncubatorLevel2Info[nLevel];
        }
        /// <summary>
        /// Get egg TYPE info
        /// </summary>
        public PetEggBaseInfo GetEggInfo(uint nType)
        {
            // An unknown egg id is logged as an error and null is returned, so callers must
            // null-check.
            if (!m_DicID2TypeInfo.ContainsKey(nType))
            {
                Debug.LogError("PetEggMgr there is no egg info , id = " + nType);
                return null;
            }

            return m_DicID2TypeInfo[nType];
        }

        /// <summary>
        /// get pet's image info
        /// </summary>
        public PetImageInfo GetPetImageInfoByTypeID(ushort typeID)
        {
            PetImageInfo petImgInfo = null;

            if (m_DicPetImageInfo.ContainsKey(typeID))
            {
                petImgInfo = m_DicPetImageInfo[typeID];
            }
            else
            {
                Debug.LogError("Pet Image Info not Exist ! " + "Pet Type ID ：" + typeID);
            }

            return petImgInfo;
        }

        /// <summary>
        /// get pet's loading icon
        /// </summary>
        public PetIcon GetPetIconByTypeID(ushort typeID, byte nQulity)
        {
            PetIcon petIcon = null;

            // Two-level lookup: an unknown type is logged as an error, while a known type lacking
            // that quality is logged only at normal level; both cases return null.
            if (m_DicPetIcons.ContainsKey(typeID))
            {
                if(m_DicPetIcons[typeID].ContainsKey(nQulity))
                {
                    petIcon = m_DicPetIcons[typeID][nQulity];
                }
                else
                {
                    Debug.Log("PetDataMgr GetPetIconByTypeID," + typeID + " not ContainsKey : " + nQulity);
                }
            }
            else
            {
                Debug.LogError("PetDataMgr GetPetIconByTypeID, not ContainsKey:" + typeID);
            }

            return petIcon;
        }

        /// <summary>
        /// Get pet's UI animation info
        /// </summary>
        public PetAnimationInfo GetPetAnimationInfoByTypeID(ushort typeID)
        {
            PetAnimationInfo petAniInfo = null;

            if (m_DicPetAnimationInfo.ContainsKey(typeID))
            {
                petAniInfo = m_DicPetAnimationInfo[typeID];
            }
            else
            {
                Debug.LogError("Pet Animation Info not Exist ! " + "Pet Type ID ：" + typeID);
            }

            return petAniInfo;
        }

        /// <summary>
        /// Get pet's part body info
        /// </summary>
        public List<PetBodyPart> GetPetBodyPartInfoByTypeID(ushort typeID, byte nQlt)
        {
            // Both misses log at normal level and return null; on a hit the stored list itself is
            // returned, so adding to or removing from it changes the table.
            if (!m_DicPetBodyPart.ContainsKey(typeID))
            {
                Debug.Log("PetDataMgr GetPetBodyPartInfoByTypeID,No Pet ID = " + typeID); 
                return null;
            }

            if (!m_DicPetBodyPart[typeID].ContainsKey(nQlt))
            {
                Debug.Log("PetDataMgr GetPetBodyPartInfoByTypeID,No Qulity = " + nQlt); 
                return null;
            }

            return m_DicPetBodyPart[typeID][nQlt];
        }

        /// <summary>
        /// Get pet's attribute name by attribute id
        /// </summary>
        public string GetPetAttributeName(byte attribute)
        {
            string attributeName = string.Empty;
            // An unknown attribute id logs an error and yields string.Empty, not null.
            if (m_DicPetAttributeInfo.ContainsKey(attribute))
            {
                attributeName = m_DicPetAttributeInfo[attribute].m_strAttributeName;
            }
            else
            {
                Debug.LogError("Pet Attribute " + attribute + " not Exist ! ");
            }

            return attributeName;
        }

        /// <summary>
        /// Get Pet's quality name by quality id
        /// </summary>
        public string GetPetQualityName(byte quality)
        {
            string qualityName = string.Empty;

            // An unknown quality id logs an error and yields string.Empty, not null.
            if (m_DicPetQualityInfo.ContainsKey(quality))
            {
                qualityName = m_DicPetQualityInfo[quality].m_strQualityName;
            }
            else
            {
                Debug.LogError("Pet Quality " + quality + " not Exist ! ");
            }

            return qualityName;
        }

        /// <summary>
        /// Get pet's upgrade progress name by progress id
        /// </summary>
        public string GetPetUpgradeName(byte progress)
        {
            string progressName = string.Empty;

            // Shares m_DicPetUpgradeInfo with GetPetUpgradeEffectName; both fall back to
            // string.Empty for an unknown progress id.
            if (m_DicPetUpgradeInfo.ContainsKey(progress))
            {
                progressName = m_DicPetUpgradeInfo[progress].m_strUpgradeName;
            }
            else
            {
                Debug.LogError("Pet Upgrade Progress " + progress + " not Exist ! ");
            }

            return progressName;
        }

        /// <summary>
        /// Get pet's upgrade effect name by progress id
        /// </summary>
        public string GetPetUpgradeEffectName(byte progress)
        {
            string progressEffectName = string.Empty;

            if (m_DicPetUpgradeInfo.ContainsKey(progress))
            {
                progressEffectName = m_DicPetUpgradeInfo[progress].m_strEffectName;
            }
            else
            {
                Debug.LogError("Pet Upgrade Progress " + progress + " not Exist ! ");
            }

            return progressEffectName;
        }

        /// <summary>
        /// Get pet's potential info
        /// </summary>
        public PetPotentialInfo GetPetPotentialInfoByID(byte potentialID)
        {
            PetPotentialInfo ppInfo = null;

            if (m_DicPetPotentialInfo.ContainsKey(potentialID))
            {
                ppInfo = m_DicPetPotentialInfo[potentialID];
            }
            else
            {
                Debug.LogError("Pet Potential Info not Exist ! " + "Pet Potential ID ：" + potentialID);
            }

            return ppInfo;
        }

        /// <summary>
        /// Get pet's max quality count
        /// </summary>
        public int GetMaxQualityCount()
        {
            // Counts the distinct quality keys stored, which can differ from PetTopQuality:
            // qualities 1, 2 and 5 give a count of 3 but a top quality of 5.
            return m_DicPetQualityInfo.Count;
        }
        #endregion

        #region set method

        /// <summary>
        /// Load pet's egg config
        /// </summary>
        public bool LoadPetEggConfig(XQFileStream file)
        {
            // Parses and then closes the stream, so it can't be read again afterwards. A second
            // call without ClearData makes Dictionary.Add throw on the first repeated level id.
            return ParsePetEggConfig(file);
        }

        /// <summary>
        /// load pet's config
        /// </summary>
        public bool LoadPetConfig(XQFileStream file) {
            // Parses every pet section and closes the stream. On a second call without ClearData,
            // repeated keys are logged and skipped, so the first load's records stay in place.
            return ParsePetConfig(file);
        }

        /// <summary>
        /// Parse the file of pet's egg config
        /// </summary>
        private bool ParsePetEggConfig(XQFileStream file)
        {
            // A null or closed stream skips parsing entirely, but the method still returns true,
            // so the result doesn't show whether anything was loaded.
            if (file != null && file.IsOpen())
            {
                // get the number of incubator level info
                ushort count = 0;
                // Sections are read strictly in stream order: the incubator count and its records
                // come before the egg count and its records.
                file.ReadUShort(ref count);

                //load incubator level info
                for (ushort i = 0; i < count; i++)
                {
                    PetIncubatorLevelInfo petLevelInfo = new PetIncubatorLevelInfo();
                    petLevelInfo.Load(ref file);

                    //record max incubator level
                    if (petLevelInfo.m_nLevel > m_nIncubatorMaxLevel)
                    {
                        m_nIncubatorMaxLevel = petLevelInfo.m_nLevel;
                    }

                    // A repeated level makes Add throw, which ends the load before the stream is
                    // closed.
                    m_DicIncubatorLevel2Info.Add(petLevelInfo.m_nLevel, petLevelInfo);
                }
                // Moves the value to one past the highest level read; for levels 1 to 5 it ends at
                // 6.
                m_nIncubatorMaxLevel++;

                //get the number of egg info
                file.ReadUShort(ref count);

                //load egg info
                for (ushort i = 0; i < count; i++)
                {
                    PetEggBaseInfo petEggBaseInfo = new PetEggBaseInfo();
                    petEggBaseInfo.Load(ref file);

                    // Egg ids are not checked for duplicates, so a repeated id makes Add throw.
                    m_DicID2TypeInfo.Add(petEggBaseInfo.m_nEggId, petEggBaseInfo);
                }
            }

            // The stream is closed whenever it is non-null, even if it was not open, so it must
            // not be used after this call.
            if (file != null)
            {
                file.Close();
            }

            return true;
        }

        /// <summary>
        /// Parse the file of pet's config
        /// </summary>
        private bool ParsePetConfig(XQFileStream file) {

            if (file != null && file.IsOpen())
            {
                //get the number of image info
                ushort count = 0;
                // The code finds each section only through the count read just before it. The
                // sections must therefore stay in this order: image, attribute, quality, upgrade,
                // animation, body part, potential, icon.
                file.ReadUShort(ref count);

                //load image info
                for (ushort i = 0; i < count; i++)
                {
                    PetImageInfo petImgInfo = new PetImageInfo();
                    petImgInfo.Load(ref file);

                    // A repeated type id is logged and skipped; the record has already been read,
                    // so the stream stays aligned with the next record.
                    if (m_DicPetImageInfo.ContainsKey(petImgInfo.m_nPetTypeID))
                    {
                        Debug.LogError("PetDataMgr ParsePetConfig, PetImageInfo same key");
                        continue;
                    }

                    m_DicPetImageInfo.Add(petImgInfo.m_nPetTypeID, petImgInfo);
                }

                //get the number of attribute info
                file.ReadUShort(ref count);

                //load attribute info
                for (ushort i = 0; i < count; i++)
                {
                    PetAttributeInfo petAtbInfo = new PetAttributeInfo();
                    petAtbInfo.Load(ref file);

                    if (m_DicPetAttributeInfo.ContainsKey(petAtbInfo.m_nAttribute))
                    {
                        Debug.LogError("PetDataMgr ParsePetConfig, PetAttributeInfo same key");
                        continue;
                    }

                    m_DicPetAttributeInfo.Add(petAtbInfo.m_nAttribute, petAtbInfo);
                }

                //get the number of quality info
                file.ReadUShort(ref count);

                //load quality info
                for (ushort i = 0; i < count; i++)
                {
                    PetQualityInfo petQltInfo = new PetQualityInfo();
                    petQltInfo.Load(ref file);

                    // A duplicate quality is not stored, but the top-quality check below still
                    // runs for it.
                    if (m_DicPetQualityInfo.ContainsKey(petQltInfo.m_nQuality))
                    {
                        Debug.LogError("PetDataMgr ParsePetConfig, PetQualityInfo same key");
                    }
                    else
                    {
                        m_DicPetQualityInfo.Add(petQltInfo.m_nQuality, petQltInfo);
                    }

                    //record the top grade of quality
                    if (m_nTopQuality < petQltInfo.m_nQuality)
                    {
                        m_nTopQuality = petQltInfo.m_nQuality;
                    }
                }

                //get the number of upgrade info
                file.ReadUShort(ref count);

                //load upgrade info
                for (ushort i = 0; i < count; i++)
                {
                    PetUpgradeInfo petUpgInfo = new PetUpgradeInfo();
                    petUpgInfo.Load(ref file);

                    if (m_DicPetUpgradeInfo.ContainsKey(petUpgInfo.m_nUpgradeProgress))
                    {
                        Debug.LogError("PetDataMgr ParsePetConfig, PetUpgradeInfo same key");
                    }
                    else
                    {
                        m_DicPetUpgradeInfo.Add(petUpgInfo.m_nUpgradeProgress, petUpgInfo);
                    }

                    //record top grade of upgrade
                    if (m_nTopUpgrade < petUpgInfo.m_nUpgradeProgress)
                    {
                        m_nTopUpgrade = petUpgInfo.m_nUpgradeProgress;
                    }
                }

                //get the number of animation info
                file.ReadUShort(ref count);

                //load animation info
                for (ushort i = 0; i < count; i++)
                {
                    PetAnimationInfo petAniInfo = new PetAnimationInfo();
                    petAniInfo.Load(ref file);

                    // A later animation record for an already stored type id is logged and
                    // skipped.
                    if (m_DicPetAnimationInfo.ContainsKey(petAniInfo.m_nPetTypeID))
                    {
                        Debug.LogError("PetDataMgr ParsePetConfig, PetUpgradeInfo same key");
                        continue;
                    }

                    m_DicPetAnimationInfo.Add(petAniInfo.m_nPetTypeID, petAniInfo);

                }

                // The body part section sits between the animation and potential sections and
                // reads its own count from the current stream position.
                ParsePetBodyPart(file);
                
                //get the number of potential info
                file.ReadUShort(ref count);

                //load potential info
                for (ushort i = 0; i < count; i++)
                {
                    PetPotentialInfo ppInfo = new PetPotentialInfo();
                    ppInfo.Load(ref file);

                    if (m_DicPetPotentialInfo.ContainsKey(ppInfo.m_nPotentialID))
                    {
                        Debug.LogError("PetDataMgr ParsePetConfig, PetPotentialInfo same key");
                    }
                    else
                    {
                        m_DicPetPotentialInfo.Add(ppInfo.m_nPotentialID, ppInfo);
                    }

                    //record the max potential id
                    if (m_nTopPotential < ppInfo.m_nPotentialID)
                    {
                        m_nTopPotential = ppInfo.m_nPotentialID;
                    }
                }

                //get the number of icon info
                file.ReadUShort(ref count);

                //load icon info
                for (ushort i = 0; i < count; i++)
                {
                    PetIcon icon = new PetIcon();
                    icon.Load(ref file);

                    // Creates the per-type quality table on the first icon of a type, so later
                    // icons of other qualities join it.
                    if (!m_DicPetIcons.ContainsKey(icon.m_nPetTypeID))
                    {
                        m_DicPetIcons.Add(icon.m_nPetTypeID, new Dictionary<byte, PetIcon>());
                    }

                    // A repeated type and quality pair keeps the first icon.
                    if (m_DicPetIcons[icon.m_nPetTypeID].ContainsKey(icon.m_nQulity))
                    {
                        Debug.LogError("PetDataMgr ParsePetConfig, PetIcon same key");
                        continue;
                    }

                    m_DicPetIcons[icon.m_nPetTypeID].Add(icon.m_nQulity, icon);
                }
            }

            // Closes the stream whether or not parsing ran.
            if (file != null)
            {
                file.Close();
            }

            return true;
        }

        /// <summary>
        /// Parse the file of pet's body part
        /// </summary>
        private void ParsePetBodyPart(XQFileStream file)
        {
            // Has no null or open check of its own; it relies on ParsePetConfig having confirmed
            // the stream is open.
            ushort count = 0;

            //get the number of body part info
            file.ReadUShort(ref count);

            bool bHasStone = false;
            for (ushort i = 0; i < count; i++)
            {
                PetBodyPart petBody = new PetBodyPart();
                // Each body part record is followed in the stream by four bools, one per stone
                // quality 1 to 4. All four are read even when false, which keeps the stream
                // aligned.
                petBody.Load(ref file);
                if (!m_DicPetBodyPart.ContainsKey(petBody.m_nPetTypeID))
                {
                    m_DicPetBodyPart.Add(petBody.m_nPetTypeID, new Dictionary<byte, List<PetBodyPart>>());
                }

                ushort petID = petBody.m_nPetTypeID;

                // quality stone 1 to 4
                for (byte j = 1; j <= 4; j++)
                {
                    file.ReadBool(ref bHasStone);
                    if (bHasStone)
                    {
                        if (!m_DicPetBodyPart[petID].ContainsKey(j))
                        {
                            m_DicPetBodyPart[petID].Add(j, new List<PetBodyPart>());
                        }
                        // The same object is shared by every quality list it is added to.
                        m_DicPetBodyPart[petID][j].Add(petBody);
                    }
                }
            }
        }

        /// <summary>
        /// clear all data
        /// </summary>
        public void ClearData()
        {
            // Empties every table and resets the incubator max level; the load methods should run
            // after this so that repeated ids don't hit Add on existing keys.
            this.m_DicIncubatorLevel2Info.Clear();
            this.m_DicID2TypeInfo.Clear();
            this.m_DicPetImageInfo.Clear();
            this.m_DicPetAnimationInfo.Clear();
            this.m_DicPetBodyPart.Clear();
            this.m_DicPetAttributeInfo.Clear();
            this.m_DicPetQualityInfo.Clear();
            this.m_DicPetUpgradeInfo.Clear();
            this.m_DicPetPotentialInfo.Clear();
            this.m_DicPetIcons.Clear();
            this.m_nIncubatorMaxLevel = 0;
        }

        #endregion
    }
}
