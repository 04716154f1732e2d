/*
 * Keeps a player's genes keyed by gene ID. SerializeGene rebuilds them from a packet, CopyFrom
 * takes another player's set, and three server messages add, remove or update them. The handlers
 * receive messages for every role and act only when the role ID matches this object's PlayerAttr.
 * Adds and removes also start loading or unloading the gene's effect on the NewPlayer.
 */
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Gene;

/// <summary>
/// The genes (buffs) of one player, kept up to date from the gene messages for its role. The gene
/// packet holds a ushort count, then each gene's data.
/// </summary>
public class PlayerGene : NetMonoBehaviour
{
    private Dictionary<ushort, GeneData> m_AllGene = new Dictionary<ushort, GeneData>();

    public Dictionary<ushort, GeneData> AllGene
    {
        get { return m_AllGene; }
    }

    private void Awake()
    {
        NetObserver.AddNetMsgProcessor((int)MsgID.MSG_S2C_ADDGENE, OnAddGene);
        NetObserver.AddNetMsgProcessor((int)MsgID.MSG_S2C_DELGENE, OnDelGene);
        NetObserver.AddNetMsgProcessor((int)MsgID.MSG_S2C_RESETGENE, OnResetGene);
    }

    private uint RoleID
    {
        get
        {
            PlayerAttr attr = gameObject.GetComponent<PlayerAttr>();
            // Returns 0 when the object has no PlayerAttr.
            return attr != null ? attr.RoleID : 0;
        }
    }

    public void SerializeGene(NetReadBuffer genePacket)
    {
        // Cleared first, so a null packet leaves no genes rather than the old ones.
        m_AllGene.Clear();
        if (genePacket == null)
        {
            return;
        }

        ushort nCount = genePacket.GetUShort();
        for (int i = 0; i < nCount; i++)
        {
            GeneData gene = new GeneData();
            gene.doDecode(genePacket);
            // A repeated gene ID keeps the last decoded entry.
            m_AllGene[gene.nGeneID] = gene;
        }
    }

    public void CopyFrom(PlayerGene srcGene)
    {
        // Builds a new dictionary, so later adds or removes on either player do not reach the
        // other; null gives an empty set.
        m_AllGene = srcGene != null ? new Dictionary<ushort, GeneData>(srcGene.m_AllGene) : new Dictionary<ushort, GeneData>();
    }

    private void OnAddGene(GameMsgBase msg)
    {
        GameMsg_S2C_AddGene addGene = (GameMsg_S2C_AddGene)msg;
        if (addGene.m_nRoleID == RoleID)
        {
            m_AllGene[addGene.m_GeneData.nGeneID] = addGene.m_GeneData;
            StartCoroutine(GetComponent<NewPlayer>().LoadEffectPartAsync(addGene.m_GeneData.nGeneID, addGene.m_GeneData.nParam1, addGene.m_GeneData.nParam2, false));
        }
    }

    private void OnDelGene(GameMsgBase msg)
    {
        GameMsg_S2C_DelGene delGene = (GameMsg_S2C_DelGene)msg;
        if (delGene.m_nRoleID == RoleID)
        {
            m_AllGene.Remove(delGene.m_nGeneID);
            StartCoroutine(GetComponent<NewPlayer>().UnloadEffectPartAsync(delGene.m_nGeneID, false));
        }
    }

    private void OnResetGene(GameMsgBase msg)
    {
        GameMsg_S2C_ResetGene resetGene = (GameMsg_S2C_ResetGene)msg;
        GeneData gene;
        // Only nParam2 of a known gene changes, and no effect is reloaded; unknown IDs are
        // ignored.
        if (resetGene.m_nRoleID == RoleID && m_AllGene.TryGetValue(resetGene.m_nGeneID, out gene))
        {
            gene.nParam2 = resetGene.m_nParam2;
        }
    }
}
