namespace PrideLor.Client.Network.Item
{
    /// <summary>
    /// A cloth: whether it is worn and the cloth effect on it.
    /// </summary>
    public class CEquipItem : CItemBase
    {
        public bool m_bEquiped = false;
        public uint m_EffectId = 0;

        public bool IsEquiped
        {
            get { return m_bEquiped; }
        }

        public override void doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);
            m_bEquiped = DataIn.GetBool();
            m_EffectId = DataIn.GetUInt();
        }

        public byte GetClothPos()
        {
            return m_ItemInfo.GetClothPos();
        }
    }
}
