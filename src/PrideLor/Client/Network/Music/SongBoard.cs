/*
 * Song board choices: None is 0, Hot 1, New 2 and Max 3.
 */
using PrideLor.Client.Network;
using PrideLor.Client.Network.Login;

namespace PrideLor.Client.Network.Music
{
	public enum SongBoard
	{
		None,
		Hot,
		New,
		Max,
	}
}
