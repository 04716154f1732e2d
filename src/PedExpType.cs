/// <summary>
/// Which of a good's four prices (m_nPrice .. m_nPrice3) a gift is sent at; the value is the
/// price's index, as in the good's map (m_nIndexInMap) and InfocardUI_SendWish.
/// </summary>
public enum PedExpType
{
	EXP_FAME = 0,
	EXP_POP = 1,
	EXP_CHARM = 2,
	EXP_ACT = 3,
}
