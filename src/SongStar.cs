/*
 * Star counts One to Three map to values 1 to 3.
 */
using UnityEngine;

public enum SongStar
{
    None = 0,
    One,
    Two, 
    Three,
};
