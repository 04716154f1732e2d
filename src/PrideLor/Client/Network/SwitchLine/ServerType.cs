/*
 * Server categories: Invalid is 0, New is 1 and All is 2.
 */
using UnityEngine;
using PrideLor.Client.Network;

namespace PrideLor.Client.Network.SwitchLine
{
    public enum ServerType
    {
        Invalid,

        New,

        All,
    }
}
