/*
 * Beat outcomes numbered 0 to 4, from Nothing through LRMix.
 */
using UnityEngine;
 
// 太鼓模式结束提示
public enum TaiguBeatType
{
    Nothing=0, 
    Ignore,
    Left,
    Right,
    LRMix
};
