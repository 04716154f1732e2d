using PrideLor.Client.Network.Login;

// The main player from the login answer, apart so that the rest of NewPlayer builds without it.
public partial class NewPlayer
{
    /// <summary>
    /// The main player from the create-role answer: its attributes, items and genes.
    /// </summary>
    public static void CreateMainPlayerLogic(GameMsg_S2C_CreateRoleSuc msg)
    {
        if (s_MainPlayer != null)
        {
            s_MainPlayer.DestroyPlayerImmediate();
        }

        NewPlayer player = CreatePlayerObject("MainPlayer", true);
        player.m_bIsMainRole = true;
        player.m_RoleAttr.SerializeAttr(msg.GetPacketBuffer("Attr"));
        player.m_RoleItem.SerializeItem(msg.GetPacketBuffer("Item"));
        player.m_RoleGene.SerializeGene(msg.GetPacketBuffer("Gene"));
        player.gameObject.name = "MainPlayer_" + player.m_RoleAttr.RoleID;
        s_MainPlayer = player;
    }
}
