
/*
 * A callback delegate that receives a single float time value.
 */
namespace PrideLor.Client.Network.TimeEgg
{
    public delegate void TimeEggCallBK(float time);
}
