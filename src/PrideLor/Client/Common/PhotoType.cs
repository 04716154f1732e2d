/*
 * Photo sizes: Small is zero and so the default, Big is 1.
 */
namespace PrideLor.Client.Common
{
	public enum PhotoType
	{
		Small = 0,
		Big = 1,
	}
}
