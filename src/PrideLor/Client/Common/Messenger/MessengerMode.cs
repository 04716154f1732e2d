/*
 * Declares a two-value mode named for whether a listener is required.
 */
namespace PrideLor.Client.Common.Messenger
{
    public enum MessengerMode
    {
        DONT_REQUIRE_LISTENER,
        REQUIRE_LISTENER,
    }

}
