using UnityEngine;

/// <summary>
/// The bubble over a player's head that shows what it says in chat (CommonUI hands its prefab to
/// GlobalValue.s_ChatBubble).
/// </summary>
public class ChatBubble : MonoBehaviour
{
}
