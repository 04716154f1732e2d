/*
 * ToSign aliases NeedSign at zero; None is set apart at 9.
 */
using UnityEngine;

public enum SigninState
{
    NeedSign = 0,
    ToSign = NeedSign,
    FullSign,
    PartSign,
    NotYet,

    None = 9,
};
