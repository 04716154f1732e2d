/// <summary>
/// What UI_ClothEffectSuc shows: which success, on which cloth item, with which effect.
/// </summary>
public class ClothEffectSucWndParm
{
	public ClothEffectSucType m_SucType;
	public uint m_ItemType = 0;
	public uint m_EffectId = 0;
}
